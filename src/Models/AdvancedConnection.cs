/*
 * Runs stored procedures and plain SQL text against the database named by the inherited
 * NetConnectionString. Each method opens its own SqlConnection and SqlCommand and disposes both
 * before returning, so calls share no connection state. CommandTimeout is set to 0, which in
 * ADO.NET means a command never times out. The procedure methods add the caller's SqlParameter
 * array to the command unchanged; the query methods run their string as given, with no parameters.
 */
using CentralCompumateCS.net;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace Mensageiro.Shared.Models
{
    public class AdvancedConnection : Connection
    {

        /// <summary>
        /// Returns the row count from ExecuteNonQuery; ADO.NET reports -1 when the procedure does
        /// no INSERT, UPDATE or DELETE, or when it runs with SET NOCOUNT ON.
        /// </summary>
        private int ExecuteSpRetornaLinhasAfetadas(string sp, SqlParameter[] parametros)
        {

            using (SqlConnection conn = new SqlConnection(this.NetConnectionString))
            {
                using (SqlCommand cmd = new SqlCommand(sp, conn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddRange(parametros);
                    conn.Open();
                    cmd.CommandTimeout = 0;
                    return cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Returns the first column of the first row the procedure yields, null when it yields no
        /// rows, and DBNull.Value when that cell is SQL NULL.
        /// </summary>
        public object ExecuteSpSelectUnicoResultado(string sp, SqlParameter[] parametros)
        {
            using (SqlConnection conn = new SqlConnection(this.NetConnectionString))
            {
                using (SqlCommand cmd = new SqlCommand(sp, conn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddRange(parametros);
                    conn.Open();
                    cmd.CommandTimeout = 0;
                    return cmd.ExecuteScalar();
                }
            }
        }

        /// <summary>
        /// The output parameter is added exactly as passed, so the caller must set its Direction to
        /// Output or InputOutput before calling; its Value is read only after ExecuteNonQuery has
        /// finished.
        /// </summary>
        public object ExecuteSpOutput(string sp, SqlParameter[] parametros, SqlParameter output)
        {
            using (SqlConnection conn = new SqlConnection(this.NetConnectionString))
            {
                using (SqlCommand cmd = new SqlCommand(sp, conn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddRange(parametros);
                    cmd.Parameters.Add(output);
                    conn.Open();
                    cmd.CommandTimeout = 0;
                    cmd.ExecuteNonQuery();
                    return output.Value;
                }
            }
        }

        /// <summary>
        /// Copies the reader's rows into a new DataTable, so the result stays usable after the
        /// connection is disposed at the end of the using block.
        /// </summary>
        public DataTable ExecuteSpRetornaMultiplosResultados(string sp, SqlParameter[] parametros)
        {

            using (SqlConnection conn = new SqlConnection(this.NetConnectionString))
            {
                using (SqlCommand cmd = new SqlCommand(sp, conn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddRange(parametros);
                    conn.Open();
                    cmd.CommandTimeout = 0;
                    var result = new DataTable();
                    result.Load(cmd.ExecuteReader());
                    return result;
                }
            }
        }

        /// <summary>
        /// True whenever ExecuteScalar returns something other than C# null. A query with no rows
        /// gives false; a row whose first cell is SQL NULL returns DBNull.Value and still gives
        /// true.
        /// </summary>
        public bool ExecuteQueryRetornaExistencia(string query)
        {
            using (SqlConnection conn = new SqlConnection(this.NetConnectionString))
            {
                using (SqlCommand cmd = new SqlCommand(query, conn))
                {
                    conn.Open();
                    cmd.CommandTimeout = 0;
                    return cmd.ExecuteScalar() != null;
                }
            }
        }

        /// <summary>
        /// Returns the first column of the first row the SQL batch produces, or null when the batch
        /// produces no result set.
        /// </summary>
        public object ExecuteRetornaInsert(string query)
        {
            using (SqlConnection conn = new SqlConnection(NetConnectionString))
            {
                using (SqlCommand cmd = new SqlCommand(query, conn))
                {
                    conn.Open();
                    cmd.CommandTimeout = 0;
                    return cmd.ExecuteScalar();
                }
            }
        }
    }
}
