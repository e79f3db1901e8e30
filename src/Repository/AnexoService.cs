/*
 * Works with topic attachment files on disk. One method copies local files into a per-topic folder
 * under Pastas.PastaTopicos. The other lazily lists a topic folder under Pastas.PastaTopicos as
 * Anexo objects. Both are static and keep no state.
 */
using Mensageiro.Shared.Functions;
using Mensageiro.Shared.Models;
using System;
using System.Collections.Generic;
using System.IO;

namespace Mensageiro.Shared.Repository
{
    public static class AnexoService
    {
        public static void TransferirArquivoTopico(int topico, IEnumerable<string> arquivos)
        {
            var pastaArquivoTopico = Pastas.PastaTopicos;
            // CreateDirectory does nothing when the folder already exists, so both calls can be
            // repeated.
            Directory.CreateDirectory(pastaArquivoTopico);

            var pastaModelo = pastaArquivoTopico + "/" + topico;
            Directory.CreateDirectory(pastaModelo);

            foreach (var arquivo in arquivos)
            {
                var destination = Path.Combine(pastaModelo, Path.GetFileName(arquivo));
                // File.Copy without the overwrite flag throws IOException if a file with the same
                // name is already in the topic folder.
                File.Copy(arquivo, destination);
            }
        }

        public static IEnumerable<Anexo> BuscaArquivosValidosDoTopico(int topico)
        {
            var pasta = Path.Combine(Pastas.PastaTopicos, topico.ToString());
            // The method is an iterator, so this check and the file listing run only when the
            // caller enumerates the result.
            if (!Directory.Exists(pasta)) yield break;

            var arquivos = Directory.GetFiles(pasta);

            foreach (var arquivo in arquivos)
            {
                Anexo anexo;
                // Any exception from the Anexo constructor drops that file silently and moves on
                // to the next one.
                try
                {
                    anexo = new Anexo(arquivo, Path.GetFileName(arquivo));
                }
                catch(Exception)
                {
                    continue;
                }
                yield return anexo;
            }
        }
    }
}
