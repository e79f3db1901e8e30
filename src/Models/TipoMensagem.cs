/*
 * Message kinds Email, Whatsapp and SMS, numbered 0 to 2; the example program parses them by name,
 * ignoring case.
 */
namespace Mensageiro.Shared.Models
{
    public enum TipoMensagem
    {
        Email,
        Whatsapp,
        SMS
    }
}
