// Stand-in for Microsoft.AspNet.Identity.EntityFramework, which NuGet does not serve here.
// It only lets ApplicationDbContext compile and be created against its connection string;
// no sign-in system is rebuilt.
using System.Data.Entity;

namespace Microsoft.AspNet.Identity.EntityFramework
{
    public class IdentityUser
    {
    }

    public class IdentityDbContext<TUser> : DbContext where TUser : IdentityUser
    {
        public IdentityDbContext(string nameOrConnectionString, bool throwIfV1Schema)
            : base(nameOrConnectionString)
        {
        }
    }
}
