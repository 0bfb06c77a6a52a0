/*
 * Requests the site's pages over HTTP and checks their HTML. xUnit builds a new class instance for
 * each test, so each test gets its own HttpClient whose cookie container carries one session
 * across that test's requests. Pedir sends a GET, or a POST with a jsonData form field, optionally
 * marked as an AJAX request; Ids, Precios and Total scrape data-id, data-precio and the "(N
 * propiedades)" count from the returned HTML.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Ralsano.Constants;
using Xunit;

namespace Ralsano.Tests
{
    /// <summary>
    /// Páginas del sitio por HTTP, cada prueba con su propia sesión (cookies). Comparte la colección de
    /// BaseDeDatosTests para que nadie agregue avisos mientras se cuentan.
    /// </summary>
    [Collection("BaseDeDatos")]
    public class PaginasTests
    {
        private readonly HttpClient _cliente = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() })
        {
            // Same base address as SitioTests.Cliente but a separate cookie container, so the two
            // sessions never mix.
            BaseAddress = SitioTests.Cliente.BaseAddress
        };

        private string Pedir(string url, string jsonData = null, bool ajax = true)
        {
            // Any jsonData, even an empty string, turns the request into a POST.
            var pedido = new HttpRequestMessage(jsonData == null ? HttpMethod.Get : HttpMethod.Post, url);
            if (jsonData != null)
                pedido.Content = new FormUrlEncodedContent(new Dictionary<string, string> { { "jsonData", jsonData } });
            // Without this header the site answers with the full page layout, which tests ask for
            // with ajax: false.
            if (ajax)
                pedido.Headers.Add("X-Requested-With", "XMLHttpRequest");
            var respuesta = _cliente.SendAsync(pedido).Result;
            var html = respuesta.Content.ReadAsStringAsync().Result;
            Assert.True(respuesta.IsSuccessStatusCode, url + " -> " + (int)respuesta.StatusCode + "\n" + html);
            return html;
        }

        private static List<int> Ids(string html) { return Regex.Matches(html, "data-id=\"(\\d+)\"").Cast<Match>().Select(m => int.Parse(m.Groups[1].Value)).ToList(); }

        /// <summary>
        /// Parsed with the invariant culture so the '.' decimal point reads the same on any
        /// machine.
        /// </summary>
        private static List<decimal> Precios(string html) { return Regex.Matches(html, "data-precio=\"([\\d.]+)\"").Cast<Match>().Select(m => decimal.Parse(m.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture)).ToList(); }

        /// <summary>
        /// With no "(N propiedades)" text the group is empty and int.Parse throws a
        /// FormatException.
        /// </summary>
        private static int Total(string html) { return int.Parse(Regex.Match(html, "\\((\\d+) propiedades\\)").Groups[1].Value); }

        /// <summary>Avisos de prueba: la marca va en título y comentarios.</summary>
        private static int Aviso(string marca, params string[] campos)
        {
            return EscrituraTests.PostAviso(new[] { "Titulo=T " + marca, "Comentarios=Hermoso " + marca }.Concat(campos).ToArray());
        }

        [Fact]
        public void Inicio_MuestraDestacadasActivasYBusca()
        {
            var marca = BaseDeDatosTests.Marca();
            // Home shows only featured listings that are active: the first qualifies, the state-3
            // one and the non-featured one do not.
            int destacada = Aviso(marca, "EsDestacado=true", "Precio=90000");
            int deBaja = Aviso(marca, "EsDestacado=true", "IdEstadoAviso=3");
            int comun = Aviso(marca, "Precio=300000");

            var inicio = Pedir("/", ajax: false);
            Assert.Contains("Buscar propiedades", inicio);
            Assert.Contains(destacada, Ids(inicio));
            Assert.DoesNotContain(deBaja, Ids(inicio));
            Assert.DoesNotContain(comun, Ids(inicio));
            // Currency 2, the PostAviso default, shows as U$S with a comma thousands separator.
            Assert.Contains("U$S 90,000", inicio);

            // conAgua false does not demand water, so both active marked listings match though
            // neither has it.
            var busqueda = Pedir("/Home/FiltrarPropiedadesIndex", "{\"searchTextParam\":\"" + marca + "\",\"idEstadoAviso\":\"1\",\"conAgua\":false}");
            Assert.Equal(new[] { destacada, comun }, Ids(busqueda).OrderBy(i => i));
            // Of the two active listings only the 300000 one lies between 200000 and 400000 in
            // currency 2.
            busqueda = Pedir("/Home/FiltrarPropiedadesIndex", "{\"searchTextParam\":\"" + marca + "\",\"idEstadoAviso\":\"1\",\"minPrecio\":\"200000\",\"maxPrecio\":\"400000\",\"idTipoMoneda_\":\"2\"}");
            Assert.Equal(new[] { comun }, Ids(busqueda));
        }

        [Fact]
        public void Listado_OrdenaYPagina()
        {
            for (int i = 0; i < 7; i++)
                Aviso(BaseDeDatosTests.Marca(), "Precio=" + (1000 + i * 7919 % 5000), "EsDestacado=" + (i % 2 == 0));

            // The sort spans every stored listing, so only the order of the six prices is checked.
            var asc = Precios(Pedir("/PropertiesList/ListadoPropiedades?sortOption=price_asc&pageSize=6"));
            Assert.Equal(6, asc.Count);
            Assert.Equal(asc.OrderBy(p => p), asc);
            var desc = Pedir("/PropertiesList/ListadoPropiedades?sortOption=price_desc&pageSize=3&page=2");
            Assert.Equal(3, Precios(desc).Count);
            Assert.Equal(Precios(desc).OrderByDescending(p => p), Precios(desc));
            Assert.Contains("Página 2 de", desc);
            Assert.Contains("sortOption=price_desc", desc);

            // Por defecto, las destacadas primero.
            var porDefecto = Pedir("/PropertiesList/ListadoPropiedades?pageSize=30");
            // Splitting at each <article drops the text before the first card; the flags equal
            // their true-first sort only if no plain card precedes a featured one.
            var destacadas = Regex.Split(porDefecto, "<article").Skip(1).Select(a => a.Contains(TextosVarios.Destacado)).ToList();
            Assert.Equal(destacadas.OrderByDescending(d => d), destacadas);

            int total = Total(porDefecto);
            // (total + 2) / 3 rounds the page count up: 17 listings give 19 / 3 = 6 pages, the
            // last holding 17 - 5 * 3 = 2, and page 7 lists none.
            int ultima = (total + 2) / 3;
            Assert.Equal(total - (ultima - 1) * 3, Ids(Pedir("/PropertiesList/ListadoPropiedades?pageSize=3&page=" + ultima)).Count);
            Assert.Empty(Ids(Pedir("/PropertiesList/ListadoPropiedades?pageSize=3&page=" + (ultima + 1))));
        }

        [Fact]
        public void Listado_FiltraConservaElFiltroYSeLimpia()
        {
            var marca = BaseDeDatosTests.Marca();
            int a = Aviso(marca, "IdCiudad=3", "CantidadAmbientes=2", "Precio=50000", "Servicios.Gas=true", "Servicios.Internet=true");
            int b = Aviso(marca, "IdCiudad=3", "CantidadAmbientes=2", "Precio=80000", "Servicios.Gas=true", "Servicios.Internet=true");
            // a and b match the filter below; each remaining listing breaks one criterion: city 4,
            // three rooms, currency 1, no internet, or state 2.
            Aviso(marca, "IdCiudad=4", "CantidadAmbientes=2", "Precio=60000", "Servicios.Gas=true", "Servicios.Internet=true");
            Aviso(marca, "IdCiudad=3", "CantidadAmbientes=3", "Precio=60000", "Servicios.Gas=true", "Servicios.Internet=true");
            Aviso(marca, "IdCiudad=3", "CantidadAmbientes=2", "Precio=60000", "IdMoneda=1", "Servicios.Gas=true", "Servicios.Internet=true");
            Aviso(marca, "IdCiudad=3", "CantidadAmbientes=2", "Precio=60000", "Servicios.Gas=true");
            Aviso(marca, "IdCiudad=3", "CantidadAmbientes=2", "Precio=60000", "IdEstadoAviso=2", "Servicios.Gas=true", "Servicios.Internet=true");

            // The unfiltered total is taken first so the reset at the end can be compared with it.
            int todas = Total(Pedir("/PropertiesList/ListadoPropiedades"));
            var filtro = "{\"searchTextParam\":\"" + marca + "\",\"idBarrio\":\"3\",\"cantAmbientes\":\"2\",\"minPrecio\":\"1000\",\"maxPrecio\":\"90000\"," +
                         "\"idTipoMoneda_\":\"2\",\"idEstadoAviso\":\"1\",\"conGas\":true,\"conInternet\":true,\"conAgua\":false}";
            Assert.Equal(new[] { a, b }, Ids(Pedir("/PropertiesList/FiltrarPropiedades", filtro)).OrderBy(i => i));

            // No filter is sent here, yet only a and b come back: the filter posted above is kept
            // in the session and applied to later listings.
            var ordenado = Pedir("/PropertiesList/ListadoPropiedades?sortOption=price_desc&pageSize=3", ajax: false);
            Assert.Equal(new[] { b, a }, Ids(ordenado));
            Assert.Contains("<html", ordenado);

            // An empty jsonData post clears the stored filter, giving back the earlier total.
            Assert.Equal(todas, Total(Pedir("/PropertiesList/ResetFiltroPropiedades", "")));
        }

        [Fact]
        public void Listado_VistaListaOCuadriculaPorSesion()
        {
            Assert.Contains("vista-cuadricula", Pedir("/PropertiesList/ListadoPropiedades"));
            _cliente.PostAsync("/PropertiesList/SetLayoutType", new FormUrlEncodedContent(new Dictionary<string, string> { { "pLayoutList", "true" } })).Wait();
            Assert.Contains("vista-lista", Pedir("/PropertiesList/ListadoPropiedades?page=1", ajax: false));
            // SitioTests.Get goes through another client and session, which still sees the default
            // grid, so the layout choice is per session.
            Assert.Contains("vista-cuadricula", SitioTests.Get("/PropertiesList/ListadoPropiedades"));
        }

        [Fact]
        public void Administracion_FiltraPorEstadoYTodos()
        {
            var marca = BaseDeDatosTests.Marca();
            int activa = Aviso(marca);
            int suspendida = Aviso(marca, "IdEstadoAviso=2");

            // Sent as a GET with jsonData escaped into the query string.
            var pagina = Pedir("/PropertiesList/FiltrarPropiedadesAdministracion?jsonData=" + Uri.EscapeDataString("{\"searchTextParam\":\"" + marca + "\",\"idEstadoAviso\":\"2\"}"), ajax: false);
            Assert.Contains("<option value=\"0\">Todos</option>", pagina);
            Assert.Equal(new[] { suspendida }, Ids(pagina));
            Assert.Contains("Estado: SUSPENDIDO", pagina);

            var todos = Pedir("/PropertiesList/FiltrarPropiedadesAdministracion", "{\"searchTextParam\":\"" + marca + "\",\"idEstadoAviso\":\"0\"}");
            Assert.Equal(new[] { activa, suspendida }, Ids(todos).OrderBy(i => i));
            Assert.Contains("Estado: ACTIVO", todos);
        }

        [Fact]
        public void Detalle_MuestraLasSeccionesConDatos()
        {
            int completa = EscrituraTests.PostAviso("Comentarios=Luminoso", "CantidadDormitorios=2", "MetrosCubiertos=60", "Balcon=true",
                "URLVideo=https://video.example/1", "Servicios.Cloaca=true", "Servicios.TV=true");
            EscrituraTests.Post("/Dimension/InsertDimension", "idProperty=" + completa, "dimensiones[0].Descripcion=Living", "dimensiones[0].IdTipoAmbiente=1", "dimensiones[0].Largo=6", "dimensiones[0].Ancho=4.5");
            EscrituraTests.Post("/Images/InsertImages", "idProperty=" + completa, "imagenes[0].ServerPath=/img/b.jpg", "imagenes[1].ServerPath=/img/a.jpg", "imagenes[1].EsPrincipal=true");

            // HTML-decoded so accented text and entities compare as plain characters.
            var html = WebUtility.HtmlDecode(Pedir("/PropertyDetail/Index?idPropiedad=" + completa, ajax: false));
            foreach (var seccion in new[] { DetallePropiedad.Secciones.Descripcion, DetallePropiedad.Secciones.DetallesAdicionales,
                DetallePropiedad.Secciones.Dimensiones, DetallePropiedad.Secciones.ServiciosComodidades, DetallePropiedad.Secciones.Video })
                Assert.Contains("<h3>" + seccion + "</h3>", html);
            // Carriage returns are removed so the check holds for either line ending; the expected
            // text includes the view's exact newline and indentation between dt and dd.
            Assert.Contains("<dt>" + DetallePropiedad.Campos.CantidadDormitorios + "</dt>\n            <dd>2</dd>", html.Replace("\r", ""));
            // Antiguedad was never given, so the view shows the no-information text.
            Assert.Contains("<dt>" + DetallePropiedad.Campos.Antiguedad + "</dt>\n            <dd>" + TextosVarios.NoInfo + "</dd>", html.Replace("\r", ""));
            // Dimension lines read description, room type, then length x width x height, with the
            // missing height shown as the no-information text.
            Assert.Contains("Living (Living): 6 x 4.5 x " + TextosVarios.NoInfo, html);
            Assert.Contains(DetallePropiedad.Campos.Servicios.Tv + ": Sí", html);
            // The principal image a.jpg is rendered before b.jpg even though it was posted second.
            Assert.True(html.IndexOf("/img/a.jpg") < html.IndexOf("/img/b.jpg"));

            // Empty comments and no video URL leave both sections out of the page.
            var vacia = WebUtility.HtmlDecode(Pedir("/PropertyDetail/Index?idPropiedad=" + EscrituraTests.PostAviso("Comentarios="), ajax: false));
            Assert.DoesNotContain(DetallePropiedad.Secciones.Descripcion, vacia);
            Assert.DoesNotContain(DetallePropiedad.Secciones.Video, vacia);

            // An unknown id still gives a success status, with a message in the page.
            Assert.Contains("La propiedad solicitada no existe.", Pedir("/PropertyDetail/Index?idPropiedad=-1", ajax: false));
        }
    }
}
