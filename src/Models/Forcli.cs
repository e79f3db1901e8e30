/*
 * Identifies a record by its integer Codigo and a name, with its contacts. Equality and hashing
 * use only Codigo, and ToString returns Nome.
 */
using System.Collections.Generic;

namespace Mensageiro.Shared.Models
{
    public class Forcli
    {
        public int Codigo { get; set; }
        public string Nome { get; set; }
        /// <summary>
        /// Not set by the constructor, so it stays null until assigned.
        /// </summary>
        public IEnumerable<Contato> Contatos { get; set; }

        public Forcli(int codigo, string nome)
        {
            this.Codigo = codigo;
            this.Nome = nome;
        }

        /// <summary>
        /// GetType is compared exactly, so a subclass instance never equals a plain Forcli that has
        /// the same Codigo.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }
            var t = (Forcli)obj;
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
