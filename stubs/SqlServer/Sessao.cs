/*
 * Stand-in for SQL Server, which can't be had here: one client's TDS 7.4 session, without
 * encryption. It answers prelogin, checks the login (a wrong user or password, or an unknown
 * database, is refused with SQL Server's errors 18456 and 4060), runs SQL batches and RPC calls
 * (sp_executesql and the stand-in's procedures) and answers an attention with its DONE.
 */
using Microsoft.Data.Sqlite;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Numerics;
using System.Text;

namespace Mensageiro.Shared.Stubs.SqlServer
{
    public class Sessao
    {
        /// <summary>
        /// Replies are always cut into 4096-byte packets; the packet size a client asks for in its
        /// login is ignored, and no packet-size change is announced as SQL Server would.
        /// </summary>
        private const int TamanhoPacote = 4096;
        private readonly TcpClient _cliente;
        private readonly NetworkStream _rede;
        private readonly Banco _banco;
        private readonly string _usuario;
        private readonly string _senha;
        private string _base;
        private byte _pacote;

        public Sessao(TcpClient cliente, Banco banco, string usuario, string senha)
        {
            _cliente = cliente;
            _rede = cliente.GetStream();
            _banco = banco;
            _usuario = usuario;
            _senha = senha;
        }

        public void Atender()
        {
            try
            {
                while (LerMensagem(out var tipo, out var dados))
                {
                    if (tipo == 0x12) Enviar(PreLogin());
                    else if (tipo == 0x10) Enviar(Login(dados));
                    else if (tipo == 0x06) Enviar(Atencao());
                    else if (_base == null) break;
                    else if (tipo == 0x01) Enviar(Lote(dados));
                    else if (tipo == 0x03) Enviar(Rpc(dados));
                    else Enviar(Falha(new Resposta(), 0xFD, 40000, "Mensagem TDS não atendida: " + tipo));
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
            finally
            {
                _cliente.Close();
            }
        }

        private bool LerMensagem(out byte tipo, out byte[] dados)
        {
            var mensagem = new MemoryStream();
            var cabecalho = new byte[8];
            tipo = 0;
            dados = null;
            do
            {
                if (!LerTudo(cabecalho)) return false;
                tipo = cabecalho[0];
                var corpo = new byte[(cabecalho[2] << 8 | cabecalho[3]) - 8];
                if (!LerTudo(corpo)) return false;
                mensagem.Write(corpo, 0, corpo.Length);
            } while ((cabecalho[1] & 0x01) == 0);
            dados = mensagem.ToArray();
            return true;
        }

        private bool LerTudo(byte[] destino)
        {
            for (var lidos = 0; lidos < destino.Length;)
            {
                var n = _rede.Read(destino, lidos, destino.Length - lidos);
                if (n == 0) return false;
                lidos += n;
            }
            return true;
        }

        private void Enviar(Resposta resposta)
        {
            var dados = resposta.ToArray();
            var posicao = 0;
            do
            {
                var n = Math.Min(TamanhoPacote - 8, dados.Length - posicao);
                var ultimo = posicao + n == dados.Length;
                var cabecalho = new byte[] { 0x04, (byte)(ultimo ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8), 0, 0, ++_pacote, 0 };
                _rede.Write(cabecalho, 0, 8);
                _rede.Write(dados, posicao, n);
                posicao += n;
            } while (posicao < dados.Length);
        }

        /// <summary>
        /// The client's prelogin options are never read: every client gets this same fixed answer,
        /// whatever it asked for.
        /// </summary>
        private static Resposta PreLogin()
        {
            // VERSION, ENCRYPTION (not supported), INSTOPT, THREADID, MARS, then the terminator.
            var opcoes = new[] { new byte[] { 15, 0, 0x07, 0xD0, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[4], new byte[] { 0 } };
            var saida = new MemoryStream();
            var deslocamento = opcoes.Length * 5 + 1;
            for (var i = 0; i < opcoes.Length; i++)
            {
                saida.Write(new[] { (byte)i, (byte)(deslocamento >> 8), (byte)deslocamento, (byte)0, (byte)opcoes[i].Length }, 0, 5);
                deslocamento += opcoes[i].Length;
            }
            saida.WriteByte(0xFF);
            foreach (var opcao in opcoes) saida.Write(opcao, 0, opcao.Length);
            var resposta = new Resposta();
            resposta.Bytes(saida.ToArray());
            return resposta;
        }

        private Resposta Login(byte[] d)
        {
            string Texto(int campo) => Encoding.Unicode.GetString(d, BitConverter.ToUInt16(d, campo), 2 * BitConverter.ToUInt16(d, campo + 2));
            var senha = Encoding.Unicode.GetString(
                d.Skip(BitConverter.ToUInt16(d, 44)).Take(2 * BitConverter.ToUInt16(d, 46))
                    .Select(b => (byte)(((b ^ 0xA5) << 4 | (b ^ 0xA5) >> 4) & 0xFF)).ToArray());
            var usuario = Texto(40);
            var nomeBase = Texto(68);
            var resposta = new Resposta();
            if (usuario != _usuario || senha != _senha)
                return Falha(resposta, 0xFD, 18456, $"Login failed for user '{usuario}'.", 14);
            // An empty database name falls back to GERAL here, where SQL Server would use the
            // login's default database.
            if (nomeBase.Length == 0) nomeBase = Banco.Bases[0];
            if (!_banco.Existe(nomeBase))
                return Falha(resposta, 0xFD, 4060, $"Cannot open database \"{nomeBase}\" requested by the login. The login failed.", 11);
            _base = Banco.Bases.First(b => string.Equals(b, nomeBase, StringComparison.OrdinalIgnoreCase));
            resposta.TrocaDeBase(_base, "master");
            resposta.TrocaDeColacao();
            resposta.LoginAceito();
            resposta.Done(0xFD, 0, 0);
            return resposta;
        }

        /// <summary>
        /// Each message is answered in full before the next is read, so no batch is ever running
        /// when the attention arrives; it only gets its acknowledgement, and nothing is cancelled.
        /// </summary>
        private static Resposta Atencao()
        {
            var resposta = new Resposta();
            resposta.Done(0xFD, Resposta.DoneAtencao, 0);
            return resposta;
        }

        private Resposta Lote(byte[] d)
        {
            var inicio = BitConverter.ToInt32(d, 0);
            return Executar(Encoding.Unicode.GetString(d, inicio, d.Length - inicio), new List<Coluna>(), 0xFD, null);
        }

        private Resposta Rpc(byte[] d)
        {
            var leitor = new BinaryReader(new MemoryStream(d));
            leitor.ReadBytes(leitor.ReadInt32() - 4);
            var tamanhoNome = leitor.ReadUInt16();
            // Of the numbered system procedures, only sp_executesql is known; any other number is
            // named "?" and then fails as an unknown procedure, where SQL Server would run it.
            var nome = tamanhoNome == 0xFFFF
                ? (leitor.ReadUInt16() == 10 ? "sp_executesql" : "?")
                : Encoding.Unicode.GetString(leitor.ReadBytes(2 * tamanhoNome));
            leitor.ReadUInt16();
            var parametros = new List<Coluna>();
            while (leitor.BaseStream.Position < d.Length && d[leitor.BaseStream.Position] != 0xFF && d[leitor.BaseStream.Position] != 0x80)
                parametros.Add(LerParametro(leitor));

            if (nome.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
                return Executar((string)parametros[0].Valor, parametros.Skip(2).ToList(), 0xFF, new List<Coluna>());
            var sql = _banco.Procedimento(nome, _base);
            if (sql == null)
                return Falha(new Resposta(), 0xFE, 2812, $"Could not find stored procedure '{nome}'.");
            return Executar(sql, parametros, 0xFF, parametros);
        }

        /// <summary>
        /// Runs the SQL and answers with its results; in an RPC call (saidas not null) closed by the
        /// return status, the output parameters and DONEPROC.
        /// </summary>
        private Resposta Executar(string sql, List<Coluna> parametros, byte tokenDone, List<Coluna> saidas)
        {
            var resposta = new Resposta();
            List<Resultado> resultados;
            try
            {
                // If one statement of the batch fails, the results of the statements before it are
                // not sent, whereas SQL Server sends them ahead of the error.
                resultados = _banco.Executar(sql, _base, parametros);
            }
            catch (Exception e) when (e is SqliteException || e is InvalidOperationException)
            {
                // Every failure comes back as error 50000 with the SQLite or translator message,
                // not with the number and wording SQL Server would give.
                return Falha(resposta, saidas == null ? (byte)0xFD : (byte)0xFE, 50000, e.Message);
            }
            foreach (var resultado in resultados)
            {
                var saida = resultado.Colunas?.Count == 1 ? saidas?.FirstOrDefault(p => p.Saida
                    && string.Equals(p.Nome, resultado.Colunas[0].Nome, StringComparison.OrdinalIgnoreCase)) : null;
                if (saida != null)
                {
                    saida.Valor = resultado.Linhas.FirstOrDefault()?[0];
                    continue;
                }
                if (resultado.Colunas != null)
                {
                    resposta.Metadados(resultado.Colunas);
                    foreach (var linha in resultado.Linhas) resposta.Linha(resultado.Colunas, linha);
                }
                resposta.Done(tokenDone, Resposta.DoneMais | Resposta.DoneContagem, resultado.Colunas != null ? resultado.Linhas.Count : resultado.Afetadas);
            }
            if (saidas == null)
            {
                resposta.Done(0xFD, 0, 0);
                return resposta;
            }
            // The return status is always 0 whatever the procedure body does, where SQL Server
            // would pass on a RETURN value.
            resposta.StatusDeRetorno(0);
            for (var i = 0; i < saidas.Count; i++)
                if (saidas[i].Saida) resposta.ValorDeRetorno(i, saidas[i]);
            resposta.Done(0xFE, 0, 0);
            return resposta;
        }

        private static Resposta Falha(Resposta resposta, byte tokenDone, int numero, string mensagem, byte classe = 16)
        {
            resposta.Erro(numero, classe, mensagem);
            resposta.Done(tokenDone, Resposta.DoneErro, 0);
            return resposta;
        }

        private static Coluna LerParametro(BinaryReader r)
        {
            var parametro = new Coluna { Nome = Encoding.Unicode.GetString(r.ReadBytes(2 * r.ReadByte())) };
            parametro.Saida = (r.ReadByte() & 0x01) != 0;
            parametro.Tipo = (TipoTds)r.ReadByte();
            switch (parametro.Tipo)
            {
                case TipoTds.NVarChar:
                case TipoTds.NChar:
                case TipoTds.VarChar:
                case TipoTds.Char:
                case TipoTds.VarBinary:
                case TipoTds.Binary:
                    parametro.Tamanho = r.ReadUInt16();
                    var texto = parametro.Tipo != TipoTds.VarBinary && parametro.Tipo != TipoTds.Binary;
                    if (texto) r.ReadBytes(5);
                    var bytes = parametro.Tamanho == 0xFFFF ? LerPlp(r) : LerComTamanho(r, r.ReadUInt16(), 0xFFFF);
                    parametro.Valor = bytes == null || !texto ? (object)bytes
                        : parametro.Tipo == TipoTds.NVarChar || parametro.Tipo == TipoTds.NChar ? Encoding.Unicode.GetString(bytes) : Encoding.Latin1.GetString(bytes);
                    break;
                case TipoTds.NText:
                case TipoTds.Text:
                case TipoTds.Image:
                    parametro.Tamanho = r.ReadInt32();
                    if (parametro.Tipo != TipoTds.Image) r.ReadBytes(5);
                    var longo = LerComTamanho(r, r.ReadInt32(), -1);
                    parametro.Valor = longo == null || parametro.Tipo == TipoTds.Image ? (object)longo
                        : parametro.Tipo == TipoTds.NText ? Encoding.Unicode.GetString(longo) : Encoding.Latin1.GetString(longo);
                    break;
                case TipoTds.DecimalN:
                case TipoTds.NumericN:
                    r.ReadByte();
                    r.ReadByte();
                    var escala = r.ReadByte();
                    var numero = r.ReadBytes(r.ReadByte());
                    if (numero.Length > 0)
                        parametro.Valor = (numero[0] == 1 ? 1 : -1) * (double)new BigInteger(numero.Skip(1).Concat(new byte[] { 0 }).ToArray()) / Math.Pow(10, escala);
                    parametro.Tipo = TipoTds.FltN;
                    parametro.Tamanho = 8;
                    break;
                case TipoTds.DateTime2N:
                case TipoTds.Date:
                    var precisao = parametro.Tipo == TipoTds.Date ? 0 : r.ReadByte();
                    var data = r.ReadBytes(r.ReadByte());
                    if (data.Length > 0)
                    {
                        var dias = data[^3] | data[^2] << 8 | data[^1] << 16;
                        var hora = 0L;
                        for (var i = data.Length - 4; i >= 0; i--) hora = hora << 8 | data[i];
                        parametro.Valor = new DateTime(1, 1, 1).AddDays(dias).AddTicks(hora * (long)Math.Pow(10, 7 - precisao));
                    }
                    parametro.Tipo = TipoTds.DateTimeN;
                    parametro.Tamanho = 8;
                    break;
                default:
                    parametro.Tamanho = r.ReadByte();
                    parametro.Valor = ValorFixo(parametro.Tipo, r.ReadBytes(r.ReadByte()));
                    break;
            }
            return parametro;
        }

        private static byte[] LerComTamanho(BinaryReader r, int tamanho, int nulo) => tamanho == nulo ? null : r.ReadBytes(tamanho);

        private static byte[] LerPlp(BinaryReader r)
        {
            if (r.ReadUInt64() == ulong.MaxValue) return null;
            var bytes = new MemoryStream();
            for (var pedaco = r.ReadUInt32(); pedaco > 0; pedaco = r.ReadUInt32()) bytes.Write(r.ReadBytes((int)pedaco));
            return bytes.ToArray();
        }

        private static object ValorFixo(TipoTds tipo, byte[] b)
        {
            if (b.Length == 0) return null;
            switch (tipo)
            {
                case TipoTds.IntN:
                    return b.Length == 1 ? b[0] : b.Length == 2 ? BitConverter.ToInt16(b, 0) : b.Length == 4 ? BitConverter.ToInt32(b, 0) : (object)BitConverter.ToInt64(b, 0);
                case TipoTds.BitN:
                    return b[0] != 0;
                case TipoTds.FltN:
                    return b.Length == 4 ? BitConverter.ToSingle(b, 0) : BitConverter.ToDouble(b, 0);
                case TipoTds.MoneyN:
                    return (b.Length == 4 ? BitConverter.ToInt32(b, 0) : (long)BitConverter.ToInt32(b, 0) << 32 | BitConverter.ToUInt32(b, 4)) / 10000m;
                case TipoTds.Guid:
                    return new Guid(b);
                case TipoTds.DateTimeN:
                    return b.Length == 4
                        ? new DateTime(1900, 1, 1).AddDays(BitConverter.ToUInt16(b, 0)).AddMinutes(BitConverter.ToUInt16(b, 2))
                        : new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(b, 0)).AddMilliseconds(Math.Round(BitConverter.ToUInt32(b, 4) / 0.3));
                default:
                    // A parameter type that no case above handles ends here; Executar does not
                    // catch this exception, so Atender logs it and closes the connection, where
                    // SQL Server would accept the parameter.
                    throw new NotSupportedException("Tipo TDS " + tipo);
            }
        }
    }
}
