/*
 * Every test class shares one connection, built once from the Mensageiro.ini beside the test
 * binaries with operator 7. The assembly attribute runs tests one at a time, since all of them
 * seed and read the same data through Sql and Conexao.
 */
using System;
using System.IO;
using CentralCompumateCS.net;
using Mensageiro.Shared.Models;
using Mensageiro.Shared.Repository;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Mensageiro.Shared.Tests
{
    /// <summary>
    /// Connects as a messenger program does, to the SQL Server stand-in of stubs/SqlServer, which
    /// the README's test command starts with an empty schema.
    /// </summary>
    public static class Ambiente
    {
        public static readonly string Ini = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Mensageiro.ini");
        public static readonly Commander Commander = new Commander { Path = Ini, Operador = 7, Senha = "X" };
        /// <summary>
        /// Static fields initialize in text order, so Ini and Commander are set before Conectar
        /// reads Commander; placing this line above them would connect with a null Commander.
        /// </summary>
        public static readonly AdvancedConnection Conexao = Conectar();

        private static AdvancedConnection Conectar()
        {
            var conexao = new AdvancedConnection();
            ConnectionService.Inicializar(Commander, conexao);
            return conexao;
        }

        public static void Sql(string sql) => Conexao.Execute(sql);

        public static string PastaNova()
        {
            var pasta = Path.Combine(Path.GetTempPath(), "mensageiro-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(pasta);
            return pasta;
        }

        public static string Arquivo(string pasta, string nome)
        {
            var caminho = Path.Combine(pasta, nome);
            // Each file's content is its own name, so a test can tell files apart by what they
            // hold.
            File.WriteAllText(caminho, nome);
            return caminho;
        }
    }
}
