using System.Windows;

namespace GalriTra.Util.Control
{
    /// <summary>
    /// Base of the program's dialogs. Once the main window is showing, a dialog is owned by it, so
    /// it stays above it, closes with it and takes no taskbar entry of its own.
    /// </summary>
    public class PopupWindow : Window
    {
        public PopupWindow()
        {
            Window mainWindow = Application.Current?.MainWindow;
            if (mainWindow != null && mainWindow != this && mainWindow.IsLoaded)
            {
                Owner = mainWindow;
                ShowInTaskbar = false;
            }
        }
    }
}
