/*
 * Represents one stored message with its status, text, topic code, recipients, dates and optional
 * automatic-message code. MessageID, Numero and DataCriacao are set only by the full constructor,
 * and Anexos can be set only there too, so the parameterless constructor leaves them at their
 * defaults. Equality and hashing use MessageID alone.
 */
using System;
using System.Collections.Generic;

namespace Mensageiro.Shared.Models
{
    public class MensagemCrua
    {
        public Guid MessageID { get; }
        public int Numero { get; }
        public DateTime DataCriacao { get; }
        public StatusMensagem Status { get; set; }
        public string Mensagem { get; set; }
        public short Topico { get; set; }
        public bool Anexos { get; private set; }
        public int? Forcli { get; set; }
        public DateTime? DataAgendamento { get; set; }
        public DateTime? DataProcessamento { get; set; }
        public string Email { get; set; }
        public string Telefone { get; set; }
        public int? MensagemAutomatica { get; set; }
        public string Assunto { get; set; }
        /// <summary>
        /// Null, zero or negative codes give false; MensagemAutomatica = 3 gives true.
        /// </summary>
        public bool Automatica => MensagemAutomatica.GetValueOrDefault() > 0;

        /// <summary>
        /// Only StatusMensagem.Processada counts as sent.
        /// </summary>
        public bool FoiEnviada() => Status == StatusMensagem.Processada;
        public bool TemAnexos() => Anexos;

        public MensagemCrua() { }

        /// <summary>
        /// The status byte is cast to StatusMensagem with no range check, so a byte with no named
        /// member still builds an object, and FoiEnviada then returns false. Assunto is not set
        /// here and stays null.
        /// </summary>
        public MensagemCrua(Guid id, int numero, DateTime criacao, byte status, string mensagem, short topico, bool anexos, int? forcli, DateTime? datagenda, DateTime?
             dataproc, string email, string fone, int? msgauto)
        {
            MessageID = id;
            Numero = numero;
            DataCriacao = criacao;
            Status = (StatusMensagem)status;
            Mensagem = mensagem;
            Topico = topico;
            Anexos = anexos;
            Forcli = forcli;
            DataAgendamento = datagenda;
            DataProcessamento = dataproc;
            Email = email;
            Telefone = fone;
            MensagemAutomatica = msgauto;
        }

        /// <summary>
        /// Messages are equal when their MessageID is equal, even if status or text differ.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || !(obj is MensagemCrua)) return false;
            var t = (MensagemCrua)obj;

            return MessageID == t.MessageID;
        }

        public override int GetHashCode()
        {
            return MessageID.GetHashCode();
        }
    }
}
