using Ralsano.Models;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;

namespace Ralsano.Controllers
{
    /// <summary>
    /// Fills the currency drop-down; the query runs before the context is disposed.
    /// </summary>
    public class MonedasController : Controller
    {
        // GET: Monedas
        [HttpGet]
        public IEnumerable<SelectListItem> ObtenerListaMonedas()
        {
            using (RalsaNoDBEntities db = new RalsaNoDBEntities())
            {
                return new SelectList(db.Moneda.Select(a => new { a.IdMoneda, a.Descripcion }).ToList(),
                    "IdMoneda", "Descripcion");
            }
        }
    }
}
