/*
 * Stand-in for SQL Server, which can't be had here: the TDS data types that it sends and reads,
 * by their type byte.
 */
namespace Mensageiro.Shared.Stubs.SqlServer
{
    public enum TipoTds : byte
    {
        Guid = 0x24,
        IntN = 0x26,
        DecimalN = 0x6A,
        NumericN = 0x6C,
        BitN = 0x68,
        FltN = 0x6D,
        MoneyN = 0x6E,
        DateTimeN = 0x6F,
        Date = 0x28,
        DateTime2N = 0x2A,
        Text = 0x23,
        NText = 0x63,
        Image = 0x22,
        VarBinary = 0xA5,
        Binary = 0xAD,
        VarChar = 0xA7,
        Char = 0xAF,
        NVarChar = 0xE7,
        NChar = 0xEF
    }
}
