/*
 * Entity holding yes/no flags for the utilities and amenities of a listing, plus the listings that
 * use this row, which link to it through IdServicio. The parameterless constructor starts
 * Propiedades as an empty HashSet.
 */
using System.Collections.Generic;

namespace Ralsano.Models
{
    public class Servicios
    {
        public Servicios()
        {
            Propiedades = new HashSet<Propiedades>();
        }

        public int IdServicio { get; set; }
        public bool Agua { get; set; }
        public bool Gas { get; set; }
        public bool Cloaca { get; set; }
        public bool AireAcondicionado { get; set; }
        public bool ServicioSeguridad { get; set; }
        public bool Telefono { get; set; }
        public bool Internet { get; set; }
        public bool Luz { get; set; }
        public bool PorteroElectrico { get; set; }
        public bool TV { get; set; }
        public bool Termotanque { get; set; }
        public bool CalderaIndividual { get; set; }
        public bool CalderaCentral { get; set; }

        public virtual ICollection<Propiedades> Propiedades { get; set; }

        /// <summary>
        /// Copies the id and all 13 flags from service. It does not chain to the parameterless
        /// constructor and does not copy Propiedades, so the new object's Propiedades is null.
        /// </summary>
        public Servicios(Servicios service)
        {
            Agua = service.Agua;
            AireAcondicionado = service.AireAcondicionado;
            CalderaCentral = service.CalderaCentral;
            Cloaca = service.Cloaca;
            Gas = service.Gas;
            IdServicio = service.IdServicio;
            Internet = service.Internet;
            Luz = service.Luz;
            PorteroElectrico = service.PorteroElectrico;
            ServicioSeguridad = service.ServicioSeguridad;
            Telefono = service.Telefono;
            Termotanque = service.Termotanque;
            TV = service.TV;
            CalderaIndividual = service.CalderaIndividual;
        }
    }
}
