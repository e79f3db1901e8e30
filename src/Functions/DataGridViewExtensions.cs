/*
 * Selects the first grid row whose bound object equals the given item, using T's default equality.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Mensageiro.Shared.Functions
{
    public static class DataGridViewExtensions
    {
        public static void SelecionaLinhaPorEntidade<T>(this DataGridView dgv, T item)
        {
            foreach (DataGridViewRow row in dgv.Rows)
                if (row.DataBoundItem is T entity && EqualityComparer<T>.Default.Equals(entity, item))
                {
                    row.Selected = true;
                    // Moving CurrentCell to the row's first cell also scrolls the grid to it and
                    // makes it the current row.
                    dgv.CurrentCell = row.Cells[0];
                    break;
                }
        }
    }
}
