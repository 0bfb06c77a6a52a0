using Ralsano.Helpers;
using Ralsano.Models;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;

namespace Ralsano.Controllers
{
    public class EstadoAvisoController : Controller
    {
        // GET: EstadoAviso
        [HttpGet]
        public IEnumerable<SelectListItem> ObtenerListaEstadoAviso()
        {
            using (RalsaNoDBEntities db = new RalsaNoDBEntities())
            {
                return new SelectList(db.EstadosAviso.Select(a => new { a.IdEstado, a.Descripcion }).ToList(),
                    "IdEstado", "Descripcion");
            }
        }

        [HttpGet]
        public IEnumerable<SelectListItem> ObtenerListaEstadoAvisoConTodos()
        {
            using (RalsaNoDBEntities db = new RalsaNoDBEntities())
            {
                // The extra row exists only in memory and is never added to the context.
                EstadosAviso todosItem = new EstadosAviso();
                todosItem.IdEstado = (int)eEstadosAviso.TODOS;
                todosItem.Descripcion = "Todos";
                return new SelectList(db.EstadosAviso.AsEnumerable().InsertaFila(todosItem).ToList(),
                    "IdEstado", "Descripcion");
            }
        }
    }
}
