/*
 * Stores, fetches, lists and searches property listings through the RalsaNoDBEntities context.
 * Each method creates its own context and shares no state with the others. The list and search
 * methods build a LINQ expression predicate with PredicateBuilderHelper, adding one condition at a
 * time, and then pass the finished expression to Where so the query provider runs it against the
 * store. Search criteria left at their defaults add no condition.
 */
using Ralsano.Helpers;
using Ralsano.Models;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Web.Mvc;

namespace Ralsano.Controllers
{
    public class PropertyController : Controller
    {
        /// <summary>
        /// Guarda la propiedad en la base de datos.
        /// </summary>
        /// <param name="oProperty"></param>
        /// <returns></returns>
        public int SaveProperty(Propiedades oProperty)
        {
            // The entity is added and saved on a fresh context, so the key read afterwards is the
            // value the entity carries once SaveChanges has completed.
            var context = new RalsaNoDBEntities();
            context.Propiedades.Add(oProperty);
            context.SaveChanges();

            return oProperty.IdPropiedad;
        }

        /// <summary>
        /// Retorna una propiedad a partir de su id.
        /// </summary>
        /// <param name="idPropiedad"></param>
        /// <returns></returns>
        internal Propiedades GetPropiedadPorId(int idPropiedad)
        {
            var context = new RalsaNoDBEntities();

            // Returns null when no row has the given id.
            return context.Propiedades.Where(p => p.IdPropiedad == idPropiedad).FirstOrDefault();
        }

        /// <summary>
        /// Retorna una lista de propiedades.
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        public IEnumerable<Propiedades> GetAllListaPropiedades(params int[] estados)
        {
            var context = new RalsaNoDBEntities();

            // Si hay estados los utiliza como criterio.
            if (estados.Count() > 0)
            {
                // The filter starts from the helper's False seed, and each requested state is
                // joined to it with Or.
                Expression<Func<Propiedades, bool>> filter = PredicateBuilderHelper.False<Propiedades>();

                foreach (int estado in estados)
                    filter = filter.Or(prop => prop.IdEstadoAviso.Equals(estado));

                // The filtered branch materializes the results with ToList before returning.
                return context.Propiedades.Where(filter).ToList();
            }

            // With no states passed, every property is returned as the unfiltered set itself, not
            // as a list.
            return context.Propiedades;
        }

        /// <summary>
        /// Retorna una lista de propiedades destacadas.
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        public IEnumerable<Propiedades> GetAllListaPropiedadesDestacadas(params int[] estados)
        {
            var context = new RalsaNoDBEntities();

            // Si hay estados los utiliza como criterio.
            if (estados.Count() > 0)
            {
                // The state conditions are joined with Or first. The featured test is then joined
                // to that combined predicate with And, so every state condition is checked
                // together with it.
                Expression<Func<Propiedades, bool>> filter = PredicateBuilderHelper.False<Propiedades>();

                foreach (int estado in estados)
                    filter = filter.Or(prop => prop.IdEstadoAviso.Equals(estado));

                filter = filter.And(prop => prop.EsDestacado == true);

                return context.Propiedades.Where(filter).ToList();
            }

            // With no states, only the featured check is applied.
            return context.Propiedades.Where(p => p.EsDestacado == true);
        }

        /// <summary>
        /// Reads optional search criteria from a JSON object and returns the properties that match
        /// all of the criteria given. A null jsonData leaves every criterion at its default, so no
        /// condition is added.
        /// </summary>
        [HttpGet]
        public IEnumerable<Propiedades> GetPropiedadesFiltradas(string jsonData)
        {
            dynamic oData;

            String sSearchTextParam = string.Empty;                       
            String sCodigoPropiedad = string.Empty;
            // A default of -1 for an id or count, or 0 for a price or area, fails the later "> 0"
            // checks, so that criterion is skipped.
            int nIdBarrio = -1;
            int nIdTipoAviso = -1;
            int nCantBanos = -1;
            int nCantAmbientes = -1;
            int nMinPrecio = 0;
            int nMaxPrecio = 0;
            int nIdMoneda = -1;
            int nMetrosCubiertosMax = 0;
            int nIdEstadoAviso = -1;
            // This stays null unless the JSON asks for featured properties. It never becomes
            // false, so the search can restrict results to featured ones but never to non-featured
            // ones.
            Nullable<Boolean> bSoloDestacados = null;
            Boolean bGarage = false;
            Boolean bApto = false;
            Boolean bAgua = false;
            Boolean bLuz = false;
            Boolean bGas = false;
            Boolean bInternet = false;
            Boolean bSeguridad = false;
            Boolean bPortero = false;
            Boolean bAire = false;

            if(jsonData != null)
            {
                oData = JObject.Parse(jsonData);
                sSearchTextParam = oData.searchTextParam == null ? string.Empty : oData.searchTextParam.Value;
                sCodigoPropiedad = oData.codigoPropiedad == null ? string.Empty : oData.codigoPropiedad.Value;

                // Each numeric field is turned into a string and parsed. A missing field parses
                // its default. A non-numeric value makes TryParse fail and set the value to 0,
                // which is also skipped later. For example, "idBarrio":"abc" gives 0 and adds no
                // neighbourhood condition.
                Int32.TryParse((oData.idBarrio == null ? "-1" : oData.idBarrio.Value).ToString(), out nIdBarrio);
                Int32.TryParse((oData.idTipoAviso == null ? "-1" : oData.idTipoAviso.Value).ToString(), out nIdTipoAviso);
                Int32.TryParse((oData.idTipoMoneda_ == null ? "-1" : oData.idTipoMoneda_.Value).ToString(), out nIdMoneda);
                Int32.TryParse((oData.idEstadoAviso == null ? "-1" : oData.idEstadoAviso.Value).ToString(), out nIdEstadoAviso);
                Int32.TryParse((oData.cantBanos == null ? "-1" : oData.cantBanos.Value).ToString(), out nCantBanos);
                Int32.TryParse((oData.cantAmbientes == null ? "-1" : oData.cantAmbientes.Value).ToString(), out nCantAmbientes);
                Int32.TryParse((oData.minPrecio == null ? "0" : oData.minPrecio.Value).ToString(), out nMinPrecio);
                Int32.TryParse((oData.maxPrecio == null ? "0" : oData.maxPrecio.Value).ToString(), out nMaxPrecio);
                Int32.TryParse((oData.metrosCubiertosMax == null ? "0" : oData.metrosCubiertosMax.Value).ToString(), out nMetrosCubiertosMax);
                bGarage = (oData.conGarage == null ? false : oData.conGarage.Value);
                bApto = (oData.conAptoProf == null ? false : oData.conAptoProf.Value);
                bAgua = ((oData.conAgua == null ? false : oData.conAgua.Value));
                bLuz = ((oData.conLuz == null ? false : oData.conLuz.Value));
                bGas = ((oData.conGas == null ? false : oData.conGas.Value));
                bInternet = ((oData.conInternet == null ? false : oData.conInternet.Value));
                bSeguridad = ((oData.conSegPriv == null ? false : oData.conSegPriv.Value));
                bPortero = ((oData.conPorteroElec == null ? false : oData.conPorteroElec.Value));
                bAire = ((oData.conAireAcon == null ? false : oData.conAireAcon.Value));

                // Convert.ToBoolean accepts either a JSON boolean or a string such as "true" here.
                if((oData.esDestacado != null) && (Convert.ToBoolean(oData.esDestacado.Value) == true))
                {
                    bSoloDestacados = true;
                }
            }

            var context = new RalsaNoDBEntities();

            // The filter starts from the helper's True seed, and each active criterion is joined
            // to it with And.
            Expression<Func<Propiedades, bool>> filter = PredicateBuilderHelper.True<Propiedades>();

            if (!string.IsNullOrEmpty(sSearchTextParam))
            {
                // Both the stored comments and the search text are lower-cased, so the substring
                // match ignores case.
                filter = filter.And(i => i.Comentarios.ToLower().Contains(sSearchTextParam.ToLower()));
            }

            if (!string.IsNullOrEmpty(sCodigoPropiedad))
            {
                // The code is compared in upper case, and only the search value is trimmed.
                filter = filter.And(i => i.CodigoPropiedad.ToUpper().Contains(sCodigoPropiedad.ToUpper().Trim()));
            }

            if (nIdBarrio > 0)
            {
                // The neighbourhood id is compared against the related city's IdCiudad.
                filter = filter.And(i => i.Ciudad.IdCiudad.Equals(nIdBarrio));
            }

            if (nIdTipoAviso > 0)
            {
                filter = filter.And(i => i.IdTipoAviso.Equals(nIdTipoAviso));
            }

            if (nCantBanos > 0)
            {
                filter = filter.And(i => i.CantidadSanitarios.Value.Equals(nCantBanos));
            }

            if (nCantAmbientes > 0)
            {
                filter = filter.And(i => i.CantidadAmbientes.Value.Equals(nCantAmbientes));
            }

            // Filtra por precios y por moneda.         
            if ((nMinPrecio > 0) && (nMaxPrecio > 0) && (nIdMoneda > 0))
            {
                // The price range applies only when the minimum, maximum and currency are all
                // positive. For example, minPrecio 100, maxPrecio 500 and idTipoMoneda_ 1 keep
                // prices from 100 to 500 in currency 1. If maxPrecio is omitted, it stays 0 and no
                // price condition is added.
                filter = filter.And(i => (i.Precio >= nMinPrecio && i.Precio <= nMaxPrecio) && (i.IdMoneda == nIdMoneda));
            }

            if (nMetrosCubiertosMax > 0)
            {
                // Only an upper bound on covered metres is supported.
                filter = filter.And(i => i.MetrosCubiertos <= nMetrosCubiertosMax);
            }

            if (nIdEstadoAviso > 0)
            {
                filter = filter.And(i => i.IdEstadoAviso.Equals(nIdEstadoAviso));
            }

            if (bGarage)
            {
                // Asking for a garage means having at least one parking space.
                filter = filter.And(i => i.CantidadCocheras >= 1);
            }

            if (bApto)
            {
                filter = filter.And(i => i.AptoProfesional == true);
            }

            if (bSoloDestacados != null)
            {
                filter = filter.And(i => i.EsDestacado == bSoloDestacados);
            }

            if (bAgua)
            {
                // Each service flag checks the matching column on the related Servicios record.
                // Flags that are false or absent add no condition.
                filter = filter.And(i => i.Servicios.Agua == true);
            }

            if (bLuz)
            {
                filter = filter.And(i => i.Servicios.Luz == true);
            }

            if (bGas)
            {
                filter = filter.And(i => i.Servicios.Gas == true);
            }

            if (bInternet)
            {
                filter = filter.And(i => i.Servicios.Internet == true);
            }

            if (bSeguridad)
            {
                filter = filter.And(i => i.Servicios.ServicioSeguridad == true);
            }

            if (bPortero)
            {
                filter = filter.And(i => i.Servicios.PorteroElectrico == true);
            }

            if (bAire)
            {
                filter = filter.And(i => i.Servicios.AireAcondicionado == true);
            }

            // All the accumulated conditions run as one query, and the results are materialized
            // into a list.
            return context.Propiedades.Where(filter).ToList();
        }
    }
}
