/*
 * Entity for one property listing, with its address, sizes, counts, lookup ids and links to city,
 * services, dimensions and images. Most fields are nullable, so a listing may lack them. The
 * parameterless constructor starts the two collections empty. The copy constructor builds a new
 * object from another one; it shares the source's city, services and dimensions but puts the
 * images in a new list with the main one first.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ralsano.Models
{
    public class Propiedades
    {
        /// <summary>
        /// Starts Dimensiones and Imagenes as empty HashSets, so a new listing has collections to
        /// add to instead of null.
        /// </summary>
        public Propiedades()
        {
            Dimensiones = new HashSet<Dimensiones>();
            Imagenes = new HashSet<Imagenes>();
        }

        public int IdPropiedad { get; set; }
        public int IdServicio { get; set; }
        public string Titulo { get; set; }
        public decimal Precio { get; set; }
        public string Comentarios { get; set; }
        public bool? EsDestacado { get; set; }
        public DateTime? FechaIngreso { get; set; }
        public DateTime? FechaActualizacion { get; set; }
        public int IdEstadoAviso { get; set; }
        public int IdTipoAviso { get; set; }
        public int? IdMoneda { get; set; }
        public decimal? MontoExpensas { get; set; }
        public decimal? MetrosTotales { get; set; }
        public decimal? MetrosCubiertos { get; set; }
        public int? CantidadAmbientes { get; set; }
        public int? CantidadDormitorios { get; set; }
        public int? CantidadSanitarios { get; set; }
        public int? CantidadPisos { get; set; }
        public int? CantidadPorPiso { get; set; }
        public int? Antiguedad { get; set; }
        public int? CantidadAscensores { get; set; }
        public int? CantidadCocheras { get; set; }
        public bool? AptoProfesional { get; set; }
        public bool? Balcon { get; set; }
        public string Calle { get; set; }
        public int? Numero { get; set; }
        public string EntreCalles { get; set; }
        public int? Piso { get; set; }
        public string Departamento { get; set; }
        public int? IdOrientacion { get; set; }
        public int? IdCiudad { get; set; }
        public string LatitudLongitud { get; set; }
        public int? IdMonedaExpensas { get; set; }
        public string CodigoPropiedad { get; set; }
        public string URLVideo { get; set; }
        public int? IdTipoPropiedad { get; set; }

        public virtual Ciudad Ciudad { get; set; }
        public virtual ICollection<Dimensiones> Dimensiones { get; set; }
        public virtual ICollection<Imagenes> Imagenes { get; set; }
        public virtual Servicios Servicios { get; set; }

        /// <summary>
        /// Copies every field of prop. Reference fields are not cloned: Ciudad, Servicios and the
        /// Dimensiones collection are the same objects as in prop, so changing them changes the
        /// source too. This constructor does not chain to the parameterless one.
        /// </summary>
        public Propiedades(Propiedades prop)
        {
            Antiguedad = prop.Antiguedad;
            AptoProfesional = prop.AptoProfesional;
            Balcon = prop.Balcon;
            Calle = prop.Calle;
            CantidadAmbientes = prop.CantidadAmbientes;
            CantidadAscensores = prop.CantidadAscensores;
            CantidadCocheras = prop.CantidadCocheras;
            CantidadDormitorios = prop.CantidadDormitorios;
            CantidadPisos = prop.CantidadPisos;
            CantidadPorPiso = prop.CantidadPorPiso;
            CantidadSanitarios = prop.CantidadSanitarios;
            Ciudad = prop.Ciudad;
            CodigoPropiedad = prop.CodigoPropiedad;
            Comentarios = prop.Comentarios;
            Departamento = prop.Departamento;
            Dimensiones = prop.Dimensiones;
            EntreCalles = prop.EntreCalles;
            EsDestacado = prop.EsDestacado;
            FechaActualizacion = prop.FechaActualizacion;
            FechaIngreso = prop.FechaIngreso;
            IdCiudad = prop.IdCiudad;
            IdEstadoAviso = prop.IdEstadoAviso;
            IdMoneda = prop.IdMoneda;
            IdMonedaExpensas = prop.IdMonedaExpensas;
            IdOrientacion = prop.IdOrientacion;
            IdPropiedad = prop.IdPropiedad;
            IdServicio = prop.IdServicio;
            IdTipoAviso = prop.IdTipoAviso;
            IdTipoPropiedad = prop.IdTipoPropiedad;

            // Only Imagenes gets a new list, sorted by EsPrincipal descending; for bool? the order
            // is true, then false, then null, and ties keep their order. Example: images A(null),
            // B(true), C(false) become B, C, A, so the main image sits at index 0. A null
            // prop.Imagenes makes OrderByDescending throw.
            Imagenes = prop.Imagenes.OrderByDescending(m => m.EsPrincipal).ToList();

            LatitudLongitud = prop.LatitudLongitud;
            MetrosCubiertos = prop.MetrosCubiertos;
            MetrosTotales = prop.MetrosTotales;
            MontoExpensas = prop.MontoExpensas;
            Numero = prop.Numero;
            Piso = prop.Piso;
            Precio = prop.Precio;
            Servicios = prop.Servicios;
            Titulo = prop.Titulo;
            URLVideo = prop.URLVideo;
        }
    }
}
