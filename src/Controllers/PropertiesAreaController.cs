/*
 * Serves the default view for this area, passing no model.
 */
using System.Web.Mvc;

namespace Ralsano.Controllers
{
    public class PropertiesAreaController : Controller
    {
        // GET: PropertiesArea
        public ActionResult Index()
        {
            return View();
        }
    }
}
