/*
 * Describes a source by code, caller, description and topic code. Only Topico raises
 * PropertyChanged, so views bound to Codigo, Caller or Descricao are not told when those change.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Mensageiro.Shared.Models
{
    public class Origem : INotifyPropertyChanged
    {
        private short _topico;

        public Origem()
        {
        }

        /// <summary>
        /// Setting Topico here raises PropertyChanged, but no handler can be attached before
        /// construction ends, so nobody receives it.
        /// </summary>
        public Origem(int codigo, string caller, string descricao, short topico)
        {
            this.Codigo = codigo;
            this.Caller = caller;
            this.Descricao = descricao;
            this.Topico = topico;
        }

        public int Codigo { get; set; }
        public string Caller { get; set; }
        public string Descricao { get; set; }

        public short Topico
        {
            get => _topico;
            set
            {
                _topico = value;
                OnPropertyChanged();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in "Topico" when the setter calls this. The event fires on every
        /// set, even when the value does not change.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
