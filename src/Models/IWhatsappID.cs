/*
 * Read-only WhatsApp identifier, implemented by both Telefone and GrupoWhatsapp, so code can treat
 * the two alike.
 */
namespace Mensageiro.Shared.Models
{
    public interface IWhatsappID
    {
        string WhatsappID { get; }
    }
}
