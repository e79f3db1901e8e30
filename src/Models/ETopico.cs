/*
 * Byte codes: Whatsapp is 1 and Email is 2; the default 0 has no name.
 */
namespace Mensageiro.Shared.Models
{
    public enum ETopico : byte
    {
        Whatsapp = 1,
        Email = 2
    }
}
