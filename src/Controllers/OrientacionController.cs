using Ralsano.Models;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;

namespace Ralsano.Controllers
{
    /// <summary>
    /// Fills the orientation drop-down with id and description pairs, read before the context is
    /// disposed.
    /// </summary>
    public class OrientacionController : Controller
    {
        // GET: Orientacion
        [HttpGet]
        public IEnumerable<SelectListItem> ObtenerListaOrientaciones()
        {
            using (RalsaNoDBEntities db = new RalsaNoDBEntities())
            {
                return new SelectList(db.Orientacion.Select(a => new { a.IdOrientacion, a.Descripcion }).ToList(),
                    "IdOrientacion", "Descripcion");
            }
        }
    }
}
