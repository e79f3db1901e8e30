/*
 * Stand-in for SQL Server, which can't be had here: what one statement gave, either columns with
 * rows or only the count of rows it changed.
 */
using System.Collections.Generic;

namespace Mensageiro.Shared.Stubs.SqlServer
{
    public class Resultado
    {
        public List<Coluna> Colunas { get; set; }
        public List<object[]> Linhas { get; } = new List<object[]>();
        public int Afetadas { get; set; }
    }
}
