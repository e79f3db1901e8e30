/*
 * Holds a phone number split into DDI, DDD and number. Blank parts get fixed defaults, and the
 * full string serves as both FoneCompleto and WhatsappID.
 */
namespace Mensageiro.Shared.Models
{
    public class Telefone : IWhatsappID
    {
        public string Fone { get; set; }
        public string DDD { get; set; }
        public string DDI { get; set; }

        public string FoneCompleto => TelefoneCompleto();
        public string WhatsappID => TelefoneCompleto();
        /// <summary>
        /// A null, empty or whitespace ddi becomes "+55" and ddd becomes "51"; telefone is stored
        /// as given, even when null.
        /// </summary>
        public Telefone(string telefone, string ddd, string ddi)
        {
            this.DDI = (string.IsNullOrWhiteSpace(ddi)) ? "+55" : ddi;
            this.DDD = (string.IsNullOrWhiteSpace(ddd)) ? "51" : ddd;

            this.Fone = telefone;
        }

        /// <summary>
        /// Simple concatenation: ("12345678", "", null) gives "+555112345678". FoneCompleto and
        /// WhatsappID call this on every read, so they reflect later changes to the parts.
        /// </summary>
        public string TelefoneCompleto()
        {
            return this.DDI + this.DDD + this.Fone;
        }

        /// <summary>
        /// Same as TelefoneCompleto without the DDI: "5112345678" for the example above.
        /// </summary>
        public string TelefoneComDDD()
        {
            return this.DDD + this.Fone;
        }

        public override string ToString()
        {
            return FoneCompleto;
        }
    }
}
