/*
 * Holds a contact with a double Controle and an int Codigo, a description, and an optional phone
 * and email. Three constructors cover phone plus email, phone only, and email only. An email
 * string that MailAddress cannot parse leaves Email null instead of throwing. Tipos is set by none
 * of the constructors.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Net.Mail;

namespace Mensageiro.Shared.Models
{
    public class Contato
    {
        public double Controle { get; }
        public int Codigo { get; }
        public string Descricao { get; set; }
        public Telefone Fone { get; set; }
        public MailAddress Email { get; set; }
        public IEnumerable<ETipoContato> Tipos { get; set; }
        /// <summary>
        /// MailAddress throws on null, empty or badly formed text; the catch turns each of those
        /// cases into a null Email.
        /// </summary>
        public Contato(double controle, int codigo, string descricao, Telefone fone, string email)
        {
            this.Controle = controle;
            this.Codigo = codigo;
            this.Descricao = descricao;
            this.Fone = fone;
            try
            {
                this.Email = new MailAddress(email);
            }
            catch
            {
                this.Email = null;
            }
        }
        /// <summary>
        /// Email stays null with this overload.
        /// </summary>
        public Contato(double controle, int codigo, string descricao, Telefone fone)
        {
            this.Controle = controle;
            this.Codigo = codigo;
            this.Descricao = descricao;
            this.Fone = fone;
        }
        /// <summary>
        /// Fone stays null with this overload.
        /// </summary>
        public Contato(double controle, int codigo, string descricao, string email)
        {
            this.Controle = controle;
            this.Codigo = codigo;
            this.Descricao = descricao;
            try
            {
                this.Email = new MailAddress(email);
            }
            catch
            {
                this.Email = null;
            }
        }

    }
}
