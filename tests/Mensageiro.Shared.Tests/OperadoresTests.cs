/*
 * Tests OperadorService against three operator rows and two user links that the static constructor
 * inserts once for the class. The rows are an active super user in group TI, an active user in
 * Vendas and an inactive user in TI, and Usuario is linked only to operator 302. The tests cover
 * reading one operator, listing active ones with or without the built-in admin, filtering by user,
 * and the TI group check.
 */
using System;
using System.Linq;
using Mensageiro.Shared.Models;
using Mensageiro.Shared.Repository;
using Xunit;

namespace Mensageiro.Shared.Tests
{
    public class OperadoresTests
    {
        /// <summary>
        /// The Guid is fixed for the class, so every test sees the same link to operator 302.
        /// </summary>
        private static readonly Guid Usuario = Guid.NewGuid();

        static OperadoresTests()
        {
            Ambiente.Sql("INSERT INTO GERAL..Operador (Codigo, Nome, Senha, Super, Vendedor, Grupo, Inativo) VALUES " +
                "(301, 'Maria', 's1', 1, 4, 'TI', 0), (302, 'João', 's2', 0, 0, 'Vendas', 0), (303, 'Antigo', 's3', 0, 0, 'TI', 1)");
            // A second random user is linked to 301, so the filter by user must exclude it.
            Ambiente.Sql($"INSERT INTO WEBMESSAGES..WhatsappUsersOperadores (UserID, Operador) VALUES ('{Usuario}', 302), ('{Guid.NewGuid()}', 301)");
        }

        [Fact]
        public void SelecionarPeloCodigo_ZeroEOAdministradorComASenhaDoDia()
        {
            var hoje = DateTime.Now;
            // Code 0 yields the built-in admin with a password that changes each day.
            var admin = OperadorService.SelecionarPeloCodigo(0, Ambiente.Conexao, Ambiente.Commander);

            Assert.True(admin.IsAdmin());
            // Worked example: for day 15 and month 3, the day is odd, so 15 + 3 + 11 = 29 and the
            // password is "29X".
            Assert.Equal((hoje.Day + hoje.Month + (hoje.Day % 2 == 0 ? 22 : 11)) + "X", admin.Senha);
        }

        [Fact]
        public void SelecionarPeloCodigo_LeOOperador()
        {
            var maria = OperadorService.SelecionarPeloCodigo(301, Ambiente.Conexao, Ambiente.Commander);

            Assert.Equal(("Maria", "s1", true, 4, "TI"), (maria.Nome, maria.Senha, maria.Super, maria.Vendedor, maria.Grupo));
        }

        [Fact]
        public void SelecionarTodos_AtivosEComAdmin()
        {
            // The inactive operator 303 is left out of the list.
            var codigos = OperadorService.SelecionarTodos(Ambiente.Conexao).Select(o => o.Codigo).ToList();
            Assert.Contains(301, codigos);
            Assert.DoesNotContain(303, codigos);
            // The admin list ends with the built-in admin, code 0, after the operators from the
            // table.
            Assert.Equal(0, OperadorService.SelecionarTodosComAdmin(Ambiente.Conexao, Ambiente.Commander).Last().Codigo);
        }

        [Fact]
        public void GetOperadoresByUser_SoOsDoUsuario()
        {
            Assert.Equal(new[] { 302 }, OperadorService.GetOperadoresByUser(Usuario, Ambiente.Conexao).Select(o => o.Codigo));
        }

        /// <summary>
        /// 301 belongs to group TI, 302 belongs to another group, and 399 has no row, so only 301
        /// gives true.
        /// </summary>
        [Theory]
        [InlineData(301, true)]
        [InlineData(302, false)]
        [InlineData(399, false)]
        public void OperadorDoTI_PeloGrupo(int codigo, bool doTI)
        {
            Assert.Equal(doTI, OperadorService.OperadorDoTI(codigo, Ambiente.Conexao));
        }
    }
}
