/*
 * Reads a topic's code and name from WEBMESSAGES..Topicos. A code with no topic throws
 * InvalidTopicException.
 */
using CentralCompumateCS.net;
using Mensageiro.Shared.Models;
using System.Data.SqlClient;

namespace Mensageiro.Shared.Repository
{
    public static class TopicoService
    {
        /// <summary>
        /// Each call opens its own SqlConnection from the connection string and passes codigo as a
        /// parameter rather than splicing it into the SQL text.
        /// </summary>
        public static Topico SelecionarPeloCodigo(int codigo, Connection connection)
        {
            using (var conn = new SqlConnection(connection.NetConnectionString))
            using (var cmd = new SqlCommand("SELECT Codigo, Nome FROM WEBMESSAGES..Topicos WHERE Codigo = @Codigo", conn))
            {
                cmd.Parameters.AddWithValue("@Codigo", codigo);
                conn.Open();
                using (var reader = cmd.ExecuteReader())
                {
                    if (!reader.Read()) throw new InvalidTopicException($"Tópico {codigo} não encontrado");
                    // Only the first matching row is read; GetInt16 needs Codigo to come back as
                    // smallint, and any other column type makes the reader throw
                    // InvalidCastException.
                    return new Topico(reader.GetInt16(0), reader.GetString(1));
                }
            }
        }
    }
}
