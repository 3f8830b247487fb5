using System.Data.Entity;
using System.Data.Entity.Core.Common;
using System.Data.SQLite;
using System.Data.SQLite.EF6;

namespace GalriTra.Module.DAL
{
    /// <summary>
    /// Code-based Entity Framework configuration: registers the SQLite ADO.NET and EF6 provider
    /// factories and the SQLite provider services, which an App.config would otherwise declare.
    /// </summary>
    public class SqliteDBConfiguration : DbConfiguration
    {
        public SqliteDBConfiguration()
        {
            SetProviderFactory("System.Data.SQLite", SQLiteFactory.Instance);
            SetProviderFactory("System.Data.SQLite.EF6", SQLiteProviderFactory.Instance);
            SetProviderServices("System.Data.SQLite", (DbProviderServices)SQLiteProviderFactory.Instance.GetService(typeof(DbProviderServices)));
        }
    }
}
