/*
 * Serves the footer's default view, passing no model.
 */
using System.Web.Mvc;

namespace Ralsano.Controllers
{
    public class FooterController : Controller
    {
        public ActionResult Index()
        {
            return View();
        }
    }
}
