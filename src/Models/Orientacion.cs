/*
 * Lookup row pairing an orientation id with its description.
 */
namespace Ralsano.Models
{
    public class Orientacion
    {
        public int IdOrientacion { get; set; }
        public string Descripcion { get; set; }
    }
}
