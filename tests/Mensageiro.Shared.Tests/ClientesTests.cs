/*
 * Seeds clients 101 to 105 and their contacts once, then checks how ForcliService and
 * ContatoService select, filter and group them. Each seeded row covers one case: 103 is inactive,
 * 102 has an empty e-mail, 104 has a phone that is no number, and 105's contact belongs to a
 * Fornecedor origin. Other classes seed the same shared database, so the checks look for given
 * codes with Contains and Single rather than exact counts.
 */
using System.Linq;
using Mensageiro.Shared.Models;
using Mensageiro.Shared.Repository;
using Xunit;

namespace Mensageiro.Shared.Tests
{
    public class ClientesTests
    {
        static ClientesTests()
        {
            // A static constructor runs once, before the first test of the class; the rows are
            // never removed, so these codes must not clash with other classes' seeds.
            Ambiente.Sql("INSERT INTO GERAL..Forcli (Codigo, Nome, Inativo) VALUES (101, 'Zeca', 0), (102, 'Amanda', 0), (103, 'Inativo', 1), (104, 'Sem Fone', 0), (105, 'Sem Contato', 0)");
            Ambiente.Sql("INSERT INTO GERAL..Contato (Controle, Contato, DDI, DDD, Fone, Email, OrigemCodigo, OrigemTabela) VALUES " +
                "(1011, 'Zeca casa', '+55', '51', '999990001', 'zeca@exemplo.com', 101, 'Forcli'), " +
                "(1012, 'Zeca trabalho', '+55', '51', '33330002', 'zeca.t@exemplo.com', 101, 'Forcli'), " +
                "(1021, 'Amanda', '+55', '11', '988880003', '', 102, 'Forcli'), " +
                "(1031, 'Inativo', '+55', '51', '977770004', 'ina@exemplo.com', 103, 'Forcli'), " +
                "(1041, 'Ramal', '+55', '51', 'ramal 1234', 'sem@exemplo.com', 104, 'Forcli'), " +
                "(1051, 'Outra origem', '+55', '51', '966660005', 'outra@exemplo.com', 105, 'Fornecedor')");
            // Contact 1011 gets types 1 and 2 and contact 1012 none, as the last test checks.
            Ambiente.Sql("INSERT INTO GERAL..ContatoTipo (ContatoControle, Tipo) VALUES (1011, 1), (1011, 2)");
        }

        [Fact]
        public void SelecionarPorCodigo_DaOClienteAtivo()
        {
            Assert.Equal("Zeca", ForcliService.SelecionarPorCodigo(101, Ambiente.Conexao).Nome);
        }

        [Theory]
        [InlineData(103)]
        [InlineData(999)]
        public void SelecionarPorCodigo_InativoOuAusente_Lanca(int codigo)
        {
            Assert.Throws<ClienteNaoEncontradoException>(() => ForcliService.SelecionarPorCodigo(codigo, Ambiente.Conexao));
        }

        [Fact]
        public void SelecionarTodos_SoOsAtivos()
        {
            var codigos = ForcliService.SelecionarTodos(Ambiente.Conexao).Select(f => f.Codigo).ToList();
            Assert.Contains(101, codigos);
            // 105 is listed though its only contact has another origin: here only the inactive
            // flag excludes a client.
            Assert.Contains(105, codigos);
            Assert.DoesNotContain(103, codigos);
        }

        [Fact]
        public void SelecionarTodosComEmail_JuntaOsContatosPorClienteEmOrdemDeNome()
        {
            var clientes = ForcliService.SelecionarTodosComEmail(Ambiente.Conexao).ToList();

            // Comparing the names with their own sorted copy checks that the service already
            // returns them in name order.
            Assert.Equal(clientes.OrderBy(f => f.Nome).Select(f => f.Nome), clientes.Select(f => f.Nome));
            Assert.Equal(new[] { "zeca@exemplo.com", "zeca.t@exemplo.com" }, clientes.Single(f => f.Codigo == 101).Contatos.Select(c => c.Email.Address));
            // 102 is left out for its empty e-mail, 103 for being inactive and 105 because its
            // contact's origin is not Forcli.
            Assert.DoesNotContain(clientes, f => f.Codigo == 102 || f.Codigo == 103 || f.Codigo == 105);
            // The copy is expected to carry no contacts; the ?? also accepts a null list.
            Assert.Empty(ForcliService.CopiarForcli(clientes[0]).Contatos ?? Enumerable.Empty<Contato>());
        }

        [Fact]
        public void SelecionarTodosComTelefone_PulaOTelefoneRecusado()
        {
            var clientes = ForcliService.SelecionarTodosComTelefone(Ambiente.Conexao).ToList();

            // The full number joins DDI, DDD and number: "+55" + "51" + "999990001" gives
            // "+5551999990001".
            Assert.Equal(new[] { "+5551999990001", "+555133330002" }, clientes.Single(f => f.Codigo == 101).Contatos.Select(c => c.Fone.TelefoneCompleto()));
            Assert.Contains(clientes, f => f.Codigo == 102);
            // 104's only phone is "ramal 1234", so the client is dropped instead of listed with no
            // phone.
            Assert.DoesNotContain(clientes, f => f.Codigo == 104);
        }

        [Fact]
        public void SelecionarPorCodigoCliente_DaOsContatosComSeusTipos()
        {
            var contatos = ContatoService.SelecionarPorCodigoCliente(101, Ambiente.Conexao).ToList();

            Assert.Equal(new[] { 1011d, 1012d }, contatos.Select(c => c.Controle));
            Assert.Equal(new[] { 1, 2 }, contatos[0].Tipos.Select(t => (int)t));
            Assert.Empty(contatos[1].Tipos);
            // Unlike the full number, this form leaves out the DDI: "51" + "33330002".
            Assert.Equal("5133330002", contatos[1].Fone.TelefoneComDDD());
            // An unknown client gives an empty list here, while SelecionarPorCodigo throws for
            // one.
            Assert.Empty(ContatoService.SelecionarPorCodigoCliente(102000, Ambiente.Conexao));
        }
    }
}
