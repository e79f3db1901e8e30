/*
 * Stand-in for SQL Server, which can't be had here: one column of a result or one parameter of
 * an RPC call, with its TDS type and size (the size byte of fixed types, the maximum length of the
 * others: 0xFFFF for the (max) types).
 */
namespace Mensageiro.Shared.Stubs.SqlServer
{
    public class Coluna
    {
        public string Nome { get; set; }
        public TipoTds Tipo { get; set; }
        public int Tamanho { get; set; }
        public object Valor { get; set; }
        public bool Saida { get; set; }

        /// <summary>
        /// The column of a declared SQL type; a type it doesn't know is sent as nvarchar(max).
        /// </summary>
        public static Coluna DoTipoSql(string nome, string tipoSql)
        {
            var (tipo, tamanho) = (tipoSql ?? "").Split('(')[0].Trim().ToLowerInvariant() switch
            {
                "tinyint" => (TipoTds.IntN, 1),
                "smallint" => (TipoTds.IntN, 2),
                "int" or "integer" => (TipoTds.IntN, 4),
                "bigint" => (TipoTds.IntN, 8),
                "float" or "real" => (TipoTds.FltN, 8),
                "bit" => (TipoTds.BitN, 1),
                "uniqueidentifier" => (TipoTds.Guid, 16),
                "datetime" => (TipoTds.DateTimeN, 8),
                "blob" => (TipoTds.VarBinary, 0xFFFF),
                _ => (TipoTds.NVarChar, 0xFFFF)
            };
            return new Coluna { Nome = nome, Tipo = tipo, Tamanho = tamanho };
        }
    }
}
