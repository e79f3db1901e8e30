/*
 * Substring test with a chosen comparison; a null source gives false because the null int?
 * compares false with 0.
 */
using System;

namespace Mensageiro.Shared.Functions
{
    public static class StringExtensions
    {
        public static bool Contains(this string source, string toCheck, StringComparison comp)
        {
            return source?.IndexOf(toCheck, comp) >= 0;
        }
    }
}
