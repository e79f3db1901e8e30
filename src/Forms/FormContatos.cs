/*
 * Runs a recipient picker that loads, once, every customer or supplier that has an e-mail address
 * or a phone number, depending on the message type, and filters that list in memory as the user
 * types a code or a name. Selecting rows in the customer grid fills the contacts grid with those
 * entries' contacts, and every row added there is auto-selected. The add button copies the
 * selected contacts' address or phone into the chosen list, and the remove button drops one entry.
 * After confirmation the caller reads the chosen list, joined with semicolons or as plain strings.
 */
using CentralCompumateCS.net;
using Mensageiro.Shared.Functions;
using Mensageiro.Shared.Models;
using Mensageiro.Shared.Repository;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Drawing;


namespace Mensageiro.Shared.Forms
{
	public partial class FormContatos : Form
    {
        private readonly Connection _connection;
        private readonly TipoMensagem _tipo;
        /// <summary>
        /// Only AtualizarDicionario writes this set, replacing its whole content each time.
        /// </summary>
        private HashSet<int> _forcliIndices = new HashSet<int>();
        /// <summary>
        /// Full result of the single database query made on load; every search filters this
        /// sequence instead of querying again.
        /// </summary>
        private IEnumerable<Forcli> _forclis;
        /// <summary>
        /// A BindingList, so Clear and Add calls show up in GridContatos at once; its indices match
        /// that grid's row indices.
        /// </summary>
        private IList<Contato> _contatos = new BindingList<Contato>();
        /// <summary>
        /// The dialog's result, bound to listBox1, so adds and removals appear in the list box.
        /// </summary>
        private IList<string> _contatosSelecionados;

        public string GetEmails => ParseContatosEmail();
        public IEnumerable<string> GetNumeros => _contatosSelecionados;

        public FormContatos(Connection connection, TipoMensagem tipo, IEnumerable<string> contatosSelecionados)
        {
            InitializeComponent();
            // Blank entries passed in are dropped, and a null or empty input gives an empty list.
            // Either way a BindingList is used so the list box can track changes.
            _contatosSelecionados = contatosSelecionados.IsNullOrEmpty()
                ? new BindingList<string>() : new BindingList<string>(contatosSelecionados
                .Where(c => !string.IsNullOrWhiteSpace(c)).ToList()) ;
            _tipo = tipo;
            _connection = connection;
        }

        protected override async void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            InicializarGrids();
            InicializarTipoContato();
            InicializarComboPesquisa();
            // Must run after InicializarGrids, because the suggestions are built from _forclis,
            // which InicializarGridClientes fills.
            await InicializarAutoPesquisa();
        }

        private void InicializarGrids()
        {
            InicializarGridClientes();
            InicializarGridContatos();
            InicializarGridSelecionados();
        }

        private void InicializarGridClientes()
        {
            if (_tipo == TipoMensagem.Email)
            {
                _forclis = ForcliService.SelecionarTodosComEmail(_connection);
            }
            else
            {
                _forclis = ForcliService.SelecionarTodosComTelefone(_connection);
            }

            AtualizarGridClientes(_forclis);

            // Subscribed only after the first binding, so loading the grid doesn't raise the
            // handler.
            GridForclis.SelectionChanged += GridForclis_SelectionChanged;
        }

        private void InicializarGridContatos()
        {
            GridContatos.DataSource = _contatos;
            GridContatos.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            // Columns are hidden by position, so this relies on the order of Contato's properties.
            // For e-mail, column 4 fills the width; for other types, column 3 does.
            GridContatos.Columns[0].Visible = false;
            GridContatos.Columns[1].Visible = false;
            GridContatos.Columns[2].Visible = false;

            if (_tipo.Equals(TipoMensagem.Email))
            {
                GridContatos.Columns[3].Visible = false;
                GridContatos.Columns[4].FillWeight = 100;
            }
            else
            {
                GridContatos.Columns[3].FillWeight = 100;
                GridContatos.Columns[4].Visible = false;
            }

            GridContatos.Columns[5].Visible = false;

            GridContatos.AllowUserToResizeRows = false;
            GridContatos.AllowUserToResizeColumns = false;

            // Every row bound into the contacts grid gets selected, so by default Adicionar takes
            // all contacts of the chosen customers.
            GridContatos.RowsAdded += NovosContatos;

            ButtonAdicionar.Click += Adicionar;
        }

        private void InicializarGridSelecionados()
        {
            listBox1.DataSource = _contatosSelecionados;
            ButtonRemover.Click += Remover;
        }

        private void InicializarTipoContato()
        {
            // Appends the enum name to the designer title "Contatos ", e.g. "Contatos Email".
            this.Text += _tipo.ToString();
            pictureBox1.Image = _tipo == TipoMensagem.Email ? Properties.Resources.contact_email : Properties.Resources.phone;
        }

        private void InicializarComboPesquisa()
        {
            ComboPesquisa.DropDownStyle = ComboBoxStyle.DropDownList;
            ComboPesquisa.Items.Add("Codigo");
            ComboPesquisa.Items.Add("Nome");
            // Starts in name mode, and sets SelectedItem before TextChanged is wired, because
            // Pesquisando reads it.
            ComboPesquisa.SelectedIndex = 1;
            TextPesquisa.TextChanged += Pesquisando;
        }

        private Task InicializarAutoPesquisa()
        {
            AutoCompleteStringCollection source = new AutoCompleteStringCollection();
            foreach (Forcli f in _forclis) source.Add(f.Nome);
            TextPesquisa.AutoCompleteMode = AutoCompleteMode.Suggest;
            TextPesquisa.AutoCompleteSource = AutoCompleteSource.CustomSource;
            TextPesquisa.AutoCompleteCustomSource = source;
            return Task.CompletedTask;
        }

        private void Pesquisando(object sender, EventArgs e)
        {
            // The full list is the fallback: in code mode non-numeric or blank text shows
            // everything, and in name mode fewer than three characters does too.
            IEnumerable<Forcli> clientes = _forclis;
            if (ComboPesquisa.SelectedItem.ToString() == "Codigo")
            {
                if (!string.IsNullOrWhiteSpace(TextPesquisa.Text) && int.TryParse(TextPesquisa.Text, out int codigo))
                {
                    clientes = _forclis.Where(cli => cli.Codigo == codigo);
                }
            }
            else
            {
                if (TextPesquisa.TextLength >= 3)
                {
                    // Case-insensitive substring match, so "ana" matches "Mariana".
                    clientes =  _forclis.Where(cli => cli.Nome.Contains(TextPesquisa.Text, StringComparison.OrdinalIgnoreCase));
                }
            }
            AtualizarGridClientes(clientes);
        }

       

        private void Remover(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, so the click does nothing then.
            if (listBox1.SelectedIndex >= 0) _contatosSelecionados.RemoveAt(listBox1.SelectedIndex);
        }

        private void Adicionar(object sender, EventArgs e)
        {
            IEnumerable<int> indices = GridContatos.SelectedRows.Cast<DataGridViewRow>()
                .Select(row => row.Index);

            // Grid row index i maps straight to _contatos[i], because the grid is bound to that
            // list.
            IEnumerable<Contato> selecionados = indices.Select(i => _contatos[i]);

            
            foreach (Contato contato in selecionados)
            {
                // A contact is skipped if either its address or its full phone is already chosen,
                // so pressing the button twice adds no duplicates. Only the field that matches the
                // message type is added.
                if (!_contatosSelecionados.Contains(contato.Email?.Address) && !_contatosSelecionados.Contains( contato.Fone?.TelefoneCompleto()))
                {
                    _contatosSelecionados.Add(_tipo == TipoMensagem.Email ? contato.Email.Address : contato.Fone.TelefoneCompleto());
                }
            }
        }

        private void NovosContatos(object sender, DataGridViewRowsAddedEventArgs e)
            => GridContatos.Rows[e.RowIndex].Selected = true;

        private void AtualizarGridClientes(IEnumerable<Forcli> clientes)
        {
            // Clearing the source first forces the grid to regenerate its columns. That is why
            // DesenharGridClientes must be applied again after each rebind.
            GridForclis.DataSource = null;
            GridForclis.DataSource = clientes.ToList();
            DesenharGridClientes();
        }

        private void DesenharGridClientes()
        {
            GridForclis.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            // The first two columns share the width 15 to 85, and the third is hidden.
            GridForclis.Columns[0].FillWeight = 15;
            GridForclis.Columns[1].FillWeight = 85;
            GridForclis.Columns[2].Visible = false;
            GridForclis.AllowUserToResizeRows = false;
            GridForclis.AllowUserToResizeColumns = false;
        }

        private void GridForclis_SelectionChanged(object sender, EventArgs e)
        {
            var selecionados = GridForclis.SelectedRows.Cast<DataGridViewRow>()
                .Select(row => row.DataBoundItem as Forcli)
                .Where(f => !f.Contatos.IsNullOrEmpty());

            var contatosNovos = selecionados.SelectMany(f => f.Contatos)
                .Where(c => _tipo == TipoMensagem.Email ? c.Email != null : c.Fone != null);

            // The contacts grid always shows exactly the current selection's contacts that have the
            // message type's address or phone. Each Add raises RowsAdded, which selects the new row.
            _contatos.Clear();

            foreach (Contato cont in contatosNovos)
            {
                _contatos.Add(cont);
            }
            // Mono's grid raises no RowsAdded for rows bound from the list, so all are selected here.
            GridContatos.SelectAll();
        }
        

        private async Task InsereContatosDeClientesSelecionados(IEnumerable<int> novasLinhas)
        {
            foreach (var row in novasLinhas)
            {
            
                // Indexes SelectedRows, not Rows, so each value must be a position within the
                // current selection.
                Forcli forcli = GridForclis.SelectedRows[row].DataBoundItem as Forcli;


                // Contacts are loaded from the database only when none are cached. The filtered
                // result is stored back on the Forcli, keeping phone contacts for Whatsapp and SMS
                // and e-mail contacts otherwise.
                if (forcli.Contatos.IsNullOrEmpty()) forcli.Contatos = await SelecionaContatosDoForcli(forcli.Codigo);

                if ((_tipo == TipoMensagem.Whatsapp) || (_tipo == TipoMensagem.SMS))
                {
                    forcli.Contatos = forcli.Contatos?.Where(cnt => !string.IsNullOrEmpty(cnt.Fone?.TelefoneCompleto()));
                }
                else
                {
                    forcli.Contatos = forcli.Contatos?.Where(cnt => !string.IsNullOrEmpty(cnt.Email?.Address));
                }
                foreach (Contato contato in forcli.Contatos) _contatos.Add(contato);
            }


        }

        private Task RemoveContatosDeClientesDesselecionados(IEnumerable<int> indices_forcli_desselecionados)
        {
            foreach (var indice in indices_forcli_desselecionados)
            {
                // Unlike the insert method, these values index Rows, the whole grid.
                var forcli = GridForclis.Rows[indice].DataBoundItem as Forcli;
                foreach (Contato contato in forcli.Contatos) _contatos.Remove(contato);
            }
            return Task.CompletedTask;
        }

        private Task AtualizarDicionario(IEnumerable<int> indices_selecionados)
        {
            _forcliIndices.Clear();
            foreach (int i in indices_selecionados)
            {
                _forcliIndices.Add(i);
            }
            return Task.CompletedTask;
        }

        private Task<IEnumerable<Contato>> SelecionaContatosDoForcli(int codigo)
            => Task.FromResult(ContatoService.SelecionarPorCodigoCliente(codigo, _connection));

        private string ParseContatosEmail() => string.Join(";", _contatosSelecionados);

        private void ButtonOK_Click(object sender, EventArgs e)
        {
            // The caller reads GetEmails or GetNumeros only after seeing the OK result.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void GridForclis_KeyDown(object sender, KeyEventArgs e)
        {
            if(e.KeyCode == Keys.Return)
            {
                // Enter in the customer grid adds the contacts selected in GridContatos. Setting
                // Handled stops the grid's default move to the next row.
                Adicionar(sender, e);
                e.Handled = true;
                
            }
        }
    }
}
