/*
 * Integration tests that send blocking HTTP GET requests to an already running site through one
 * shared client and assert on the returned HTML.
 */
using System;
using System.Net.Http;
using Xunit;

namespace Ralsano.Tests
{
    /// <summary>
    /// Pedidos HTTP al sitio iniciado por run.sh (SITE_URL).
    /// </summary>
    public class SitioTests
    {
        internal static readonly HttpClient Cliente = new HttpClient
        {
            BaseAddress = new Uri(Environment.GetEnvironmentVariable("SITE_URL") ?? "http://127.0.0.1:8080")
        };

        internal static string Get(string url)
        {
            var respuesta = Cliente.GetAsync(url).Result;
            var cuerpo = respuesta.Content.ReadAsStringAsync().Result;
            // The body is read before asserting so that a failing status reports the URL, numeric
            // code and response text.
            Assert.True(respuesta.IsSuccessStatusCode, url + " -> " + (int)respuesta.StatusCode + "\n" + cuerpo);
            return cuerpo;
        }

        [Fact]
        public void About_MuestraElMensajeConLayoutYFooter()
        {
            var html = Get("/Home/About");

            Assert.Contains("Your application description page.", html);
            Assert.Contains("<footer>", html);
        }
    }
}
