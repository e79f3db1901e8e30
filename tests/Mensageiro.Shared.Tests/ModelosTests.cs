/*
 * Covers in-memory model logic with no database or folders: phone parsing and formatting, the
 * derived flags on topics, raw messages and operators, the equality rules, and the MIME and
 * extension checks on attachments.
 */
using System;
using Mensageiro.Shared.Models;
using Mensageiro.Shared.Repository;
using Xunit;

namespace Mensageiro.Shared.Tests
{
    public class ModelosTests
    {
        /// <summary>
        /// Worked example: "55 (11) 3333-0002" is stripped to the digits 551133330002 and split
        /// into DDI +55, DDD 11 and Fone 33330002. "21988880003" has no country code, so +55 is
        /// filled in. Text with too few digits and null both give null.
        /// </summary>
        [Theory]
        [InlineData("+5551999990001", "+55", "51", "999990001")]
        [InlineData("55 (11) 3333-0002", "+55", "11", "33330002")]
        [InlineData("21988880003", "+55", "21", "988880003")]
        [InlineData("ramal 1234", null, null, null)]
        [InlineData("5551123", null, null, null)]
        [InlineData(null, null, null, null)]
        public void TelefoneService_TryParse(string texto, string ddi, string ddd, string fone)
        {
            var telefone = TelefoneService.TryParse(texto);
            Assert.Equal((ddi, ddd, fone), (telefone?.DDI, telefone?.DDD, telefone?.Fone));
        }

        [Fact]
        public void Telefone_ValoresDerivados()
        {
            // With an empty DDD and a null DDI, the number is completed to +55 and 51. WhatsappID
            // then equals TelefoneCompleto.
            var telefone = new Telefone("999990001", "", null);
            Assert.Equal(("+5551999990001", "51999990001", "+5551999990001"), (telefone.TelefoneCompleto(), telefone.TelefoneComDDD(), telefone.WhatsappID));
        }

        [Fact]
        public void Topico_ValoresDerivados()
        {
            // A topic with only the Whatsapp channel has Whatsapp true and Email false. TemAnexo
            // follows the attachments of the topic's Mensagem, so it turns true after AddAnexo.
            var topico = new Topico(4, "Aviso", new[] { (byte)ETopico.Whatsapp }, new Mensagem());
            Assert.Equal((true, false, true, false), (topico.Whatsapp, topico.Email, topico.Generico, topico.TemAnexo));
            topico.Mensagem.AddAnexo(new Anexo("/tmp/a.pdf", "a.pdf"));
            Assert.True(topico.TemAnexo && !new Topico(5, "Cobrança").Generico);
        }

        [Fact]
        public void MensagemCrua_E_Operador_ValoresDerivados()
        {
            // The status Processada makes FoiEnviada true, and the last argument 1 makes
            // Automatica true. A default MensagemCrua is not automatic.
            var enviada = new MensagemCrua(Guid.NewGuid(), 1, DateTime.Now, (byte)StatusMensagem.Processada, "", 0, false, null, null, null, null, null, 1);
            Assert.Equal((true, true, false), (enviada.FoiEnviada(), enviada.Automatica, new MensagemCrua().Automatica));

            // Group "TI" makes an operator a technician without making it an admin, and
            // NomeComCodigo reads "code - name".
            var ti = new Operador(3, "Ana", "", false, grupo: "TI");
            Assert.Equal((false, true, "3 - Ana"), (ti.IsAdmin(), ti.IsTecnico(), ti.NomeComCodigo));
            Assert.True(new Operador(0, "Administrador").IsTecnico() && !new Operador(4, "Bia", "", false).IsTecnico());
        }

        [Fact]
        public void Igualdade_PeloCodigoOuCaminho()
        {
            // Forcli and Texto compare only Codigo, and Anexo compares its path and ignores its
            // name.
            Assert.Equal(new Forcli(1, "Ana"), new Forcli(1, "Outra"));
            Assert.NotEqual(new Forcli(1, "Ana"), new Forcli(2, "Ana"));
            Assert.Equal(new Texto { Codigo = 1, Nome = "a" }, new Texto { Codigo = 1, Nome = "b" });
            Assert.NotEqual(new Anexo("/tmp/a.pdf", "a"), new Anexo("/tmp/b.pdf", "a"));
        }

        [Theory]
        [InlineData("/tmp/a.pdf", "application/pdf")]
        [InlineData("/tmp/a.MP4", "video/mp4")]
        public void Anexo_TipoMime(string caminho, string mime)
        {
            // The MIME type follows the extension regardless of case, as ".MP4" shows.
            Assert.Equal(mime, new Anexo(caminho, "a").Mimetype);
        }

        [Fact]
        public void Anexo_ExtensaoInvalida_LancaEMensagemAdicionaERemove()
        {
            Assert.Throws<InvalidOperationException>(() => new Anexo("/tmp/a.exe", "a"));
            var mensagem = new Mensagem();
            mensagem.AddAnexo(new Anexo("/tmp/a.pdf", "a"));
            // Removal matches by path, so an Anexo with another name still removes the one added.
            mensagem.RemoveAnexo(new Anexo("/tmp/a.pdf", "outro nome"));
            Assert.Empty(mensagem.Anexos);
        }
    }
}
