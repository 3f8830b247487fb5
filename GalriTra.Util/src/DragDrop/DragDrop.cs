/*
 * Static state links the two halves of a drag. A mouse press on a source records the pressed item
 * and point, and a move past the system drag distance starts a Windows drag that carries the item
 * under this class's own data format. On a target, each drag-over and the drop build a DropInfo
 * and pass it to the target's handler. The handler's answer sets the drag effect and which adorner
 * is shown. There is one adorner at a time, and one remembered item, so the design assumes a
 * single drag on the UI thread.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace GalriTra.Util.DragDrop
{
    /// <summary>
    /// Attached properties that let a list's items be dragged onto a target whose IDropHandler
    /// (DropHandler, else the target's DataContext) decides what a drop does. In XAML, with
    /// xmlns:dd="clr-namespace:GalriTra.Util.DragDrop;assembly=GalriTra.Util":
    /// the list gets dd:DragDrop.IsDragSource="True", the target
    /// dd:DragDrop.IsDropTarget="True" and, where its DataContext is not the handler,
    /// dd:DragDrop.DropHandler="{Binding}".
    /// </summary>
    public static class DragDrop
    {
        /// <summary>
        /// Only data placed under this format, by this class, is read back on a target, so drags
        /// from other sources reach handlers with Data null.
        /// </summary>
        private static readonly string DataFormat = typeof(DragDrop).FullName;

        /// <summary>
        /// These fields are shared by every source and target: the press position and item of the
        /// latest press, and the one adorner currently shown.
        /// </summary>
        private static Point dragStart;
        private static object dragItem;
        private static Adorner dropAdorner;

        public static readonly DependencyProperty IsDragSourceProperty = DependencyProperty.RegisterAttached(
            "IsDragSource", typeof(bool), typeof(DragDrop), new PropertyMetadata(false, OnIsDragSourceChanged));

        public static readonly DependencyProperty IsDropTargetProperty = DependencyProperty.RegisterAttached(
            "IsDropTarget", typeof(bool), typeof(DragDrop), new PropertyMetadata(false, OnIsDropTargetChanged));

        public static readonly DependencyProperty DropHandlerProperty = DependencyProperty.RegisterAttached(
            "DropHandler", typeof(IDropHandler), typeof(DragDrop), new PropertyMetadata(null));

        public static bool GetIsDragSource(UIElement element) => (bool)element.GetValue(IsDragSourceProperty);

        public static void SetIsDragSource(UIElement element, bool value) => element.SetValue(IsDragSourceProperty, value);

        public static bool GetIsDropTarget(UIElement element) => (bool)element.GetValue(IsDropTargetProperty);

        public static void SetIsDropTarget(UIElement element, bool value) => element.SetValue(IsDropTargetProperty, value);

        public static IDropHandler GetDropHandler(UIElement element) => (IDropHandler)element.GetValue(DropHandlerProperty);

        public static void SetDropHandler(UIElement element, IDropHandler value) => element.SetValue(DropHandlerProperty, value);

        private static void OnIsDragSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = (UIElement)d;
            // Handlers are removed before they are added, so setting the property again never
            // attaches them twice, and false only detaches them.
            element.PreviewMouseLeftButtonDown -= Source_PreviewMouseLeftButtonDown;
            element.PreviewMouseMove -= Source_PreviewMouseMove;
            if ((bool)e.NewValue)
            {
                element.PreviewMouseLeftButtonDown += Source_PreviewMouseLeftButtonDown;
                element.PreviewMouseMove += Source_PreviewMouseMove;
            }
        }

        private static void OnIsDropTargetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = (UIElement)d;
            // AllowDrop follows the property, so clearing it also makes the element refuse drops.
            element.AllowDrop = (bool)e.NewValue;
            // DragEnter and DragOver share a handler, so the effect and adorner are set as soon as
            // the pointer enters, not only after it moves.
            element.PreviewDragEnter -= Target_PreviewDragOver;
            element.PreviewDragOver -= Target_PreviewDragOver;
            element.PreviewDragLeave -= Target_PreviewDragLeave;
            element.PreviewDrop -= Target_PreviewDrop;
            if ((bool)e.NewValue)
            {
                element.PreviewDragEnter += Target_PreviewDragOver;
                element.PreviewDragOver += Target_PreviewDragOver;
                element.PreviewDragLeave += Target_PreviewDragLeave;
                element.PreviewDrop += Target_PreviewDrop;
            }
        }

        /// <summary>
        /// Remembers the item under the mouse: the data of the list item pressed, or the
        /// DataContext when the source is not a list.
        /// </summary>
        private static void Source_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Cleared first so that a press outside any item, such as on empty space in the list,
            // cannot drag an item pressed earlier.
            dragItem = null;
            dragStart = e.GetPosition((IInputElement)sender);
            if (sender is ItemsControl itemsControl)
            {
                // ContainerFromElement gives the item container holding the pressed element, or
                // null when the press is not inside an item.
                var container = e.OriginalSource is DependencyObject source ? ItemsControl.ContainerFromElement(itemsControl, source) : null;
                if (container != null)
                {
                    // ItemFromContainer can yield DependencyProperty.UnsetValue, which the
                    // mouse-move handler treats as nothing to drag.
                    dragItem = itemsControl.ItemContainerGenerator.ItemFromContainer(container);
                }
            }
            else
            {
                dragItem = (sender as FrameworkElement)?.DataContext;
            }
        }

        /// <summary>
        /// Starts the drag once the pressed mouse has moved the system drag distance.
        /// </summary>
        private static void Source_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (dragItem == null || dragItem == DependencyProperty.UnsetValue || e.LeftButton != MouseButtonState.Pressed)
            {
                return;
            }
            Vector moved = e.GetPosition((IInputElement)sender) - dragStart;
            // The drag starts only when either axis reaches its threshold; with thresholds of 4, a
            // move of (5, 1) starts it, while (3, 3) does not.
            if (Math.Abs(moved.X) < SystemParameters.MinimumHorizontalDragDistance &&
                Math.Abs(moved.Y) < SystemParameters.MinimumVerticalDragDistance)
            {
                return;
            }
            object item = dragItem;
            // Cleared before DoDragDrop, which blocks until the drop ends, so later moves with the
            // button still down start no second drag.
            dragItem = null;
            System.Windows.DragDrop.DoDragDrop((DependencyObject)sender, new DataObject(DataFormat, item), DragDropEffects.Copy | DragDropEffects.Move);
        }

        private static void Target_PreviewDragOver(object sender, DragEventArgs e)
        {
            var target = (UIElement)sender;
            DropInfo dropInfo = CreateDropInfo(target, e);
            // With no handler, or with one that leaves Effects at None, the drop is refused and no
            // adorner is shown.
            GetHandler(target)?.OnDragOver(dropInfo);
            e.Effects = dropInfo.Effects;
            ShowAdorner(target, dropInfo.Effects == DragDropEffects.None ? null : dropInfo.DropTargetAdorner);
            // Marking the preview event handled keeps the element's own drag-over handlers from
            // replacing the effect set here.
            e.Handled = true;
        }

        private static void Target_PreviewDragLeave(object sender, DragEventArgs e)
        {
            // Removes the adorner whatever element is left; the next drag-over on a target puts it
            // back.
            ShowAdorner(null, null);
        }

        private static void Target_PreviewDrop(object sender, DragEventArgs e)
        {
            var target = (UIElement)sender;
            // The frame is removed before OnDrop runs, so it is already gone when the handler
            // acts.
            ShowAdorner(null, null);
            DropInfo dropInfo = CreateDropInfo(target, e);
            GetHandler(target)?.OnDrop(dropInfo);
            e.Handled = true;
        }

        private static DropInfo CreateDropInfo(UIElement target, DragEventArgs e)
        {
            return new DropInfo(e.Data.GetDataPresent(DataFormat) ? e.Data.GetData(DataFormat) : null, target);
        }

        private static IDropHandler GetHandler(UIElement target)
        {
            // An explicit DropHandler wins; otherwise the target's DataContext is used if it
            // implements IDropHandler.
            return GetDropHandler(target) ?? (target as FrameworkElement)?.DataContext as IDropHandler;
        }

        /// <summary>
        /// Puts an adorner of the given type on the target, replacing the one shown before; a null
        /// type only removes it.
        /// </summary>
        private static void ShowAdorner(UIElement target, Type adornerType)
        {
            // The current adorner is kept only when both target and type are unchanged, so
            // repeated drag-overs on one target draw it once rather than recreating it.
            if (dropAdorner != null && (dropAdorner.AdornedElement != target || dropAdorner.GetType() != adornerType))
            {
                AdornerLayer.GetAdornerLayer(dropAdorner.AdornedElement)?.Remove(dropAdorner);
                dropAdorner = null;
            }
            if (dropAdorner == null && target != null && adornerType != null)
            {
                AdornerLayer layer = AdornerLayer.GetAdornerLayer(target);
                // An element with no adorner layer above it gets no adorner, and the drag still
                // works.
                if (layer != null)
                {
                    // The type must have a constructor taking the adorned UIElement, as
                    // DropTargetInsertionAdorner does.
                    dropAdorner = (Adorner)Activator.CreateInstance(adornerType, target);
                    layer.Add(dropAdorner);
                }
            }
        }
    }
}
