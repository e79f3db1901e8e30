using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Data;
using System.Data.SqlClient;

using CentralCompumateCS.net;
using Mensageiro.Shared.Models;
using Mensageiro.Shared.Functions;

namespace Mensageiro.Shared.Repository
{
    public static class MensagemService
    {
        public static int CriarMensagem(AdvancedConnection connection, Commander commander, string origemAcao, string descricaoAcao, string mensagem, IEnumerable<string> arquivos, int topico = 0, string data = "", int forcli = 0, string email = "", string telefone = "", bool automatica = false)
        {

            var paramOrigem = new SqlParameter("@Origem", SqlDbType.NVarChar, 62){ Value = origemAcao};
            var paramDescricao = new SqlParameter("@DescricaoOrigem", SqlDbType.NVarChar, 62) { Value = descricaoAcao};
            var paramMensagem = new SqlParameter("@Mensagem", SqlDbType.NVarChar, 4000) { Value = mensagem};
            var paramTopico = new SqlParameter("@Tipo", SqlDbType.SmallInt) { Value = topico };
            var paramAnexos = new SqlParameter("@Anexos", SqlDbType.Bit) { Value = arquivos.Any().Bit() };
            var paramForcli = new SqlParameter("@Forcli", SqlDbType.Int) { Value = forcli };
            var paramData = DateTime.TryParse(data, out var date)
                ? new SqlParameter("@DataAgendamento", SqlDbType.DateTime) { Value = date }
                : new SqlParameter("@DataAgendamento", DBNull.Value);
            var paramOperador = new SqlParameter("@Operador", SqlDbType.Int) { Value = commander.Operador};

            var paramEmail = !string.IsNullOrWhiteSpace(email)
                ? new SqlParameter("@Email", SqlDbType.NVarChar, 255){Value = email}
                : new SqlParameter("@Email", DBNull.Value);

            var paramTelefone = !string.IsNullOrWhiteSpace(telefone)
                ? new SqlParameter("@Telefone", SqlDbType.NVarChar, 64) {Value = telefone}
                : new SqlParameter("@Telefone", DBNull.Value);

            var paramAutomatica = new SqlParameter("@Automatica", SqlDbType.Bit) {Value = automatica.Bit()};

            var paramNumero = new SqlParameter("@Numero", SqlDbType.Int) { Direction = ParameterDirection.Output};

            var pk = connection.ExecuteSpOutput(Global.SpCriarMensagem,
                new[] { paramOrigem, paramDescricao, paramMensagem, paramTopico, paramAnexos, paramForcli, paramData, paramOperador, paramEmail, paramTelefone, paramAutomatica }, paramNumero);

            //se a pk não for um inteiro retornamos 0
            if (!int.TryParse(pk.ToString(), out var numeroMensagem)) return 0;

            //Transferindo os arquivos para o servidor
            if (!arquivos.IsNullOrEmpty())
            {
                var pasta = Pastas.PastaMensageiro + "/" + numeroMensagem;
                Directory.CreateDirectory(pasta);
                foreach (var arquivo in arquivos)
                {
                    var destination = Path.Combine(pasta, Path.GetFileName(arquivo));
                    // File.Copy without overwrite throws when two source paths share a file name.
                    // The database row already exists at that point.
                    File.Copy(arquivo, destination);
                }
            }

            return numeroMensagem;
        }

        public static MensagemCrua SelecionarPeloNumero(int numero, Connection connection)
        {
            var rs = new Recordset();
            try
            {
                rs.Open("SELECT TOP 1 MessageID, DataCriacao, Status, Mensagem, Topico, Anexos, Forcli, DataAgendamento, DataProcessamento, Email, Telefone, MensagemAutomatica, Assunto " +
                        $"FROM WEBMESSAGES..Mensagens WHERE Numero = {numero}", connection);
                // First() throws InvalidOperationException when no message has this number. The
                // finally block still closes the recordset.
                var registro = rs.DataTable.AsEnumerable().First();

                var messageID = registro.Field<System.Guid>(0);
                var dataCriacao = registro.Field<System.DateTime>(1);
                var status = registro.Field<byte>(2);
                var mensagem = registro.Field<string>(3);
                var topico = registro.Field<short>(4);
                var possuiAnexo = registro.Field<bool>(5);
                var forcli = registro.Field<int?>(6);
                var dataAgendamento = registro.Field<System.DateTime?>(7);
                var dataProcessamento = registro.Field<System.DateTime?>(8);
                var email = registro.Field<string>(9);
                var telefone = registro.Field<string>(10);
                // MensagemAutomatica is read as a nullable int, not a bool.
                var automatica = registro.Field<int?>(11);
                var assunto = registro.Field<string>(12);

                return new MensagemCrua(messageID, numero, dataCriacao, status, mensagem, topico, possuiAnexo, forcli, dataAgendamento, dataProcessamento, email, telefone, automatica) { Assunto = assunto };
            }
            finally
            {
                rs.Close();
            }
        }

        public static void AtualizarStatus(MensagemCrua mensagem, Connection connection)
        {
            // Both overloads stamp DataProcessamento with the server clock.
            // RecriarMensagensComErroNoDia filters on that date.
            connection.Execute($"UPDATE WEBMESSAGES..Mensagens SET Status = {(byte) mensagem.Status}, DataProcessamento = getdate() WHERE MessageID = '{mensagem.MessageID}'", false);
        }

        public static void AtualizarStatus(int numero, StatusMensagem status, Connection connection)
        {
            connection.Execute($"UPDATE WEBMESSAGES..Mensagens SET Status = {(byte)status}, DataProcessamento = getdate() WHERE Numero = {numero}", false);
        }

        public static void InformarErroPorNumero(int numero, string erro, byte tipo, Connection connection)
        {
            // The message is loaded only to get its MessageID. An unknown number throws there, and
            // no error row is inserted.
            var msg = SelecionarPeloNumero(numero, connection);
            // Single quotes in the text are doubled so it fits inside the SQL literal. For
            // example, can't becomes 'can''t'.
            connection.Execute($"INSERT INTO WEBMESSAGES..MensagemErros (MessageID, Resposta, Tipo) VALUES ('{msg.MessageID}', '{erro.Replace("'", "''")}', {tipo})");
        }
        /// <summary>
        /// Lazy iterator: the query runs only on enumeration, and a null Tipo is reported as 0.
        /// </summary>
        public static IEnumerable<(string Erro, byte Tipo)> SelecionaErrosMensagemPorID(System.Guid id, Connection connection)
        {
            var rs = new Recordset();
            
            try
            {
                rs.Open($"SELECT Resposta, Tipo FROM WEBMESSAGES..MensagemErros WHERE MessageID = '{id}'", connection);
                if (rs.EOF) yield break;

                var dt = rs.DataTable.AsEnumerable();
                foreach (var item in dt)
                {
                    yield return (item.Field<string>("Resposta"), item.Field<byte?>("Tipo") ?? 0);
                }
            }
            finally
            {
                rs.Close();
            }
        }
        /// <summary>
        /// Reads every message with status 3 whose DataProcessamento falls on the server's current
        /// date. Each one is recreated through CriarMensagem with origin "Mensageiro" and
        /// description "Reenvio Diário". No schedule date is passed on, so the new message is not
        /// scheduled.
        /// </summary>
        public static void RecriarMensagensComErroNoDia(Commander commander, AdvancedConnection connection)
        {
            var rs = new Recordset();
            rs.Open("SELECT Mensagem, Topico, Anexos, Forcli, DataAgendamento, DataProcessamento,  " +
                    "Email, Telefone, MensagemAutomatica FROM WEBMESSAGES..Mensagens  " +
                    "WHERE CAST(DataProcessamento as date) = cast(getdate() as date) AND Status = 3", connection);

            var registros = rs.DataTable.AsEnumerable();

            foreach (var registro in registros)
            {

                var mensagem = registro.Field<string>(0);
                var topico = registro.Field<short>(1);
                var anexos = registro.Field<bool>(2);
                var forcli = registro.Field<int?>(3);
                var dataAgendamento = registro.Field<DateTime?>(4);
                var dataProcessamento = registro.Field<DateTime?>(5);
                var email = registro.Field<string>(6);
                var telefone = registro.Field<string>(7);
                var automatica = registro.Field<int?>(8);

                // Attachments are taken again from the topic folder under Pastas.PastaTopicos,
                // leaving out .txt files, instead of from the old message's own folder.
                var arquivos = anexos ? System.IO.Directory.GetFiles(Pastas.PastaTopicos + "/" + topico).Where(file => !file.EndsWith(".txt", StringComparison.OrdinalIgnoreCase)) : Enumerable.Empty<string>();
                CriarMensagem(connection, commander, "Mensageiro", "Reenvio Diário", mensagem, arquivos,
                    topico, forcli:forcli ?? 0, email: email, telefone: telefone, automatica: automatica > 0);
            }
            rs.Close();
        }

    }
}
