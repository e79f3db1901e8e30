/*
 * Validates user input: digit-only strings, allowed attachment extensions, which extensions count
 * as documents, and whether text is a positive integer code.
 */
using System;
using System.Text.RegularExpressions;

namespace Mensageiro.Shared.Functions
{
    public static class Validadores
    {
        /// <summary>
        /// Needs at least one ASCII digit and nothing else: no sign, spaces or decimal point.
        /// </summary>
        private static readonly Regex Numeric = new Regex("^[0-9]+$");

        public static bool IsNumeric(string value)
        {
            return Numeric.IsMatch(value);
        }

        public static bool IsValidExtension(string value)
        {
            var valid = new[]
                {".xls", ".xlsx", ".doc", ".docx", ".pdf", ".rtf", ".jpg", ".jpeg", ".png", ".xml", ".mp4", ".avi"};
            // The value must include the leading dot; case is ignored, so ".PDF" passes.
            return Array.Exists(valid, extension => extension.Equals(value, StringComparison.OrdinalIgnoreCase));
        }

        public static bool IsDocumentExtension(string ext)
        {
            // Case-sensitive, unlike IsValidExtension, and image types return false.
            switch (ext)
            {
                case ".pdf":
                case ".xlsx":
                case ".xls":
                case ".doc":
                case ".docx":
                case ".rtf":
                case ".xml":
                case ".mp4":
                case ".avi":
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// codigo always receives the parsed number, even when the result is false: "12" gives 12
        /// and true, "-5" gives -5 and false, and "abc" gives 0 and false.
        /// </summary>
        public static bool CodigoValido(string texto, out int codigo)
        {
            if (string.IsNullOrWhiteSpace(texto)) texto = "0";
            var n = 0;
            if (!int.TryParse(texto, out n)) texto = "0";
            if (n <= 0) texto = "0";
            codigo = n;
            return texto != "0";
        }
    }
}
