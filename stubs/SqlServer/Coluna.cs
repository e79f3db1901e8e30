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

        public static Coluna DoTipoSql(string nome, string tipoSql)
        {
            switch ((tipoSql ?? "").Split('(')[0].Trim().ToLowerInvariant())
            {
                case "tinyint": return new Coluna { Nome = nome, Tipo = TipoTds.IntN, Tamanho = 1 };
                case "smallint": return new Coluna { Nome = nome, Tipo = TipoTds.IntN, Tamanho = 2 };
                case "int":
                case "integer": return new Coluna { Nome = nome, Tipo = TipoTds.IntN, Tamanho = 4 };
                case "bigint": return new Coluna { Nome = nome, Tipo = TipoTds.IntN, Tamanho = 8 };
                case "float":
                case "real": return new Coluna { Nome = nome, Tipo = TipoTds.FltN, Tamanho = 8 };
                case "bit": return new Coluna { Nome = nome, Tipo = TipoTds.BitN, Tamanho = 1 };
                case "uniqueidentifier": return new Coluna { Nome = nome, Tipo = TipoTds.Guid, Tamanho = 16 };
                case "datetime": return new Coluna { Nome = nome, Tipo = TipoTds.DateTimeN, Tamanho = 8 };
                case "blob": return new Coluna { Nome = nome, Tipo = TipoTds.VarBinary, Tamanho = 0xFFFF };
                case "nvarchar":
                case "text": return new Coluna { Nome = nome, Tipo = TipoTds.NVarChar, Tamanho = 0xFFFF };
                default: return null;
            }
        }
    }
}
