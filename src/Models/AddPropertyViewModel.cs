/*
 * Form model for creating or editing a property listing. It carries the typed field values, the
 * services, images and dimensions, and, for each lookup, an int holding the chosen value next to a
 * SelectListItem list that fills its dropdown. Display names supply the Spanish labels. The two
 * Show flags tell the view which result dialog to open after a save.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;

namespace Ralsano.Models
{
    public class AddPropertyViewModel
    {
        public int IdPropiedad { get; set; }

        /// <summary>
        /// Optional, but MaxLength rejects a posted code over 50 characters with the given message.
        /// </summary>
        [Display(Name = "Código de Propiedad")]
        [MaxLength(50, ErrorMessage = "Máximo 50 caracteres")]
        public string CodigoPropiedad { get; set; } = "";

        /// <summary>
        /// Starts as an empty string, and Required with AllowEmptyStrings false treats empty as
        /// missing, so a form posted with no title fails validation, as does one over 50
        /// characters.
        /// </summary>
        [Display(Name = "Título del aviso")]
        [MaxLength(50, ErrorMessage = "Máximo 50 caracteres")]
        [Required(AllowEmptyStrings = false, ErrorMessage = "Este campo es requerido")]
        public string TituloAviso { get; set; } = "";

        [Display(Name = "Comentarios")]
        public string Comentarios { get; set; } = "";

        [Display(Name = "Precio")]
        public decimal Precio { get; set; }

        [Display(Name = "Monto de Expensas")]
        public decimal MontoExpensas { get; set; }

        [Display(Name = "Metros Totales (m2)")]
        public decimal MetrosTotales { get; set; }

        [Display(Name = "Metros Cubiertos (m2)")]
        public decimal MetrosCubiertos { get; set; }

        [Display(Name = "Apto para Profesional")]
        public bool AptoProfesional { get; set; }

        [Display(Name = "Destacado")]
        public bool Destacado { get; set; }

        [Display(Name = "Balcón")]
        public bool Balcon { get; set; }

        /// <summary>
        /// Text fields default to an empty string rather than null, so reading them from a new
        /// model gives empty text.
        /// </summary>
        [Display(Name = "Calle")]
        public string Calle { get; set; } = "";

        [Display(Name = "Número")]
        public int NumeroCalle { get; set; }

        [Display(Name = "Entre calles")]
        public string EntreCalles { get; set; } = "";

        [Display(Name = "Piso")]
        public int Piso { get; set; }

        [Display(Name = "Departamento")]
        public string Departamento { get; set; } = "";

        [Display(Name = "Cantidad de Ambientes")]
        public int CantidadAmbientes { get; set; }

        [Display(Name = "Cantidad de Sanitarios")]
        public int CantidadSanitarios { get; set; }

        [Display(Name = "Cantidad de Dormitorios")]
        public int CantidadDormitorios { get; set; }

        [Display(Name = "Cantidad de Pisos")]
        public int CantidadPisos { get; set; }

        [Display(Name = "Cantidad por Piso")]
        public int CantidadPorPiso { get; set; }

        [Display(Name = "Cantidad de Ascensores")]
        public int CantidadAscensores { get; set; }

        [Display(Name = "Cantidad de Cocheras")]
        public int CantidadCocheras { get; set; }

        [Display(Name = "Antigüedad")]
        public int Antiguedad { get; set; }

        [Display(Name = "Latitud y Longitud")]
        public string LatitudLongitud { get; set; } = "";

        [Display(Name = "URL del Video")]
        public string URLVideo { get; set; } = "";

        /// <summary>
        /// Servicio, Imagenes and Dimensiones have no initializer and stay null until the caller
        /// sets them.
        /// </summary>
        public Servicios Servicio { get; set; }

        public List<Imagenes> Imagenes { get; set; }

        public List<Dimensiones> Dimensiones { get; set; }

        /// <summary>
        /// Each Seleccionada or Seleccionado int holds the value picked in a dropdown, and the
        /// SelectListItem list declared under it supplies the options shown.
        /// </summary>
        [Display(Name = "Moneda")]
        public int MonedaSeleccionada { get; set; }
        public IEnumerable<SelectListItem> Monedas { get; set; }

        /// <summary>
        /// The expenses currency has no option list of its own in this model, and its label is the
        /// same as the price currency's.
        /// </summary>
        [Display(Name = "Moneda")]
        public int MonedaExpensasSeleccionada { get; set; }

        [Display(Name = "Operación")]
        public int TipoOperacionSeleccionado { get; set; }
        public IEnumerable<SelectListItem> TiposOperacion { get; set; }

        [Display(Name = "Barrio")]
        public int CiudadSeleccionada { get; set; }
        public IEnumerable<SelectListItem> Ciudades { get; set; }

        [Display(Name = "Estado")]
        public int EstadoAvisoSeleccionado { get; set; }
        public IEnumerable<SelectListItem> EstadosAviso { get; set; }

        [Display(Name = "Orientación")]
        public int OrientacionSeleccionada { get; set; }
        public IEnumerable<SelectListItem> Orientaciones { get; set; }

        [Display(Name = "Ambiente")]
        public int AmbienteSeleccionado { get; set; }
        public IEnumerable<SelectListItem> Ambientes { get; set; }

        [Display(Name = "Tipo de Propiedad")]
        public int TipoPropiedadSeleccionado { get; set; }
        public IEnumerable<SelectListItem> TiposPropiedades { get; set; }

        /// <summary>
        /// Set by the caller so the view can show a success or failure dialog; both default to
        /// false.
        /// </summary>
        public bool ShowSuccessModal { get; set; }

        public bool ShowFailureModal { get; set; }
    }
}
