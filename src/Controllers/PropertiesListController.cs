using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Ralsano.Models;
using PagedList;

namespace Ralsano.Controllers
{
    /// <summary>
    /// Serves the public and the admin property grids. The unfiltered and filtered lists are cached
    /// in session per user. Every action rebuilds the combos, the page-size list and the sort order
    /// on each request.
    /// </summary>
    public class PropertiesListController : Controller
    {
        // GET: PropertiesList
        private const int CANTREG_X_PAG_DEFAULT = 3;

        /// <summary>
        /// Este metodo es para procesar la vista de PropertiesList (grupo de subLayout's con los propiedades, combo de selección de operacion y filtros)
        /// </summary>
        /// <param name="sortOption"></param>
        /// <param name="page"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public ActionResult ListadoPropiedades(string sortOption, int? page, int? pageSize)
        {
            // The source depends on session state. It is a fresh DB load on first visit, the
            // cached full list when no filter is cached, or the last cached filtered list
            // otherwise. So after a FiltrarPropiedades call this action keeps showing filtered
            // results until a reset.
            var lstPropiedades = GetAllListaPropiedades();

            //Filtros
            var combos = new AddPropertyViewModel()
            {
                Ciudades = GetCiudades(),
                TiposOperacion = GetOperaciones(),
                Monedas = GetTiposMonedas()
            };

            //Paginado
            int actualPage = 1;
            // When page has a value it is used as given, so 0 or a negative value reaches
            // ToPagedList. PagedList throws ArgumentOutOfRangeException for a page number or page
            // size below 1.
            if (page.HasValue)
            {
                actualPage = Convert.ToInt32(page);
            }
            //cuantos registros mostrar
            int actualPageSize = pageSize ?? CANTREG_X_PAG_DEFAULT;

            //Cargo el ViewBag de cantidad de Registros x pagina
            ViewBag.psize = actualPageSize;
            // The view gets both the page and the page size, so the pager links can repeat them.
            ViewBag.page = actualPage;
            //Lista estatica para no ir a la DB
            ViewBag.PageSize = new List<SelectListItem>()
            {
                new SelectListItem() { Value="3", Text= "3", Selected = true},
                new SelectListItem() { Value="6", Text= "6"},
                new SelectListItem() { Value="9", Text= "9"},
                new SelectListItem() { Value="12", Text= "12"},
                new SelectListItem() { Value="15", Text= "15"},
                new SelectListItem() { Value="30", Text= "30"}
            };

            //Ordenamiento
            switch (sortOption)
            {
                // The comparison is case-sensitive. Null or any other text falls to the default
                // featured-first order.
                case "price_asc":
                    //Orden Precio ascendente:
                    lstPropiedades = lstPropiedades.OrderBy(p => p.Precio);
                    break;
                case "price_desc":
                    //Orden Precio descendente:
                    lstPropiedades = lstPropiedades.OrderByDescending(p => p.Precio);
                    break;
                default:
                    //Por defecto 
                    lstPropiedades = lstPropiedades.OrderByDescending(p => p.EsDestacado == true);
                    break;
            }

            //Paginado de los datos 
            IPagedList<Propiedades> paginatedListaPropiedades = null;
            // ToList materializes the sorted sequence once before PagedList counts it and takes
            // the page. The other actions page the IEnumerable directly.
            paginatedListaPropiedades = lstPropiedades.ToList().ToPagedList(actualPage, actualPageSize);

            //Cargo el ViewModel con el paginado
            var oViewModel = new PropertiesListViewModel()
            {
                ListaDePropiedades = paginatedListaPropiedades,
                Combos = combos
            };

            // This must stay before the read-back below. Sort_Option then reflects the sortOption
            // of this request, not an earlier one.
            Session[Constants.SessionNames.SortOption] = sortOption;

            // Convert.ToBoolean on a missing session value gives false, so the grid layout is used
            // until SetLayoutType stores true.
            oViewModel.Layout_List_IsActive = Convert.ToBoolean(Session[Constants.SessionNames.LayoutListMode]);
            oViewModel.Sort_Option = Convert.ToString(Session[Constants.SessionNames.SortOption]);

            //Finalmente hay que definir si debo devolver la vista completa o una parcial (cuando es por ajax):
            if (Request.IsAjaxRequest())
            {
                // AJAX calls only replace the grid section. Full requests render the whole area
                // with the filter combos.
                return PartialView("~/Views/Sublayouts/PropertiesList/PropertiesListGridSection.cshtml", oViewModel);
            }
            else
            {
                return View("~/Views/Sublayouts/PropertiesList/PropertiesArea.cshtml", oViewModel);
            }
        }

        /// <summary>
        /// Este metodo recibe por ajax, el objeto secundario de filtrado de propiedades 
        /// </summary>
        /// <param name="jsonData">objeto con los datos para hacer el filtro, desde el wizard de busqueda</param>
        /// <param name="sortOption"></param>
        /// <param name="page"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public ActionResult FiltrarPropiedades(string jsonData, string sortOption, int? page, int? pageSize)
        {
            // This call also overwrites the cached filtered list in session. Later calls to
            // ListadoPropiedades page over this result, not the full list.
            var lstPropiedades = GetFiltrarPropiedades(jsonData);

            //Filtros
            var combos = new AddPropertyViewModel()
            {
                Ciudades = GetCiudades(),
                TiposOperacion = GetOperaciones(),
                Monedas = GetTiposMonedas()
            };

            //Paginado
            int actualPage = 1;
            if (page.HasValue)
            {
                actualPage = Convert.ToInt32(page);
            }
            //cuantos registros mostrar
            int actualPageSize = pageSize ?? CANTREG_X_PAG_DEFAULT;

            //Cargo el ViewBag de cantidad de Registros x pagina
            ViewBag.psize = actualPageSize;
            ViewBag.page = actualPage;
            //Lista estatica para no ir a la DB
            ViewBag.PageSize = new List<SelectListItem>()
            {
                new SelectListItem() { Value="3", Text= "3"},
                new SelectListItem() { Value="6", Text= "6"},
                new SelectListItem() { Value="9", Text= "9"},
                new SelectListItem() { Value="12", Text= "12"},
                new SelectListItem() { Value="15", Text= "15"},
                new SelectListItem() { Value="30", Text= "30"}
            };

            //Ordenamiento
            switch (sortOption)
            {
                // Same sort rules as ListadoPropiedades. Unknown or null values fall back to
                // featured-first.
                case "price_asc":
                    //Orden Precio ascendente:
                    lstPropiedades = lstPropiedades.OrderBy(p => p.Precio);
                    break;
                case "price_desc":
                    //Orden Precio descendente:
                    lstPropiedades = lstPropiedades.OrderByDescending(p => p.Precio);
                    break;
                default:
                    //Por defecto 
                    lstPropiedades = lstPropiedades.OrderByDescending(p => p.EsDestacado == true);
                    break;
            }

            //Paginado de los datos 
            IPagedList<Propiedades> paginatedListaPropiedades = null;
            // Pages the filtered sequence as returned, with no ToList first.
            paginatedListaPropiedades = lstPropiedades.ToPagedList(actualPage, actualPageSize);

            //Cargo el ViewModel con el paginado
            var oViewModel = new PropertiesListViewModel()
            {
                ListaDePropiedades = paginatedListaPropiedades,
                Combos = combos
            };

            // Written before it is read back on the next lines, as in ListadoPropiedades.
            Session[Constants.SessionNames.SortOption] = sortOption;

            oViewModel.Layout_List_IsActive = Convert.ToBoolean(Session[Constants.SessionNames.LayoutListMode]);
            oViewModel.Sort_Option = Convert.ToString(Session[Constants.SessionNames.SortOption]);
            // The raw filter JSON is kept so the used filters survive across requests.
            // ResetFiltroPropiedades clears it.
            Session[Constants.SessionNames.FiltrosUsados] = jsonData;

            //Finalmente hay que definir si debo devolver la vista completa o una parcial (cuando es por ajax):
            if (Request.IsAjaxRequest())
                return PartialView("~/Views/Sublayouts/PropertiesList/PropertiesListGridSection.cshtml", oViewModel);
            else
                return View("~/Views/Sublayouts/PropertiesList/PropertiesArea.cshtml", oViewModel);
        }

        /// <summary>
        /// Admin variant of the filter action. It also fills EstadosAviso and renders the admin
        /// views. Its result is not stored in the admin filtered-list session key; only the JSON is
        /// kept below.
        /// </summary>
        public ActionResult FiltrarPropiedadesAdministracion(string jsonData, string sortOption, int? page, int? pageSize)
        {
            // The result comes straight from the DB on every call.
            // GetAllListaPropiedadesAdministracion never sees it.
            var lstPropiedades = GetFiltrarPropiedadesAdministracion(jsonData);

            //Filtros
            var combos = new AddPropertyViewModel()
            {
                Ciudades = GetCiudades(),
                TiposOperacion = GetOperaciones(),
                Monedas = GetTiposMonedas(),
                EstadosAviso = GetEstadosAvisoTodos()
            };

            //Paginado
            int actualPage = 1;
            if (page.HasValue)
            {
                actualPage = Convert.ToInt32(page);
            }
            //cuantos registros mostrar
            int actualPageSize = pageSize ?? CANTREG_X_PAG_DEFAULT;

            //Cargo el ViewBag de cantidad de Registros x pagina
            ViewBag.psize = actualPageSize;
            ViewBag.page = actualPage;
            //Lista estatica para no ir a la DB
            ViewBag.PageSize = new List<SelectListItem>()
            {
                new SelectListItem() { Value="3", Text= "3"},
                new SelectListItem() { Value="6", Text= "6"},
                new SelectListItem() { Value="9", Text= "9"},
                new SelectListItem() { Value="12", Text= "12"},
                new SelectListItem() { Value="15", Text= "15"},
                new SelectListItem() { Value="30", Text= "30"}
            };

            //Ordenamiento
            switch (sortOption)
            {
                case "price_asc":
                    //Orden Precio ascendente:
                    lstPropiedades = lstPropiedades.OrderBy(p => p.Precio);
                    break;
                case "price_desc":
                    //Orden Precio descendente:
                    lstPropiedades = lstPropiedades.OrderByDescending(p => p.Precio);
                    break;
                default:
                    //Por defecto 
                    lstPropiedades = lstPropiedades.OrderByDescending(p => p.EsDestacado == true);
                    break;
            }

            //Paginado de los datos 
            IPagedList<Propiedades> paginatedListaPropiedades = null;
            paginatedListaPropiedades = lstPropiedades.ToPagedList(actualPage, actualPageSize);

            //Cargo el ViewModel con el paginado
            var oViewModel = new PropertiesListViewModel()
            {
                ListaDePropiedades = paginatedListaPropiedades,
                Combos = combos
            };

            Session[Constants.SessionNames.SortOption] = sortOption;

            oViewModel.Layout_List_IsActive = Convert.ToBoolean(Session[Constants.SessionNames.LayoutListMode]);
            oViewModel.Sort_Option = Convert.ToString(Session[Constants.SessionNames.SortOption]);
            // Uses the same FiltrosUsados key as the public filter, so both areas share one stored
            // filter string per session.
            Session[Constants.SessionNames.FiltrosUsados] = jsonData;

            //Finalmente hay que definir si debo devolver la vista completa o una parcial (cuando es por ajax):
            if (Request.IsAjaxRequest())
            {
                // Admin partial and full views differ from the public ones. Keep both pairs in
                // step when changing the view model.
                return PartialView("~/Views/Sublayouts/PropertiesList/PropertiesListSectionAdmin.cshtml", oViewModel);
            }
            else
            {
                return View("~/Views/Sublayouts/PropertiesList/PropertiesAreaAdmin.cshtml", oViewModel);
            }  
        }

        /// <summary>
        /// Este metodo es para procesar el Reseteo de filtros. 
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        public ActionResult ResetFiltroPropiedades(int? page, int? pageSize)
        {
            //Reseteo la sesion
            Session[Constants.SessionNames.ListaPropiedades] = null;
            // The full list is cleared along with the filtered one. GetAllListaPropiedades below
            // therefore reloads from the DB instead of returning a cached list.
            Session[Constants.SessionNames.ListaPropiedadesFiltradas] = null;
            Session[Constants.SessionNames.FiltrosUsados] = null;
            Session[Constants.SessionNames.SortOption] = null;
            // Page and page-size keys are cleared even though this controller does not read them.
            // The keys are shared with other code through Constants.SessionNames.
            Session[Constants.SessionNames.ActualPage] = null;
            Session[Constants.SessionNames.ActualPageSize] = null;
            Session[Constants.SessionNames.EsAdministracion] = null;

            // Must run after the session is cleared above, or the cached filtered list would be
            // returned again.
            var lstPropiedades = GetAllListaPropiedades();

            //Filtros
            var combos = new AddPropertyViewModel()
            {
                Ciudades = GetCiudades(),
                TiposOperacion = GetOperaciones(),
                Monedas = GetTiposMonedas()
            };

            //Paginado
            int actualPage = 1;
            if (page.HasValue)
            {
                actualPage = Convert.ToInt32(page);
            }
            //cuantos registros mostrar
            int actualPageSize = pageSize ?? CANTREG_X_PAG_DEFAULT;

            //Cargo el ViewBag de cantidad de Registros x pagina
            ViewBag.psize = actualPageSize;
            ViewBag.page = actualPage;
            //Lista estatica para no ir a la DB
            ViewBag.PageSize = new List<SelectListItem>()
            {
                new SelectListItem() { Value="3", Text= "3", Selected = true},
                new SelectListItem() { Value="6", Text= "6"},
                new SelectListItem() { Value="9", Text= "9"},
                new SelectListItem() { Value="12", Text= "12"},
                new SelectListItem() { Value="15", Text= "15"},
                new SelectListItem() { Value="30", Text= "30"}
            };

            //Ordenamiento
            //Por defecto 
            lstPropiedades = lstPropiedades.OrderByDescending(p => p.EsDestacado == true);

            //Paginado de los datos 
            IPagedList<Propiedades> paginatedListaPropiedades = null;
            // Always featured-first. Any sortOption sent is ignored here because SortOption was
            // just cleared.
            paginatedListaPropiedades = lstPropiedades.ToPagedList(actualPage, actualPageSize);

            //Cargo el ViewModel con el paginado
            var oViewModel = new PropertiesListViewModel()
            {
                ListaDePropiedades = paginatedListaPropiedades,
                Combos = combos
            };

            oViewModel.Layout_List_IsActive = Convert.ToBoolean(Session[Constants.SessionNames.LayoutListMode]);
            // SortOption was cleared above, so the view receives no sort option.
            oViewModel.Sort_Option = Convert.ToString(Session[Constants.SessionNames.SortOption]);

            //Siempre es la vista principal.
            //Por esto del reseteao es necesario el refresco completo de la pagina, xq limpia los otros filtros.
            //Por ajax no funcionaba xq no se estaban limpiando correctamente los 2 filtros.
            return View("~/Views/Sublayouts/PropertiesList/PropertiesArea.cshtml", oViewModel);

        }

        /// <summary>
        /// Este metodo es para procesar el Reseteo de filtros. 
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        public ActionResult ResetFiltroPropiedadesAdministracion(int? page, int? pageSize)
        {
            //Reseteo la sesion
            Session[Constants.SessionNames.ListaPropiedadesAdmin] = null;
            // Only the admin list keys are cleared. The public full and filtered lists stay
            // cached. FiltrosUsados, SortOption and the page keys are shared and are cleared for
            // both areas.
            Session[Constants.SessionNames.ListaPropiedadesFiltradasAdmin] = null;
            Session[Constants.SessionNames.FiltrosUsados] = null;
            Session[Constants.SessionNames.SortOption] = null;
            Session[Constants.SessionNames.ActualPage] = null;
            Session[Constants.SessionNames.ActualPageSize] = null;
            Session[Constants.SessionNames.EsAdministracion] = null;

            // Runs after the admin keys are cleared, so this reloads from the DB.
            var lstPropiedades = GetAllListaPropiedadesAdministracion();

            //Filtros
            var combos = new AddPropertyViewModel()
            {
                Ciudades = GetCiudades(),
                TiposOperacion = GetOperaciones(),
                Monedas = GetTiposMonedas(),
                EstadosAviso = GetEstadosAvisoTodos()
            };

            //Paginado
            int actualPage = 1;
            if (page.HasValue)
            {
                actualPage = Convert.ToInt32(page);
            }
            //cuantos registros mostrar
            int actualPageSize = pageSize ?? CANTREG_X_PAG_DEFAULT;

            //Cargo el ViewBag de cantidad de Registros x pagina
            ViewBag.psize = actualPageSize;
            ViewBag.page = actualPage;
            //Lista estatica para no ir a la DB
            ViewBag.PageSize = new List<SelectListItem>()
            {
                new SelectListItem() { Value="3", Text= "3", Selected = true},
                new SelectListItem() { Value="6", Text= "6"},
                new SelectListItem() { Value="9", Text= "9"},
                new SelectListItem() { Value="12", Text= "12"},
                new SelectListItem() { Value="15", Text= "15"},
                new SelectListItem() { Value="30", Text= "30"}
            };

            //Ordenamiento
            //Por defecto 
            lstPropiedades = lstPropiedades.OrderByDescending(p => p.EsDestacado == true);

            //Paginado de los datos 
            IPagedList<Propiedades> paginatedListaPropiedades = null;
            paginatedListaPropiedades = lstPropiedades.ToPagedList(actualPage, actualPageSize);

            //Cargo el ViewModel con el paginado
            var oViewModel = new PropertiesListViewModel()
            {
                ListaDePropiedades = paginatedListaPropiedades,
                Combos = combos
            };

            oViewModel.Layout_List_IsActive = Convert.ToBoolean(Session[Constants.SessionNames.LayoutListMode]);
            oViewModel.Sort_Option = Convert.ToString(Session[Constants.SessionNames.SortOption]);

            //Siempre es la vista principal.
            //Por esto del reseteao es necesario el refresco completo de la pagina, xq limpia los otros filtros.
            //Por ajax no funcionaba xq no se estaban limpiando correctamente los 2 filtros.
            return View("~/Views/Sublayouts/PropertiesList/PropertiesAreaAdmin.cshtml", oViewModel);

        }

        /// <summary>
        /// Setea el flag que indica si se muestra el layout tipo lista o cuadros.
        /// El valor se guarda por sesion
        /// </summary>
        /// <param name="pLayoutList"></param>
        [HttpPost]
        public void SetLayoutType(string pLayoutList)
        {
            // Convert.ToBoolean accepts "true" or "false" in any case, with surrounding
            // whitespace. Null gives false and any other text throws FormatException. The value is
            // stored per session and read by every list action.
            Session[Constants.SessionNames.LayoutListMode] = Convert.ToBoolean(pLayoutList);

        }

        #region Metodos Privados

        /// <summary>
        /// Trajo desde la DB todas las propiedades visibles.
        /// El resultado queda cacheado en la sesion de usuario, xq es una carga muy pesada.
        /// 
        /// Luego si requiere filtros por tipo de operacion, ciudad, etc 
        /// Aqui se recupera de la sesion y se le aplica el filtro, pero quedan 2 valores en la sesion: 
        /// lista general + l lista filtrada. 
        /// Esto queda asi para poder volver a la grilla completa con todas las propiedades (Con Reset de filtros) sin ir a la DB
        /// </summary>
        /// <returns></returns>
        private IEnumerable<Propiedades> GetAllListaPropiedades()
        {
            // Three-state session cache. The first branch does not check the filtered key; it only
            // caches the new full list. The casts assume the session entries hold
            // IEnumerable<Propiedades>.
            IEnumerable<Propiedades> lstPropiedades;

            //Si es la primera vez que ingreso a la grilla de propiedades
            if (Session[Constants.SessionNames.ListaPropiedades] == null)
            {
                // The controller is created with new, so it runs without this request's controller
                // context.
                PropertyController propController = new PropertyController();

                //Busco el estado propiedad "Visible"
                lstPropiedades = propController.GetAllListaPropiedades((int)eEstadosAviso.ACTIVO);

                //Guardo la lista de todas las propiedades en .. Session[Constants.SessionNames.ListaPropiedades]
                Session[Constants.SessionNames.ListaPropiedades] = lstPropiedades;

            }
            else if (Session[Constants.SessionNames.ListaPropiedadesFiltradas] == null)
            {
                //Si no hay datos para filtrar, me traigo la lista principal desde la sesion
                lstPropiedades = (IEnumerable<Propiedades>)Session[Constants.SessionNames.ListaPropiedades];
            }
            else
            {
                //Si ya habia aplicado filtros, me traigo la lista FILTRADA desde la sesion
                lstPropiedades = (IEnumerable<Propiedades>)Session[Constants.SessionNames.ListaPropiedadesFiltradas];
            }

            // The return value may be the filtered list, depending on session state. Callers that
            // need the full list must clear ListaPropiedadesFiltradas first.
            return lstPropiedades;
        }

        /// <summary>
        /// Trajo desde la DB todas las propiedades
        /// Para administración
        /// 
        /// Luego si requiere filtros por tipo de operacion, ciudad, etc 
        /// Aqui se recupera de la sesion y se le aplica el filtro, pero quedan 2 valores en la sesion: 
        /// lista general + l lista filtrada. 
        /// Esto queda asi para poder volver a la grilla completa con todas las propiedades (Con Reset de filtros) sin ir a la DB
        /// </summary>
        /// <returns></returns>
        private IEnumerable<Propiedades> GetAllListaPropiedadesAdministracion()
        {
            // Same three-state cache as GetAllListaPropiedades, but under the admin session keys.
            IEnumerable<Propiedades> lstPropiedades;

            //Si es la primera vez que ingreso a la grilla de propiedades
            if (Session[Constants.SessionNames.ListaPropiedadesAdmin] == null)
            {
                PropertyController propController = new PropertyController();

                //Busco: 
                lstPropiedades = propController.GetAllListaPropiedades(new int[] { });
                //Guardo la lista de todas las propiedades en .. Session[Constants.SessionNames.ListaPropiedadesAdmin]
                Session[Constants.SessionNames.ListaPropiedadesAdmin] = lstPropiedades;

            }
            else if (Session[Constants.SessionNames.ListaPropiedadesFiltradasAdmin] == null)
            {
                //Si no hay datos para filtrar, me traigo la lista principal desde la sesion
                lstPropiedades = (IEnumerable<Propiedades>)Session[Constants.SessionNames.ListaPropiedadesAdmin];
            }
            else
            {
                //Si ya habia aplicado filtros, me traigo la lista FILTRADA desde la sesion
                lstPropiedades = (IEnumerable<Propiedades>)Session[Constants.SessionNames.ListaPropiedadesFiltradasAdmin];
            }

            // The return value may be the filtered list, depending on session state. Callers that
            // need the full list must clear ListaPropiedadesFiltradasAdmin first.
            return lstPropiedades;
        }


        /// <summary>
        /// Trae de la DB los datos que corresponde segun el filtro aplicado
        /// </summary>
        /// <param name="sJsonParams"></param>
        /// <returns></returns>
        private IEnumerable<Propiedades> GetFiltrarPropiedades(string sJsonParams)
        {
            IEnumerable<Propiedades> lstPropiedades = new List<Propiedades>();

            // The session entry is only replaced when the query succeeds. If it throws, the
            // previous filtered list stays cached and the exception goes to the caller.
            try
            {
                PropertyController propController = new PropertyController();
                lstPropiedades = propController.GetPropiedadesFiltradas(sJsonParams);

                //Guardo la lista de propiedades FILTRADAS en la sesion
                Session[Constants.SessionNames.ListaPropiedadesFiltradas] = lstPropiedades;

            }
            catch (Exception)
            {
                throw;
            }
            return lstPropiedades;

        }


        /// <summary>
        /// Trae de la DB los datos que corresponde segun el filtro aplicado
        /// Variante para el area de administracion
        /// </summary>
        /// <param name="sJsonParams"></param>
        /// <returns></returns>
        private IEnumerable<Propiedades> GetFiltrarPropiedadesAdministracion(string sJsonParams)
        {
            // Nothing is cached here, unlike GetFiltrarPropiedades.
            PropertyController propController = new PropertyController();

            return propController.GetPropiedadesFiltradas(sJsonParams);
        }


        /// <summary>
        /// The combo helpers below are called on every request, and each builds a new controller to
        /// get its select list.
        /// </summary>
        private IEnumerable<SelectListItem> GetOperaciones()
        {
            TipoOperacionController oTipoOperacionController = new TipoOperacionController();
            return oTipoOperacionController.ObtenerListaTipoOperacion();
        }

        private IEnumerable<SelectListItem> GetEstadosAvisoTodos()
        {
            EstadoAvisoController estadoAvisoController = new EstadoAvisoController();
            return estadoAvisoController.ObtenerListaEstadoAvisoConTodos();
        }

        private IEnumerable<SelectListItem> GetCiudades()
        {
            CiudadController ciudadController = new CiudadController();
            return ciudadController.ObtenerListaCiudades();
        }

        private IEnumerable<SelectListItem> GetTiposMonedas()
        {
            MonedasController oMonedaController = new MonedasController();
            return oMonedaController.ObtenerListaMonedas();

        }
        #endregion

    }
}
