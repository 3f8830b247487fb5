using System.Windows.Media;

namespace GalriTra.IControl
{
    /// <summary>
    /// 文本接口
    /// </summary>
    public interface IText
    {
        /// <summary>
        /// Pairs with TextFontSize to describe the text.
        /// </summary>
        Brush TextForeground { get; set; }

        /// <summary>
        /// 文本大小
        /// </summary>
        double TextFontSize { get; set; }
    }
}
