/*
 * Lookup row pairing a currency id with its description.
 */
namespace Ralsano.Models
{
    public class Moneda
    {
        public int IdMoneda { get; set; }
        public string Descripcion { get; set; }
    }
}
