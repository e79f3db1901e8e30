/*
 * Plain settable record of a company's code, installation key, name and legal name.
 */
namespace Mensageiro.Shared.Models
{
    public class Empresa
    {
        public int Codigo { get; set; }
        public int ChaveInstalacao { get; set; }
        public string Nome { get; set; }
        public string RazaoSocial { get; set; }
    }
}
