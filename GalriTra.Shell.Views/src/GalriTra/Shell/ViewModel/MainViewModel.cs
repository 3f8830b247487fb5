using GalriTra.Base.ViewModel;
using GalriTra.Module.DAL.DAO;
using GalriTra.Shell.Views;
using GalriTra.Util;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Diagnostics;
using System.Linq;

namespace GalriTra.Shell.ViewModel
{
    /// <summary>
    /// The shell's view model: the third-party app tiles of tb_apps shown by UCModules, ending with
    /// the tile that adds one, and the shortcuts of tb_shortcut edited in the settings.
    /// </summary>
    [Export]
    public class MainViewModel : ViewModelBase
    {
        private readonly List<ShortcutItem> shortcuts;

        public MainViewModel()
        {
            using (var dbContext = new ShellDBContext())
            {
                foreach (var item in dbContext.AppItems.Where(app => app.IsEnabled).OrderBy(app => app.Index).ToList())
                {
                    AddAppTile(item);
                }
                shortcuts = dbContext.ShortcutItems.ToList();
            }
            Apps.Add(new AppItemViewModel { Command = new GenericCommand { ExecuteCallback = parameter => AddApp() } });
            Hotkeys.AddRange(shortcuts.Select(item => new KeyItemViewModel(Hotkeys, item)));
        }

        public ObservableCollection<AppItemViewModel> Apps { get; } = new ObservableCollection<AppItemViewModel>();

        public List<KeyItemViewModel> Hotkeys { get; } = new List<KeyItemViewModel>();

        /// <summary>
        /// Writes the edited shortcuts back to tb_shortcut.
        /// </summary>
        public void SaveHotkeys()
        {
            using (var dbContext = new ShellDBContext())
            {
                Hotkeys.ForEach(item => item.Save());
                shortcuts.ForEach(item => dbContext.Entry(item).State = EntityState.Modified);
                dbContext.SaveChanges();
            }
        }

        /// <summary>
        /// A tile that starts the app, placed before the add tile; an app whose icon cannot be read
        /// gets no tile.
        /// </summary>
        private void AddAppTile(AppItem item)
        {
            try
            {
                var tile = new AppItemViewModel(item);
                tile.Command = new GenericCommand { ExecuteCallback = parameter => Process.Start(new ProcessStartInfo(tile.Path) { UseShellExecute = true }) };
                Apps.Insert(Apps.Count(app => app.AppItem != null), tile);
            }
            catch (InvalidOperationException ex)
            {
                Debug.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Asks for a program or shortcut, stores it in tb_apps and shows its tile.
        /// </summary>
        private void AddApp()
        {
            var dialog = new OpenFileDialog { Filter = "*.exe;*.lnk|*.exe;*.lnk" };
            if (dialog.ShowDialog() != true)
            {
                return;
            }
            var item = new AppItem { Path = dialog.FileName, Index = Apps.Count - 1, IsEnabled = true };
            using (var dbContext = new ShellDBContext())
            {
                dbContext.AppItems.Add(item);
                dbContext.SaveChanges();
            }
            AddAppTile(item);
        }
    }
}
