using GalriTra.Module.DAL.Factory;
using GalriTra.Resource;
using GalriTra.Util.Extension;
using System;
using System.Globalization;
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
            // The meter's and the model tables' numbers are invariant text ("0.007088218"), parsed by the current culture.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            // A box bound to a number as it is typed keeps what is typed ("15.") instead of the number read back.
            FrameworkCompatibilityPreferences.KeepTextBoxDisplaySynchronizedWithTextProperty = false;
            base.OnStartup(e);
            // The settings window swaps this dictionary by its Source, the language's description.
            var language = GlobalDataParameter.SystemSetting.Language;
            Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(language.GetDescription()) });
            // The cloud address saved in the settings replaces AppConfig.ini's, as saving it does.
            if (!GlobalDataParameter.SystemSetting.CloudIP.IsNullOrEmpty())
            {
                DeviceHttpDataFactory.UpdateRestClient(GlobalDataParameter.SystemSetting.CloudIP, GlobalDataParameter.SystemSetting.CloudPort);
            }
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
