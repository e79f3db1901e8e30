/*
 * Groups asynchronous messages under a Guid, a number, a description and an operator code, with a
 * flag marking the batch as processed.
 */
using System;
using System.Collections.Generic;

namespace Mensageiro.Shared.Models
{
    public class MensagemBatch
    {
        public Guid Guid { get; set; }
        public int Numero { get; set; }
        public string Descricao { get; set; }
        public int Operador { get; set; }
        /// <summary>
        /// Keyed by int. Dictionary.Add throws on a duplicate key, while the indexer silently
        /// replaces the existing entry.
        /// </summary>
        public Dictionary<int, MensagemAssincrona> MensagensAssincronas { get; set; } = new Dictionary<int, MensagemAssincrona>();
        public bool Processado { get; set; }

    }
}
