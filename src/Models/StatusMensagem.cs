/*
 * Byte status codes: Processada is 2 and Erro is 3; 0 and 1 have no name.
 */
namespace Mensageiro.Shared.Models
{
    public enum StatusMensagem : byte
    {
        Processada = 2,
        Erro = 3
    }
}
