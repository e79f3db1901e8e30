/*
 * Turns a bool into the integer 1 for true and 0 for false.
 */
namespace Mensageiro.Shared.Functions
{
    public static class BoolExtensions
    {
        public static int Bit(this bool val)
        {
            return val ? 1 : 0;
        }
    }
}
