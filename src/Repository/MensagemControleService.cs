/*
 * Stores, reads and deletes rows of WEBMESSAGES..MensagensControle. Each row links a message's
 * MessageID to its topic, its client and the key of a related record. That key goes in ControleID
 * when it is a Guid, or in Controle when it is a number. The MensagemCrua overload decides whether
 * a link should exist and builds the MensagemControle. The second overload writes it, and
 * SelecionarPelaMensagem rebuilds it using the same topic lookup.
 */
using Mensageiro.Shared.Models;
using System.Data;
using System.Linq;
using CentralCompumateCS.net;

namespace Mensageiro.Shared.Repository
{
    /// <summary>
    /// Serviço para controle de ID das mensagens e as ações que vão responder elas
    /// </summary>
    public static class MensagemControleService
    {
        public static void Inserir(MensagemCrua msg, object pk, Connection connection)
        {
            // Nothing is stored when the message has no client, its topic code is below 4, or
            // there is no key.
            if (!msg.Forcli.HasValue) return;
            if (msg.Topico < 4) return;
            if (pk == null) return;

            var topico = TopicoService.SelecionarPeloCodigo(msg.Topico, connection);
            var controle = new MensagemControle()
            {
                Topico = topico,
                Forcli = msg.Forcli.Value,
                MessageID = msg.MessageID
            };

            // The key's text form decides the column. Anything that parses as a Guid goes to
            // ControleID.
            if (System.Guid.TryParse(pk.ToString(), out var guid))
            {
                controle.ControleID = guid;
            }
            else
                controle.Controle = (double)pk;

            Inserir(controle, connection);
        }

        public static void Inserir(MensagemControle controle, Connection connection)
        {
            var rs = new Recordset();
            rs.Add("Topico", controle.Topico.Codigo);
            rs.Add("Forcli", controle.Forcli);
            rs.Add("MessageID", controle.MessageID.ToString(), false);
            // Only the key columns that are set get a value, so the MensagemCrua overload always
            // writes exactly one of them.
            if (controle.Controle.HasValue)
                rs.Add("Controle", controle.Controle.Value);
            if (controle.ControleID.HasValue)
                rs.Add("ControleID", controle.ControleID.ToString(), false);

            rs.EndAdd();

            // The recordset's collected columns and values supply the rest of the INSERT statement
            // after the table name.
            connection.Execute("INSERT INTO WEBMESSAGES..MensagensControle " + rs.Insert(false), false);


        }

        public static void Deletar(System.Guid messageID, Connection connection)
        {
            // Deletes every control row of the message, whichever key column it used.
            connection.Execute($"DELETE FROM WEBMESSAGES..MensagensControle WHERE MessageID = '{messageID}'", false);
        }

        public static MensagemControle SelecionarPelaMensagem(MensagemCrua msg, Connection connection)
        {
            var rs = new Recordset();
            rs.Open("SELECT Topico, Forcli, MessageID, Controle, ControleID FROM WEBMESSAGES..MensagensControle " +
                $"WHERE MessageID = '{msg.MessageID}'", connection);

            // Returns null when the message has no control row. Otherwise only the first row is
            // used.
            if (rs.EOF)
            {
                rs.Close();
                return null;
            }
            var controleDataRow = rs.DataTable.AsEnumerable().FirstOrDefault();
            var codigoTopico = controleDataRow.Field<int>(0);
            var topico = TopicoService.SelecionarPeloCodigo(codigoTopico, connection);
            var forcli = controleDataRow.Field<int>(1);
            var messageID = controleDataRow.Field<System.Guid>(2);
            var controle = controleDataRow.Field<double?>(3);
            var controleID = controleDataRow.Field<System.Guid?>(4);
            rs.Close();

            return new MensagemControle()
            {
                Topico = topico,
                Forcli = forcli,
                MessageID = messageID,
                Controle = controle,
                ControleID = controleID
            };
        }

    }
}
