/*
 * Exposes a shape's fill and stroke brushes for reading and changing.
 */
using System.Windows.Media;

namespace GalriTra.IControl
{
    /// <summary>
    /// 形状接口
    /// </summary>
    public interface IShapeBrush
    {
        Brush ShapeFill { get; set; }
        Brush ShapeStroke { get; set; }
    }
}
