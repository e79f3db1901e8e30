/*
 * Stand-in for SQL Server, which can't be had here: rewrites the T-SQL that the code sends into
 * SQLite, statement by statement. It drops comments and N before strings, turns [name] into
 * "name", db..table into db.table, an unqualified table into the login's database, 0x literals into
 * blobs, ISNULL into IFNULL, SCOPE_IDENTITY() into last_insert_rowid(), CAST(x AS date) into
 * date(x), SELECT TOP n into LIMIT n, and + between texts into ||. getdate(), Len() and newid() are
 * functions of the SQLite connection (see Banco).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Mensageiro.Shared.Stubs.SqlServer
{
    public class TraducaoSql
    {
        private static readonly string[] AntesDeTabela = { "FROM", "JOIN", "INTO", "UPDATE" };
        private readonly Func<string, bool> _colunaDeTexto;

        public TraducaoSql(Func<string, bool> colunaDeTexto)
        {
            _colunaDeTexto = colunaDeTexto;
        }

        public List<string> Traduzir(string sql, string baseLogin)
        {
            var comandos = new List<string>();
            var atual = new List<string>();
            foreach (var token in Separar(sql).Append(";"))
            {
                if (token != ";")
                {
                    atual.Add(token);
                    continue;
                }
                var texto = Reescrever(atual, baseLogin).Trim();
                if (texto.Length > 0) comandos.Add(texto);
                atual.Clear();
            }
            return comandos;
        }

        private string Reescrever(List<string> t, string baseLogin)
        {
            string limite = null;
            for (var i = 0; i < t.Count; i++)
            {
                var j = Proximo(t, i);
                var proximo = j < t.Count ? t[j] : "";
                if (t[i].StartsWith("0x", StringComparison.OrdinalIgnoreCase))
                {
                    var hex = t[i].Substring(2);
                    t[i] = "X'" + (hex.Length % 2 == 1 ? "0" : "") + hex + "'";
                }
                else if (Igual(t[i], "ISNULL") && proximo == "(") t[i] = "IFNULL";
                else if (Igual(t[i], "SCOPE_IDENTITY") && proximo == "(") t[i] = "last_insert_rowid";
                else if (t[i] == "." && proximo == ".") t[i] = "";
                else if (AntesDeTabela.Any(p => Igual(t[i], p)) && EhNome(proximo)
                    && (Proximo(t, j) >= t.Count || t[Proximo(t, j)] != "."))
                    t[j] = baseLogin + "." + t[j];
                else if (Igual(t[i], "TOP") && limite == null)
                {
                    // Only the first TOP of a statement is taken, and its LIMIT goes at the end of
                    // the whole statement, whereas SQL Server applies TOP to the SELECT that holds
                    // it, a subquery included.
                    var fim = proximo == "(" ? Proximo(t, Proximo(t, j)) : j;
                    limite = proximo == "(" ? t[Proximo(t, j)] : proximo;
                    for (var k = i; k <= fim; k++) t[k] = "";
                }
                else if (t[i] == "+" && (DeTexto(t, Anterior(t, i)) || DeTexto(t, UltimoDoNome(t, j)))) t[i] = "||";
                else if (Igual(t[i], "CAST") && proximo == "(")
                {
                    // Only CAST(x AS date) is rewritten; a CAST to any other type reaches SQLite
                    // unchanged and follows SQLite's type affinity rather than SQL Server's
                    // conversion.
                    var fecha = Fechamento(t, j);
                    var tipo = Anterior(t, fecha);
                    var como = Anterior(t, tipo);
                    if (Igual(t[tipo], "date") && Igual(t[como], "AS"))
                    {
                        t[i] = "date";
                        t[tipo] = t[como] = "";
                    }
                }
            }
            return string.Concat(t) + (limite == null ? "" : " LIMIT " + limite);
        }

        /// <summary>
        /// A + becomes || only when the token before it is a string literal or the name after it
        /// ends in a column the callback reports as text. SQL Server picks concatenation by operand
        /// type, so text from a function call or variable is still added numerically here.
        /// </summary>
        private bool DeTexto(List<string> t, int i) =>
            i >= 0 && i < t.Count && (t[i].StartsWith("'") || _colunaDeTexto(t[i].Trim('"')));

        private static bool Igual(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

        private static bool EhNome(string token) =>
            token.Length > 0 && (char.IsLetter(token[0]) || token[0] == '_' || token[0] == '"')
            && !Igual(token, "SELECT");

        private static int Proximo(List<string> t, int i)
        {
            do i++; while (i < t.Count && string.IsNullOrWhiteSpace(t[i]));
            return i;
        }

        private static int Anterior(List<string> t, int i)
        {
            do i--; while (i >= 0 && string.IsNullOrWhiteSpace(t[i]));
            return i;
        }

        private static int UltimoDoNome(List<string> t, int i)
        {
            while (Proximo(t, i) < t.Count && t[Proximo(t, i)] == ".") i = Proximo(t, Proximo(t, i));
            return i;
        }

        private static int Fechamento(List<string> t, int abre)
        {
            var nivel = 0;
            for (var i = abre; i < t.Count; i++)
            {
                if (t[i] == "(") nivel++;
                else if (t[i] == ")" && --nivel == 0) return i;
            }
            return t.Count - 1;
        }

        /// <summary>
        /// Splits the text into tokens: white space, strings, quoted names, words, numbers and
        /// single characters. Comments become a space.
        /// </summary>
        private static IEnumerable<string> Separar(string sql)
        {
            var i = 0;
            while (i < sql.Length)
            {
                var c = sql[i];
                var inicio = i;
                if (char.IsWhiteSpace(c))
                {
                    while (i < sql.Length && char.IsWhiteSpace(sql[i])) i++;
                    yield return " ";
                }
                else if (c == '-' && i + 1 < sql.Length && sql[i + 1] == '-')
                {
                    while (i < sql.Length && sql[i] != '\n') i++;
                    yield return " ";
                }
                else if (c == '/' && i + 1 < sql.Length && sql[i + 1] == '*')
                {
                    i = sql.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    i = i < 0 ? sql.Length : i + 2;
                    yield return " ";
                }
                else if (c == '\'' || ((c == 'N' || c == 'n') && i + 1 < sql.Length && sql[i + 1] == '\''))
                {
                    if (c != '\'') inicio = ++i;
                    i++;
                    while (i < sql.Length && (sql[i] != '\'' || (i + 1 < sql.Length && sql[i + 1] == '\'' && ++i > 0))) i++;
                    yield return sql.Substring(inicio, Math.Min(++i, sql.Length) - inicio);
                }
                else if (c == '[' || c == '"')
                {
                    var fim = sql.IndexOf(c == '[' ? ']' : '"', i + 1);
                    i = fim < 0 ? sql.Length : fim + 1;
                    yield return "\"" + sql.Substring(inicio + 1, i - inicio - 2) + "\"";
                }
                else if (char.IsLetterOrDigit(c) || c == '_' || c == '@' || c == '#')
                {
                    while (i < sql.Length && (char.IsLetterOrDigit(sql[i]) || "_@#$".IndexOf(sql[i]) >= 0)) i++;
                    yield return sql.Substring(inicio, i - inicio);
                }
                else
                {
                    i++;
                    yield return c.ToString();
                }
            }
        }
    }
}
