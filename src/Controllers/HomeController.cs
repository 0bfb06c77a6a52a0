/*
 * Serves the home page and its static pages, and builds partial views by creating other
 * controllers on each call and using their results. Featured properties and filtered search
 * results both render through the same properties section partial, so that view gets a sequence of
 * Propiedades in both cases. The slider partial gets an AddPropertyViewModel filled with city,
 * operation type and currency option lists from the private helpers. Apart from the static logger,
 * the actions share no state.
 */
using Ralsano.Models;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using System.Reflection;
using log4net;

namespace Ralsano.Controllers
{
	public class HomeController : Controller
	{
		/// <summary>
		/// One logger, named after this controller type, is shared by every instance because it is
		/// static.
		/// </summary>
		private static readonly ILog _log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
		
		public ActionResult Index()
		{
			_log.Info("Entro al login.");

			return View();
		}

		public ActionResult About()
		{
			ViewBag.Message = "Your application description page.";

			return View();
		}

		public ActionResult Contact()
		{
			ViewBag.Message = "Your contact page.";

			return View();
		}

		/// <summary>
		/// ChildActionOnly lets this run only when a view renders it, not from a direct URL
		/// request.
		/// </summary>
		[ChildActionOnly]
		public ActionResult GetPropiedadesDestacadas()
		{			
			_log.Info("Trayendo propiedades destacadas");
			PropertyController ctrl = new PropertyController();

			// Featured properties are requested for the active state only.
			var propiedades = ctrl.GetAllListaPropiedadesDestacadas((int)eEstadosAviso.ACTIVO);

			return PartialView("~/Views/Sublayouts/PropertiesSection.cshtml", propiedades);
		}

		#region Prototipo de Propiedades

		/// <summary>
		/// Builds cant sample properties, e.g. i = 3 gives Precio 150000 and puts 3 in both title
		/// placeholders, since both are {0}; cant of zero or less gives an empty list.
		/// </summary>
		private List<Propiedades> CargarPropiedades(int cant, bool destacadas, eTipoAviso tipo)
		{
			var propiedades = new List<Propiedades>();

			for (int i = 1; i <= cant; i++)
			{
				var propiedad = new Propiedades();
				propiedad.Comentarios = String.Format("{0}- Mucha sarasa para la sección de comentarios.", i.ToString());
				propiedad.EsDestacado = destacadas;
				propiedad.Precio = 50000 * i;
				propiedad.IdTipoAviso = (int)tipo;
				propiedad.Titulo = String.Format("Casa {0} ambientes Nº {0}.", i.ToString());
				propiedades.Add(propiedad);
			} //Fin for (int i = 1; i <= cant; i++)

			return propiedades;
		}
		#endregion

		#region Private Methods
		private IEnumerable<SelectListItem> GetOperaciones()
		{
			var tipoOperacionCtr = new TipoOperacionController();
			return tipoOperacionCtr.ObtenerListaTipoOperacion();
		}

		private IEnumerable<SelectListItem> GetEstadosAviso()
		{
			var estadoAvisoCtrl = new EstadoAvisoController();
			return estadoAvisoCtrl.ObtenerListaEstadoAviso();
		}

		private IEnumerable<SelectListItem> GetCiudades()
		{
			var ciudadController = new CiudadController();
			return ciudadController.ObtenerListaCiudades();
		}

		private IEnumerable<SelectListItem> GetTiposMonedas()
		{
			var monedaController = new MonedasController();
			return monedaController.ObtenerListaMonedas();
		}
		#endregion

		#region Llenar Datos del slider

		[HttpGet]
		public ActionResult LoadSliderAreaWithCombos()
		{
			var viewModel = new AddPropertyViewModel();

			viewModel.Ciudades = GetCiudades();
			viewModel.TiposOperacion = GetOperaciones();
			viewModel.Monedas = GetTiposMonedas();

			return PartialView("~/Views/Sublayouts/SlideCarousel/SliderArea.cshtml", viewModel);
		}
		#endregion

		[HttpPost]
		public ActionResult FiltrarPropiedadesIndex(string jsonData, string sortOption, int? page, int? pageSize)
		{
			IEnumerable<Propiedades> propiedades = new List<Propiedades>();

			// throw; passes on any exception from the filter call unchanged, with its original
			// stack trace.
			try
			{
				PropertyController ctrl = new PropertyController();
				propiedades = ctrl.GetPropiedadesFiltradas(jsonData);
			}
			catch (Exception)
			{
				throw;
			}

			return PartialView("~/Views/Sublayouts/PropertiesSection.cshtml", propiedades);
		}

	}// Fin de la clase.
}// Fin del namespace.
