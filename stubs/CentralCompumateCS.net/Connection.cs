/*
 * Stand-in for the maker's data library CentralCompumateCS.net, which can't be had here: a small
 * working replacement written from what Mensageiro.Shared calls. A Connection holds the
 * System.Data.SqlClient connection string of one database and runs statements on it.
 */
using System.Data.SqlClient;

namespace CentralCompumateCS.net
{
    public class Connection
    {
        public string NetConnectionString { get; set; }

        public void Execute(string sql) => Execute(sql, true);

        /// <summary>
        /// The flag of this overload changes nothing in the stand-in: the statement runs the same way.
        /// </summary>
        public void Execute(string sql, bool flag)
        {
            using (var conn = new SqlConnection(NetConnectionString))
            using (var cmd = new SqlCommand(sql, conn))
            {
                conn.Open();
                cmd.ExecuteNonQuery();
            }
        }
    }
}
