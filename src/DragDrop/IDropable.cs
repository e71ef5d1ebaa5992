using System;
using System.Windows;

namespace Ixribex.Wlsc.DragDrop
{
    internal interface IDropable
    {
        Type DataType { get; }
        bool IsReady { get; }
        void Drop(object data, DragDropEffects allowedEffects, int index);
    }
}
