/*
 * Checks that the generator's property filter applies JSON search criteria and an ad state to a
 * list, by comparing its output with a LINQ query that restates the same conditions. Generated
 * properties get alternating states, then four fixed ones are appended so that at least one known
 * match exists.
 */
using System.Linq;
using Ralsano.Models;
using Ralsano.Test;
using Xunit;

namespace Ralsano.Tests
{
    public class TestDataGeneratorTests
    {
        [Fact]
        public void FiltrarPropiedades_AplicaCriteriosJsonYEstado()
        {
            var lote = TestDataGenerator.Test_GenerarPropiedades();
            // Even indices become ACTIVO and odd ones BAJA, so the state filter has records on
            // both sides.
            for (int i = 0; i < lote.Count; i++)
                lote[i].IdEstadoAviso = i % 2 == 0 ? (int)eEstadosAviso.ACTIVO : (int)eEstadosAviso.BAJA;
            // Una que cumple y tres que fallan por un solo criterio: superficie, agua y barrio.
            var fijas = TestDataGenerator.CargarPropiedades(4, true, 2, 3, 1, null, 2);
            foreach (var p in fijas)
            {
                p.IdEstadoAviso = (int)eEstadosAviso.ACTIVO;
                p.IdCiudad = 1;
                p.MetrosCubiertos = 100;
                p.Servicios.Agua = true;
            }
            fijas[1].MetrosCubiertos = 400;
            fijas[2].Servicios.Agua = false;
            fijas[3].IdCiudad = 2;
            lote.AddRange(fijas);

            var json = "{\"searchTextParam\":\"BALCON\",\"idBarrio\":\"1\",\"idTipoAviso\":\"\",\"idTipoMoneda\":\"\"," +
                       "\"cantBanos\":\"2\",\"cantAmbientes\":\"3\",\"minPrecio\":\"\",\"maxPrecio\":\"9000000\"," +
                       "\"metrosCubiertosMax\":\"250\",\"conGarage\":true,\"conAgua\":true}";
            var filtradas = TestDataGenerator.Test_FiltrarPropiedades(json, eEstadosAviso.ACTIVO, lote);

            // The expected query pairs idBarrio with IdCiudad, conGarage with at least one garage
            // and the 250 maximum with MetrosCubiertos, and compares states with the literal 1.
            var esperadas = lote.Where(p => p.Comentarios.ToLower().Contains("balcon") && p.IdCiudad == 1 && p.CantidadSanitarios == 2
                && p.CantidadAmbientes == 3 && p.CantidadCocheras >= 1 && p.MetrosCubiertos <= 250 && p.Servicios.Agua == true
                && p.IdEstadoAviso == 1).ToList();
            Assert.Contains(fijas[0], filtradas);
            // Equal compares element by element, so the filter must also keep the list's order.
            Assert.Equal(esperadas, filtradas);

            // Sin searchTextParam no falla.
            Assert.Contains(fijas[0], TestDataGenerator.Test_FiltrarPropiedades(json.Replace("\"searchTextParam\":\"BALCON\",", ""), eEstadosAviso.ACTIVO, lote));

            // Sin criterios JSON y con TODOS no se filtra nada.
            Assert.Equal(lote, TestDataGenerator.Test_FiltrarPropiedades(null, eEstadosAviso.TODOS, lote));
        }
    }
}
