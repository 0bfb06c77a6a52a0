/*
 * Lookup row pairing a property type id with its description.
 */
namespace Ralsano.Models
{
    public class TipoPropiedad
    {
        public int IdTipoPropiedad { get; set; }
        public string Descripcion { get; set; }
    }
}
