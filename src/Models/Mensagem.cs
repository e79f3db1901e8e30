/*
 * Message text plus a list of attachments that starts empty, so AddAnexo works at once.
 * RemoveAnexo matches through Anexo.Equals, that is by file path, and removes only the first
 * match.
 */
using System.Collections.Generic;

namespace Mensageiro.Shared.Models
{
    public class Mensagem
    {
        public List<Anexo> Anexos { get; set; } = new List<Anexo>();
        public string Descricao { get; set; }

        public void AddAnexo(Anexo anexo)
        {
            Anexos.Add(anexo);
        }

        public void RemoveAnexo(Anexo anexo)
        {
            Anexos.Remove(anexo);
        }
    }
}
