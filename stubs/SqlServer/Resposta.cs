/*
 * Stand-in for SQL Server, which can't be had here: writes the tokens of a TDS 7.4 answer (login
 * acknowledgement, column metadata, rows, DONE, errors, return values), little-endian, with the
 * SQL_Latin1_General_CP1_CI_AS collation for text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace Mensageiro.Shared.Stubs.SqlServer
{
    public class Resposta
    {
        public const ushort DoneMais = 0x01, DoneErro = 0x02, DoneContagem = 0x10, DoneAtencao = 0x20;
        private static readonly byte[] Colacao = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        private static readonly DateTime Base1900 = new DateTime(1900, 1, 1);
        private readonly MemoryStream _dados = new MemoryStream();
        private readonly BinaryWriter _w;

        public Resposta()
        {
            _w = new BinaryWriter(_dados);
        }

        public byte[] ToArray() => _dados.ToArray();

        public void Bytes(byte[] bytes) => _w.Write(bytes);

        private void BVarchar(string texto)
        {
            _w.Write((byte)texto.Length);
            _w.Write(Encoding.Unicode.GetBytes(texto));
        }

        public void TrocaDeBase(string nova, string antiga)
        {
            _w.Write((byte)0xE3);
            _w.Write((ushort)(3 + 2 * (nova.Length + antiga.Length)));
            _w.Write((byte)1);
            BVarchar(nova);
            BVarchar(antiga);
        }

        public void TrocaDeColacao()
        {
            _w.Write((byte)0xE3);
            _w.Write((ushort)8);
            _w.Write((byte)7);
            _w.Write((byte)Colacao.Length);
            _w.Write(Colacao);
            _w.Write((byte)0);
        }

        public void LoginAceito()
        {
            const string programa = "SqlServer stand-in";
            _w.Write((byte)0xAD);
            _w.Write((ushort)(10 + 2 * programa.Length));
            _w.Write((byte)1);
            _w.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
            BVarchar(programa);
            _w.Write(new byte[] { 15, 0, 0, 0 });
        }

        public void Erro(int numero, byte classe, string mensagem)
        {
            const string servidor = "127.0.0.1";
            _w.Write((byte)0xAA);
            _w.Write((ushort)(14 + 2 * (mensagem.Length + servidor.Length)));
            _w.Write(numero);
            _w.Write((byte)1);
            _w.Write(classe);
            _w.Write((ushort)mensagem.Length);
            _w.Write(Encoding.Unicode.GetBytes(mensagem));
            BVarchar(servidor);
            BVarchar("");
            _w.Write(1);
        }

        public void Done(byte token, ushort status, long linhas)
        {
            _w.Write(token);
            _w.Write(status);
            // The current-command field is always 0, where SQL Server puts the token of the
            // statement that produced the DONE.
            _w.Write((ushort)0);
            _w.Write(linhas);
        }

        public void StatusDeRetorno(int status)
        {
            _w.Write((byte)0x79);
            _w.Write(status);
        }

        public void Metadados(IList<Coluna> colunas)
        {
            _w.Write((byte)0x81);
            _w.Write((ushort)colunas.Count);
            foreach (var coluna in colunas)
            {
                _w.Write(0u);
                // Every column gets the same user type and flags whatever the schema says, where
                // SQL Server reports each column's own.
                _w.Write((ushort)0x0001);
                TipoInfo(coluna);
                BVarchar(coluna.Nome);
            }
        }

        public void Linha(IList<Coluna> colunas, object[] valores)
        {
            _w.Write((byte)0xD1);
            for (var i = 0; i < colunas.Count; i++) Valor(colunas[i], valores[i]);
        }

        public void ValorDeRetorno(int ordinal, Coluna parametro)
        {
            _w.Write((byte)0xAC);
            _w.Write((ushort)ordinal);
            BVarchar(parametro.Nome);
            _w.Write((byte)1);
            _w.Write(0u);
            _w.Write((ushort)0x0001);
            TipoInfo(parametro);
            Valor(parametro, parametro.Valor);
        }

        private void TipoInfo(Coluna coluna)
        {
            _w.Write((byte)coluna.Tipo);
            switch (coluna.Tipo)
            {
                case TipoTds.NVarChar:
                case TipoTds.NChar:
                case TipoTds.VarChar:
                case TipoTds.Char:
                    _w.Write((ushort)coluna.Tamanho);
                    // Every text column and parameter carries this one fixed collation, where SQL
                    // Server sends the collation of the column itself.
                    _w.Write(Colacao);
                    break;
                case TipoTds.VarBinary:
                case TipoTds.Binary:
                    _w.Write((ushort)coluna.Tamanho);
                    break;
                default:
                    _w.Write((byte)coluna.Tamanho);
                    break;
            }
        }

        private void Valor(Coluna coluna, object valor)
        {
            var longo = coluna.Tamanho == 0xFFFF;
            if (valor is null || valor is DBNull)
            {
                if (coluna.Tipo == TipoTds.NVarChar || coluna.Tipo == TipoTds.VarBinary)
                {
                    if (longo) _w.Write(ulong.MaxValue); else _w.Write(ushort.MaxValue);
                }
                else _w.Write((byte)0);
                return;
            }
            var invariante = CultureInfo.InvariantCulture;
            switch (coluna.Tipo)
            {
                case TipoTds.IntN:
                    _w.Write((byte)coluna.Tamanho);
                    var inteiro = Convert.ToInt64(valor, invariante);
                    if (coluna.Tamanho == 1) _w.Write((byte)inteiro);
                    else if (coluna.Tamanho == 2) _w.Write((short)inteiro);
                    else if (coluna.Tamanho == 4) _w.Write((int)inteiro);
                    else _w.Write(inteiro);
                    break;
                case TipoTds.FltN:
                    _w.Write((byte)8);
                    _w.Write(Convert.ToDouble(valor, invariante));
                    break;
                case TipoTds.BitN:
                    _w.Write((byte)1);
                    _w.Write((byte)(Convert.ToInt64(valor, invariante) != 0 ? 1 : 0));
                    break;
                case TipoTds.Guid:
                    _w.Write((byte)16);
                    _w.Write(ParaGuid(valor).ToByteArray());
                    break;
                case TipoTds.DateTimeN:
                    var data = valor is DateTime d ? d : DateTime.Parse(Convert.ToString(valor, invariante), invariante);
                    _w.Write((byte)8);
                    _w.Write((data.Date - Base1900).Days);
                    _w.Write((uint)Math.Round(data.TimeOfDay.TotalMilliseconds * 0.3));
                    break;
                default:
                    var bytes = valor as byte[] ?? Encoding.Unicode.GetBytes(Convert.ToString(valor, invariante));
                    if (!longo)
                    {
                        _w.Write((ushort)bytes.Length);
                        _w.Write(bytes);
                        break;
                    }
                    _w.Write((ulong)bytes.Length);
                    if (bytes.Length > 0)
                    {
                        _w.Write(bytes.Length);
                        _w.Write(bytes);
                    }
                    _w.Write(0);
                    break;
            }
        }

        /// <summary>
        /// A Guid is kept as its text; a binary value (0x0) is read as its bytes, padded with zeros.
        /// </summary>
        private static Guid ParaGuid(object valor)
        {
            if (valor is Guid guid) return guid;
            if (valor is byte[] bytes)
            {
                Array.Resize(ref bytes, 16);
                return new Guid(bytes);
            }
            return Guid.Parse(Convert.ToString(valor, CultureInfo.InvariantCulture));
        }
    }
}
