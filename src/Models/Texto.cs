/*
 * Holds a numbered text definition with its name and three further string settings. Equality and
 * hashing use Codigo alone, and ToString returns Nome.
 */
namespace Mensageiro.Shared.Models
{
    public class Texto
    {
        public short Codigo { get; set; }
        public string Nome { get; set; }
        public string CamposObrigatorios { get; set; }
        public string NomeDocGenerico { get; set; }
        public string OrigemDadosTexto { get; set; }

        /// <summary>
        /// Requires the exact same runtime type, then compares only Codigo, so two Texto objects
        /// with different names but the same code are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }
            var t = (Texto)obj;
            return Codigo == t.Codigo;
        }

        public override int GetHashCode()
        {
            return Codigo.GetHashCode();
        }

        public override string ToString()
        {
            return Nome;
        }
    }
}
