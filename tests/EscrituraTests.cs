/*
 * Exercises the write endpoints by posting form fields to the running site through
 * SitioTests.Cliente and reading results back with PropertyController.GetPropiedadPorId. Post
 * turns "name=value" strings into a form body and fails the test on any non-success status;
 * PostAviso builds on it to create listings with overridable defaults and returns their new ids.
 * Image tests call ImagesController directly with the in-memory Archivos and Archivo fakes and
 * then fetch the written files through the site.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Web;
using Ralsano.Controllers;
using Ralsano.Models;
using Xunit;

namespace Ralsano.Tests
{
    /// <summary>
    /// System.Web de Mono, al iniciar su hosting fuera de un servidor (ImagesController usa HostingEnvironment),
    /// deja a ConfigurationManager sin las cadenas de conexión: estas pruebas corren solas, después de las demás.
    /// </summary>
    [CollectionDefinition("Hosting", DisableParallelization = true)]
    public class HostingCollection { }

    /// <summary>
    /// Trabajos de escritura: POST al sitio iniciado y lectura del resultado por PropertyController.
    /// </summary>
    [Collection("Hosting")]
    public class EscrituraTests
    {
        /// <summary>
        /// Runs once, before any member of the class is used, so the path is set before the image
        /// code looks for the site's folders.
        /// </summary>
        static EscrituraTests()
        {
            // Raíz física de la aplicación, como la fija el servidor al hospedar el sitio.
            AppDomain.CurrentDomain.SetData(".appPath", RaizDelSitio + Path.DirectorySeparatorChar);
        }

        internal static string Post(string url, params string[] campos)
        {
            // Splitting at the first '=' only keeps any later '=' inside the value, so "a=b=c"
            // sends field a with value b=c; a string with no '=' throws when the form is built.
            var datos = campos.Select(c => c.Split(new[] { '=' }, 2)).Select(c => new KeyValuePair<string, string>(c[0], c[1]));
            var respuesta = SitioTests.Cliente.PostAsync(url, new FormUrlEncodedContent(datos)).Result;
            var cuerpo = respuesta.Content.ReadAsStringAsync().Result;
            // The failure message carries the url, the numeric status and the response body, so a
            // server error page shows up in the test output.
            Assert.True(respuesta.IsSuccessStatusCode, url + " -> " + (int)respuesta.StatusCode + "\n" + cuerpo);
            return cuerpo;
        }

        /// <summary>
        /// Guarda un aviso con valores por omisión que los campos dados reemplazan. Un aviso necesita sus
        /// servicios: campos Servicios.* o un IdServicio existente.
        /// </summary>
        internal static int PostAviso(params string[] campos)
        {
            // When the caller gives no service fields and no IdServicio, Servicios.Luz=true is
            // added so the listing still gets services.
            var servicios = campos.Any(c => c.StartsWith("Servicios.") || c.StartsWith("IdServicio=")) ? new string[0] : new[] { "Servicios.Luz=true" };
            var porOmision = new[] { "Titulo=Casa", "Precio=120000", "IdMoneda=2", "IdEstadoAviso=1", "IdTipoAviso=2", "IdCiudad=2", "Comentarios=Casa de prueba" };
            // A default is dropped when a caller field has the same name, so the caller wins:
            // PostAviso("Precio=5") sends Precio=5 and not Precio=120000, and "Comentarios=" sends
            // empty comments.
            var todos = porOmision.Where(d => !campos.Any(c => c.Split('=')[0] == d.Split('=')[0])).Concat(servicios).Concat(campos);
            // The response body is parsed as the new listing's id, so SaveProperty has to answer
            // with just that number.
            return int.Parse(Post("/Property/SaveProperty", todos.ToArray()));
        }

        private static Propiedades Leer(int id) { return new PropertyController().GetPropiedadPorId(id); }

        [Fact]
        public void SaveProperty_GuardaElAvisoConSusServicios()
        {
            int conServicios = PostAviso("CodigoPropiedad=C-1", "CantidadAmbientes=4", "MetrosTotales=80.5", "Servicios.Agua=true", "Servicios.Gas=true");
            var aviso = Leer(conServicios);
            // This listing names an existing IdServicio, so no default services are added and both
            // listings share one Servicios row.
            int destacado = PostAviso("IdServicio=" + aviso.IdServicio, "EsDestacado=true");

            Assert.Equal("C-1", aviso.CodigoPropiedad);
            Assert.Equal(4, aviso.CantidadAmbientes);
            Assert.Equal(80.5m, aviso.MetrosTotales);
            // Luz is false because service fields were given, which keeps the default Luz out.
            Assert.True(aviso.Servicios.Agua && aviso.Servicios.Gas && !aviso.Servicios.Luz);
            Assert.True(Leer(destacado).EsDestacado);
            Assert.Equal(aviso.IdServicio, Leer(destacado).Servicios.IdServicio);
        }

        [Fact]
        public void InsertDimension_YDeleteAllDimension()
        {
            int id = PostAviso();
            // Indexed names bind to a list of dimensions; empty Largo and Ancho values bind to
            // null, as checked below.
            Post("/Dimension/InsertDimension", "idProperty=" + id,
                "dimensiones[0].Descripcion=Living", "dimensiones[0].IdTipoAmbiente=1", "dimensiones[0].Largo=5.5", "dimensiones[0].Ancho=4", "dimensiones[0].Alto=2.6",
                "dimensiones[1].Descripcion=Cocina", "dimensiones[1].IdTipoAmbiente=3", "dimensiones[1].Largo=", "dimensiones[1].Ancho=");

            var dimensiones = Leer(id).Dimensiones.OrderBy(d => d.IdDimension).ToList();
            Assert.Equal(new[] { "Living", "Cocina" }, dimensiones.Select(d => d.Descripcion));
            Assert.Equal(5.5m, dimensiones[0].Largo);
            Assert.Equal(2.6m, dimensiones[0].Alto);
            Assert.Null(dimensiones[1].Largo);
            Assert.Equal("Cocina", dimensiones[1].TipoAmbiente.Descripcion);

            Post("/Dimension/DeleteAllDimension", "idProperty=" + id);
            Assert.Empty(Leer(id).Dimensiones);
        }

        [Fact]
        public void InsertUpdateServicios_ActualizaOInserta()
        {
            var aviso = Leer(PostAviso("Servicios.Agua=true"));
            Post("/Servicios/InsertUpdateServicios", "IdServicio=" + aviso.IdServicio, "Agua=true", "Internet=true");

            var servicios = Leer(aviso.IdPropiedad).Servicios;
            Assert.True(servicios.Agua && servicios.Internet);

            // The context stays open, but each Count() runs a new query, so the second call sees
            // the row inserted in between.
            var ctx = new RalsaNoDBEntities();
            int antes = ctx.Servicios.Count();
            // IdServicio 0 inserts a new row, which the count shows as exactly one more.
            Post("/Servicios/InsertUpdateServicios", "IdServicio=0", "Luz=true");
            Assert.Equal(antes + 1, ctx.Servicios.Count());
        }

        [Fact]
        public void InsertImages_YDeleteAllImages()
        {
            int id = PostAviso();
            Post("/Images/InsertImages", "idProperty=" + id, "imagenes[0].ServerPath=/images/properties/1/a.jpg",
                "imagenes[1].ServerPath=/images/properties/1/b.jpg", "imagenes[1].EsPrincipal=true");

            var imagenes = new Propiedades(Leer(id)).Imagenes.ToList();
            Assert.Equal(new[] { "/images/properties/1/b.jpg", "/images/properties/1/a.jpg" }, imagenes.Select(i => i.ServerPath));
            Assert.Equal(new bool?[] { true, false }, imagenes.Select(i => i.EsPrincipal));

            Post("/Images/DeleteAllImages", "idProperty=" + id);
            Assert.Empty(Leer(id).Imagenes);
        }

        [Fact]
        public void SaveImages_RedimensionaYElSitioLasSirve()
        {
            int id = PostAviso();
            // Both files are 1000x800 images; the wizardPicture field is the one expected to
            // become the principal image.
            var archivos = new Archivos { { "wizardPicture", Imagen("principal.png", ImageFormat.Png) }, { "foto2", Imagen("foto.jpeg", ImageFormat.Jpeg) } };

            Assert.Empty(Leer(id).Imagenes);
            new ImagesController().SaveImages(id, archivos, null);

            var imagenes = new Propiedades(Leer(id)).Imagenes.ToList();
            Assert.Equal(2, imagenes.Count);
            Assert.True(imagenes[0].EsPrincipal);
            Assert.EndsWith(".png", imagenes[0].ServerPath);
            Assert.EndsWith(".jpeg", imagenes[1].ServerPath);
            foreach (var imagen in imagenes)
            {
                // The file name starts with the id padded to five digits, so listing 42 gives
                // paths beginning /images/properties/42/00042_.
                Assert.StartsWith("/images/properties/" + id + "/" + id.ToString().PadLeft(5, '0') + "_", imagen.ServerPath);
                var bytes = SitioTests.Cliente.GetByteArrayAsync(imagen.ServerPath).Result;
                using (var servida = Image.FromStream(new MemoryStream(bytes)))
                {
                    // Both formats come back scaled from 1000x800 to 625x500: each side times
                    // 0.625, which keeps the 5:4 ratio.
                    Assert.Equal(500, servida.Height);
                    Assert.Equal(625, servida.Width);
                }
            }
        }

        [Fact]
        public void GetImages_ReemplazaPorPosicionSinTocarLaBase()
        {
            var actuales = new List<Imagenes> { new Imagenes { ServerPath = "/a.jpg" }, new Imagenes { ServerPath = "/b.jpg" } };
            var archivos = new Archivos { { "foto1", new Archivo("", new byte[0]) }, { "foto2", Imagen("x.png", ImageFormat.Png) }, { "wizardPicture", Imagen("y.jpg", ImageFormat.Jpeg) } };

            // Listing 999999 is never created. foto1 has an empty name and no bytes, so position 0
            // keeps /a.jpg; foto2 replaces position 1 and wizardPicture is added third as
            // principal.
            var resultado = new ImagesController().GetImages(999999, archivos, null, actuales);

            Assert.Equal(3, resultado.Count);
            Assert.Equal("/a.jpg", resultado[0].ServerPath);
            // 999999 already has six digits, so padding to five leaves it unchanged.
            Assert.StartsWith("/images/properties/999999/999999_", resultado[1].ServerPath);
            Assert.True(resultado[2].EsPrincipal);
            Assert.True(File.Exists(Path.Combine(RaizDelSitio, "images", "properties", "999999", resultado[1].ServerPath.Split('/').Last())));
        }

        internal static string RaizDelSitio
        {
            // Four levels above the test binaries' folder and then into src; changing the depth of
            // the test output folder breaks this path.
            get { return Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "src")); }
        }

        internal static Archivo Imagen(string nombre, ImageFormat formato)
        {
            using (var bmp = new Bitmap(1000, 800))
            using (var ms = new MemoryStream())
            {
                bmp.Save(ms, formato);
                var datos = ms.ToArray();
                // Densidad JFIF de 72 ppp, como la de una foto común (libgdiplus escribe 0, sin unidad).
                if (formato.Equals(ImageFormat.Jpeg))
                    Array.Copy(new byte[] { 1, 0, 72, 0, 72 }, 0, datos, 13, 5);
                return new Archivo(nombre, datos);
            }
        }

        /// <summary>Archivos de un formulario multipart, como los recibe el controlador.</summary>
        internal class Archivos : HttpFileCollectionBase, IEnumerable
        {
            private readonly List<KeyValuePair<string, HttpPostedFileBase>> _lista = new List<KeyValuePair<string, HttpPostedFileBase>>();
            public void Add(string campo, HttpPostedFileBase archivo) { _lista.Add(new KeyValuePair<string, HttpPostedFileBase>(campo, archivo)); }
            /// <summary>
            /// Returns the first entry with that field name; a missing name makes First throw
            /// InvalidOperationException.
            /// </summary>
            public override HttpPostedFileBase this[string name] { get { return _lista.First(a => a.Key == name).Value; } }
            public override int Count { get { return _lista.Count; } }
            /// <summary>
            /// Enumerates the field names, not the files; callers get each file through the
            /// indexer.
            /// </summary>
            public override IEnumerator GetEnumerator() { return _lista.Select(a => a.Key).GetEnumerator(); }
        }

        internal class Archivo : HttpPostedFileBase
        {
            private readonly string _nombre;
            private readonly MemoryStream _datos;
            /// <summary>
            /// One stream is kept, so every reader shares its position; a second read starts where
            /// the first stopped.
            /// </summary>
            public Archivo(string nombre, byte[] datos) { _nombre = nombre; _datos = new MemoryStream(datos); }
            public override string FileName { get { return _nombre; } }
            public override Stream InputStream { get { return _datos; } }
            /// <summary>
            /// An empty byte array gives 0, which is how the empty foto1 file is presented.
            /// </summary>
            public override int ContentLength { get { return (int)_datos.Length; } }
        }
    }
}
