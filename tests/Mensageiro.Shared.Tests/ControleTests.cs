/*
 * Seeds topic 5 and checks how MensagemControleService stores a message's key: a Guid goes to
 * ControleID, a number to Controle, and nothing is stored without a client, with topic 3 or
 * without a key.
 */
using System;
using Mensageiro.Shared.Models;
using Mensageiro.Shared.Repository;
using Xunit;

namespace Mensageiro.Shared.Tests
{
    public class ControleTests
    {
        static ControleTests()
        {
            Ambiente.Sql("INSERT INTO WEBMESSAGES..Topicos (Codigo, Nome) VALUES (5, 'Cobrança')");
        }

        /// <summary>
        /// Each call makes a new message ID, so the rows of different tests never collide; only
        /// client and topic vary.
        /// </summary>
        private static MensagemCrua Mensagem(int? forcli, short topico) =>
            new MensagemCrua(Guid.NewGuid(), 1, DateTime.Now, 0, "", topico, false, forcli, null, null, null, null, null);

        [Fact]
        public void Inserir_ChaveGuidVaiParaControleID_SelecionarEDeletar()
        {
            var msg = Mensagem(101, 5);
            var chave = Guid.NewGuid();
            MensagemControleService.Inserir(msg, chave, Ambiente.Conexao);

            var controle = MensagemControleService.SelecionarPelaMensagem(msg, Ambiente.Conexao);
            // Comparing tuples checks all fields at once; Controle must stay null when the key is
            // a Guid.
            Assert.Equal((msg.MessageID, 101, chave, (double?)null, "Cobrança"),
                (controle.MessageID, controle.Forcli, controle.ControleID.Value, controle.Controle, controle.Topico.Nome));

            MensagemControleService.Deletar(msg.MessageID, Ambiente.Conexao);
            Assert.Null(MensagemControleService.SelecionarPelaMensagem(msg, Ambiente.Conexao));
        }

        [Fact]
        public void Inserir_ChaveNumericaVaiParaControle()
        {
            var msg = Mensagem(101, 5);
            MensagemControleService.Inserir(msg, 12.5, Ambiente.Conexao);

            var controle = MensagemControleService.SelecionarPelaMensagem(msg, Ambiente.Conexao);
            // A numeric key fills Controle and leaves ControleID empty, the reverse of the Guid
            // case.
            Assert.Equal((12.5, false), (controle.Controle.Value, controle.ControleID.HasValue));
        }

        [Theory]
        [InlineData(null, (short)5, true)]
        [InlineData(101, (short)3, true)]
        [InlineData(101, (short)5, false)]
        public void Inserir_SemClienteTopicoGenericoOuChave_NaoGuarda(int? forcli, short topico, bool comChave)
        {
            // Cases: no client, topic 3 with a key, and topic 5 without a key; in each the lookup
            // must find no row.
            var msg = Mensagem(forcli, topico);
            MensagemControleService.Inserir(msg, comChave ? (object)Guid.NewGuid() : null, Ambiente.Conexao);
            Assert.Null(MensagemControleService.SelecionarPelaMensagem(msg, Ambiente.Conexao));
        }

        [Fact]
        public void TopicoDesconhecido_Lanca()
        {
            // No topic 404 is seeded, so the lookup throws instead of returning null.
            Assert.Throws<InvalidTopicException>(() => TopicoService.SelecionarPeloCodigo(404, Ambiente.Conexao));
        }
    }
}
