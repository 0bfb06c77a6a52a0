/*
 * Renders a single property as a partial view, either in the public layout or in the admin layout.
 * Before rendering, both actions store the caller's page, page size and admin flag in session
 * under the same three keys, so the action that runs last leaves its values there.
 */
using System.Web;
using System.Web.Mvc;
using Ralsano.Models;
using Ralsano.Constants;

namespace Ralsano.Controllers
{
    public class PropertyItemController : Controller
    {

        // GET: PropertyItem
        public ActionResult Index()
        {
            return View();
        }
        
        public ActionResult LoadProperty(Propiedades prop, bool esAdmin, int? page, int? pageSize)
        {
            // page and pageSize may be null, and null is stored in session unchanged.
            Session[SessionNames.ActualPage] = page;
            Session[SessionNames.ActualPageSize] = pageSize;
            Session[SessionNames.EsAdministracion] = esAdmin;

            return PartialView("~/Views/Property/PropertyItem.cshtml", prop);
        }

        /// <summary>
        /// Same as LoadProperty except for the view it renders.
        /// </summary>
        public ActionResult LoadPropertyAdmin(Propiedades prop, bool esAdmin, int? page, int? pageSize)
        {
            Session[SessionNames.ActualPage] = page;
            Session[SessionNames.ActualPageSize] = pageSize;
            Session[SessionNames.EsAdministracion] = esAdmin;

            return PartialView("~/Views/Property/PropertyItemAdmin.cshtml", prop);
        }
    }
}
