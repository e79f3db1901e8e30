/*
 * Keeps static flags for which message channels and contracted modules are available.
 * InicializarOuAtualizar must run before Modulos and TemCRM are read, since both stay at their
 * defaults (null and false) until it runs. Later calls reload both. E-mail is always listed, while
 * WhatsApp depends on its config table.
 */
using CentralCompumateCS.net;
using Mensageiro.Shared.Functions;
using Mensageiro.Shared.Models;
using System.Collections.Generic;

namespace Mensageiro.Shared.Repository
{
	public static class ModuloService
	{
		public static IEnumerable<TipoMensagem> Modulos { get; private set; }
		public static bool TemCRM { get; private set; }

		public static void InicializarOuAtualizar(AdvancedConnection connection)
		{
			Modulos = RetornarModulosConfigurados(connection);
			TemCRM = TemModuloContratado(EModulosContrato.CRM, connection);
		}

		private static IEnumerable<TipoMensagem> RetornarModulosConfigurados(Connection connection)
		{
			var modulos = new List<TipoMensagem>();
			if (EmailValido()) modulos.Add(TipoMensagem.Email);
			if (WhatsappValido(connection)) modulos.Add(TipoMensagem.Whatsapp);

			return modulos;
		}

        private static bool WhatsappValido(Connection connection)
        {
            var rs = new Recordset();

            try
            {
                rs.Open("SELECT ISNULL(Chave, 0x0) as Chave FROM WEBMESSAGES..WhatsappConfig", connection);
                // With no WhatsApp config row the channel is not offered. Otherwise the stored
                // Chave is compared with Guid.Empty.
                if (rs.EOF) return false;
                var key = rs.Field<System.Guid>("Chave");
                return key != System.Guid.Empty;
            }
            finally
            {
                rs.Close();
            }
        }

        private static bool EmailValido() => true;
		public static bool TemModuloContratado(EModulosContrato modulo, Connection connection)
		{
			var rs = new Recordset();

			try
			{
				// The finally block still runs Close on this early return, even though the
				// recordset was never opened.
				if (AmbienteSemModulo(connection)) return true;
				// The module is contracted when at least one row has its enum value.
				rs.Open($"SELECT 1 FROM GERAL..CompumateModulosContrato WHERE Modulo = {(int)modulo}", connection);
				return !rs.EOF;
			}
			finally
			{
				rs.Close();
			}
		}

		private static bool AmbienteSemModulo(Connection connection)
		{
			/*O comportamento padrão de inserção de módulos segue o layout de CompumateModulosExtra
			 * Para possibilitar comportamento de testes e um período em que todos os clientes ainda não tenham sido
			 * comtemplados com os inserts de módulo, a ausência de linhas em CompumateModulosContrato libera a funcionalidade
			 * para todos os módulos a fim de evitar o caos.
			 */
			var rs = new Recordset();

			try
			{
				rs.Open("SELECT 1 FROM GERAL..CompumateModulosContrato", connection);
				return rs.EOF;
			}
			finally
			{
				rs.Close();
			}
		}
	}
}
