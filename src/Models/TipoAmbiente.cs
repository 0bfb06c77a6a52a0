/*
 * Room-type lookup; Dimensiones starts as an empty HashSet, so each type begins with no
 * measurements instead of null.
 */
using System.Collections.Generic;

namespace Ralsano.Models
{
    public class TipoAmbiente
    {
        public TipoAmbiente()
        {
            Dimensiones = new HashSet<Dimensiones>();
        }

        public int IdTipoAmbiente { get; set; }
        public string Descripcion { get; set; }

        public virtual ICollection<Dimensiones> Dimensiones { get; set; }
    }
}
