/*
 * Outcome of an asynchronous send: a message text and an error flag. Ok gives "" and false; Erro
 * gives the text and true, replacing a null text with "" so the factories never produce a null
 * Message.
 */
using System;

namespace Mensageiro.Shared.Models
{
    public class MensagemAssincronaEventArgs : EventArgs
    {
        public string Message { get; set; }
        public bool Error { get; set; }
        public static MensagemAssincronaEventArgs Erro(string error)
        {
            return new MensagemAssincronaEventArgs(error ?? "", true);
        }
        public static MensagemAssincronaEventArgs Ok()
        {
            return new MensagemAssincronaEventArgs("", false);
        }
        public MensagemAssincronaEventArgs(string message = "", bool error = false)
        {
            Message = message;
            Error = error;
        }
    }
}
