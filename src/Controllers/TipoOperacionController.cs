/*
 * Builds a dropdown list of notice types from the TipoAviso table. IdTipoAviso becomes each item's
 * value and Descripcion its displayed text.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Ralsano.Models;


namespace Ralsano.Controllers
{
    public class TipoOperacionController : Controller
    {
        [HttpGet]
        public IEnumerable<SelectListItem> ObtenerListaTipoOperacion()
        {
            using (var db = new RalsaNoDBEntities())
            {
                var query = db.TipoAviso.Select(a => new { IdTipoAviso = a.IdTipoAviso, Descripcion = a.Descripcion });
                // ToList runs the query while the context is still open, before the using block
                // disposes it, so the SelectList holds data that is already loaded.
                return new SelectList(query.ToList(), "IdTipoAviso", "Descripcion");
            }
        }
    }
}
