/*
 * Sends a property's service flags and its IdServicio to the InsertServicio stored procedure, with
 * one parameter per field of the model. The connection string is read by name from configuration.
 * The connection is closed after a successful call and again in the finally block if it is still
 * open. Any failure is logged with its message and stack, then rethrown as a new exception that
 * carries only the message.
 */
using System;
using System.Web;
using System.Web.Mvc;
using System.Reflection;
using log4net;
using Ralsano.Models;
using Ralsano.Constants;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace Ralsano.Controllers
{
    public class ServiciosController : Controller
    {
        /// <summary>
        /// A single logger named after this class, shared by all instances.
        /// </summary>
        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        // GET: Servicios
        public ActionResult Index()
        {
            return View();
        }

        public void InsertUpdateServicios(Servicios servicio)
        {
            _log.Info("InsertUpdateServicios");
            // The using block disposes the connection even if the catch block rethrows.
            using (SqlConnection cnn = new SqlConnection(ConfigurationManager.ConnectionStrings[ConnectionString.ConnectionName].ConnectionString))
            {
                try
                {
                    SqlCommand command = new SqlCommand("InsertServicio", cnn);
                    cnn.Open();
                    command.CommandType = System.Data.CommandType.StoredProcedure;
                    command.Parameters.AddWithValue("@Agua", servicio.Agua);
                    command.Parameters.AddWithValue("@AireAcondicionado", servicio.AireAcondicionado);
                    command.Parameters.AddWithValue("@CalderaCentral", servicio.CalderaCentral);
                    command.Parameters.AddWithValue("@CalderaIndividual", servicio.CalderaIndividual);
                    command.Parameters.AddWithValue("@Cloaca", servicio.Cloaca);
                    command.Parameters.AddWithValue("@Gas", servicio.Gas);
                    command.Parameters.AddWithValue("@Internet", servicio.Internet);
                    command.Parameters.AddWithValue("@Luz", servicio.Luz);
                    command.Parameters.AddWithValue("@PorteroElectrico", servicio.PorteroElectrico);
                    command.Parameters.AddWithValue("@ServicioSeguridad", servicio.ServicioSeguridad);
                    command.Parameters.AddWithValue("@Telefono", servicio.Telefono);
                    command.Parameters.AddWithValue("@Termotanque", servicio.Termotanque);
                    command.Parameters.AddWithValue("@TV", servicio.TV);
                    // Parameter names must match the stored procedure's parameter names, because
                    // AddWithValue binds by name.
                    command.Parameters.AddWithValue("@IdServicio", servicio.IdServicio);

                    command.ExecuteNonQuery();
                    cnn.Close();
                }
                catch (Exception e)
                {
                    _log.Info("Error en InsertUpdateServicios: " + e.Message);
                    _log.Info("Stack: " + e.StackTrace);
                    // The new exception keeps the text but loses the original type, inner
                    // exception and stack trace, so callers see only the message; the stack
                    // survives only in the log.
                    throw new Exception(e.Message);
                }
                finally
                {
                    // Closes only if still open, since the try block may already have closed it or
                    // may have failed before opening it.
                    if (cnn.State == ConnectionState.Open)
                    {
                        cnn.Close();
                    }
                }
            }
        }
    }
}
