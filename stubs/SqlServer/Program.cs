/*
 * Stand-in for SQL Server, which can't be had here: a small server that System.Data.SqlClient
 * talks to over TDS 7.4 on 127.0.0.1, keeping the databases GERAL and WEBMESSAGES in SQLite.
 * Usage: SqlServer <settings.ini> [--amostra]. The settings file gives Porta, Usuario, Senha and
 * Dados (the folder of the SQLite files, beside the settings file); esquema.sql,
 * procedimentos.sql and, with --amostra, amostra.sql are read from beside it too.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Mensageiro.Shared.Stubs.SqlServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var pasta = Path.GetDirectoryName(Path.GetFullPath(args[0]));
            var config = File.ReadAllLines(args[0]).Select(l => l.Split('=', 2)).Where(p => p.Length == 2)
                .ToDictionary(p => p[0].Trim(), p => p[1].Trim(), StringComparer.OrdinalIgnoreCase);
            var scripts = new List<string> { Path.Combine(pasta, "esquema.sql") };
            if (args.Contains("--amostra")) scripts.Add(Path.Combine(pasta, "amostra.sql"));
            var banco = new Banco(Path.Combine(pasta, config["Dados"]), scripts, Path.Combine(pasta, "procedimentos.sql"));

            var ouvinte = new TcpListener(IPAddress.Loopback, int.Parse(config["Porta"]));
            ouvinte.Start();
            Console.WriteLine("SqlServer stand-in em 127.0.0.1," + config["Porta"]);
            while (true)
            {
                var sessao = new Sessao(ouvinte.AcceptTcpClient(), banco, config["Usuario"], config["Senha"]);
                new Thread(sessao.Atender) { IsBackground = true }.Start();
            }
        }
    }
}
