/*
 * Wraps either the "add" button or a stored AppItem for display as an icon button. The
 * parameterless constructor sets 19x19 add-button images. The other constructor copies the item's
 * path, takes the title from the file name, resolves .lnk shortcuts to their target through the
 * Windows Script Host COM object, and then loads one icon from the resolved path. That icon is
 * used for the normal, hover and pressed states at 38x38.
 */
using GalriTra.Module.DAL.DAO;
using GalriTra.Resource;
using GalriTra.Util;
using GalriTra.Util.Extension;
using IWshRuntimeLibrary;
using System;
using System.IO;
using System.Windows.Input;
using System.Windows.Media;

namespace GalriTra.Shell.ViewModel

{
    public class AppItemViewModel
    {
        public string Title { get; set; }

        public string Path { get; set; }

        public ImageSource Icon { get; private set; }

        public ImageSource IconOver { get; private set; }

        public ImageSource IconPressed { get; private set; }

        public double IconWidth { get; private set; }

        public double IconHeight { get; private set; }

        public ICommand Command { get; set; }

        public AppItem AppItem { get; private set; }


        //Add的按钮
        public AppItemViewModel()
        {
            Icon = Images.Icon_App_Add_Normal;
            IconOver = Images.Icon_App_Add_Over;
            IconPressed = Images.Icon_App_Add_Pressed;
            IconWidth = 19;
            IconHeight = 19;
        }

        //初始化已经添加的App
        public AppItemViewModel(AppItem item)
        {
            AppItem = item;

            Path = item.Path;

            // The title is taken before the shortcut is resolved, so "Editor.lnk" keeps the title
            // "Editor" even after Path becomes the target's path.
            Title = System.IO.Path.GetFileNameWithoutExtension(Path);

            if (Path.ToLower().EndsWith(".lnk"))
            {
                WshShell shell = new WshShell();
                IWshShortcut shortcut = (IWshShortcut)shell.CreateShortcut(Path);
                // A shortcut with an empty target keeps the .lnk path itself for the icon lookup.
                if (!shortcut.TargetPath.IsNullOrEmpty()) Path = shortcut.TargetPath;
            }

            var temp = Path.LoadFileInfoByPath();

            // The constructor throws when the icon lookup returns null, so code that builds these
            // from stored items must handle InvalidOperationException.
            if (temp.IsNull())
            {
                throw new InvalidOperationException("获取文件图标出错");
            }

            Icon = temp.Item1;
            IconOver = Icon;
            IconPressed = Icon;
            IconWidth = 38;
            IconHeight = 38;
        }
    }
}
