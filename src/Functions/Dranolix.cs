/*
 * Builds the administrator password from today's date as text: day plus month plus 22 on even days
 * or 11 on odd days, so day 14 of month 3 gives "39".
 */
using System;

namespace Mensageiro.Shared.Functions
{
    class Dranolix
    {
        public static string SenhaAdministrador()
        {
            int temp;
            if (DateTime.Now.Day % 2 == 0) temp = 22; else temp = 11;

            return (DateTime.Now.Day + DateTime.Now.Month + temp).ToString();
        }
    }
}
