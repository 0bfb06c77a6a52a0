/*
 * Builds the property detail page by looking up one property by its id through another controller
 * and passing the result as the model to a fixed view.
 */
using System;
using System.Web;
using System.Web.Mvc;
using log4net;
using Ralsano.Models;
using System.Dynamic;

namespace Ralsano.Controllers
{
    public class PropertyDetailController : Controller
    {
        public ActionResult Index(int idPropiedad)
        {
            // The controller is created with new rather than by the MVC framework, so only its
            // lookup method is relied on here.
            PropertyController property = new PropertyController();
            var obj = property.GetPropiedadPorId(idPropiedad);

            return View("~/Views/PropertyDetail/PropertyDetail.cshtml", obj);
        }
    }
}
