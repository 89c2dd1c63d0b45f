/*
 * A LINQ to SQL context base, opened from a connection string.
 */
using System.Data.Linq;

namespace Phone.Framework.Data
{
    public class DbDataContext : DataContext
    {
        public DbDataContext(string connectionString)
            : base(connectionString)
        {
        }
    }
}
