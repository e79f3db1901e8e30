/*
 * How urgent a logged error is, from low to high.
 */
namespace Mensageiro.Shared.Functions
{
    public enum EPrioridade
    {
        Baixa,
        Media,
        Alta
    }
}
