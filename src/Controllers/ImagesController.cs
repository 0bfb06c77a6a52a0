/*
 * Turns uploaded files into resized images on disk and into Imagenes records for a property, and
 * writes or removes those records through stored procedures. SaveImages and GetImages follow the
 * same path for each posted file: decode it, name it from the property id, a GUID and a checked
 * extension, and scale it by Scale after setting Height to 500. They then save it under a
 * per-property folder and describe it with a forward-slash ServerPath. SaveImages commits the
 * records through the Entity Framework context, while GetImages merges them into a caller's list
 * by position. Width and Height are shared state that Scale reads.
 */
using Ralsano.Constants;
using Ralsano.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Web;
using System.Web.Configuration;
using System.Web.Hosting;
using System.Web.Mvc;

namespace Ralsano.Controllers
{
    public class ImagesController : Controller
    {
        private static readonly log4net.ILog _log =
   log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Rows are committed only by the single SaveChanges after the loop, so an exception midway
        /// saves no rows from this call, though images already written stay on disk.
        /// </summary>
        public void SaveImages(int propertyId, HttpFileCollectionBase files, HttpServerUtilityBase server)
        {
            _log.Info("SaveImages");
            // The context is created outside the try so the finally block disposes it on both
            // success and failure.
            RalsaNoDBEntities context = new RalsaNoDBEntities();
            try
            {
                _log.Info("Recorriendo files");
                // Enumerating the collection yields form field keys, not files, so each key is
                // looked up to get its upload.
                foreach (string file in files)
                {
                    HttpPostedFileBase hpf = files[file];
                    // Empty file inputs arrive with a blank file name and are skipped.
                    if (hpf != null && hpf.FileName != string.Empty)
                    {
                        // Decoding first means an upload that is not an image throws here, before
                        // anything is written for it.
                        Image Newimg = Image.FromStream(hpf.InputStream);
                        String fileName = CreateImageName(propertyId, GetImageExtension(hpf.FileName, Newimg));
                        //Server database path to save
                        string dbPath = ImagesSection.ImagesPath + propertyId.ToString() + @"\" + fileName;
                        //Server save in disk path
                        string savePath = (HostingEnvironment.ApplicationPhysicalPath + ImagesSection.ImagesPathSaveAs +
                                          propertyId.ToString() + @"\").Replace('\\', Path.DirectorySeparatorChar);
                        if (!Directory.Exists(savePath))
                        {
                            Directory.CreateDirectory(savePath);
                        }
                        _log.Info("Guardando archivo en disco");

                        //Resize image

                        Height = 500;

                        _log.Info("Redimensionando imagen");
                        // While Width stays 0, Scale keeps the aspect ratio at 500 pixels high; a
                        // nonzero Width forces both sides.
                        Image imgPhotoResized = Scale(Newimg);
                        // The source can be disposed at once, because Scale has already drawn it
                        // into a new bitmap.
                        Newimg.Dispose();
                        imgPhotoResized.Save(savePath + fileName);
                        imgPhotoResized.Dispose();


                        //End resizing
                        _log.Info("Creando objeto imagen");
                        Imagenes img = new Imagenes();
                        img.IdPropiedad = propertyId;
                        // The stored path has forward slashes only, whatever separators the
                        // configured prefix and the folder step used.
                        img.ServerPath = dbPath.Replace('\\', '/');
                        // Only the upload posted under the configured principal key is flagged;
                        // the others leave EsPrincipal unset.
                        if (file == ImagesSection.PrincipalImage)
                        {
                            img.EsPrincipal = true;
                        }
                        _log.Info("Agregando objeto imagen a la lista del contexto");
                        // The record is only tracked here; nothing reaches the database until
                        // SaveChanges.
                        context.Imagenes.Add(img);

                    }
                }
                _log.Info("Guardando cambios en BD");
                context.SaveChanges();
            }
            catch (Exception ex)
            {
                _log.Info("Exception = " + ex.Message);
                _log.Info("Stack:" + ex.StackTrace);
                // Callers receive a plain Exception that carries only the message; the original
                // type and stack remain only in the log.
                throw new Exception(ex.Message);
            }
            finally
            {
                context.Dispose();
            }
        }

        /// <summary>
        /// Builds the same files and records as SaveImages but writes nothing to the database. Each
        /// record goes into actualImages at its form key's position, replacing the entry there.
        /// Example: with two existing images and three keys where the second is empty, index 0 is
        /// replaced, index 1 is kept and a third entry is added. The list passed in is modified and
        /// also returned.
        /// </summary>
        public List<Imagenes> GetImages(int IdPropiedad, HttpFileCollectionBase files, HttpServerUtilityBase server, List<Imagenes> actualImages)
        {
            _log.Info("GetImages");
            // The counter advances for every key, skipped or not, so positions line up with the
            // form fields.
            int i = 0;
            _log.Info("Recorriendo files");
            foreach (string file in files)
            {
                HttpPostedFileBase hpf = files[file];
                if (hpf != null && hpf.FileName != string.Empty)
                {
                    Image Newimg = Image.FromStream(hpf.InputStream);
                    String fileName = CreateImageName(IdPropiedad, GetImageExtension(hpf.FileName, Newimg));
                    //Server database path to save
                    string dbPath = ImagesSection.ImagesPath + IdPropiedad.ToString() + @"\" + fileName;
                    //Server save in disk path
                    string savePath = (HostingEnvironment.ApplicationPhysicalPath + ImagesSection.ImagesPathSaveAs +
                                      IdPropiedad.ToString() + @"\").Replace('\\', Path.DirectorySeparatorChar);
                    if (!Directory.Exists(savePath))
                    {
                        Directory.CreateDirectory(savePath);
                    }
                    _log.Info("Guardando archivo en disco. IdPropiedad: " + IdPropiedad);

                    //Resize image

                    Height = 500;

                    _log.Info("Redimensionando imagen");
                    Image imgPhotoResized = Scale(Newimg);
                    Newimg.Dispose();
                    imgPhotoResized.Save(savePath + fileName);
                    imgPhotoResized.Dispose();

                    //End resizing
                    _log.Info("Creando objeto Imagen");
                    Imagenes img = new Imagenes();
                    img.IdPropiedad = IdPropiedad;
                    img.ServerPath = dbPath.Replace('\\', '/');
                    if (file == ImagesSection.PrincipalImage)
                    {
                        img.EsPrincipal = true;
                    }
                    _log.Info("Verificando si es nueva o reemplaza a una imagen actual");
                    // When i is past the end, the image is appended, so after earlier empty keys
                    // it can land at a lower index than its key position.
                    if (i >= actualImages.Count)
                    {
                        actualImages.Add(img);
                    }
                    else
                    {
                        actualImages[i] = img;
                    }

                }
                i++;
            }
            _log.Info("Retornando lista de imagenes");
            return actualImages;
        }

        /// <summary>
        /// Pads the property id to five digits, then adds an underscore, a new GUID and the text
        /// from the last dot of the extension. For example, id 42 with .jpg gives 00042_, then the
        /// GUID, then .jpg. Longer ids are kept whole. The argument must contain a dot, because
        /// LastIndexOf returning -1 would make Substring throw.
        /// </summary>
        private string CreateImageName(int propertyId, string fileName)
        {
            _log.Info("Creando nombre de imagen");
            return propertyId.ToString().PadLeft(5, '0') + "_" + Guid.NewGuid().ToString() + fileName.Substring(fileName.LastIndexOf('.'));
        }

        /// <summary>
        /// Keeps the uploaded extension only when it fits the decoded data's format. Otherwise it
        /// uses that format's first listed extension in lower case, and it falls back to .png when
        /// no decoder matches. Example: JPEG data named casa.JPEG returns .JPEG, while JPEG data
        /// named casa.gif returns .jpg from the pattern *.JPG.
        /// </summary>
        private static string GetImageExtension(string fileName, Image image)
        {
            int dot = fileName.LastIndexOf('.');
            // A name with no dot gives an empty extension, which matches no pattern.
            string extension = dot >= 0 ? fileName.Substring(dot) : string.Empty;
            foreach (ImageCodecInfo codec in ImageCodecInfo.GetImageDecoders())
            {
                if (codec.FormatID == image.RawFormat.Guid)
                {
                    string[] patterns = codec.FilenameExtension.Split(';');
                    foreach (string pattern in patterns)
                    {
                        if (string.Equals(pattern.TrimStart('*'), extension, StringComparison.OrdinalIgnoreCase))
                        {
                            return extension;
                        }
                    }
                    return patterns[0].TrimStart('*').ToLowerInvariant();
                }
            }
            return ".png";
        }

        /// <summary>
        /// Target width for Scale in pixels; 0 means the width is derived from Height and the
        /// aspect ratio.
        /// </summary>
        public int Width { get; set; }

        /// <summary>
        /// Target height for Scale; both upload methods set it to 500 just before scaling.
        /// </summary>
        public int Height { get; set; }

        /// <summary>
        /// Draws the image into a new 32-bit premultiplied ARGB bitmap with bicubic interpolation
        /// and keeps the source resolution; the caller must dispose the result. Example: a
        /// 2000x1000 source with Height 500 and Width 0 becomes 1000x500.
        /// </summary>
        private Image Scale(Image imgPhoto)
        {
            _log.Info("Scalando imagen");
            float sourceWidth = imgPhoto.Width;
            float sourceHeight = imgPhoto.Height;
            float destHeight = 0;
            float destWidth = 0;
            int sourceX = 0; int sourceY = 0; int destX = 0; int destY = 0;

            // force resize, might distort image
            if (Width != 0 && Height != 0)
            {
                destWidth = Width; destHeight = Height;
            }
            // change size proportially depending on width or height
            else if (Height != 0)
            {
                // The int casts below truncate fractions, so a 1999x1000 source scaled to 500 high
                // becomes 999 wide rather than 999.5.
                destWidth = Height * sourceWidth / sourceHeight;
                destHeight = Height;
            }
            // depending on width difference between original and new width, apply width difference to all other dimensions
            else
            {
                // This branch runs only when Height is 0; if Width is also 0, the bitmap size is
                // zero and the Bitmap constructor throws.
                destWidth = Width; destHeight = sourceHeight * Width / sourceWidth;
            }
            Bitmap bmPhoto = new Bitmap((int)destWidth, (int)destHeight, PixelFormat.Format32bppPArgb);
            bmPhoto.SetResolution(imgPhoto.HorizontalResolution, imgPhoto.VerticalResolution);
            Graphics grPhoto = Graphics.FromImage(bmPhoto);
            grPhoto.InterpolationMode = InterpolationMode.HighQualityBicubic;
            grPhoto.DrawImage(imgPhoto,
                new Rectangle(destX, destY, (int)destWidth, (int)destHeight),
                new Rectangle(sourceX, sourceY, (int)sourceWidth, (int)sourceHeight),
                GraphicsUnit.Pixel);
            grPhoto.Dispose();
            return bmPhoto;
        }

        /// <summary>
        /// Inserta la lista de imagenes en la BD
        /// </summary>
        /// <param name="idProperty">IdPropiedad</param>
        /// <param name="imagenes">Lista de imagenes</param>
        public void InsertImages(int idProperty, List<Imagenes> imagenes)
        {
            _log.Info("InsertImages");
            SqlConnection connection = new SqlConnection
                (System.Configuration.ConfigurationManager.ConnectionStrings[ConnectionString.ConnectionName].ConnectionString);
            try
            {
                // The command is reused with its parameters cleared per row, but the connection
                // opens and closes around each call. With no transaction, rows already inserted
                // stay if a later one fails.
                SqlCommand cmd = new SqlCommand("InsertImage", connection);
                cmd.CommandType = CommandType.StoredProcedure;
                _log.Info("Recorriendo la lista de imagenes e insertando en la BD");
                foreach (var imagen in imagenes)
                {
                    cmd.Parameters.Clear();
                    // A null or false EsPrincipal is sent as 0; only true sends 1.
                    cmd.Parameters.AddWithValue("@EsPrincipal", imagen.EsPrincipal == true ? 1 : 0);
                    cmd.Parameters.AddWithValue("@IdPropiedad", idProperty);
                    cmd.Parameters.AddWithValue("@ServerPath", imagen.ServerPath);
                    connection.Open();
                    cmd.ExecuteNonQuery();
                    connection.Close();
                }
            }
            catch (Exception ex)
            {
                _log.Info("Error en InsertImages: " + ex.Message);
                _log.Info("Stack: " + ex.StackTrace);
                throw new Exception(ex.Message);
            }
            finally
            {
                // The connection is still open here only when an exception came between Open and
                // Close.
                if (connection.State == ConnectionState.Open)
                {
                    connection.Close();
                }
            }
        }

        /// <summary>
        /// Elimina todas las imagenes
        /// </summary>
        /// <param name="idProperty">IdPropiedad</param>
        public void DeleteAllImages(int idProperty)
        {
            _log.Info("DeleteAllImages");
            SqlConnection connection = new SqlConnection
                (System.Configuration.ConfigurationManager.ConnectionStrings[ConnectionString.ConnectionName].ConnectionString);
            try
            {
                // This runs a single procedure call with the property id and removes no image
                // files from disk.
                SqlCommand cmd = new SqlCommand("RemoveImagesByID", connection)
                {
                    CommandType = CommandType.StoredProcedure
                };
                cmd.Parameters.Clear();
                cmd.Parameters.AddWithValue("@IdPropiedad", idProperty);
                connection.Open();
                _log.Info("Ejecutando RemoveImagesByID");
                cmd.ExecuteNonQuery();
                connection.Close();
            }
            catch (Exception ex)
            {
                _log.Info("Error en DeleteAllImages: " + ex.Message);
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
