using Ixribex.Wlsc.Models;
using Livet;
using Livet.Commands;

namespace Ixribex.Wlsc.ViewModels.Contents
{
    internal sealed class CustomScreenHistoryViewModel : ViewModel
    {
        public CustomScreenHistroy Items
        {
            get
            {
                return Settings.Current.CustomScreenHistory;
            }
        }

        private ImageFile _reservedItem;
        public ImageFile ReservedItem
        {
            get
            {
                return _reservedItem;
            }
            set
            {
                if (_reservedItem != value)
                {
                    _reservedItem = value;
                    RaisePropertyChanged("ReservedItem");
                    RaisePropertyChanged("HasReserved");
                }
            }
        }

        public bool HasReserved
        {
            get
            {
                return ReservedItem != null;
            }
        }

        private ListenerCommand<CustomScreenHistoryInfo> _addCommand;
        public ListenerCommand<CustomScreenHistoryInfo> AddCommand
        {
            get
            {
                if (_addCommand == null)
                {
                    _addCommand = new ListenerCommand<CustomScreenHistoryInfo>(item =>
                    {
                        var index = 0;
                        while (index < Items.Count && Items[index].Timestamp > item.Timestamp)
                        {
                            index++;
                        }
                        Items.Insert(index, item);
                        Items.Optimize(Settings.Current);
                    });
                }
                return _addCommand;
            }
        }

        private ListenerCommand<CustomScreenHistoryInfo> _removeCommand;
        public ListenerCommand<CustomScreenHistoryInfo> RemoveCommand
        {
            get
            {
                if (_removeCommand == null)
                {
                    _removeCommand = new ListenerCommand<CustomScreenHistoryInfo>(item => Items.Remove(item));
                }
                return _removeCommand;
            }
        }
    }
}
