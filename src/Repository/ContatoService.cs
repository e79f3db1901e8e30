/*
 * Reads a client's contacts from GERAL..Contato, limited to rows whose origin table is 'Forcli'
 * and whose origin code matches. Each contact row is turned into a Contato with its Telefone built
 * from the DDI, DDD and Fone columns. A second query per contact, through RetornarTipos, fills its
 * list of ETipoContato values.
 */
using Mensageiro.Shared.Models;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CentralCompumateCS.net;

namespace Mensageiro.Shared.Repository
{
    public static class ContatoService
    {
        public static IEnumerable<Contato> SelecionarPorCodigoCliente(int codigo, Connection connection)
        {
            var rs = new Recordset();
            var contatos = new List<Contato>();

            rs.Open($"SELECT Controle, Contato, DDI, DDD, Fone, Email FROM GERAL..Contato WHERE OrigemCodigo = {codigo} AND OrigemTabela = 'Forcli'", connection);
            // No rows gives an empty sequence instead of an empty list.
            if (rs.EOF) return Enumerable.Empty<Contato>();

            var records = rs.DataTable.AsEnumerable();

            foreach (var contato in records)
            {
                // Controle comes back as a double and is passed on as the key when the contact's
                // types are looked up.
                var controle = contato.Field<double>(0);
                var nome = contato.Field<string>(1);
                var ddi = contato.Field<string>(2);
                var ddd = contato.Field<string>(3);
                var fone = contato.Field<string>(4);
                var email = contato.Field<string>(5);

                var telefone = new Telefone(fone, ddd, ddi);
                // RetornarTipos runs here, so a client with N contacts costs N + 1 queries.
                contatos.Add(new Contato(controle, codigo, nome, telefone, email)
                {
                    Tipos = RetornarTipos(controle, connection)
                });
            }

            return contatos;
        }

        private static IEnumerable<ETipoContato> RetornarTipos(double controle, Connection connection)
        {
            var rs = new Recordset();
            var tipos = new List<ETipoContato>();

            // Types come from GERAL..ContatoTipo, keyed by the contact's Controle value.
            rs.Open($"SELECT Tipo FROM GERAL..ContatoTipo WHERE ContatoControle = {controle}", connection);
            if (rs.EOF) return Enumerable.Empty<ETipoContato>();

            var records = rs.DataTable.AsEnumerable();

            foreach (var tipo in records)
            {
                // Tipo is read as a byte and cast straight to ETipoContato, so any stored value is
                // accepted, including ones the enum doesn't name.
                tipos.Add((ETipoContato)tipo.Field<byte>(0));
            }

            return tipos;
        }
    }
}
