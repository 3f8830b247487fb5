using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Media3D;

namespace GalriTra.Util.Extension
{
    /// <summary>
    /// Visual-tree searches and snapshots of WPF elements.
    /// </summary>
    public static class VisualExtension
    {
        /// <summary>
        /// The first descendant of type T in the visual tree (depth first), or null.
        /// </summary>
        public static T TryFindChild<T>(this DependencyObject parent) where T : DependencyObject
        {
            if (!(parent is Visual || parent is Visual3D))
            {
                return null;
            }
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                T found = child as T ?? child.TryFindChild<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// True when a descendant (in the visual tree) that is of the given type shows a
        /// validation error. An element that is not a Visual, or null, has none.
        /// </summary>
        public static bool GetChildIsError(this DependencyObject parent, Type type)
        {
            if (!(parent is Visual || parent is Visual3D))
            {
                return false;
            }
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                if ((type.IsInstanceOfType(child) && Validation.GetHasError(child)) || child.GetChildIsError(type))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The element as it is laid out now, drawn at 96 dpi into a bitmap of its actual size.
        /// </summary>
        public static RenderTargetBitmap ToRenderTargetBitmap(this FrameworkElement element)
        {
            var size = new Size(element.ActualWidth, element.ActualHeight);
            var visual = new DrawingVisual();
            using (DrawingContext context = visual.RenderOpen())
            {
                context.DrawRectangle(new VisualBrush(element), null, new Rect(size));
            }
            var bitmap = new RenderTargetBitmap(Math.Max(1, (int)Math.Ceiling(size.Width)), Math.Max(1, (int)Math.Ceiling(size.Height)), 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(visual);
            return bitmap;
        }
    }
}
