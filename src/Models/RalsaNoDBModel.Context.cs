/*
 * Entity Framework context for the listings database, with one DbSet per table: the listing
 * entities, their lookups, and the migration-history and identity tables. The model comes from
 * mapping metadata in the configured connection string, not from code.
 */
namespace Ralsano.Models
{
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;

    public class RalsaNoDBEntities : DbContext
    {
        /// <summary>
        /// Uses the connection string entry named RalsaNoDBEntities from the configuration file.
        /// </summary>
        public RalsaNoDBEntities()
            : base("name=RalsaNoDBEntities")
        {
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // EF calls this only when it must build the model by Code First. Throwing here means a
            // connection string without mapping metadata fails at first use instead of producing a
            // model from these classes.
            throw new UnintentionalCodeFirstException();
        }
    
        public virtual DbSet<Ciudad> Ciudad { get; set; }
        public virtual DbSet<Dimensiones> Dimensiones { get; set; }
        public virtual DbSet<EstadosAviso> EstadosAviso { get; set; }
        public virtual DbSet<Imagenes> Imagenes { get; set; }
        public virtual DbSet<Moneda> Moneda { get; set; }
        public virtual DbSet<Orientacion> Orientacion { get; set; }
        public virtual DbSet<Propiedades> Propiedades { get; set; }
        public virtual DbSet<Servicios> Servicios { get; set; }
        public virtual DbSet<TipoAmbiente> TipoAmbiente { get; set; }
        public virtual DbSet<TipoAviso> TipoAviso { get; set; }
        public virtual DbSet<TipoPropiedad> TipoPropiedad { get; set; }
        public virtual DbSet<C__MigrationHistory> C__MigrationHistory { get; set; }
        public virtual DbSet<AspNetRoles> AspNetRoles { get; set; }
        public virtual DbSet<AspNetUserClaims> AspNetUserClaims { get; set; }
        public virtual DbSet<AspNetUserLogins> AspNetUserLogins { get; set; }
        public virtual DbSet<AspNetUsers> AspNetUsers { get; set; }
    }
}
