/*
 * Groups fixed strings into static classes of read-only properties: currency symbols and a number
 * format, operation and ad-state codes, session keys, image paths, interface texts and a
 * connection name. Each getter returns the same literal on every call. Because they are properties
 * rather than const fields, their values are read at run time and not copied into calling
 * assemblies.
 */
namespace Ralsano.Constants
{
    public static class Monedas
    {
        public static string Peso
        {
            get { return "$"; }
        }
        public static string Dolar
        {
            get { return "U$S"; }
        }
        public static string Euro
        {
            get { return "€"; }
        }

        /// <summary>
        /// This is a custom .NET numeric format with group separators and no decimals, so 1234567.8
        /// becomes 1,234,568 under a culture that groups digits with commas.
        /// </summary>
        public static string Formato
        {
            get { return "#,##0"; }

        }
    }
    public static class TipoOperacion
    {
        public static string Alquiler
        {
            get { return "ALQUILER"; }
        }

        public static string Venta
        {
            get { return "VENTA"; }
        }

        public static string Todos
        {
            get { return "TODOS"; }
        }

    }
	
	
	 public static class EstadoAviso
    {
        public static string Activo
        {
            get { return "ACTIVO"; }
        }

		public static string Suspendido
		{
			get { return "SUSPENDIDO"; }
		}

        public static string Baja
        {
            get { return "BAJA"; }
        }

    }
    /// <summary>
    /// These are key strings, and each key equals its property name except those of
    /// EsAdministracion and ImagenesGet.
    /// </summary>
    public static class SessionNames
    {
        public static string LayoutListMode { get { return "LayoutListMode"; } }
        public static string LayoutGridMode { get { return "LayoutGridMode"; } }
        public static string ListaPropiedades { get { return "ListaPropiedades"; } }
        public static string ListaPropiedadesAdmin { get { return "ListaPropiedadesAdmin"; } }
        public static string ListaPropiedadesFiltradas { get { return "ListaPropiedadesFiltradas"; } }
        public static string ListaPropiedadesFiltradasAdmin { get { return "ListaPropiedadesFiltradasAdmin"; } }
        public static string FiltrosUsados { get { return "FiltrosUsados"; } }
        public static string SortOption { get { return "SortOption"; } }
        public static string ActualPage { get { return "ActualPage"; } }
        public static string ActualPageSize { get { return "ActualPageSize"; } }
        public static string EsAdministracion { get { return "EsAdminitracion"; } }
        public static string DimensionesCasa { get { return "DimensionesCasa"; } }
        public static string ImagenesGet { get { return "imagenesGet"; } }
    }

    public static class ImagesSection
    {
        /// <summary>
        /// ImagesPath starts with a backslash while ImagesPathSaveAs does not. Both use Windows
        /// separators and end with one, so a file name can be appended directly.
        /// </summary>
        public static string ImagesPath { get { return "\\images\\properties\\"; } }
        public static string ImagesPathSaveAs { get { return "images\\properties\\"; } }

        public static string PrincipalImage { get { return "wizardPicture"; } }
    }

    public static class TextosVarios
    {
        public static string NoInfo { get {return "No Info."; } }
        public static string Destacado { get { return "Destacado"; } }
        public static string SoloDestacados { get { return "Solo Destacados"; } }
    }

    public static class ConnectionString
    {
        public static string ConnectionName { get { return "RalsaNoADONET"; } }
    }
}
