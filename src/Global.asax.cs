/*
 * At start-up, loads the log4net settings from the configuration and logs one start message, then
 * registers the routes: .axd resource requests are skipped and other paths map to
 * controller/action/id, defaulting to Home/Index with an optional id.
 */
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;

namespace Ralsano
{
    public class MvcApplication : HttpApplication
    {
        private static readonly log4net.ILog _log =
            log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        protected void Application_Start()
        {
            // La configuración de log4net está en Web.config (el archivo queda en App_Data).
            log4net.Config.XmlConfigurator.Configure();
            _log.Info("Iniciando la aplicación.");

            RouteTable.Routes.IgnoreRoute("{resource}.axd/{*pathInfo}");
            RouteTable.Routes.MapRoute(
                name: "Default",
                url: "{controller}/{action}/{id}",
                defaults: new { controller = "Home", action = "Index", id = UrlParameter.Optional });
        }
    }
}
