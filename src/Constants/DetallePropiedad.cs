/*
 * Holds Spanish display labels for a property's detail view in nested static classes. Secciones
 * holds section headings, Campos holds field captions, and Servicios, inside Campos, holds service
 * captions. Each property returns a fixed literal, so a label is reached by its full path, such as
 * DetallePropiedad.Campos.Servicios.Agua. Several literals contain accented letters or ñ, so the
 * source must stay in an encoding the compiler reads as those characters.
 */
namespace Ralsano.Constants
{
    public static class DetallePropiedad
    {
        public static class Secciones
        {
            public static string Descripcion
            {
                get { return "Descripción"; }
            }
            public static string DetallesAdicionales
            {
                get { return "Detalles Adicionales"; }
            }

            public static string Dimensiones
            {
                get { return "Dimensiones"; }
            }

            public static string ServiciosComodidades
            {
                get { return "Servicios y Comodidades"; }
            }

            public static string Video
            {
                get { return "Video de la Propiedad"; }
            }

            public static string CompartirAmigos
            {
                get { return "Compartir con Amigos"; }
            }

            /// <summary>
            /// SaberMas returns a whole phrase as a heading rather than a short label.
            /// </summary>
            public static string SaberMas
            {
                get { return "Saber más de la propiedad"; }
            }
        }

        /// <summary>
        /// Campos nests Servicios, so service captions sit one level deeper than the other field
        /// captions.
        /// </summary>
        public static class Campos
        {
            public static string CantidadAmbientes
            {
                get { return "Cantidad de Ambientes"; }
            }
            public static string CantidadDormitorios
            {
                get { return "Cantidad de Dormitorios"; }
            }
            /// <summary>
            /// The identifier itself contains ñ, which C# allows, so callers must spell it exactly
            /// the same way.
            /// </summary>
            public static string CantidadBaños
            {
                get { return "Cantidad de Baños"; }
            }
            public static string CantidadPisos
            {
                get { return "Cantidad de Pisos"; }
            }
            /// <summary>
            /// The caption shortens the wording with an x between its two words.
            /// </summary>
            public static string CantidadDptosPorPiso
            {
                get { return "Departamentos x Piso"; }
            }
            public static string CantidadAscensores
            {
                get { return "Cantidad de Ascensores"; }
            }

            public static string Antiguedad
            {
                get { return "Antigüedad"; }
            }
            public static string MetrosTotales
            {
                get { return "Metros Totales"; }
            }

            public static string MetrosCubiertos
            {
                get { return "Metros Cubiertos"; }
            }

            /// <summary>
            /// The Con members drop that prefix in their texts: ConBalcon shows just Balcón, and
            /// ConExpensas and ConCochera likewise show Expensas and Cochera.
            /// </summary>
            public static string ConBalcon
            {
                get { return "Balcón"; }
            }

            public static string ConExpensas
            {
                get { return "Expensas"; }
            }
            public static string ConCochera
            {
                get { return "Cochera"; }
            }

            public static class Servicios
            {
                public static string Agua
                {
                    get { return "Agua"; }
                }

                public static string Gas
                {
                    get { return "Gas"; }
                }
                public static string Cloaca
                {
                    get { return "Cloaca"; }
                }

                /// <summary>
                /// The text differs from the member name, since Caldera shows Caldera Individual.
                /// ServicioSeg, PorteroElectrico and Tv below also show wording other than their
                /// names.
                /// </summary>
                public static string Caldera
                {
                    get { return "Caldera Individual"; }
                }

                public static string AireAcond
                {
                    get { return "Aire Acondicionado"; }
                }
                public static string ServicioSeg
                {
                    get { return "Seguridad"; }
                }

                public static string Telefono
                {
                    get { return "Teléfono"; }
                }

                public static string Internet
                {
                    get { return "Internet"; }
                }

                public static string Luz
                {
                    get { return "Luz"; }
                }
                public static string PorteroElectrico
                {
                    get { return "Portero Elec."; }
                }
                public static string Tv
                {
                    get { return "Tv-Cable"; }
                }
                public static string Termotanque
                {
                    get { return "Termotanque"; }
                }

            }
        }
    }
}
