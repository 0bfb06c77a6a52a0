/*
 * Lookup row pairing an ad status id with its description.
 */
namespace Ralsano.Models
{
    public class EstadosAviso
    {
        public int IdEstado { get; set; }
        public string Descripcion { get; set; }
    }
}
