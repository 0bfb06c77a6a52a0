/*
 * Reads dimension rows for a drop-down and writes a property's dimensions through stored
 * procedures. The list method uses the Entity Framework context. The insert and delete methods
 * each open their own SqlConnection from the configured connection string and call InsertDimension
 * or RemoveDimensionsByID. No transaction spans the two write methods, so the caller decides the
 * order of deleting and re-inserting a property's dimensions. Both write methods log failures and
 * rethrow them.
 */
using Ralsano.Constants;
using Ralsano.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.Mvc;

namespace Ralsano.Controllers
{
    public class DimensionController : Controller
    {
        private static readonly log4net.ILog _log =
   log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        // GET: Dimension
        [HttpGet]
        public IEnumerable<SelectListItem> ObtenerListaDimensiones()
        {
            // SelectList uses IdDimension as each item's value and Descripcion as its text.
            using (RalsaNoDBEntities db = new RalsaNoDBEntities())
            {
                // The rows are read here, before the context is disposed.
                return new SelectList(db.Dimensiones.Select(a => new { a.IdDimension, a.Descripcion }).ToList(),
                    "IdDimension", "Descripcion");
            }
        }

        /// <summary>
        /// Inserta la lista de dimensiones en la BD
        /// </summary>
        /// <param name="idProperty">IdPropiedad</param>
        /// <param name="dimensiones">Lista de dimensiones</param>
        public void InsertDimension(int idProperty, List<Dimensiones> dimensiones)
        {
            _log.Info("InsertDimension");
            // The connection is created outside the try so the finally block can still close it
            // when a command throws.
            SqlConnection connection = new SqlConnection
                (System.Configuration.ConfigurationManager.ConnectionStrings[ConnectionString.ConnectionName].ConnectionString);
            try
            {
                // One command object is reused for every row, and the connection stays open across
                // the whole loop.
                SqlCommand cmd = new SqlCommand("InsertDimension", connection);
                cmd.CommandType = CommandType.StoredProcedure;
                connection.Open();

                // Each row is a separate call with no transaction, so rows inserted before a
                // failure stay in the database; an empty list just opens and closes the
                // connection.
                foreach (var dimension in dimensiones)
                {
                    // Clearing first keeps exactly six parameters per call; without it the second
                    // row would add parameters with duplicate names.
                    cmd.Parameters.Clear();
                    cmd.Parameters.AddWithValue("@Alto", dimension.Alto);
                    cmd.Parameters.AddWithValue("@Ancho", dimension.Ancho);
                    cmd.Parameters.AddWithValue("@Descripcion", dimension.Descripcion);
                    cmd.Parameters.AddWithValue("@IdPropiedad", idProperty);
                    cmd.Parameters.AddWithValue("@IdTipoAmbiente", dimension.IdTipoAmbiente);
                    cmd.Parameters.AddWithValue("@Largo", dimension.Largo);

                    cmd.ExecuteNonQuery();
                }
                connection.Close();
            }
            catch (Exception ex)
            {
                _log.Info("Error en InsertDimension: " + ex.Message);
                _log.Info("Stack: " + ex.StackTrace);
                // Callers get a plain Exception that holds only the original message; the original
                // type and stack survive only in the log.
                throw new Exception(ex.Message);
            }
            finally
            {
                // The connection is still open here only when an exception skipped the Close call
                // in the try.
                if (connection.State == ConnectionState.Open)
                {
                    connection.Close();
                }
            }
        }

        /// <summary>
        /// Elimina todas las dimensiones
        /// </summary>
        /// <param name="idProperty">IdPropiedad</param>
        public void DeleteAllDimension(int idProperty)
        {
            _log.Info("Ingresando a DeleteAllDimension(int idProperty)");
            SqlConnection connection = new SqlConnection
            (System.Configuration.ConfigurationManager.ConnectionStrings[ConnectionString.ConnectionName].ConnectionString);
            try
            {
                // Same pattern as InsertDimension, but with a single call that takes only
                // @IdPropiedad.
                SqlCommand cmd = new SqlCommand("RemoveDimensionsByID", connection)
                {
                    CommandType = CommandType.StoredProcedure
                };
                cmd.Parameters.Clear();
                cmd.Parameters.AddWithValue("@IdPropiedad", idProperty);
                connection.Open();
                cmd.ExecuteNonQuery();
                connection.Close();
            }
            catch (Exception ex)
            {
                _log.Info("Error en DeleteAllDimension: " + ex.Message);
                _log.Info("Stack: " + ex.StackTrace);
                throw new Exception(ex.Message);
            }
            finally
            {
                if (connection.State == ConnectionState.Open)
                {
                    connection.Close();
                }
            }
        }
    }
}
