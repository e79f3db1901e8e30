/*
 * Describes an attachment file by its path, its display name, the extension taken from the path
 * and a MIME type derived from that extension. The constructor rejects extensions that Validadores
 * does not accept. Two Anexo objects are equal when their paths are equal, which is how
 * Mensagem.RemoveAnexo finds one.
 */
using Mensageiro.Shared.Functions;
using System;
using System.IO;
using System.Web;

namespace Mensageiro.Shared.Models
{
    public class Anexo
    {
        public string Filepath { get; set; }
        public string Name { get; set; }
        public string Extension { get; set; }
        public string Mimetype { get; set; }

        /// <summary>
        /// The extension comes from filepath, not from name. An extension Validadores rejects
        /// throws before Mimetype is set, and ".mp4" is matched case-insensitively while every
        /// other extension goes through MimeMapping.
        /// </summary>
        public Anexo(string filepath, string name)
        {
            this.Name = name;
            this.Filepath = filepath;
            this.Extension = Path.GetExtension(filepath);
            if (!Validadores.IsValidExtension(this.Extension)) throw new InvalidOperationException("Extensão inválida");
            if (this.Extension.Equals(".mp4", StringComparison.OrdinalIgnoreCase))
            {
                Mimetype = "video/mp4";
            }
            else
            {
                Mimetype = MimeMapping.GetMimeMapping(this.Extension);
            }
        }

        /// <summary>
        /// Paths are compared with ordinal, case-sensitive string equality, so "A.pdf" and "a.pdf"
        /// are different attachments.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || !(obj is Anexo)) return false;
            var t = (Anexo)obj;

            return this.Filepath == t.Filepath;
        }

        public override int GetHashCode()
        {
            return this.Filepath.GetHashCode();
        }
    }
}
