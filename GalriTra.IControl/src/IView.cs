namespace GalriTra.IControl
{
    /// <summary>
    ///     注入视图的统一接口
    /// </summary>
    public interface IView
    {
        /// <summary>
        ///     初始化
        /// </summary>
        /// <param name="paramItem"></param>
        void Initial(object paramItem);
    }
}
