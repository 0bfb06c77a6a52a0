/*
 * Calls the site's controllers in process against the database and checks what they read back.
 * NuevoAviso saves each test listing through PropertyController.SaveProperty and puts a random
 * mark from Marca in its comments, so a text search on that mark isolates one test's rows among
 * everything already stored. The tests cover the filtered search, lists by state and featured
 * flag, the reference drop-downs and errors raised by stored procedures. Tests in the shared
 * collection run one after another, not in parallel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ralsano.Controllers;
using Ralsano.Models;
using Xunit;

namespace Ralsano.Tests
{
    /// <summary>
    /// Llamadas en proceso de los controladores contra la base del stand-in, con las cadenas de
    /// conexión del Web.config del sitio.
    /// </summary>
    [Collection("BaseDeDatos")]
    public class BaseDeDatosTests
    {
        /// <summary>
        /// Guarda un aviso por PropertyController.SaveProperty; la marca va en los comentarios para
        /// que cada prueba encuentre solo los suyos.
        /// </summary>
        internal static Propiedades NuevoAviso(string marca, decimal precio, int moneda = 2, int estado = 1, int tipoAviso = 2,
            int ciudad = 1, int ambientes = 3, bool destacado = false, bool agua = true, int metros = 60)
        {
            // The defaults are the values the first test's search accepts (type 2, city 1, three
            // rooms, 60 covered metres, water, currency 2); each optional argument lets a call
            // break exactly one of those criteria.
            var aviso = new Propiedades
            {
                Titulo = "Aviso " + precio, Precio = precio, IdMoneda = moneda, IdEstadoAviso = estado,
                IdTipoAviso = tipoAviso, IdCiudad = ciudad, CantidadAmbientes = ambientes, EsDestacado = destacado, MetrosCubiertos = metros,
                Comentarios = "Departamento con balcon " + marca, FechaIngreso = new DateTime(2026, 12, 1, 10, 30, 0),
                MetrosTotales = 75.5m, Servicios = new Servicios { Agua = agua, Luz = true }
            };
            // Callers read IdPropiedad from the returned object, so they rely on the save filling
            // the key into this same instance.
            new PropertyController().SaveProperty(aviso);
            return aviso;
        }

        /// <summary>
        /// An "m" followed by the first 10 hex digits of a new GUID, 11 characters in all, so marks
        /// from separate tests and runs practically never collide.
        /// </summary>
        internal static string Marca() { return "m" + Guid.NewGuid().ToString("N").Substring(0, 10); }

        [Fact]
        public void GetPropiedadesFiltradas_DevuelveExactamenteLasQueCumplen()
        {
            var marca = Marca();
            var buena = NuevoAviso(marca, 150000);
            // Each of these differs from the good listing in one criterion only: currency 1, price
            // 250000 above the 200000 maximum, 2 rooms, type 1, no water, city 2, or 80 metres
            // over the 70 maximum.
            NuevoAviso(marca, 150000, moneda: 1);
            NuevoAviso(marca, 250000);
            NuevoAviso(marca, 150000, ambientes: 2);
            var venta = NuevoAviso(marca, 150000, tipoAviso: 1);
            NuevoAviso(marca, 150000, agua: false);
            NuevoAviso(marca, 150000, ciudad: 2);
            NuevoAviso(marca, 150000, metros: 80);
            // Dimensions and images go only on the listing expected to match, so the result's
            // related rows can be checked.
            new DimensionController().InsertDimension(buena.IdPropiedad, new List<Dimensiones>
            {
                new Dimensiones { Descripcion = "Living", IdTipoAmbiente = 1, Largo = 5.25m, Ancho = 4m }
            });
            new ImagesController().InsertImages(buena.IdPropiedad, new List<Imagenes>
            {
                new Imagenes { ServerPath = "/images/properties/x/b.jpg" },
                new Imagenes { ServerPath = "/images/properties/x/a.jpg", EsPrincipal = true }
            });

            // The mark is sent upper-case while Marca produces lower-case hex, so the text search
            // must ignore case; the price range applies in currency 2.
            var json = "{\"searchTextParam\":\"" + marca.ToUpper() + "\",\"idTipoAviso\":\"2\",\"idBarrio\":\"1\",\"cantAmbientes\":\"3\",\"minPrecio\":\"1000\"," +
                       "\"maxPrecio\":\"200000\",\"idTipoMoneda_\":\"2\",\"metrosCubiertosMax\":\"70\",\"conAgua\":true}";
            var encontradas = new PropertyController().GetPropiedadesFiltradas(json).ToList();

            var p = Assert.Single(encontradas);
            Assert.Equal(buena.IdPropiedad, p.IdPropiedad);
            Assert.Equal(150000m, p.Precio);
            Assert.Equal(new DateTime(2026, 12, 1, 10, 30, 0), p.FechaIngreso);
            // The city and each dimension's room type come back loaded, not just their keys.
            Assert.Equal("Palermo", p.Ciudad.NombreCiudad);
            Assert.True(p.Servicios.Agua);
            var dimension = Assert.Single(p.Dimensiones);
            Assert.Equal(5.25m, dimension.Largo);
            Assert.Null(dimension.Alto);
            Assert.Equal("Living", dimension.TipoAmbiente.Descripcion);
            // Building a Propiedades from the result puts the principal image first, although it
            // was inserted second.
            Assert.Equal("/images/properties/x/a.jpg", new Propiedades(p).Imagenes.First().ServerPath);

            // Sin texto ni criterios, idBarrio e idTipoAviso de 0 (TODOS) no filtran, y el precio sin moneda tampoco.
            var todas = new PropertyController().GetPropiedadesFiltradas("{\"searchTextParam\":\"" + marca + "\",\"idBarrio\":\"0\",\"idTipoAviso\":\"0\"," +
                "\"minPrecio\":\"1000\",\"maxPrecio\":\"200000\",\"idTipoMoneda_\":\"\"}");
            // All eight marked listings count, the 250000 one included, which only works because
            // the price range is dropped when no currency is given.
            Assert.Equal(8, todas.Count());

            // Sin searchTextParam; el tipo de aviso 1 (VENTA) filtra.
            var ventas = new PropertyController().GetPropiedadesFiltradas("{\"idTipoAviso\":\"1\"}").Select(v => v.IdPropiedad).ToList();
            Assert.Contains(venta.IdPropiedad, ventas);
            Assert.DoesNotContain(buena.IdPropiedad, ventas);
        }

        [Fact]
        public void ListasPorEstado_YDestacadas()
        {
            var marca = Marca();
            var activa = NuevoAviso(marca, 1000, destacado: true);
            var activaComun = NuevoAviso(marca, 1000);
            var baja = NuevoAviso(marca, 1000, estado: 3, destacado: true);
            var ctrl = new PropertyController();

            // These checks pin the behaviour: no argument includes the state-3 listing, (1) leaves
            // it out and (1, 3) brings it back.
            var activas = ctrl.GetAllListaPropiedades(1).Select(p => p.IdPropiedad).ToList();
            Assert.Contains(activa.IdPropiedad, activas);
            Assert.Contains(activaComun.IdPropiedad, activas);
            Assert.DoesNotContain(baja.IdPropiedad, activas);
            Assert.Contains(baja.IdPropiedad, ctrl.GetAllListaPropiedades().Select(p => p.IdPropiedad));
            Assert.Contains(baja.IdPropiedad, ctrl.GetAllListaPropiedades(1, 3).Select(p => p.IdPropiedad));

            var destacadas = ctrl.GetAllListaPropiedadesDestacadas(1).Select(p => p.IdPropiedad).ToList();
            Assert.Contains(activa.IdPropiedad, destacadas);
            Assert.DoesNotContain(activaComun.IdPropiedad, destacadas);
            Assert.DoesNotContain(baja.IdPropiedad, destacadas);
            // Keeping only this test's two ids and sorting them makes the check independent of
            // other rows and of the method's order; the expected array assumes ids grow in
            // creation order.
            Assert.Equal(new[] { activa.IdPropiedad, baja.IdPropiedad },
                ctrl.GetAllListaPropiedadesDestacadas(1, 3).Select(p => p.IdPropiedad).Where(id => id == activa.IdPropiedad || id == baja.IdPropiedad).OrderBy(id => id));

            Assert.Equal(3, ctrl.GetPropiedadPorId(baja.IdPropiedad).IdEstadoAviso);
            // An unknown id gives null instead of an exception.
            Assert.Null(ctrl.GetPropiedadPorId(-1));
        }

        [Fact]
        public void ListasDeReferencia_VienenDeLaBase()
        {
            // These expect the seeded reference rows exactly, order included, so a change to that
            // data breaks them.
            Assert.Equal(new[] { "Peso", "Dólar", "Euro" }, new MonedasController().ObtenerListaMonedas().Select(i => i.Text));
            Assert.Equal("Palermo", new CiudadController().ObtenerListaCiudades().Single(i => i.Value == "1").Text);
            Assert.Equal(new[] { "TODOS", "VENTA", "ALQUILER" }, new TipoOperacionController().ObtenerListaTipoOperacion().Select(i => i.Text));
            Assert.Contains("Departamento", new TipoPropiedadController().ObtenerListaTipoPropiedad().Select(i => i.Text));
            Assert.Equal(4, new OrientacionController().ObtenerListaOrientaciones().Count());
            Assert.Equal(new[] { "1", "2", "3" }, new EstadoAvisoController().ObtenerListaEstadoAviso().Select(i => i.Value));
            Assert.Equal(new[] { "Todos", "ACTIVO", "SUSPENDIDO", "BAJA" }, new EstadoAvisoController().ObtenerListaEstadoAvisoConTodos().Select(i => i.Text));
            Assert.Equal(3, new DropDownController().ObtenerMonedas().Count);
            Assert.Equal(1425, new DropDownController().ObtenerCiudades().Single(c => c.IdCiudad == 1).CodigoPostal);

            var aviso = NuevoAviso(Marca(), 10);
            // The description carries the listing id so this test's entry is recognisable among
            // the others in the list.
            new DimensionController().InsertDimension(aviso.IdPropiedad, new List<Dimensiones> { new Dimensiones { Descripcion = "Cocina " + aviso.IdPropiedad, IdTipoAmbiente = 3 } });
            Assert.Contains("Cocina " + aviso.IdPropiedad, new DimensionController().ObtenerListaDimensiones().Select(i => i.Text));
        }

        [Fact]
        public void ProcedimientosAlmacenados_ErroresDelServidor()
        {
            // Deleting dimensions of a listing that does not exist must complete without throwing.
            new DimensionController().DeleteAllDimension(-5);

            // Assert.Throws requires exactly the type Exception, not a subclass, and its message
            // must carry the database's foreign key error for listing -5.
            var ex = Assert.Throws<Exception>(() => new DimensionController().InsertDimension(-5,
                new List<Dimensiones> { new Dimensiones { Descripcion = "Huerfana", IdTipoAmbiente = 1 } }));
            Assert.Contains("FOREIGN KEY constraint failed", ex.Message);
        }
    }
}
