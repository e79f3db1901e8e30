/*
 * Formats a date as sortable year-month-day text with 24-hour time.
 */
using System;

namespace Mensageiro.Shared.Functions
{
    public static class DateTimeExtensions
    {
        public static string ToSqlString(this DateTime dateTime) => dateTime.ToString("yyyy-MM-dd HH:mm:ss");
    }
}
