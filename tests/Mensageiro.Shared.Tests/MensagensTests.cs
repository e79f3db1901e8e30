/*
 * Tests MensagemService against the database and the message folders: creating a message with
 * files, reading it back by number, changing its status, recording send errors, and re-creating
 * the day's failed messages. xUnit builds a new instance for each test, so the constructor gives
 * every test its own fresh folder tree. Every message is made through Criar with topic 7 and the
 * same e-mail, phone and automatic flag, and the read-back checks compare against those values.
 */
using System;
using System.IO;
using System.Linq;
using Mensageiro.Shared.Functions;
using Mensageiro.Shared.Models;
using Mensageiro.Shared.Repository;
using Xunit;

namespace Mensageiro.Shared.Tests
{
    public class MensagensTests
    {
        public MensagensTests()
        {
            Pastas.CarregarCaminhoDasPastas(Ambiente.PastaNova());
        }

        /// <summary>
        /// Creates a message with the given text and files and returns its new Numero.
        /// </summary>
        private static int Criar(string texto, params string[] arquivos) =>
            MensagemService.CriarMensagem(Ambiente.Conexao, Ambiente.Commander, "Teste", "Teste", texto, arquivos, 7,
                email: "ana@exemplo.com", telefone: "+5551999990001", automatica: true);

        [Fact]
        public void CriarMensagem_CopiaOsArquivosParaAPastaDaMensagem()
        {
            var numero = Criar("Com anexo", Ambiente.Arquivo(Ambiente.PastaNova(), "boleto.pdf"));

            Assert.True(numero > 0);
            Assert.Equal("boleto.pdf", File.ReadAllText(Path.Combine(Pastas.PastaMensageiro, numero.ToString(), "boleto.pdf")));
        }

        [Fact]
        public void SelecionarPeloNumero_DaAMensagemGuardada()
        {
            // The text holds single quotes, so the read-back checks that they survive storage
            // unchanged.
            var numero = Criar("Olá, 'Ana'");
            // Assunto is not among Criar's arguments, so it is written directly to check that the
            // read-back maps it.
            Ambiente.Sql($"UPDATE WEBMESSAGES..Mensagens SET Assunto = 'Cobrança' WHERE Numero = {numero}");

            var msg = MensagemService.SelecionarPeloNumero(numero, Ambiente.Conexao);

            Assert.Equal(("Olá, 'Ana'", (short)7, false, null, "ana@exemplo.com", "+5551999990001", true, "Cobrança"),
                (msg.Mensagem, msg.Topico, msg.TemAnexos(), msg.Forcli, msg.Email, msg.Telefone, msg.Automatica, msg.Assunto));
            Assert.Equal(DateTime.Today, msg.DataCriacao.Date);
            Assert.False(msg.FoiEnviada());
            // An unknown number throws InvalidOperationException rather than returning null.
            Assert.Throws<InvalidOperationException>(() => MensagemService.SelecionarPeloNumero(-1, Ambiente.Conexao));
        }

        [Fact]
        public void AtualizarStatus_MudaStatusEDataDeProcessamento()
        {
            var numero = Criar("Status");
            // Setting Processada makes FoiEnviada true and stamps DataProcessamento with the
            // current date.
            MensagemService.AtualizarStatus(numero, StatusMensagem.Processada, Ambiente.Conexao);
            var msg = MensagemService.SelecionarPeloNumero(numero, Ambiente.Conexao);
            Assert.True(msg.FoiEnviada());
            Assert.Equal(DateTime.Today, msg.DataProcessamento?.Date);

            msg.Status = (StatusMensagem)1;
            // This overload takes the whole message and stores its Status field.
            MensagemService.AtualizarStatus(msg, Ambiente.Conexao);
            Assert.Equal((StatusMensagem)1, MensagemService.SelecionarPeloNumero(numero, Ambiente.Conexao).Status);
        }

        [Fact]
        public void InformarErroPorNumero_GuardaOErroComAspas()
        {
            var numero = Criar("Erro");
            // The error text holds an apostrophe that must be stored intact. Errors are read back
            // by MessageID, not by Numero.
            MensagemService.InformarErroPorNumero(numero, "can't send", 2, Ambiente.Conexao);

            var id = MensagemService.SelecionarPeloNumero(numero, Ambiente.Conexao).MessageID;
            Assert.Equal(new[] { ("can't send", (byte)2) }, MensagemService.SelecionaErrosMensagemPorID(id, Ambiente.Conexao));
        }

        [Fact]
        public void RecriarMensagensComErroNoDia_CriaDeNovoComOsArquivosDoTopico()
        {
            // Topic 7 gets two files, while the message itself carries only modelo.pdf.
            AnexoService.TransferirArquivoTopico(7, new[] { Ambiente.Arquivo(Ambiente.PastaNova(), "modelo.pdf"), Ambiente.Arquivo(Ambiente.PastaNova(), "leia.txt") });
            // The Guid keeps this message's text apart from the messages of other tests.
            var numero = Criar("Reenviar " + Guid.NewGuid(), Ambiente.Arquivo(Ambiente.PastaNova(), "modelo.pdf"));
            MensagemService.AtualizarStatus(numero, StatusMensagem.Erro, Ambiente.Conexao);

            MensagemService.RecriarMensagensComErroNoDia(Ambiente.Commander, Ambiente.Conexao);

            // The highest Numero is taken as the re-created message.
            var nova = (int)Ambiente.Conexao.ExecuteRetornaInsert("SELECT MAX(Numero) FROM WEBMESSAGES..Mensagens");
            var original = MensagemService.SelecionarPeloNumero(numero, Ambiente.Conexao);
            var recriada = MensagemService.SelecionarPeloNumero(nova, Ambiente.Conexao);
            Assert.Equal((original.Mensagem, original.Topico, true, original.Email, true), (recriada.Mensagem, recriada.Topico, recriada.TemAnexos(), recriada.Email, recriada.Automatica));
            // The new message's folder holds only modelo.pdf, even though the topic also has
            // leia.txt.
            Assert.Equal(new[] { "modelo.pdf" }, Directory.GetFiles(Path.Combine(Pastas.PastaMensageiro, nova.ToString())).Select(Path.GetFileName));
        }
    }
}
