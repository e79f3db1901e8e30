/*
 * Loads active clients (Forcli rows with Inativo = 0). It can load one client by code, all active
 * clients, or only the clients that have an e-mail or a usable phone contact. The two
 * contact-based loaders read one joined row per contact and fold the rows into one Forcli per
 * Codigo through a dictionary, then sort by Nome. ClienteNaoEncontradoException reports a missing
 * or inactive client.
 */
using System;
using Mensageiro.Shared.Models;
using System.Linq;
using CentralCompumateCS.net;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Data;
using System.Threading.Tasks;
using System.Diagnostics;

namespace Mensageiro.Shared.Repository
{
    public static class ForcliService
    {
        /// <summary>
        /// Obtém um forcli pelo código
        /// </summary>
        public static Forcli SelecionarPorCodigo(int codigo, Connection connection)
        {
            var rs = new Recordset();
            try
            {
                rs.Open($"SELECT TOP 1 Nome FROM GERAL..Forcli WHERE Codigo = {codigo} AND Inativo = 0", connection);
                // An inactive client is treated exactly like a missing one, and both throw. The
                // finally block still closes the recordset.
                if (rs.EOF) throw new ClienteNaoEncontradoException($"Cliente {codigo} não encontrado ou inativo");
                return new Forcli(codigo, rs.Field<string>(0));
            }
            finally
            {
                rs.Close();
            }
        }

        public static IEnumerable<Forcli> SelecionarTodos(Connection connection)
        {
            var rs = new Recordset();
            // A ConcurrentQueue is used because Parallel.ForEach enqueues from several threads at
            // once.
            var forclis = new ConcurrentQueue<Forcli>();
            rs.Open($"SELECT Codigo, Nome FROM GERAL..Forcli WHERE Inativo = 0", connection);
            if (rs.EOF)
            {
                rs.Close();
                return Enumerable.Empty<Forcli>();
            }
            var records = rs.DataTable.AsEnumerable();

            // Parallel.ForEach does not keep row order, so the returned clients come in no set
            // order.
            Parallel.ForEach(records, forcli => forclis.Enqueue(new Forcli(forcli.Field<int>(0), forcli.Field<string>(1))));
            rs.Close();

            return forclis;
        }

        public static IEnumerable<Forcli> SelecionarTodosComEmail(Connection connection)
        {
            var stopwatch = Stopwatch.StartNew();
            var rs = new Recordset();
            var forcliDic = new Dictionary<int, Forcli>();
            var query = "SELECT Codigo, F.Nome, Controle, C.Contato, C.Email FROM GERAL..Forcli F " +
                "INNER JOIN Contato C ON C.OrigemCodigo = F.Codigo AND C.OrigemTabela = 'Forcli' " +
                "WHERE Inativo = 0 AND ISNULL(C.Email, '') <> ''";

            // The inner join means only clients with at least one non-empty e-mail contact appear.
            rs.Open(query, connection);

            var records = rs.DataTable.AsEnumerable();
            foreach (var row in records)
            {
                var codigo = row.Field<int>(0);
                // These contacts carry no Telefone, because only the e-mail is selected.
                var contato = new Contato(row.Field<double>(2), codigo,row.Field<string>(3), null, row.Field<string>(4));

                var forcli = new Forcli(codigo, row.Field<string>(1))
                {
                    Contatos = new List<Contato>() { contato }
                };

                // Rows of one client are merged here. For example, client 10 with two e-mail
                // contacts gives two rows: the first creates the Forcli with one contact, the
                // second copies that list and appends, leaving one Forcli with two contacts.
                if (!forcliDic.ContainsKey(codigo))
                {
                    forcliDic.Add(codigo, forcli);
                }
                else
                {
                    var contatos = forcliDic[codigo].Contatos.ToList();
                    contatos.Add(contato);
                    forcliDic[codigo].Contatos = contatos;
                }
            }
            rs.Close();
            stopwatch.Stop();
            // Debug.Print is compiled only into DEBUG builds, so release builds don't print the
            // timing.
            Debug.Print(stopwatch.Elapsed.TotalSeconds.ToString());

            // OrderBy is deferred, so the sort by Nome runs each time the result is enumerated.
            return forcliDic.Values.ToList().OrderBy(f => f.Nome);
        }

        public static IEnumerable<Forcli> SelecionarTodosComTelefone(Connection connection)
        {
            var stopwatch = Stopwatch.StartNew();
            var rs = new Recordset();
            var forcliDic = new Dictionary<int, Forcli>();
            // DDI, DDD and Fone are joined into one string in SQL. Fone must be non-empty and
            // longer than 7 characters.
            var query = @"
                        SELECT Codigo, F.Nome, Controle, C.Contato, DDI + DDD + C.Fone as Telefone 
                        FROM GERAL..Forcli F 
                        INNER JOIN Contato C ON C.OrigemCodigo = F.Codigo AND C.OrigemTabela = 'Forcli'
                        WHERE Inativo = 0 AND ISNULL(C.Fone, '') <> '' AND Len(C.Fone) > 7";

            rs.Open(query, connection);

            var records = rs.DataTable.AsEnumerable();
            foreach (var row in records)
            {
                var codigo = row.Field<int>(0);
                var telefone = TelefoneService.TryParse(row.Field<string>(4));
                // Rows that TelefoneService.TryParse rejects are skipped. A client whose phones
                // are all rejected is left out of the result.
                if (telefone is null) continue;
                
                var contato = new Contato(row.Field<double>(2), codigo, row.Field<string>(3), telefone);

                var forcli = new Forcli(codigo, row.Field<string>(1))
                {
                    Contatos = new List<Contato>() { contato }
                };

                if (!forcliDic.ContainsKey(codigo))
                {
                    forcliDic.Add(codigo, forcli);
                }
                else
                {
                    var contatos = forcliDic[codigo].Contatos.ToList();
                    contatos.Add(contato);
                    forcliDic[codigo].Contatos = contatos;
                }
            }
            rs.Close();
            stopwatch.Stop();
            Debug.Print(stopwatch.Elapsed.TotalSeconds.ToString());

            return forcliDic.Values.ToList().OrderBy(f => f.Nome);
        }
        /// <summary>
        /// Only Codigo and Nome are copied, so the copy has none of the original's contacts.
        /// </summary>
        public static Forcli CopiarForcli(Forcli forcli) => new Forcli(forcli.Codigo, forcli.Nome);
    }
    [Serializable]
    public class ClienteNaoEncontradoException : Exception
    {
        /// <summary>
        /// Título da mensagem
        /// </summary>
        public string Title { get; } = "Cliente não encontrado";

        public ClienteNaoEncontradoException()
        {
        }

        public ClienteNaoEncontradoException(string message) : base(message)
        {
        }

        public ClienteNaoEncontradoException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
