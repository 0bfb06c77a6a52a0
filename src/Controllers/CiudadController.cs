using Ralsano.Models;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;

namespace Ralsano.Controllers
{
    /// <summary>
    /// Fills the city drop-down with id and name pairs, read before the context is disposed.
    /// </summary>
    public class CiudadController : Controller
    {
        // GET: Ciudad
        [HttpGet]
        public IEnumerable<SelectListItem> ObtenerListaCiudades()
        {
            using (RalsaNoDBEntities db = new RalsaNoDBEntities())
            {
                return new SelectList(db.Ciudad.Select(a => new { a.IdCiudad, a.NombreCiudad }).ToList(),
                    "IdCiudad", "NombreCiudad");
            }
        }
    }
}
