/*
 * Measurements of one area of a property, linked to it by IdPropiedad and typed by IdTipoAmbiente;
 * the three sizes are nullable, so any may be unknown.
 */
namespace Ralsano.Models
{
    public class Dimensiones
    {
        public int IdDimension { get; set; }
        public int IdPropiedad { get; set; }
        public string Descripcion { get; set; }
        public int IdTipoAmbiente { get; set; }
        public decimal? Largo { get; set; }
        public decimal? Ancho { get; set; }
        public decimal? Alto { get; set; }

        public virtual TipoAmbiente TipoAmbiente { get; set; }
        public virtual Propiedades Propiedades { get; set; }
    }
}
