/*
 * Keeps the application's settings in one lazily created shared instance whose constructor loads
 * every generic setting row from the SQLite context and applies it through the property setters.
 * Theme changes are written back to their row. StoragePath and IsShowThirdApps go through
 * SetProperty but are not saved here. IsShortcutEnabled is neither loaded nor saved.
 */
using GalriTra.Base.Util;
using GalriTra.Base.ViewModel;
using GalriTra.Module.DAL;
using GalriTra.Module.DAL.DAO;
using GalriTra.Util.Extension;
using System.IO;
using System.Linq;

namespace GalriTra.Module.Base.Util
{
    public class AppSettings : ViewModelBase
    {
        private static AppSettings instance;

        private bool isShortcutEnabled;

        private bool isShowThirdApps;

        private string storagePath;

        private int theme;

        public static AppSettings Instance
        {
            get
            {
                // The constructor is public, so instances made elsewhere also run Load and hold
                // their own copies.
                instance = instance != null ? instance : new AppSettings();
                return instance;
            }
        }

        public AppSettings()
        {
            Load();
        }

        public bool IsShortcutEnabled
        {
            get
            {
                return isShortcutEnabled;
            }

            set
            {
                // Bypasses SetProperty, unlike the other setters.
                this.isShortcutEnabled = value;
            }
        }

        public bool IsShowThirdApps
        {
            get
            {
                return isShowThirdApps;
            }
            set
            {
                SetProperty(ref isShowThirdApps, value);
            }
        }

        public string StoragePath
        {
            get
            {
                return storagePath;
            }
            set
            {
                var path = value;
                // With '\' as separator, "D:\Export" becomes "D:\Export\"; empty values or ones
                // already ending in the separator are stored unchanged.
                if (!path.IsNullOrEmpty() && (!path.EndsWith(Path.DirectorySeparatorChar.ToString())))
                {
                    path = path + Path.DirectorySeparatorChar;
                }
                SetProperty(ref storagePath, path);
            }
        }

        public int Theme
        {
            get
            {
                return theme;
            }
            set
            {
                // Saves only when SetProperty reports a change, so assigning the current theme
                // again causes no database write.
                if (SetProperty(ref theme, value))
                {
                    this.SaveGenericSetting(SettingOption.Theme, value.ToString());
                }
            }
        }

        private void SaveGenericSetting(SettingOption key, string value)
        {
            using (SqliteDBContext dbContext = new SqliteDBContext())
            {
                // When no row has this key, nothing is created and the value stays in memory only.
                var item = dbContext.GenericSettingItems.FirstOrDefault(setting => setting.FuncOption == key);
                if (!item.IsNull())
                {
                    item.StrValue = value;
                    dbContext.SaveChanges();
                }
            }
        }

        public void Load()
        {
            using (SqliteDBContext dbContext = new SqliteDBContext())
            {
                LoadGenericSettings(dbContext);
                // Needed to persist the default storage path that LoadGenericSettings writes into
                // an empty row.
                dbContext.SaveChanges();
            }
        }

        private void LoadGenericSettings(SqliteDBContext dbContext)
        {
            foreach (var item in dbContext.GenericSettingItems)
            {
                switch (item.FuncOption)
                {
                    case SettingOption.IsShowThirdApps:
                        // bool.Parse and int.Parse throw on malformed stored text, which aborts
                        // Load and with it the constructor.
                        IsShowThirdApps = bool.Parse(item.StrValue);
                        break;
                    case SettingOption.StoragePath:
                        StoragePath = item.StrValue;
                        // The setter has already appended the separator, so only an empty stored
                        // value reaches this fallback. The fallback path is also copied into the
                        // row for saving.
                        if (StoragePath.IsNullOrEmpty())
                        {
                            StoragePath = AppFolderUtil.ExportFolder;
                            item.StrValue = StoragePath;
                        }
                        break;
                    case SettingOption.Theme:
                        Theme = int.Parse(item.StrValue);
                        break;
                }
            }
        }
    }
}
