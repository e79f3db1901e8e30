/*
 * Exercises the shared helpers: the input validators, the file logger and its message boxes,
 * folder setup, topic attachments, batch numbering, the asynchronous send wrapper, and extension
 * methods on primitives, tasks and WinForms controls. Logger.Initialize and
 * Pastas.CarregarCaminhoDasPastas set static paths, so each test that uses them first points them
 * at a fresh folder from Ambiente.PastaNova. Message-box calls block until the box closes, so the
 * Caixa helper closes the box from a WinForms timer and returns its caption. Database-backed tests
 * go through Ambiente.Conexao.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using Mensageiro.Shared.Functions;
using Mensageiro.Shared.Models;
using Mensageiro.Shared.Repository;
using Xunit;

namespace Mensageiro.Shared.Tests
{
    public class FuncoesTests
    {
        /// <summary>
        /// Each row checks three independent validators. Row one shows that extension checks ignore
        /// case. Row three shows that ".png" is an allowed extension but not a document one. The
        /// inputs "-1" and "1 2" show that IsNumeric rejects a sign and an inner space.
        /// </summary>
        [Theory]
        [InlineData("123", true, ".PDF", true, ".pdf", true)]
        [InlineData("-1", false, ".exe", false, ".PDF", false)]
        [InlineData("1 2", false, ".png", true, ".png", false)]
        public void Validadores_NumerosEExtensoes(string texto, bool numerico, string extensao, bool valida, string documento, bool ehDocumento)
        {
            Assert.Equal(numerico, Validadores.IsNumeric(texto));
            Assert.Equal(valida, Validadores.IsValidExtension(extensao));
            Assert.Equal(ehDocumento, Validadores.IsDocumentExtension(documento));
        }

        /// <summary>
        /// CodigoValido accepts only positive integers but still writes the parsed value to the out
        /// parameter. For example, "-5" returns false yet sets codigo to -5, while text that does
        /// not parse ("abc", " ") leaves 0.
        /// </summary>
        [Theory]
        [InlineData("12", true, 12)]
        [InlineData("-5", false, -5)]
        [InlineData("abc", false, 0)]
        [InlineData(" ", false, 0)]
        public void Validadores_CodigoValido(string texto, bool valido, int esperado)
        {
            Assert.Equal(valido, Validadores.CodigoValido(texto, out var codigo));
            Assert.Equal(esperado, codigo);
        }

        [Fact]
        public void Logger_EFeedback_EscrevemNoArquivoDoDiaEAvisam()
        {
            // The root is passed with a trailing slash, and the log file is expected at
            // root/Log/"Chat dd-MM-yyyy.txt" for today's date.
            var raiz = Ambiente.PastaNova();
            Logger.Initialize(raiz + "/", "Chat");
            Logger.Info("iniciado");
            Logger.Warn("atenção");

            // A blank title ("   ") falls back to "Atenção", while a given title is shown as is.
            // Feedback.Error logs its text together with the exception's message, which gives the
            // third log line.
            Assert.Equal("Erro", Caixa(() => Feedback.Error("falhou", new Exception("motivo"))));
            Assert.Equal("Atenção", Caixa(() => MsgBox.Warn("cuidado", "   ")));
            Assert.Equal("Título", Caixa(() => MsgBox.Info("pronto", "Título")));
            var linhas = File.ReadAllLines(Path.Combine(raiz, "Log", $"Chat {DateTime.Today:dd-MM-yyyy}.txt"));
            Assert.EndsWith("INFO: iniciado", linhas[0]);
            Assert.EndsWith("ALERTA: atenção", linhas[1]);
            Assert.Contains("ERRO: falhou - motivo", linhas[2]);

            // A writer that holds the lock past the 5 s wait costs this line, not the caller.
            var trava = (System.Threading.ReaderWriterLock)typeof(Logger).GetField("FileLocker", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // The two events form a handshake. ocupada tells the test that the writer lock is
            // held, and liberar lets the owner thread release the lock only after the Logger call
            // has returned.
            var ocupada = new System.Threading.ManualResetEventSlim();
            var liberar = new System.Threading.ManualResetEventSlim();
            var dono = new System.Threading.Thread(() => { trava.AcquireWriterLock(-1); ocupada.Set(); liberar.Wait(); trava.ReleaseWriterLock(); });
            dono.Start();
            ocupada.Wait();
            // Record.Exception captures any throw, so the lock is released and the thread joined
            // before the assertion runs. A failing assertion here would otherwise leave the owner
            // thread blocked forever.
            var erro = Record.Exception(() => Logger.Info("esperou"));
            liberar.Set();
            dono.Join();
            Assert.Null(erro);
        }

        /// <summary>
        /// Runs a call that shows a message box, closes the box and gives its caption.
        /// </summary>
        private static string Caixa(Action mostrar)
        {
            string titulo = null;
            // A WinForms timer ticks through the message loop that a modal box pumps while mostrar
            // blocks, so the tick fires while the box is open.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // The OpenForms collection is copied first because closing a form removes it from
                // that collection during enumeration. If several forms are open, the caption of
                // the last one is returned.
                foreach (var caixa in Application.OpenForms.Cast<Form>().ToList())
                {
                    titulo = caixa.Text;
                    caixa.Close();
                }
            };
            timer.Start();
            mostrar();
            // The timer is disposed so that no later tick can close forms that belong to other
            // code.
            timer.Dispose();
            return titulo;
        }

        [Fact]
        public void Pastas_CriaAsPastasDoServidor()
        {
            var raiz = Ambiente.PastaNova();
            // Loading the paths both derives them from the root and creates the folders on disk.
            Pastas.CarregarCaminhoDasPastas(raiz);

            Assert.Equal(Path.Combine(raiz, "Arquivo", "Topicos"), Pastas.PastaTopicos);
            Assert.True(Directory.Exists(Pastas.PastaTopicos) && Directory.Exists(Path.Combine(raiz, "Mensageiro")));
        }

        [Fact]
        public void AnexoService_TransfereEListaOsArquivosValidosDoTopico()
        {
            // AnexoService works under the folders that Pastas holds, so the folders are loaded
            // first.
            Pastas.CarregarCaminhoDasPastas(Ambiente.PastaNova());
            var origem = Ambiente.PastaNova();
            AnexoService.TransferirArquivoTopico(8, new[] { Ambiente.Arquivo(origem, "tabela.xlsx"), Ambiente.Arquivo(origem, "virus.exe") });

            // Only the .xlsx file comes back, so the .exe is not listed, and Single also checks
            // that exactly one file is listed.
            var anexo = AnexoService.BuscaArquivosValidosDoTopico(8).Single();
            Assert.Equal(("tabela.xlsx", ".xlsx"), (anexo.Name, anexo.Extension));
            Assert.Empty(AnexoService.BuscaArquivosValidosDoTopico(9));
        }

        [Fact]
        public void MensagemBatchService_NumeraEmSequencia()
        {
            // The test only requires that two consecutive Create calls get numbers one apart and
            // distinct Guids.
            var primeiro = MensagemBatchService.Create("Cobrança", Ambiente.Conexao);
            var segundo = MensagemBatchService.Create("Aviso", Ambiente.Conexao);

            Assert.Equal((primeiro.Numero + 1, "Aviso"), (segundo.Numero, segundo.Descricao));
            Assert.NotEqual(primeiro.Guid, segundo.Guid);
        }

        [Fact]
        public async Task MensagemAssincrona_Processar_AvisaOkOuErro()
        {
            Logger.Initialize(Ambiente.PastaNova() + "/", "Envio");
            var avisos = new List<MensagemAssincronaEventArgs>();
            var ok = new MensagemAssincrona { Enviar = () => Task.CompletedTask };
            // Enviar throws synchronously instead of returning a faulted task. Processar still
            // reports the failure through the event, because awaiting it must not throw.
            var falha = new MensagemAssincrona { Enviar = () => throw new InvalidOperationException("sem rede") };
            ok.MensagemEnviadaEvent += (s, e) => avisos.Add(e);
            falha.MensagemEnviadaEvent += (s, e) => avisos.Add(e);

            await ok.Processar();
            await falha.Processar();

            // A success is reported with Error false and an empty Message, while a failure carries
            // the exception's message.
            Assert.Equal(new[] { (false, ""), (true, "sem rede") }, avisos.Select(a => (a.Error, a.Message)));
        }

        [Fact]
        public void Extensoes()
        {
            var arquivo = Ambiente.Arquivo(Ambiente.PastaNova(), "a.txt");
            // WhenAll over two faulted tasks gives one task that holds both exceptions. Waiting on
            // AsyncWaitHandle blocks until it completes without rethrowing, unlike Wait().
            var falha = Task.WhenAll(Task.FromException(new Exception("um")), Task.FromException(new Exception("dois")));
            ((IAsyncResult)falha).AsyncWaitHandle.WaitOne();

            Assert.Equal((1, 0), (true.Bit(), false.Bit()));
            Assert.Equal("2026-01-02 15:04:05", new DateTime(2026, 1, 2, 15, 4, 5).ToSqlString());
            // IsNullOrEmpty works on a null receiver, so the first call does not throw.
            Assert.True(((int[])null).IsNullOrEmpty() && new int[0].IsNullOrEmpty() && !new[] { 1 }.IsNullOrEmpty());
            Assert.True("Mariana".Contains("ANA", StringComparison.OrdinalIgnoreCase));
            // This Contains overload returns false for a null string instead of throwing.
            Assert.False(((string)null).Contains("a", StringComparison.Ordinal));
            // GetExceptions puts each inner exception's message on its own line, with a newline
            // after every message, and returns "" when there is none.
            Assert.Equal("um" + Environment.NewLine + "dois" + Environment.NewLine, falha.GetExceptions());
            Assert.Equal("", Task.CompletedTask.GetExceptions());
            // GetBase64 reads the file's bytes and returns them as Base64 text.
            Assert.Equal("YS50eHQ=", Encryption.GetBase64(arquivo));
        }

        [Fact]
        public void Extensoes_DeControles()
        {
            using (var form = new Form())
            {
                var texto = new RichTextBox { ForeColor = Color.Black };
                var grade = new DataGridView { DataSource = new List<Forcli> { new Forcli(1, "Ana"), new Forcli(2, "Bia") } };
                form.Controls.AddRange(new Control[] { texto, grade });
                // Showing the form creates the control handles, which the grid needs before its
                // bound rows can be selected.
                form.Show();

                // The coloured append is checked by selecting the appended text back and reading
                // SelectionColor.
                texto.AppendText("ok", Color.Red);
                texto.Select(0, 2);
                Assert.Equal(("ok", Color.Red.ToArgb()), (texto.Text, texto.SelectionColor.ToArgb()));

                // Rows are matched by entity equality, which for Forcli compares only Codigo. So a
                // Forcli with code 2 and an empty name finds the second row, selects it and moves
                // CurrentCell there.
                grade.SelecionaLinhaPorEntidade(new Forcli(2, ""));
                Assert.Equal((true, 1), (grade.Rows[1].Selected, grade.CurrentCell.RowIndex));
            }
        }
    }
}
