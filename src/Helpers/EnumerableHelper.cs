using System.Collections.Generic;
using System.Linq;

namespace Ralsano.Helpers
{
    public static class EnumerableHelper
    {
        /// <summary>
        /// Devuelve la lista con la fila dada al principio (por ejemplo, la opción "Todos" de un combo).
        /// </summary>
        public static IEnumerable<T> InsertaFila<T>(this IEnumerable<T> lista, T fila)
        {
            return new[] { fila }.Concat(lista);
        }
    }
}
