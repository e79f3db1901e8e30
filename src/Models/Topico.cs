/*
 * Holds a message topic: a code, a name, tags, the Mensagem with its attachments, and a byte array
 * of ETopico values naming the channels it uses. Generico is fixed when the object is constructed.
 * Nome is the only property that raises PropertyChanged. Equality, hashing and ToString use Codigo
 * and Nome just as in Texto.
 */
using Mensageiro.Shared.Properties;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Mensageiro.Shared.Models
{
    public class Topico : INotifyPropertyChanged
    {
        private string _nome;

        public Topico()
        {
        }

        /// <summary>
        /// Generico is true for codes up to 4. It is get-only, so setting Codigo later does not
        /// change it, and the parameterless constructor leaves it false.
        /// </summary>
        public Topico(short codigo, string nome)
        {
            this.Codigo = codigo;
            this.Nome = nome;
            this.Generico = codigo <= 4;
        }

        public Topico(short codigo, string nome, byte[] tipos, Mensagem mensagem)
        {
            Codigo = codigo;
            Nome = nome;
            Tipos = tipos;
            Mensagem = mensagem;
            Generico = codigo <= 4;
        }

        public short Codigo { get; set; }

        public string Nome
        {
            get => _nome;
            set
            {
                _nome = value;
                OnPropertyChanged();
            }
        }

        public List<string> Tags { get; set; } = new List<string>();
        public bool Generico { get; }
        /// <summary>
        /// False when Mensagem or its Anexos list is null, as well as when the list is empty.
        /// </summary>
        public bool TemAnexo => Mensagem?.Anexos?.Any() ?? false;

        public Mensagem Mensagem { get; set; } = new Mensagem();

        public int Texto { get; set; }
        /// <summary>
        /// Starts as an empty array, so Whatsapp and Email are false until channel bytes are
        /// assigned.
        /// </summary>
        public byte[] Tipos { get; set; } = { };
        public string MensagemView { get; set; }
        /// <summary>
        /// True when Tipos contains the byte value of ETopico.Whatsapp; Email below works the same
        /// way for ETopico.Email.
        /// </summary>
        public bool Whatsapp => Tipos.Contains((byte)ETopico.Whatsapp);
        public bool Email => Tipos.Contains((byte)ETopico.Email);

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Only Codigo is compared; Nome, Tags, Tipos and Mensagem are ignored.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }
            var t = (Topico)obj;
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
