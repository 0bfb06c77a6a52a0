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
            lote.AddRange(TestDataGenerator.CargarPropidades(3, true, 2, 3, 1, null, 2));
            for (int i = 0; i < lote.Count; i++)
                lote[i].IdEstadoAviso = i % 2 == 0 ? (int)eEstadosAviso.ACTIVO : (int)eEstadosAviso.BAJA;

            var json = "{\"searchTextParam\":\"balcon\",\"idBarrio\":\"\",\"idTipoAviso\":\"\",\"idTipoMoneda\":\"\"," +
                       "\"cantBanos\":\"2\",\"cantAmbientes\":\"3\",\"minPrecio\":\"\",\"maxPrecio\":\"\"," +
                       "\"metrosCubiertosMax\":\"\",\"conGarage\":true}";
            var filtradas = TestDataGenerator.Test_FiltrarPropiedades(json, eEstadosAviso.ACTIVO, lote);

            var esperadas = lote.Where(p => p.Comentarios.ToLower().Contains("balcon") && p.CantidadSanitarios == 2
                && p.CantidadAmbientes == 3 && p.CantidadCocheras >= 1 && p.IdEstadoAviso == 1).ToList();
            Assert.NotEmpty(esperadas);
            Assert.Equal(esperadas, filtradas);

            // Sin criterios JSON y con TODOS no se filtra nada.
            Assert.Equal(lote, TestDataGenerator.Test_FiltrarPropiedades(null, eEstadosAviso.TODOS, lote));
        }
    }
}
