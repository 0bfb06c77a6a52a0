/*
 * Loads currency and city rows for drop-downs. Each query projects only the needed columns and
 * materializes them before the context is disposed. It then copies them into new Moneda and Ciudad
 * objects that no context tracks, so their other properties keep default values.
 */
using Ralsano.Models;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;

namespace Ralsano.Controllers
{
    public class DropDownController : Controller
    {
        // GET: DropDown
        [HttpGet]
        public List<Moneda> ObtenerMonedas()
        {
            using (RalsaNoDBEntities db = new RalsaNoDBEntities())
            {
                return db.Moneda.Select(a => new { a.IdMoneda, a.Descripcion }).ToList()
                    .Select(a => new Moneda { IdMoneda = a.IdMoneda, Descripcion = a.Descripcion }).ToList();
            }
        }

        [HttpGet]
        public List<Ciudad> ObtenerCiudades()
        {
            using (RalsaNoDBEntities db = new RalsaNoDBEntities())
            {
                return db.Ciudad.Select(a => new { a.IdCiudad, a.NombreCiudad, a.CodigoPostal }).ToList()
                    .Select(a => new Ciudad { IdCiudad = a.IdCiudad, NombreCiudad = a.NombreCiudad, CodigoPostal = a.CodigoPostal }).ToList();
            }
        }
    }
}
