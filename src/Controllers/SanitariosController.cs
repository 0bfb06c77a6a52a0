using System.Web;
using System.Web.Mvc;

namespace Ralsano.Controllers
{
    /// <summary>
    /// Serves only the default view for its index action, with no model.
    /// </summary>
    public class SanitariosController : Controller
    {
        // GET: Sanitarios
        public ActionResult Index()
        {
            return View();
        }
    }
}
