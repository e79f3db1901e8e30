/*
 * Tests how ModuloService derives the enabled modules from configuration tables. Modulos and
 * TemCRM are static values that are refreshed only by InicializarOuAtualizar, so each table change
 * is followed by a reload before checking. Both tests empty their table at the end so other tests
 * start without rows.
 */
using System;
using Mensageiro.Shared.Repository;
using Xunit;

namespace Mensageiro.Shared.Tests
{
    public class ModulosTests
    {
        [Fact]
        public void InicializarOuAtualizar_WhatsappSoComChave()
        {
            // With no Whatsapp configuration row, only Email is enabled.
            Ambiente.Sql("DELETE FROM WEBMESSAGES..WhatsappConfig");
            ModuloService.InicializarOuAtualizar(Ambiente.Conexao);
            Assert.Equal("Email", string.Join(",", ModuloService.Modulos));

            Ambiente.Sql($"INSERT INTO WEBMESSAGES..WhatsappConfig (Chave) VALUES ('{Guid.Empty}')");
            ModuloService.InicializarOuAtualizar(Ambiente.Conexao);
            Assert.Equal("Email", string.Join(",", ModuloService.Modulos));

            // After the key is set to a new Guid and the service reloads, Whatsapp joins the
            // modules and TemCRM is true.
            Ambiente.Sql($"UPDATE WEBMESSAGES..WhatsappConfig SET Chave = '{Guid.NewGuid()}'");
            ModuloService.InicializarOuAtualizar(Ambiente.Conexao);
            Assert.Equal("Email,Whatsapp", string.Join(",", ModuloService.Modulos));
            Assert.True(ModuloService.TemCRM);
            Ambiente.Sql("DELETE FROM WEBMESSAGES..WhatsappConfig");
        }

        [Fact]
        public void TemModuloContratado_SemLinhasLiberaTudo()
        {
            // An empty contract table counts every module as contracted.
            Ambiente.Sql("DELETE FROM GERAL..CompumateModulosContrato");
            Assert.True(ModuloService.TemModuloContratado(EModulosContrato.CRM, Ambiente.Conexao));

            // Once any row exists, only listed modules count. A row for another module code makes
            // CRM false until CRM's own row is added.
            Ambiente.Sql("INSERT INTO GERAL..CompumateModulosContrato (Modulo) VALUES (99)");
            Assert.False(ModuloService.TemModuloContratado(EModulosContrato.CRM, Ambiente.Conexao));

            Ambiente.Sql($"INSERT INTO GERAL..CompumateModulosContrato (Modulo) VALUES ({(int)EModulosContrato.CRM})");
            Assert.True(ModuloService.TemModuloContratado(EModulosContrato.CRM, Ambiente.Conexao));
            Ambiente.Sql("DELETE FROM GERAL..CompumateModulosContrato");
        }
    }
}
