/*
 * Stand-in for the maker's data library CentralCompumateCS.net, which can't be had here. A
 * Recordset runs a query and keeps its rows, read from the current one (the first), and builds the
 * "(columns) VALUES (values)" part of an INSERT from the fields given with Add.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;

namespace CentralCompumateCS.net
{
    public class Recordset
    {
        private readonly List<string> _campos = new List<string>();
        private readonly List<string> _valores = new List<string>();
        private string _insert;

        public DataTable DataTable { get; private set; }
        public bool EOF => DataTable == null || DataTable.Rows.Count == 0;

        public void Open(string sql, Connection connection)
        {
            DataTable = new DataTable();
            using (var adapter = new SqlDataAdapter(sql, connection.NetConnectionString))
                adapter.Fill(DataTable);
        }

        public T Field<T>(int coluna) => DataTable.Rows[0].Field<T>(coluna);

        public T Field<T>(string coluna) => DataTable.Rows[0].Field<T>(coluna);

        public void Close() => DataTable = null;

        public void Add(string campo, object valor) => Add(campo, valor, true);

        /// <summary>
        /// The flag of this overload changes nothing in the stand-in.
        /// </summary>
        public void Add(string campo, object valor, bool flag)
        {
            _campos.Add(campo);
            _valores.Add(valor is string texto ? "'" + texto.Replace("'", "''") + "'"
                : valor == null ? "NULL" : System.Convert.ToString(valor, CultureInfo.InvariantCulture));
        }

        public void EndAdd()
        {
            _insert = "(" + string.Join(", ", _campos) + ") VALUES (" + string.Join(", ", _valores) + ")";
            _campos.Clear();
            _valores.Clear();
        }

        /// <summary>
        /// The flag changes nothing in the stand-in.
        /// </summary>
        public string Insert(bool flag) => _insert;
    }
}
