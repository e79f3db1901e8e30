/*
 * WhatsApp group with a display name and the WhatsappID that IWhatsappID exposes.
 */
namespace Mensageiro.Shared.Models
{
    public class GrupoWhatsapp : IWhatsappID
    {
        public string Nome { get; set; }
        public string WhatsappID { get; set; }
    }
}
