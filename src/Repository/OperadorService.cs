/*
 * Loads Operador objects from the GERAL..Operador table through Recordset queries, and maps user
 * Guids to operators through WEBMESSAGES..WhatsappUsersOperadores. Operator code 0 never comes
 * from the database: it is built in memory as "Administrador", with the Dranolix date password
 * followed by commander.Senha. Each method opens its own Recordset and closes it before returning.
 */
using CentralCompumateCS.net;
using Mensageiro.Shared.Models;
using Mensageiro.Shared.Functions;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Mensageiro.Shared.Repository
{
    public static class OperadorService
    {
        /// <summary>
        /// codigo is an int, so interpolating it into the SQL puts only digits in the query. The
        /// administrator password changes each day because Dranolix derives it from the date.
        /// </summary>
        public static Operador SelecionarPeloCodigo(int codigo, Connection connection, Commander commander)
        {
            if (codigo == 0)
            {
                return new Operador(codigo, "Administrador", Dranolix.SenhaAdministrador() + commander.Senha, true);
            }
            var rec = new Recordset();
            try
            {
                rec.Open($"SELECT TOP 1 Nome, Senha, Super, Vendedor, Grupo FROM GERAL..Operador WHERE Codigo = {codigo}", connection);

                var nome = rec.Field<string>("Nome");
                var senha = rec.Field<string>("Senha");
                var super = rec.Field<bool>("Super");
                var vendedor = rec.Field<int>("Vendedor");

                string grupo = rec.Field<string>("Grupo");

                return new Operador(codigo, nome, senha, super, vendedor, grupo);
            }
            finally
            {
                rec.Close();
            }
        }

        /// <summary>
        /// Only rows with Inativo = 0 are read, and each operator is built with the two-argument
        /// constructor, so Senha and Grupo stay null.
        /// </summary>
        public static List<Operador> SelecionarTodos(Connection connection)
        {
            var list = new List<Operador>();
            var rec = new Recordset();
            rec.Open("SELECT Codigo, Nome FROM GERAL..Operador WHERE Inativo = 0", connection);
            foreach (var row in rec.DataTable.AsEnumerable())
            {
                var codigo = row.Field<int>("Codigo");
                var nome = row.Field<string>("Nome");
                list.Add(new Operador(codigo, nome));
            }
            rec.Close();
            return list;
        }

        /// <summary>
        /// The administrator is appended after the active operators, so the list always has one
        /// entry more than SelecionarTodos returns.
        /// </summary>
        public static List<Operador> SelecionarTodosComAdmin(Connection connection, Commander commander)
        {
            var ret = SelecionarTodos(connection);
            ret.Add(new Operador(0, "Administrador", Dranolix.SenhaAdministrador() + commander.Senha, true));
            return ret;
        }

        /// <summary>
        /// Loads the active operators first, then pairs each mapping row's UserID with the operator
        /// whose code matches its Operador column, read as short. First throws
        /// InvalidOperationException when a row names an operator that is missing from that active
        /// list. A user may appear in several rows.
        /// </summary>
        private static List<KeyValuePair<System.Guid, Operador>> GetUsersOperadores(Connection connection)
        {
            var rec = new Recordset();
            var ret = new List<KeyValuePair<System.Guid, Operador>>();
            var operadores = SelecionarTodos(connection);
            try
            {
                rec.Open("SELECT UserID, Operador FROM WEBMESSAGES..WhatsappUsersOperadores", connection);
                foreach (var item in rec.DataTable.AsEnumerable())
                {
                    var operador = operadores.First(key => key.Codigo ==
                        item.Field<short>("Operador"));
                    ret.Add(new KeyValuePair<System.Guid, Operador>(item.Field<System.Guid>("UserID"), operador));
                }
            }
            finally
            {
                rec.Close();
            }
            return ret;
        }

        /// <summary>
        /// Reloads every mapping on each call and filters in memory; an unknown userID gives an
        /// empty list.
        /// </summary>
        public static List<Operador> GetOperadoresByUser(System.Guid userID, Connection connection)
        {
            var usersOperadores = GetUsersOperadores(connection);

            return usersOperadores.Where(ut => ut.Key == userID).Select(ut => ut.Value).ToList();
        }

        /// <summary>
        /// Returns false when no row matches. Unlike Operador.IsTecnico, code 0 gets no special
        /// case here, and the group must be exactly "TI".
        /// </summary>
        public static bool OperadorDoTI(int codigo, Connection connection)
        {
            var rec = new Recordset();

            var query = $"SELECT Grupo FROM GERAL..Operador WHERE Codigo = {codigo}";

            try
            {
                rec.Open(query, connection);

                if (rec.EOF) return false;

                return rec.Field<string>("Grupo") == "TI";
            }
            finally
            {
                rec.Close();
            }
        }
    }
}
