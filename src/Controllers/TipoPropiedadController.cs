/*
 * Builds a dropdown list of property types from the TipoPropiedad table. IdTipoPropiedad becomes
 * each item's value and Descripcion its displayed text.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Ralsano.Models;

namespace Ralsano.Controllers
{
    public class TipoPropiedadController : Controller
    {
        [HttpGet]
        public IEnumerable<SelectListItem> ObtenerListaTipoPropiedad()
        {
            using (var db = new RalsaNoDBEntities())
            {
                var query = db.TipoPropiedad.Select(a => new { IdTipoPropiedad = a.IdTipoPropiedad, Descripcion = a.Descripcion });
                // ToList runs the query while the context is still open, before the using block
                // disposes it, so the SelectList holds data that is already loaded.
                return new SelectList(query.ToList(), "IdTipoPropiedad", "Descripcion");
            }
        }
    }
}
