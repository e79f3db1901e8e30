/*
 * Collects the message of every exception a task faulted with, one per line, or an empty string if
 * it did not fault.
 */
using System;
using System.Text;
using System.Threading.Tasks;

namespace Mensageiro.Shared.Functions
{
    public static class TaskExtensions
    {
        public static string GetExceptions(this Task task)
        {
            // Flatten unwraps nested AggregateExceptions so each inner failure is listed on its
            // own.
            var exceptions = task.Exception?.Flatten().InnerExceptions;
            if (exceptions is null) return string.Empty;
            var msg = new StringBuilder();
            foreach (var error in exceptions)
                msg.AppendLine(error.Message);
            return msg.ToString();
        }
    }
}
