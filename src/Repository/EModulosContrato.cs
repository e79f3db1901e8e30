/*
 * The contracted modules of the ERP, by their code in GERAL..CompumateModulosContrato.Modulo.
 */
namespace Mensageiro.Shared.Repository
{
    public enum EModulosContrato
    {
        CRM
    }
}
