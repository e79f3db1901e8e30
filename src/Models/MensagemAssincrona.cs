/*
 * Pairs a message with a Func<Task> that sends it. Processar awaits that delegate and reports the
 * outcome to MensagemEnviadaEvent as Ok or Erro, logging as it goes.
 */
using System;
using System.Threading.Tasks;
using Mensageiro.Shared.Functions;

namespace Mensageiro.Shared.Models
{
    public class MensagemAssincrona : Mensagem
    {
        /// <summary>
        /// A public delegate field rather than an event, so outside code can reassign it or invoke
        /// it directly.
        /// </summary>
        public EventHandler<MensagemAssincronaEventArgs> MensagemEnviadaEvent;
        public Func<Task> Enviar { get; set; }

        public virtual void MensagemEnviada(MensagemAssincronaEventArgs e)
        {
            MensagemEnviadaEvent?.Invoke(this, e);
        }

        /// <summary>
        /// When Enviar is null, only the first log line runs and no event is raised. Any exception
        /// from Enviar, or from an Ok handler, is caught and reported as an Erro event, so it never
        /// reaches the awaiting caller.
        /// </summary>
        public async Task Processar()
        {
            try
            {
                Logger.Info("Processando mensagem " + this.Descricao);
                if (Enviar != null)
                {
                    await Enviar();
                    Logger.Info("Enviou");
                    MensagemEnviada(MensagemAssincronaEventArgs.Ok());
                }
            }
            catch (Exception e)
            {
                MensagemEnviada(MensagemAssincronaEventArgs.Erro(e.Message));
                Logger.Info("Erro");
            }
        }

    }
}
