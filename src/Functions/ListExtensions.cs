/*
 * Treats a null sequence the same as one with no items.
 */
using System.Collections.Generic;
using System.Linq;

namespace Mensageiro.Shared.Functions
{
    public static class ListExtensions
    {
        /// <summary>
        ///     Checks if a IEnumerable has an Items or Not
        /// </summary>
        public static bool IsNullOrEmpty<T>(this IEnumerable<T> source)
        {
            if (source == null)
                return true;
            // Any stops at the first element, so a lazy sequence is not fully enumerated.
            return !source.Any();
        }
    }
}
