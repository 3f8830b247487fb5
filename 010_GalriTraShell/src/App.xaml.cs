using GalriTra.Module.DAL.Factory;
using GalriTra.Resource;
using GalriTra.Util.Extension;
using System;
using System.Windows;

namespace GalriTra.Shell
{
    /// <summary>
    /// The program: merges the texts of the saved language, starts the parts and the services,
    /// then shows the main window.
    /// </summary>
    public partial class App : Application
    {
        protected override async void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            // The settings window swaps this dictionary by its Source, the language's description.
            var language = GlobalDataParameter.SystemSetting.Language;
            Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(language.GetDescription()) });
            if (GlobalDataParameter.IsAmerican)
            {
                Styles.AmericanVersion();
            }

            await new Bootstrapper().Run();

            MainWindow = new MainWindow();
            MainWindow.Show();
        }
    }
}
