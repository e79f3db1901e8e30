/*
 * Holds two stored procedure names, each qualified by database with the default schema.
 */
namespace Mensageiro.Shared.Functions
{
    public static class Global
    {
        public static readonly string SpCriarMensagem = "WEBMESSAGES..CriarMensagem";
        public static readonly string SpTransformaTexto = "GERAL..TransformaTexto";
    }
}
