/*
 * Stand-in for SQL Server, which can't be had here: keeps GERAL and WEBMESSAGES as two SQLite
 * files attached to one connection, made anew at start from the schema script, and runs the
 * translated statements one at a time. Column types come from the declared type; a computed
 * column takes the type of the schema's column of the same name, else that of its values.
 * Procedures are SQL texts of the procedure script: a result column named after an output
 * parameter ("@Numero") sets that parameter instead of being returned.
 */
using Microsoft.Data.Sqlite;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Mensageiro.Shared.Stubs.SqlServer
{
    public class Banco
    {
        public static readonly string[] Bases = { "GERAL", "WEBMESSAGES" };
        private readonly SqliteConnection _conexao = new SqliteConnection("Data Source=:memory:");
        private readonly object _trava = new object();
        private readonly Dictionary<string, string> _tipos = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, string> _procedimentos = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly TraducaoSql _traducao;

        public Banco(string pasta, IEnumerable<string> scripts, string procedimentos)
        {
            Directory.CreateDirectory(pasta);
            _conexao.Open();
            foreach (var nome in Bases)
            {
                var arquivo = Path.Combine(pasta, nome + ".db");
                File.Delete(arquivo);
                Executar($"ATTACH DATABASE '{arquivo.Replace("'", "''")}' AS {nome}");
            }
            // getdate and newid return text, so a bare SELECT getdate() comes back as nvarchar
            // unless its result column shares a name with a datetime column of the schema, where
            // SQL Server would send a datetime.
            _conexao.CreateFunction("getdate", () => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture), false);
            _conexao.CreateFunction("newid", () => Guid.NewGuid().ToString(), false);
            _conexao.CreateFunction("len", (string texto) => texto?.TrimEnd().Length);
            foreach (var script in scripts) Executar(File.ReadAllText(script));

            foreach (var nome in Bases)
                foreach (var tabela in Consultar($"SELECT name FROM {nome}.sqlite_master WHERE type = 'table'"))
                    foreach (var coluna in Consultar($"SELECT name, type FROM pragma_table_info('{tabela[0]}', '{nome}')"))
                        if (!_tipos.ContainsKey((string)coluna[0])) _tipos[(string)coluna[0]] = (string)coluna[1];
            _traducao = new TraducaoSql(nome => _tipos.TryGetValue(nome, out var tipo)
                && (tipo.StartsWith("nvarchar", StringComparison.OrdinalIgnoreCase) || Igual(tipo, "text")));

            string atual = null;
            foreach (var linha in File.ReadAllLines(procedimentos))
            {
                if (linha.StartsWith("-- PROCEDURE ")) _procedimentos[atual = linha.Substring(13).Trim()] = "";
                else if (atual != null) _procedimentos[atual] += linha + "\n";
            }
        }

        public bool Existe(string nomeBase) => Bases.Any(b => Igual(b, nomeBase));

        public string Procedimento(string nome, string baseLogin)
        {
            nome = nome.Replace("[", "").Replace("]", "").Replace(".dbo.", "..");
            // A name is tried as given and then under the login's database, after brackets and
            // ".dbo." are stripped; other schema names are not resolved as SQL Server would
            // resolve them.
            return _procedimentos.TryGetValue(nome, out var sql) || _procedimentos.TryGetValue(baseLogin + ".." + nome, out sql) ? sql : null;
        }

        public List<Resultado> Executar(string sql, string baseLogin, IList<Coluna> parametros)
        {
            var resultados = new List<Resultado>();
            // One lock serializes every session's statements on the single SQLite connection,
            // where SQL Server runs sessions concurrently.
            lock (_trava)
            {
                foreach (var comando in _traducao.Traduzir(sql, baseLogin))
                {
                    using (var cmd = _conexao.CreateCommand())
                    {
                        cmd.CommandText = comando;
                        foreach (var parametro in parametros)
                            if (comando.IndexOf(parametro.Nome, StringComparison.OrdinalIgnoreCase) >= 0)
                                cmd.Parameters.AddWithValue(parametro.Nome, ParaSqlite(parametro.Valor));
                        using (var leitor = cmd.ExecuteReader())
                            resultados.Add(Ler(leitor));
                    }
                }
            }
            return resultados;
        }

        /// <summary>
        /// Runs a whole script in SQLite's own terms, with no translation.
        /// </summary>
        private void Executar(string script)
        {
            using (var cmd = _conexao.CreateCommand())
            {
                cmd.CommandText = script;
                cmd.ExecuteNonQuery();
            }
        }

        private IEnumerable<object[]> Consultar(string sql)
        {
            using (var cmd = _conexao.CreateCommand())
            {
                cmd.CommandText = sql;
                return Ler(cmd.ExecuteReader()).Linhas;
            }
        }

        private Resultado Ler(SqliteDataReader leitor)
        {
            if (leitor.FieldCount == 0) return new Resultado { Afetadas = leitor.RecordsAffected };
            var resultado = new Resultado();
            var declarados = new string[leitor.FieldCount];
            while (leitor.Read())
            {
                if (resultado.Linhas.Count == 0)
                    for (var i = 0; i < leitor.FieldCount; i++) declarados[i] = leitor.GetDataTypeName(i);
                var linha = new object[leitor.FieldCount];
                leitor.GetValues(linha);
                resultado.Linhas.Add(linha);
            }
            resultado.Colunas = Enumerable.Range(0, leitor.FieldCount).Select(i =>
            {
                var nome = leitor.GetName(i);
                var computada = declarados[i] == null || new[] { "INTEGER", "REAL", "TEXT", "BLOB" }.Contains(declarados[i]);
                var tipo = !computada ? declarados[i] : _tipos.TryGetValue(nome, out var doEsquema) ? doEsquema
                    : resultado.Linhas.Select(l => l[i]).FirstOrDefault(v => !(v is DBNull)) is object valor
                        ? (valor is long ? "int" : valor is double ? "float" : valor is byte[] ? "blob" : "nvarchar") : "nvarchar";
                return Coluna.DoTipoSql(nome, tipo);
            }).ToList();
            return resultado;
        }

        private static object ParaSqlite(object valor)
        {
            switch (valor)
            {
                case null: return DBNull.Value;
                case bool b: return b ? 1L : 0L;
                case Guid g: return g.ToString();
                case DateTime d: return d.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
                case decimal m: return (double)m;
                default: return valor;
            }
        }

        private static bool Igual(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
    }
}
