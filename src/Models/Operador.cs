/*
 * Holds an operator's code, name, password, seller code, super flag and group. Code 0 counts as
 * administrator and as technical staff whatever its other fields say.
 */
namespace Mensageiro.Shared.Models
{
    public class Operador
    {
        public int Codigo { get; }
        public string Nome { get; }
        public string Senha { get; }
        public int Vendedor { get; }
        public bool Super { get; }
        public string Grupo { get; }

        public Operador(int codigo, string nome, string senha, bool super, int vendedor = 0, string grupo = "")
        {
            Codigo = codigo;
            Nome = nome;
            Senha = senha;
            Super = super;
            Vendedor = vendedor;
            Grupo = grupo;
        }

        /// <summary>
        /// Leaves Senha and Grupo null, Super false and Vendedor 0, so IsTecnico here is true only
        /// for code 0.
        /// </summary>
        public Operador(int codigo, string nome)
        {
            Codigo = codigo;
            Nome = nome;
        }

        public bool IsAdmin() => Codigo == 0;

        /// <summary>
        /// The group must be exactly "TI", compared case-sensitively.
        /// </summary>
        public bool IsTecnico() => Grupo == "TI" || Codigo == 0;

        /// <summary>
        /// For example, code 7 with name "Suporte" gives "7 - Suporte".
        /// </summary>
        public string NomeComCodigo => $"{Codigo} - {Nome}";
    }
}
