using Microsoft.AspNet.Identity.EntityFramework;

namespace Ralsano.Models
{
    /// <summary>
    /// Usuario del sitio para el almacén de identidad (ApplicationDbContext).
    /// </summary>
    public class ApplicationUser : IdentityUser
    {
    }

    // Tablas de la base que RalsaNoDBEntities declara; ningún trabajo las lee, quedan fuera del modelo.
    public class C__MigrationHistory { }
    public class AspNetRoles { }
    public class AspNetUserClaims { }
    public class AspNetUserLogins { }
    public class AspNetUsers { }
}
