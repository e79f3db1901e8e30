/*
 * Seeds clients 501 to 503, then opens FormContatos modally and runs each test's steps from its
 * Shown event, while the message loop is live. Abrir rethrows any failure after the dialog closes
 * and requires an OK result; the test then reads the chosen e-mails or numbers from the closed
 * form.
 */
using System;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using Mensageiro.Shared.Forms;
using Mensageiro.Shared.Models;
using Xunit;

namespace Mensageiro.Shared.Tests
{
    /// <summary>
    /// Drives the dialog under Xvfb, as a user would, finding its controls by their names.
    /// </summary>
    public class FormContatosTests
    {
        static FormContatosTests()
        {
            // 5013 has a mistyped e-mail and no phone, and 5021 has no e-mail, so client 502 is
            // missing from the e-mail list.
            Ambiente.Sql("INSERT INTO GERAL..Forcli (Codigo, Nome, Inativo) VALUES (501, 'Paula Prado', 0), (502, 'Pedro Pires', 0), (503, 'Rui Costa', 0)");
            Ambiente.Sql("INSERT INTO GERAL..Contato (Controle, Contato, DDI, DDD, Fone, Email, OrigemCodigo, OrigemTabela) VALUES " +
                "(5011, 'Paula', '+55', '51', '999995011', 'paula@exemplo.com', 501, 'Forcli'), " +
                "(5012, 'Paula loja', '+55', '51', '33335012', 'loja@exemplo.com', 501, 'Forcli'), " +
                "(5013, 'Paula antigo', NULL, NULL, NULL, 'paula.exemplo.com', 501, 'Forcli'), " +
                "(5021, 'Pedro', '+55', '11', '988885021', NULL, 502, 'Forcli'), " +
                "(5031, 'Rui', '+55', '11', '1234', 'rui@exemplo.com', 503, 'Forcli')");
        }

        /// <summary>
        /// Find with true searches nested containers too; Single fails when the name matches no
        /// control or several.
        /// </summary>
        private static T Controle<T>(Form form, string nome) where T : Control => (T)form.Controls.Find(nome, true).Single();

        private static FormContatos Abrir(TipoMensagem tipo, string[] escolhidos, Action<FormContatos> usar)
        {
            var form = new FormContatos(Ambiente.Conexao, tipo, escolhidos);
            // An exception in the Shown handler is captured and the form closed, which ends
            // ShowDialog; rethrowing through ExceptionDispatchInfo keeps the original stack, so a
            // failed assertion inside the dialog fails the test.
            ExceptionDispatchInfo erro = null;
            form.Shown += (s, e) =>
            {
                try { usar(form); }
                catch (Exception ex) { erro = ExceptionDispatchInfo.Capture(ex); form.Close(); }
            };
            var resultado = form.ShowDialog();
            erro?.Throw();
            // The steps must end with ButtonOK; a close after a failure gives another result.
            Assert.Equal(DialogResult.OK, resultado);
            return form;
        }

        private static void Pesquisar(Form form, string modo, string texto)
        {
            // The grid is read right after these settings, so the filter must apply on these
            // changes alone.
            Controle<ComboBox>(form, "ComboPesquisa").SelectedItem = modo;
            Controle<TextBox>(form, "TextPesquisa").Text = texto;
        }

        private static void Selecionar(Form form, string nome)
        {
            var clientes = Controle<DataGridView>(form, "GridForclis");
            // Clearing first leaves only the named row selected; Single fails if two clients share
            // the name.
            clientes.ClearSelection();
            clientes.Rows.Cast<DataGridViewRow>().Single(r => ((Forcli)r.DataBoundItem).Nome == nome).Selected = true;
        }

        [Fact]
        public void Email_PesquisaSelecionaAdicionaUmaVezRemoveEConfirma()
        {
            // The preset list holds an old address and a blank entry.
            var form = Abrir(TipoMensagem.Email, new[] { "antigo@exemplo.com", " " }, f =>
            {
                var clientes = Controle<DataGridView>(f, "GridForclis");
                Assert.Equal("Contatos Email", f.Text);
                Assert.NotNull(Controle<PictureBox>(f, "pictureBox1").Image);
                Assert.DoesNotContain(clientes.Rows.Cast<DataGridViewRow>(), r => ((Forcli)r.DataBoundItem).Codigo == 502);

                Pesquisar(f, "Nome", "pa");
                Assert.True(clientes.Rows.Count > 1);
                // Case is ignored: "pAULA" narrows the list to 501 alone.
                Pesquisar(f, "Nome", "pAULA");
                Assert.Equal(501, ((Forcli)clientes.Rows.Cast<DataGridViewRow>().Single().DataBoundItem).Codigo);
                // Her mistyped e-mail is no address, so it is neither shown nor added.
                Selecionar(f, "Paula Prado");
                var contatos = Controle<DataGridView>(f, "GridContatos");
                Assert.Equal(new[] { true, true }, contatos.Rows.Cast<DataGridViewRow>().Select(r => r.Selected));

                Controle<Button>(f, "ButtonAdicionar").PerformClick();
                // The second click is expected to add no duplicates.
                Controle<Button>(f, "ButtonAdicionar").PerformClick();
                var escolhidos = Controle<ListBox>(f, "listBox1");
                // Removing index 0 drops the preset address, and the blank preset is absent too,
                // so only Paula's two addresses remain.
                escolhidos.SelectedIndex = 0;
                Controle<Button>(f, "ButtonRemover").PerformClick();
                Controle<Button>(f, "ButtonOK").PerformClick();
            });
            Assert.Equal(new[] { "loja@exemplo.com", "paula@exemplo.com" }, form.GetEmails.Split(';').OrderBy(e => e));
        }

        [Fact]
        public void Whatsapp_PesquisaPorCodigoEAdicionaComEnter()
        {
            // A null preset list is accepted for an empty start.
            var form = Abrir(TipoMensagem.Whatsapp, null, f =>
            {
                var clientes = Controle<DataGridView>(f, "GridForclis");
                var todos = clientes.Rows.Count;
                Pesquisar(f, "Codigo", "502");
                Assert.Single(clientes.Rows);
                // A code that is not a number leaves the full list, the same as an empty search.
                Pesquisar(f, "Codigo", "x");
                Assert.Equal(todos, clientes.Rows.Count);
                Pesquisar(f, "Codigo", "");
                Selecionar(f, "Pedro Pires");

                // OnKeyDown is protected, so reflection raises it on the client grid to press
                // Enter, which adds the selected client's contacts.
                typeof(Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(clientes, new object[] { new KeyEventArgs(Keys.Return) });
                Controle<Button>(f, "ButtonOK").PerformClick();
            });
            // The number joins DDI, DDD and number: "+55" + "11" + "988885021".
            Assert.Equal(new[] { "+5511988885021" }, form.GetNumeros);
        }
    }
}
