/*
 * A short messenger program that uses the library as the messenger programs do. From the Commander
 * .ini given as its first argument (whose folder stands for the server's folder) it starts the
 * Logger and Pastas, connects, loads the channels, opens FormContatos for the message type given
 * as its second argument and, after OK, creates one message for each chosen recipient and prints
 * their numbers.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CentralCompumateCS.net;
using Mensageiro.Shared.Forms;
using Mensageiro.Shared.Functions;
using Mensageiro.Shared.Models;
using Mensageiro.Shared.Repository;

namespace Mensageiro.Shared.Exemplo
{
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            var commander = new Commander { Path = args[0], Operador = 1 };
            var pasta = Path.GetDirectoryName(Path.GetFullPath(args[0]));
            Logger.Initialize(pasta + Path.DirectorySeparatorChar, "Exemplo");
            Pastas.CarregarCaminhoDasPastas(pasta);
            var conexao = new AdvancedConnection();
            try
            {
                ConnectionService.Inicializar(commander, conexao);
            }
            catch (InvalidOperationException e)
            {
                Feedback.Error(e.Message, e);
                return;
            }
            ModuloService.InicializarOuAtualizar(conexao);

            var tipo = (TipoMensagem)Enum.Parse(typeof(TipoMensagem), args.Length > 1 ? args[1] : "Email", true);
            using (var form = new FormContatos(conexao, tipo, null))
            {
                if (form.ShowDialog() != DialogResult.OK) return;
                var destinos = tipo == TipoMensagem.Email ? form.GetEmails.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries) : form.GetNumeros.ToArray();
                foreach (var destino in destinos)
                {
                    var numero = MensagemService.CriarMensagem(conexao, commander, "Exemplo", "Mensagem de exemplo", "Olá!", new string[0],
                        email: tipo == TipoMensagem.Email ? destino : "", telefone: tipo == TipoMensagem.Email ? "" : destino);
                    Console.WriteLine($"Mensagem {numero} para {destino}");
                }
            }
        }
    }
}
