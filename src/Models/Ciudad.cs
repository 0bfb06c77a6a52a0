/*
 * City lookup entity; the constructor starts Propiedades as an empty HashSet, so a new city has a
 * collection rather than null.
 */
using System.Collections.Generic;

namespace Ralsano.Models
{
    public class Ciudad
    {
        public Ciudad()
        {
            Propiedades = new HashSet<Propiedades>();
        }

        public int IdCiudad { get; set; }
        public string NombreCiudad { get; set; }
        public int? CodigoPostal { get; set; }

        public virtual ICollection<Propiedades> Propiedades { get; set; }
    }
}
