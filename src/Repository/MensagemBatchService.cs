/*
 * Hands out message batches numbered from a process-wide counter. Each batch also gets a fresh
 * Guid and the given description, and nothing is written to the database.
 */
using Mensageiro.Shared.Models;
using System;
using System.Data.SqlClient;
using System.Threading;

namespace Mensageiro.Shared.Repository
{
    public static class MensagemBatchService
    {
        private static int _nextId;

        /// <summary>
        /// Cria o batch com o próximo número sequencial
        /// </summary>
        public static MensagemBatch Create(string descricao, AdvancedConnection connection)
        {
            // Interlocked keeps numbers unique across threads. They start at 1 in each process and
            // restart after a restart. After int.MaxValue the counter wraps to int.MinValue.
            var id = Interlocked.Increment(ref _nextId);
            return new MensagemBatch()
            {
                Guid = Guid.NewGuid(),
                Numero = id,
                Descricao = descricao
            };
        }
    }
}
