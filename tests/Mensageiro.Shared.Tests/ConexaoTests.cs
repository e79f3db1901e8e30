/*
 * Checks that ConnectionService.Inicializar reaches the GERAL base and reports each kind of
 * failure with its own message, then runs the AdvancedConnection query and procedure helpers
 * against the shared connection.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using CentralCompumateCS.net;
using Mensageiro.Shared.Repository;
using Xunit;

namespace Mensageiro.Shared.Tests
{
    public class ConexaoTests
    {
        [Fact]
        public void Inicializar_ConectaNaBaseGeral()
        {
            Assert.Contains("GERAL", Ambiente.Conexao.NetConnectionString);
            Assert.True(Ambiente.Conexao.ExecuteQueryRetornaExistencia("SELECT 1"));
        }

        [Theory]
        [InlineData(null, "Conexão falhou, arquivo .ini inválido em ")]
        [InlineData("Servidor=127.0.0.1,1", "Base GERAL inacessível")]
        [InlineData("Senha=errada", "Falha de login no Sql, credenciais inválidas")]
        public void Inicializar_CadaFalhaTemSuaMensagem(string troca, string mensagem)
        {
            // PastaNova gives an empty folder, so with no change the ini does not exist at all.
            var ini = Path.Combine(Ambiente.PastaNova(), "Mensageiro.ini");
            if (troca != null)
                File.WriteAllText(ini, File.ReadAllText(Ambiente.Ini) + "\n" + troca + "\n");
            var commander = new Commander { Path = ini };

            var erro = Assert.Throws<InvalidOperationException>(() => ConnectionService.Inicializar(commander, new Connection()));
            Assert.StartsWith(mensagem, erro.Message);
        }

        [Fact]
        public void AdvancedConnection_ProcedimentosEConsultas()
        {
            var conexao = Ambiente.Conexao;
            // Each call builds a fresh set of parameters, so no two calls share the same
            // SqlParameter objects.
            var parametros = new Func<SqlParameter[]>(() => new[]
            {
                new SqlParameter("@stmt", "SELECT Nome FROM WEBMESSAGES..Topicos WHERE Codigo = @Codigo"),
                new SqlParameter("@params", "@Codigo smallint"),
                new SqlParameter("@Codigo", SqlDbType.SmallInt) { Value = 61 }
            });
            // The batch inserts and then asks for the new identity, which is expected to come back
            // as an int.
            var numero = conexao.ExecuteRetornaInsert("INSERT INTO WEBMESSAGES..Topicos (Codigo, Nome) VALUES (61, 'Boleto'); SELECT SCOPE_IDENTITY()");

            Assert.IsType<int>(numero);
            // sp_executesql runs @stmt with the types declared in @params, here @Codigo = 61, the
            // row just inserted.
            Assert.Equal("Boleto", conexao.ExecuteSpSelectUnicoResultado("sp_executesql", parametros()));
            Assert.Equal("Boleto", conexao.ExecuteSpRetornaMultiplosResultados("sp_executesql", parametros()).Rows[0]["Nome"]);
            Assert.True(conexao.ExecuteQueryRetornaExistencia("SELECT 1 FROM WEBMESSAGES..Topicos WHERE Codigo = 61"));
            Assert.False(conexao.ExecuteQueryRetornaExistencia("SELECT 1 FROM WEBMESSAGES..Topicos WHERE Codigo = 62"));
            // The procedure's result is read from this output parameter and must be a positive
            // message number.
            var saida = new SqlParameter("@Numero", SqlDbType.Int) { Direction = ParameterDirection.Output };
            // All eleven parameters are passed, with DBNull for the optional schedule, e-mail and
            // phone.
            var criada = conexao.ExecuteSpOutput("WEBMESSAGES..CriarMensagem", new[]
            {
                new SqlParameter("@Origem", "Teste"), new SqlParameter("@DescricaoOrigem", "Teste"),
                new SqlParameter("@Mensagem", "Olá"), new SqlParameter("@Tipo", (short)0), new SqlParameter("@Anexos", false),
                new SqlParameter("@Forcli", 0), new SqlParameter("@DataAgendamento", DBNull.Value), new SqlParameter("@Operador", 1),
                new SqlParameter("@Email", DBNull.Value), new SqlParameter("@Telefone", DBNull.Value), new SqlParameter("@Automatica", false)
            }, saida);
            Assert.True((int)criada > 0);
        }
    }
}
