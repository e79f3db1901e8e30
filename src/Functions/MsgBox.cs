/*
 * Wraps the Windows Forms message box in fixed button and icon sets, each with a default caption
 * used when the title is null, empty or only whitespace. Error, Warn and Info only inform the
 * user; Question, Proceed and Retry return the button pressed so the caller can branch on it. All
 * of them block the calling thread until the box is closed.
 */
using System.Windows.Forms;

namespace Mensageiro.Shared.Functions
{
    public class MsgBox
    {
        /// <summary>
        /// Shows the Hand (stop) icon with an OK button; a title of "   " falls back to the caption
        /// "Erro".
        /// </summary>
        public static void Error(string mensagem, string titulo = "")
        {
            if (string.IsNullOrWhiteSpace(titulo))
                MessageBox.Show(mensagem, "Erro", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            else
                MessageBox.Show(mensagem, titulo, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }

        /// <summary>
        /// Exclamation icon with OK; default caption "Atenção".
        /// </summary>
        public static void Warn(string mensagem, string titulo = "")
        {
            if (string.IsNullOrWhiteSpace(titulo))
                MessageBox.Show(mensagem, "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            else
                MessageBox.Show(mensagem, titulo, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        /// <summary>
        /// Asterisk (information) icon with OK; default caption "Info".
        /// </summary>
        public static void Info(string mensagem, string titulo = "")
        {
            if (string.IsNullOrWhiteSpace(titulo))
                MessageBox.Show(mensagem, "Info", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            else
                MessageBox.Show(mensagem, titulo, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// Returns DialogResult.Yes or DialogResult.No.
        /// </summary>
        public static DialogResult Question(string mensagem, string titulo = "")
        {
            if (string.IsNullOrWhiteSpace(titulo))
                return MessageBox.Show(mensagem, "Pergunta", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            return MessageBox.Show(mensagem, titulo, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        }

        /// <summary>
        /// Returns OK or Cancel; pressing Escape or closing the box gives Cancel.
        /// </summary>
        public static DialogResult Proceed(string mensagem, string titulo = "")
        {
            if (string.IsNullOrWhiteSpace(titulo))
                return MessageBox.Show(mensagem, "Continuar?", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);
            return MessageBox.Show(mensagem, titulo, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);
        }

        /// <summary>
        /// Returns Retry or Cancel, with the Hand icon used for errors.
        /// </summary>
        public static DialogResult Retry(string mensagem, string titulo = "")
        {
            if (string.IsNullOrWhiteSpace(titulo))
                return MessageBox.Show(mensagem, "Tentar novamente", MessageBoxButtons.RetryCancel, MessageBoxIcon.Hand);
            return MessageBox.Show(mensagem, titulo, MessageBoxButtons.RetryCancel, MessageBoxIcon.Hand);
        }
    }
}
