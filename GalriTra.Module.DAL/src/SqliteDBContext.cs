using GalriTra.Base.Util;
using GalriTra.Module.DAL.DAO;
using System.Data.Common;
using System.Data.Entity;
using System.Data.SQLite;
using System.Data.SQLite.EF6;
using System.IO;

namespace GalriTra.Module.DAL
{
    /// <summary>
    /// The program's SQLite database, or a migration file (.slr, .slf, .sld) opened through a
    /// connection. Tables are never created or checked by Entity Framework: the program database
    /// and the migration template are made from the schema shipped in this assembly when missing.
    /// </summary>
    [DbConfigurationType(typeof(SqliteDBConfiguration))]
    public class SqliteDBContext : DbContext
    {
        /// <summary>
        /// The program database: DB\DB.db in the application folder, the file GetPathModels reads.
        /// </summary>
        public static string DataBaseFile { get; set; } = Path.Combine(AppFolderUtil.AppFolder, @"DB\DB.db");

        /// <summary>
        /// The empty database every export starts from (see DataMigrationFactory).
        /// </summary>
        public static string TemplateDBFile { get; } = Path.Combine(AppFolderUtil.AppFolder, @"DB\TemplateDB.db");

        static SqliteDBContext()
        {
            Database.SetInitializer<SqliteDBContext>(null);
            if (!File.Exists(TemplateDBFile))
            {
                CreateDataBase(TemplateDBFile, "Schema.sql");
            }
        }

        /// <summary>
        /// Opens the program database, creating it with its first rows when the file is missing.
        /// </summary>
        public SqliteDBContext() : base(OpenDataBaseFile(), true)
        {
        }

        /// <summary>
        /// Opens another database file through the given connection; the context disposes it.
        /// </summary>
        public SqliteDBContext(DbConnection connection) : base(connection, true)
        {
        }

        public DbSet<RecordItem> RecordItems { get; set; }
        public DbSet<RecordDataItem> RecordDataItems { get; set; }
        public DbSet<FingerprintItem> FingerprintItems { get; set; }
        public DbSet<DeviceItem> DeviceItemItems { get; set; }
        public DbSet<GroupItem> GroupItemItems { get; set; }
        public DbSet<GroupDeviceItem> GroupDeviceItems { get; set; }
        public DbSet<SystemSettingItem> SystemSettingItems { get; set; }
        public DbSet<ModuleItem> ModuleItems { get; set; }
        public DbSet<HistoricalItem> HistoricalItems { get; set; }
        public DbSet<DeviceConfigurationItem> DeviceConfigurationItems { get; set; }
        public DbSet<GenericSettingItem> GenericSettingItems { get; set; }

        private static DbConnection OpenDataBaseFile()
        {
            if (!File.Exists(DataBaseFile))
            {
                CreateDataBase(DataBaseFile, "Schema.sql", "DefaultData.sql");
            }
            DbConnection connection = SQLiteProviderFactory.Instance.CreateConnection();
            connection.ConnectionString = "Data Source=" + DataBaseFile;
            return connection;
        }

        /// <summary>
        /// Creates the database file and runs the given scripts of the DB folder in it.
        /// </summary>
        private static void CreateDataBase(string file, params string[] scripts)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            using (SQLiteConnection connection = new SQLiteConnection("Data Source=" + file))
            {
                connection.Open();
                foreach (var script in scripts)
                {
                    using (var stream = typeof(SqliteDBContext).Assembly.GetManifestResourceStream(script))
                    using (var reader = new StreamReader(stream))
                    using (var command = new SQLiteCommand(reader.ReadToEnd(), connection))
                    {
                        command.ExecuteNonQuery();
                    }
                }
            }
        }
    }
}
