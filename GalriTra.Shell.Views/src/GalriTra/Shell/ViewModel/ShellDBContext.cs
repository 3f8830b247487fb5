using GalriTra.Module.DAL;
using GalriTra.Module.DAL.DAO;
using System.Data.Entity;
using System.Data.SQLite;

namespace GalriTra.Shell.ViewModel
{
    /// <summary>
    /// The shell's tables of the program database: the app tiles and the shortcuts. Kept apart from
    /// SqliteDBContext because the shortcut keys are WPF and Windows Forms types. The database is
    /// created by SqliteDBContext at start.
    /// </summary>
    [DbConfigurationType(typeof(SqliteDBConfiguration))]
    public class ShellDBContext : DbContext
    {
        static ShellDBContext()
        {
            Database.SetInitializer<ShellDBContext>(null);
        }

        public ShellDBContext() : base(new SQLiteConnection("Data Source=" + SqliteDBContext.DataBaseFile), true)
        {
        }

        public DbSet<AppItem> AppItems { get; set; }
        public DbSet<ShortcutItem> ShortcutItems { get; set; }
    }
}
