/*
 * Pairs each log level with the matching message box, so an event is written to the log file
 * before the user sees it. Each call blocks until the user closes the box.
 */
using System;

namespace Mensageiro.Shared.Functions
{
    public static class Feedback
    {
        public static void Error(string mensagem, Exception erro, EPrioridade prioridade = EPrioridade.Baixa,
            string titulo = "")
        {
            Logger.Error(mensagem, erro, prioridade);
            MsgBox.Error(mensagem, titulo);
        }

        public static void Aviso(string mensagem, string titulo = "")
        {
            Logger.Warn(mensagem);
            MsgBox.Warn(mensagem, titulo);
        }

        public static void Info(string mensagem, string titulo = "")
        {
            Logger.Info(mensagem);
            MsgBox.Info(mensagem, titulo);
        }
    }
}
