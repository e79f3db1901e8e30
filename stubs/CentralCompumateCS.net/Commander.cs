/*
 * Stand-in for the maker's data library CentralCompumateCS.net, which can't be had here. The
 * Commander reads the server, user and password from its .ini file (lines Servidor=, Usuario=,
 * Senha=) and points a Connection at one database of that server.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;

namespace CentralCompumateCS.net
{
    public class Commander
    {
        private string _servidor;
        private string _usuario;
        private string _senhaSql;

        /// <summary>
        /// Path of the .ini file.
        /// </summary>
        public string Path { get; set; }
        /// <summary>
        /// Code of the operator that is logged in.
        /// </summary>
        public int Operador { get; set; }
        /// <summary>
        /// The installation's password suffix, appended to the daily administrator password.
        /// </summary>
        public string Senha { get; set; } = "";

        public bool CarregarConexao()
        {
            if (string.IsNullOrEmpty(Path) || !File.Exists(Path)) return false;
            var valores = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var linha in File.ReadAllLines(Path))
            {
                var partes = linha.Split(new[] { '=' }, 2);
                if (partes.Length == 2) valores[partes[0].Trim()] = partes[1].Trim();
            }
            valores.TryGetValue("Servidor", out _servidor);
            valores.TryGetValue("Usuario", out _usuario);
            valores.TryGetValue("Senha", out _senhaSql);
            return !string.IsNullOrEmpty(_servidor) && !string.IsNullOrEmpty(_usuario);
        }

        /// <summary>
        /// A server that answers but refuses the login still counts as reached: the credentials are
        /// ValidarUsuario's to judge.
        /// </summary>
        public bool ConectarBase(Connection connection, string nomeBase, int tempoLimite)
        {
            var builder = new SqlConnectionStringBuilder
            {
                DataSource = _servidor,
                InitialCatalog = nomeBase,
                UserID = _usuario,
                Password = _senhaSql ?? ""
            };
            if (tempoLimite > 0) builder.ConnectTimeout = tempoLimite;
            connection.NetConnectionString = builder.ConnectionString;
            try
            {
                Abrir(connection);
                return true;
            }
            catch (SqlException e)
            {
                return e.Number == 18456;
            }
        }

        public bool ValidarUsuario(Connection connection)
        {
            try
            {
                Abrir(connection);
                return true;
            }
            catch (SqlException)
            {
                return false;
            }
        }

        private static void Abrir(Connection connection)
        {
            using (var conn = new SqlConnection(connection.NetConnectionString)) conn.Open();
        }
    }
}
