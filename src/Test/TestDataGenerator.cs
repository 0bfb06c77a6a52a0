/*
 * Builds in-memory lists of randomized Propiedades listings and filters such lists with criteria
 * read from a JSON string. The two Test_Generar methods call CargarPropiedades several times with
 * random counts and feature values and join the batches into one list. Test_FiltrarPropiedades
 * then takes such a list, an estado value and a JSON filter, turns the filter into a chain of
 * expression predicates and applies them. No state is kept between calls: each method creates its
 * own Random and its own result list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Ralsano.Models;
using Newtonsoft.Json.Linq;

namespace Ralsano.Test
{
    public static class TestDataGenerator
    {
        /// <summary>
        /// Each limit is the exclusive upper bound of a Random.Next call, so cities come out as 0
        /// to 48, baths, rooms and bedrooms as 0 to 9, and garages as 0 to 3.
        /// </summary>
        private const int MAX_CIUDADES = 49;
        private const int MAX_BANOS = 10;
        private const int MAX_AMBIENTES = 10;
        private const int MAX_CANT_COCHERAS = 4;
        private const int MAX_CANT_DORMITORIOS = 10;

        /// <summary>
        /// Returns cant listings that share the given featured flag and the bath, room, garage and
        /// bedroom counts, with the other fields random or fixed; a cant of 0 or less returns an
        /// empty list.
        /// </summary>
        internal static List<Propiedades> CargarPropiedades(int cant, Boolean destacadas, int cantBanos, int cantAmbientes, int? cantCocheras, bool? conPileta, int? cantDormitorios)
        {
            int anchoDormitorio = 4, largoDormitorio = 5;
            int count=0;
            List<Propiedades> toReturn = new List<Propiedades>();
            var rnd = new System.Random();
            for (int i = 1; i <= cant; i++)
            {
                Propiedades prop = new Propiedades();
                // Ids run from 0 to cant-1 and restart at 0 on every call, so a list joined from
                // several calls repeats ids.
                prop.IdPropiedad = count++ ;
                prop.Comentarios = "3 AMBIENTES AL FRENTE CON BALCON , COCHERA EDIFICIO DE 15 AÑOS DE ANTIGUEDAD, PILETA, SUM PARRILLAS SEGURIDAD NOCTURNA AMPLIOS Y COMODOS AMBIENTES 2 BAÑOS COMPLETOS AGUA CALIENTE CENTRAL. AIRE ACONDICIONADO EN TODOS LOS AMBIENTES.";
                prop.EsDestacado = destacadas;
                // The product of two random ints ranges from 0 to 49999 * 99 = 4,949,901, which
                // fits in an int; for example, draws of 1200 and 30 give a price of 36000.
                prop.Precio = Convert.ToDecimal(rnd.Next(50000) * rnd.Next(100));
                prop.Titulo = string.Format("Casa {0} ambientes Nº {1}.", cantAmbientes.ToString(), i.ToString());
                // rnd.Next(4) gives 0 to 3 and 0 is mapped to 1, so IdTipoAviso is 1, 2 or 3, and
                // 1 comes up half the time.
                var nroAviso = rnd.Next(4);
                prop.IdTipoAviso = nroAviso==0?1:nroAviso;
                // A null garage or bedroom count is stored as 0, which is what the third batch of
                // Test_GenerarPropiedades gets.
                prop.CantidadCocheras = cantCocheras.HasValue ? cantCocheras : 0;
                prop.CantidadSanitarios = cantBanos;
                prop.CantidadAmbientes = cantAmbientes;
                prop.CantidadDormitorios = cantDormitorios.HasValue ? cantDormitorios : 0;
                prop.FechaIngreso = DateTime.Today.AddDays(-15);
                prop.IdCiudad = rnd.Next(MAX_CIUDADES);
                prop.IdMoneda = 2;
                prop.MetrosCubiertos = rnd.Next(500);
                // Total area is 1.1 times covered area, so 200 covered metres give 220.0 total.
                prop.MetrosTotales = prop.MetrosCubiertos * Convert.ToDecimal(1.1);
                // Next(2) yields 0 or 1, which Convert.ToBoolean turns into false or true with
                // even odds; each service flag below is drawn the same way.
                prop.Balcon = Convert.ToBoolean(rnd.Next(2));
                prop.IdTipoPropiedad = 2;
                prop.Servicios = new Servicios
                {
                    Agua = Convert.ToBoolean(rnd.Next(2)),
                    AireAcondicionado = Convert.ToBoolean(rnd.Next(2)),
                    CalderaCentral = Convert.ToBoolean(rnd.Next(2)),
                    CalderaIndividual = Convert.ToBoolean(rnd.Next(2)),
                    Cloaca = Convert.ToBoolean(rnd.Next(2)),
                    Internet = Convert.ToBoolean(rnd.Next(2)),
                    Luz = Convert.ToBoolean(rnd.Next(2)),
                    Gas = Convert.ToBoolean(rnd.Next(2)),
                    Telefono = Convert.ToBoolean(rnd.Next(2)),
                    Termotanque = Convert.ToBoolean(rnd.Next(2)),
                    PorteroElectrico = Convert.ToBoolean(rnd.Next(2)),
                    ServicioSeguridad = Convert.ToBoolean(rnd.Next(2)),
                    TV = Convert.ToBoolean(rnd.Next(2))
                };

                // Each listing gets exactly one 4 by 5 room entry, tied to the listing's id.
                prop.Dimensiones = new List<Dimensiones>{
                    new Dimensiones{
                        IdPropiedad = prop.IdPropiedad,
                        Ancho =anchoDormitorio,
                        Largo=largoDormitorio,
                        Descripcion="Dormitorrio"
                    }
                };

                // Each listing gets a single main image at the same fixed path.
                prop.Imagenes = new List<Imagenes>{
                    new Imagenes{
                        IdPropiedad = prop.IdPropiedad,
                        ServerPath = "/images/properties/1/00226_73cdb2ec-9226-427e-aa33-a08704cc4480.jpg",
                        EsPrincipal = true
                    }
                };

                toReturn.Add(prop);
            }

            return toReturn;
        }

        /// <summary>
        /// Joins four batches of 0 to 19 listings each, so the result holds 0 to 76 items. Batches
        /// 1 and 4 are featured and batches 2 and 3 are not. Batch 3 passes null garage and bedroom
        /// counts, which become 0. Each batch draws its own bath, room, garage and bedroom counts
        /// once, so all listings within a batch share them.
        /// </summary>
        public static List<Propiedades> Test_GenerarPropiedades()
        {
            var registros = new List<Propiedades>();
            var rnd = new System.Random();

            // rnd.Next(20) can return 0, so any batch may be empty.
            registros.AddRange(CargarPropiedades(rnd.Next(20),true, rnd.Next(MAX_BANOS),rnd.Next(MAX_AMBIENTES),rnd.Next(MAX_CANT_COCHERAS),null,rnd.Next(MAX_CANT_DORMITORIOS)));
            registros.AddRange(CargarPropiedades(rnd.Next(20), false, rnd.Next(MAX_BANOS), rnd.Next(MAX_AMBIENTES), rnd.Next(MAX_CANT_COCHERAS), null, rnd.Next(MAX_CANT_DORMITORIOS)));
            registros.AddRange(CargarPropiedades(rnd.Next(20), false, rnd.Next(MAX_BANOS), rnd.Next(MAX_AMBIENTES), null,null, null));
            registros.AddRange(CargarPropiedades(rnd.Next(20), true, rnd.Next(MAX_BANOS), rnd.Next(MAX_AMBIENTES), rnd.Next(MAX_CANT_COCHERAS), true, rnd.Next(MAX_CANT_DORMITORIOS)));

            return registros;
        }

        /// <summary>
        /// Joins two featured batches of 0 to 19 listings each, so it returns 0 to 38 listings, and
        /// EsDestacado is true on every one.
        /// </summary>
        public static List<Propiedades> Test_GenerarPropiedadesSoloDestacadas()
        {
            var registros = new List<Propiedades>();
            var rnd = new System.Random();

            registros.AddRange(CargarPropiedades(rnd.Next(20), true, rnd.Next(MAX_BANOS), rnd.Next(MAX_AMBIENTES), rnd.Next(MAX_CANT_COCHERAS), null, rnd.Next(MAX_CANT_DORMITORIOS)));
            registros.AddRange(CargarPropiedades(rnd.Next(20), true, rnd.Next(MAX_BANOS), rnd.Next(MAX_AMBIENTES), rnd.Next(MAX_CANT_COCHERAS), false, rnd.Next(MAX_CANT_DORMITORIOS)));
            
            return registros;
        }

        public static List<Propiedades> Test_FiltrarPropiedades(string jsonData, eEstadosAviso estado, List<Propiedades> loteRegistros)
        {
            string sSearchTextParam = string.Empty;
            // The -1 and 0 defaults keep every numeric filter off when jsonData is empty, and the
            // false defaults do the same for the flags.
            int nIdBarrio = -1, nIdTipoAviso = -1, nIdMoneda = -1, nCantBanos = -1, nCantAmbientes = -1, nMinPrecio = 0, nMaxPrecio = 0, nMetrosCubiertosMax = 0;
            Boolean conGarage = false, aptoProf = false, conAgua = false, conLuz = false, conGas = false, conInternet= false, conSegPriv= false, conPorteroElec= false, conAireacon= false;

            //Leo el filtro y si viene vacio, retorno la data pasada como parametro
            if (!string.IsNullOrEmpty(jsonData))
            {
                dynamic jObject = JObject.Parse(jsonData);
                // When jsonData is given, every key from idBarrio to metrosCubiertosMax must be
                // present, because each value is read without a null check. searchTextParam and
                // the boolean keys may be omitted.
                sSearchTextParam = jObject["searchTextParam"] == null ? string.Empty : jObject["searchTextParam"].Value;
                // When a value does not parse, TryParse sets it to 0, which turns off the filters
                // that need a value above 0; for example, "abc" as cantBanos leaves nCantBanos at
                // 0 and no bath filter is added.
                int.TryParse(jObject["idBarrio"].ToString(), out nIdBarrio);
                int.TryParse(jObject["idTipoAviso"].ToString(), out nIdTipoAviso);
                int.TryParse(jObject["idTipoMoneda"].ToString(), out nIdMoneda);
                int.TryParse(jObject["cantBanos"].ToString(), out nCantBanos);
                int.TryParse(jObject["cantAmbientes"].ToString(), out nCantAmbientes);
                int.TryParse(jObject["minPrecio"].ToString(), out nMinPrecio);
                int.TryParse(jObject["maxPrecio"].ToString(), out nMaxPrecio);
                int.TryParse(jObject["metrosCubiertosMax"].ToString(), out nMetrosCubiertosMax);
                // A key that is present is converted with JToken's explicit bool cast; a key that
                // is absent leaves the flag off.
                conGarage = jObject["conGarage"] != null ? (Boolean)jObject["conGarage"] : false;
                aptoProf = jObject["conAptoProf"] != null ? (Boolean)jObject["conAptoProf"] : false;
                conAgua = jObject["conAgua"] != null ? (Boolean)jObject["conAgua"] : false;
                conLuz = jObject["conLuz"] != null ? (Boolean)jObject["conLuz"] : false;
                conGas = jObject["conGas"] != null ? (Boolean)jObject["conGas"] : false;
                conInternet = jObject["conInternet"] != null ? (Boolean)jObject["conInternet"] : false;
                conSegPriv = jObject["conSegPriv"] != null ? (Boolean)jObject["conSegPriv"] : false;
                conPorteroElec = jObject["conPorteroElec"] != null ? (Boolean)jObject["conPorteroElec"] : false;
                conAireacon = jObject["conAireAcon"] != null ? (Boolean)jObject["conAireAcon"] : false;
            }

            // Each And call below returns a new expression that is assigned back, so the criteria
            // pile up in the order they are tested.
            var predicate = Helpers.PredicateBuilderHelper.True<Propiedades>();

            if (!string.IsNullOrEmpty(sSearchTextParam))
            {
                // Search text is matched as a substring of the comments; both are lowered first.
                predicate = Helpers.PredicateBuilderHelper.And(predicate, i => i.Comentarios.ToLower().Contains(sSearchTextParam.ToLower()));
            }

            // Only ids above 0 filter by area, and they are compared against IdCiudad.
            if (nIdBarrio > 0)
            {
                predicate = Helpers.PredicateBuilderHelper.And(predicate, i => i.IdCiudad.Equals(nIdBarrio));
            }

            if (nIdTipoAviso > 0)
            {
                predicate = Helpers.PredicateBuilderHelper.And(predicate, i => i.IdTipoAviso.Equals(nIdTipoAviso));
            }

            if (nCantBanos > 0)
            {
                predicate = Helpers.PredicateBuilderHelper.And(predicate, i => i.CantidadSanitarios.Equals(nCantBanos));
            }

            if (nCantAmbientes > 0)
            {
                predicate = Helpers.PredicateBuilderHelper.And(predicate, i => i.CantidadAmbientes.Equals(nCantAmbientes));
            }

            // The price range needs a positive maximum and a positive currency id. Both bounds are
            // inclusive and the currency must match exactly.
            if (nMinPrecio >= 0 && nMaxPrecio > 0 && nIdMoneda > 0)
            {
                // For example, minPrecio 0, maxPrecio 100000 and idTipoMoneda 2 keep a generated
                // listing priced at 36000, since every generated listing has IdMoneda 2; a
                // negative minPrecio turns the whole price filter off.
                predicate = Helpers.PredicateBuilderHelper.And(predicate, i => i.Precio >= nMinPrecio && i.Precio <= nMaxPrecio && i.IdMoneda == nIdMoneda);
            }

            if (nMetrosCubiertosMax > 0)
            {
                // The bound is inclusive, so a limit of 500 keeps a listing with 500 covered
                // metres.
                predicate = Helpers.PredicateBuilderHelper.And(predicate, i => i.MetrosCubiertos <= nMetrosCubiertosMax);
            }

            if (conGarage)
            {
                // CantidadCocheras is nullable, and a listing whose value is null fails this test
                // because a lifted comparison with null yields false.
                predicate = Helpers.PredicateBuilderHelper.And(predicate, i => i.CantidadCocheras >= 1);
            }

            if (aptoProf)
            {
                predicate = Helpers.PredicateBuilderHelper.And(predicate, i => i.AptoProfesional == true);
            }

            if (!estado.Equals(eEstadosAviso.TODOS))
            {
                predicate = Helpers.PredicateBuilderHelper.And(predicate, i => i.IdEstadoAviso.Equals((int)estado));
            }

            // The service flags are combined into serviciosPredicate, applied to each listing's
            // Servicios.
            var serviciosPredicate = Helpers.PredicateBuilderHelper.True<Servicios>();

            if (conAgua)
            {
                serviciosPredicate = Helpers.PredicateBuilderHelper.And(serviciosPredicate, i => i.Agua == true);
            }

            if (conLuz)
            {
                serviciosPredicate = Helpers.PredicateBuilderHelper.And(serviciosPredicate, i => i.Luz == true);
            }

            if (conGas)
            {
                serviciosPredicate = Helpers.PredicateBuilderHelper.And(serviciosPredicate, i => i.Gas == true);
            }

            if (conInternet)
            {
                serviciosPredicate = Helpers.PredicateBuilderHelper.And(serviciosPredicate, i => i.Internet == true);
            }

            if (conSegPriv)
            {
                serviciosPredicate = Helpers.PredicateBuilderHelper.And(serviciosPredicate, i => i.ServicioSeguridad == true);
            }

            if (conPorteroElec)
            {
                serviciosPredicate = Helpers.PredicateBuilderHelper.And(serviciosPredicate, i => i.PorteroElectrico == true);
            }

            if (conAireacon)
            {
                serviciosPredicate = Helpers.PredicateBuilderHelper.And(serviciosPredicate, i => i.AireAcondicionado == true);
            }

            // The services predicate is compiled into a delegate so it can be called on each
            // listing's Servicios inside the second Where. AsQueryable over a List runs both Where
            // clauses in memory, one after the other, so a listing is kept only if it passes the
            // main predicate and then the services delegate.
            var cumpleServicios = serviciosPredicate.Compile();
            return loteRegistros.AsQueryable()
                .Where(predicate)
                .Where(props => cumpleServicios(props.Servicios)).ToList();
        }
    }

}
