/*
 * Reads a phone number written as one text, DDI + DDD + Fone, as ForcliService joins it. Spaces,
 * dashes, dots and parentheses are dropped; what is left must be an optional two-digit DDI (with
 * or without "+"), a two-digit DDD and a number of 8 or 9 digits, or it is no phone number.
 */
using Mensageiro.Shared.Models;
using System.Text.RegularExpressions;

namespace Mensageiro.Shared.Repository
{
    public static class TelefoneService
    {
        private static readonly Regex Formato = new Regex(@"^(?:\+?(\d{2}))?(\d{2})(\d{8,9})$");

        /// <summary>
        /// Gives null when the text is no phone number; without a DDI, Telefone's default is used.
        /// </summary>
        public static Telefone TryParse(string texto)
        {
            if (texto is null) return null;
            var match = Formato.Match(Regex.Replace(texto, @"[\s\-\.\(\)]", ""));
            if (!match.Success) return null;
            var ddi = match.Groups[1].Success ? "+" + match.Groups[1].Value : null;
            return new Telefone(match.Groups[3].Value, match.Groups[2].Value, ddi);
        }
    }
}
