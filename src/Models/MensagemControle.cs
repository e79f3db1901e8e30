/*
 * Links a Topico and a Forcli code to a message Guid, with optional numeric and Guid control
 * values that may be null.
 */
using System;

namespace Mensageiro.Shared.Models
{
    public class MensagemControle
    {
        public Topico Topico { get; set; }
        public int Forcli { get; set; }
        public Guid MessageID { get; set; }
        public double? Controle { get; set; }
        public Guid? ControleID { get; set; }
    }
}
