/*
 * Appends text in a given colour by moving an empty selection to the end and colouring it.
 */
using System.Windows.Forms;

namespace Mensageiro.Shared.Functions
{
    public static class RichTextBoxExtensions
    {
        public static void AppendText(this RichTextBox box, string text, System.Drawing.Color color)
        {
            box.SelectionStart = box.TextLength;
            box.SelectionLength = 0;

            box.SelectionColor = color;
            box.AppendText(text);
            // Restores the default colour so text added later is not tinted.
            box.SelectionColor = box.ForeColor;
        }
    }
}
