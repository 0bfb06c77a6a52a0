/*
 * Lookup row pairing an ad type id with its description.
 */
namespace Ralsano.Models
{
    public class TipoAviso
    {
        public int IdTipoAviso { get; set; }
        public string Descripcion { get; set; }
    }
}
