/*
 * Describes a dock window template by name, file path and save flag, and exposes the template as
 * XML; TemplateXElement caches nothing, so each read loads the file from disk again.
 */
using GalriTra.Base.ViewModel;
using System.IO;
using System.Xml.Linq;

namespace GalriTra.Module.Workbench.Diagnostic.ViewModels
{
    public class DockTemplateItemModel : ViewModelBase
    {
        private string name;
        private string templatePath;
        private bool isSave;
        /// <summary>
        /// 窗口名称
        /// </summary>
        public string Name { get => name; set => SetProperty(ref name, value); }
        /// <summary>
        /// 窗口模板路径
        /// </summary>
        public string TemplatePath { get => templatePath; set => SetProperty(ref templatePath, value); }
        /// <summary>
        /// 保存窗口
        /// </summary>
        public bool IsSave { get => isSave; set => SetProperty(ref isSave, value); }
        /// <summary>
        /// 窗口对于XML对象
        /// </summary>
        public XElement TemplateXElement
        {
            get
            {
                // A missing file, or a null or empty TemplatePath, makes File.Exists return false,
                // so the getter returns null instead of throwing.
                if (File.Exists(TemplatePath))
                {
                    // This call can still throw if the file exists but cannot be read or is not
                    // well-formed XML.
                    return XElement.Load(TemplatePath);
                }
                else
                {
                    return null;
                }
            }
        }
    }
}
