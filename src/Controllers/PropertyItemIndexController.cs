/*
 * Renders one property as a partial view for the index listing. It takes no paging arguments and
 * writes nothing to session.
 */
using System.Web;
using System.Web.Mvc;
using Ralsano.Models;

namespace Ralsano.Controllers
{
    public class PropertyItemIndexController : Controller
    {

        // GET: PropertyItemIndex
        public ActionResult Index()
        {
            return View();
        }

        public ActionResult LoadProperty(Propiedades prop)
        {
            return PartialView("~/Views/Property/PropertyItemIndex.cshtml", prop);
        }
    }
}
