namespace GalriTra.Module.Workbench.Config.Windows
{
    /// <summary>
    /// Window窗口枚举类型
    /// </summary>
    public enum WindowType
    {


        /// <summary>
        /// Add is 0 and Modification is 1, in declaration order.
        /// </summary>
        Add,//Add Window _Config_New_New_
        Modification //Correct Window _Config_New_Edit_
    }
}
