/*
 * One picture of a property, stored as a server path; EsPrincipal marks the main image and may be
 * null.
 */
namespace Ralsano.Models
{
    public class Imagenes
    {
        public int IdImagen { get; set; }
        public int IdPropiedad { get; set; }
        public string ServerPath { get; set; }
        public bool? EsPrincipal { get; set; }

        public virtual Propiedades Propiedades { get; set; }
    }
}
