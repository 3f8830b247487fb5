/*
 * Base for Prism modules whose Initialize writes the module name to debug output, then merges
 * every resource dictionary URI returned by GetResources into the application's resources.
 */
using GalriTra.Util.Extension;
using Prism.Modularity;
using System.Diagnostics;
using System.Windows;

namespace GalriTra.Module.Base
{
    public abstract class BaseModule : IModule
    {
        public abstract string GetModuleName();
        /// <summary>
        /// 加载资源
        /// </summary>
        public virtual string[] GetResources()
        {
            return new string[] { };
        }

        public void Initialize()
        {
            Debug.WriteLine(GetModuleName());
            AddResource(GetResources());
        }

        /// <summary>
        /// 添加资源，目前Module中不支持添加资源的方法，只能单独添加，所以暂时先放在这里
        /// </summary>
        private static void AddResource(params string[] items)
        {
            foreach (var item in items)
            {
                // Each string must form an absolute URI, since new System.Uri throws on a relative
                // or malformed one and stops the remaining merges.
                Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new System.Uri(item) });
            }
        }
    }
}
