using Ralsano.Models;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;

namespace Ralsano.Controllers
{
    /// <summary>
    /// Fills the orientation drop-down with id and description pairs, read when the list is
    /// enumerated.
    /// </summary>
    public class OrientacionController : Controller
    {
        // GET: Orientacion
        [HttpGet]
        public IEnumerable<SelectListItem> ObtenerListaOrientaciones()
        {
            RalsaNoDBEntities db = new RalsaNoDBEntities();

            return new SelectList(db.Orientacion.Select(a => new { a.IdOrientacion, a.Descripcion }),
                "IdOrientacion", "Descripcion");
        }
    }
}
