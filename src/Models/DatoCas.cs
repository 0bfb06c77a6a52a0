namespace Ralsano.Models
{
    public enum eEstadosAviso
    {
        TODOS = 0,
        ACTIVO = 1,
        SUSPENDIDO = 2,
        BAJA = 3

    }
    /// <summary>
    /// Internal, so it is visible only inside this assembly.
    /// </summary>
    internal enum eTipoAviso
    {
        TODOS = 0,
        VENTA = 1,
        ALQUILER = 2
    }
}
