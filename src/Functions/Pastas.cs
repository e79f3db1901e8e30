/*
 * Derives the archive, messenger and topics folder paths from the server root and creates any that
 * are missing. CarregarCaminhoDasPastas must run before the static paths are read, as they stay
 * null until then.
 */
using System.IO;

namespace Mensageiro.Shared.Functions
{
    public static class Pastas
    {
        public static string PastaDranolix;
        public static string PastaArquivo;
        public static string PastaMensageiro { get; private set; }

        public static string PastaTopicos;
        public static void CarregarCaminhoDasPastas(string caminhoServidor)
        {
            // Combining with an empty string leaves the root unchanged.
            PastaDranolix = Path.Combine("", caminhoServidor);
            PastaArquivo = Path.Combine(PastaDranolix, "Arquivo");
            PastaMensageiro = Path.Combine(PastaDranolix, "Mensageiro");
            // Topics sits inside Arquivo: root "X:\Server" gives "X:\Server\Arquivo\Topicos".
            PastaTopicos = Path.Combine(PastaArquivo, "Topicos");

            if (!Directory.Exists(PastaArquivo))
                Directory.CreateDirectory(PastaArquivo);
            if (!Directory.Exists(PastaMensageiro))
                Directory.CreateDirectory(PastaMensageiro);
            if (!Directory.Exists(PastaTopicos))
                Directory.CreateDirectory(PastaTopicos);
        }
    }
}
