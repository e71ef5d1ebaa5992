using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Ixribex.Wlsc.Models;

namespace Ixribex.Wlsc.DragDrop
{
    internal sealed class DragDropManager : IBootstrap
    {
        private Point _dragStartPoint;
        private object _dragData;

        public void Initialize(string[] args)
        {
            EventManager.RegisterClassHandler(typeof(ListBox), UIElement.PreviewMouseLeftButtonDownEvent, new MouseButtonEventHandler(OnPreviewMouseLeftButtonDown));
            EventManager.RegisterClassHandler(typeof(ListBox), UIElement.PreviewMouseMoveEvent, new MouseEventHandler(OnPreviewMouseMove));
            EventManager.RegisterClassHandler(typeof(FrameworkElement), UIElement.DragOverEvent, new DragEventHandler(OnDragOver));
            EventManager.RegisterClassHandler(typeof(FrameworkElement), UIElement.DropEvent, new DragEventHandler(OnDrop));
        }

        public void Dispose()
        {
        }

        private void OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var item = ItemsControl.ContainerFromElement((ItemsControl)sender, (DependencyObject)e.OriginalSource) as ListBoxItem;
            _dragData = item == null ? null : item.DataContext;
            _dragStartPoint = e.GetPosition(null);
        }

        private void OnPreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (_dragData == null || e.LeftButton != MouseButtonState.Pressed)
            {
                return;
            }
            var distance = e.GetPosition(null) - _dragStartPoint;
            if (Math.Abs(distance.X) < SystemParameters.MinimumHorizontalDragDistance && Math.Abs(distance.Y) < SystemParameters.MinimumVerticalDragDistance)
            {
                return;
            }
            var data = _dragData;
            _dragData = null;
            System.Windows.DragDrop.DoDragDrop((DependencyObject)sender, data, DragDropEffects.Move);
        }

        private static IDropable FindDropable(object sender, DragEventArgs e)
        {
            var dropable = ((FrameworkElement)sender).DataContext as IDropable;
            if (dropable == null || !dropable.IsReady || !e.Data.GetDataPresent(dropable.DataType))
            {
                return null;
            }
            return dropable;
        }

        private void OnDragOver(object sender, DragEventArgs e)
        {
            var dropable = FindDropable(sender, e);
            e.Effects = dropable == null ? DragDropEffects.None : e.AllowedEffects;
            e.Handled = dropable != null;
        }

        private void OnDrop(object sender, DragEventArgs e)
        {
            var dropable = FindDropable(sender, e);
            if (dropable != null)
            {
                dropable.Drop(e.Data.GetData(dropable.DataType), e.AllowedEffects, -1);
                e.Handled = true;
            }
        }
    }
}
