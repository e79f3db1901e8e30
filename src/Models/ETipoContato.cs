/*
 * A byte-backed enum that declares no members, so its values come only from casts.
 */
namespace Mensageiro.Shared.Models
{
    public enum ETipoContato : byte
    {
    }
}
