/*
 * Drives the custom logon-screen tab. It shows the image in use, lets the user pick a replacement
 * from a file dialog or by dropping a history entry, and applies it through the CustomScreen
 * model. The image being replaced is parked as the history's reserved item. History entries taken
 * out for preview are held in a private list, so both can return to the history when the user
 * moves on, applies, or closes the tab. Toggling the enabled flag swaps between the custom image
 * and the desktop wallpaper.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using Ixribex.Wlsc.DragDrop;
using Ixribex.Wlsc.Models;
using Ixribex.Wlsc.Properties;
using Ixribex.Wlsc.Utilities.Messages;
using Livet;
using Livet.Commands;
using Livet.Messaging;
using Microsoft.Win32;

namespace Ixribex.Wlsc.ViewModels.Contents
{
    internal sealed class CustomScreenViewModel : TabViewItemViewModel, IDropable
    {
        private Models.CustomScreen _data;

        /// <summary>
        /// Setting this writes the model flag first; the image shown then follows the new state.
        /// </summary>
        public bool IsCustomScreenEnabled
        {
            get
            {
                return _data.IsCustomScreenEnabled;
            }
            set
            {
                _data.IsCustomScreenEnabled = value;
                // Turning on restores the image parked when the feature was turned off, which may
                // be null.
                if (_data.IsCustomScreenEnabled)
                {
                    CurrentImageFile = History.ReservedItem;
                    History.ReservedItem = null;
                    ApplyCommand.RaiseCanExecuteChanged();
                    OpenCommand.RaiseCanExecuteChanged();
                    return;
                }
                // Turning off when no custom image was ever applied just shows the wallpaper,
                // since nothing needs to be parked.
                if (string.IsNullOrWhiteSpace(Models.Settings.Current.CurrentCustomScreenOriginalLocation))
                {
                    CurrentImageFile = Models.CustomScreen.GetCurrentWallpaper();
                    History.ReservedItem = null;
                    ApplyCommand.RaiseCanExecuteChanged();
                    OpenCommand.RaiseCanExecuteChanged();
                    return;
                }
                // Otherwise the custom image is parked through UpdateCurrent, so turning the
                // feature back on restores it.
                UpdateCurrent(Models.CustomScreen.GetCurrentWallpaper());
            }
        }

        private ImageFile _currentImageFile;
        public ImageFile CurrentImageFile
        {
            get
            {
                return _currentImageFile;
            }
            set
            {
                if (_currentImageFile != value)
                {
                    _currentImageFile = value;
                    RaisePropertyChanged("CurrentImageFile");
                }
            }
        }

        /// <summary>
        /// Set only when a new image is chosen by dialog or drop, and cleared after a successful
        /// apply; ApplyCommand requires it.
        /// </summary>
        private bool _canApply;
        private CustomScreenHistoryViewModel _history;
        public CustomScreenHistoryViewModel History
        {
            get
            {
                if (_history == null)
                {
                    _history = new CustomScreenHistoryViewModel();
                }
                return _history;
            }
        }

        public CustomScreenViewModel()
        {
            _data = Singleton<Models.CustomScreen>.Instance;
            _currentImageFile = Models.CustomScreen.GetCurrentCustomScreen();
            // Created before the UpdateCurrent call below, which iterates it.
            _historyDataStore = new List<CustomScreenHistoryInfo>();
            // When the feature is off but a custom image was applied earlier, the wallpaper is
            // shown and the custom image is parked.
            if (!IsCustomScreenEnabled)
            {
                if (!string.IsNullOrWhiteSpace(Models.Settings.Current.CurrentCustomScreenOriginalLocation))
                {
                    UpdateCurrent(Models.CustomScreen.GetCurrentWallpaper());
                }
            }
        }

        /// <summary>
        /// History entries taken out of the history list while their image is previewed. They go
        /// back to history when replaced or when the tab is disposed.
        /// </summary>
        private List<CustomScreenHistoryInfo> _historyDataStore;


        /// <summary>
        /// Shows a new image while keeping the one it replaces. If nothing is parked yet, the
        /// current image is parked. If something already is, the current image returns to history
        /// when it came from a held entry, and is otherwise dropped. Example: applied image A is
        /// shown and the user drops entry H with image B, so A is parked and H is held; opening
        /// file C then returns H to history and shows C, with A still parked.
        /// </summary>
        private void UpdateCurrent(ImageFile newImageFile)
        {
            CustomScreenHistoryInfo source = null;
            foreach (var screenData in _historyDataStore)
            {
                if (screenData.ImageFile == CurrentImageFile)
                {
                    source = screenData;
                    break;
                }
            }
            if (History.HasReserved)
            {
                if (source != null)
                {
                    _historyDataStore.Remove(source);
                    History.AddCommand.Execute(source);
                }
            }
            else
            {
                History.ReservedItem = CurrentImageFile;
            }
            CurrentImageFile = newImageFile;
            ApplyCommand.RaiseCanExecuteChanged();
            OpenCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Order matters: UpdateCurrent must see the previous image's entry still in the store
        /// before this entry is added.
        /// </summary>
        private void DropInternal(CustomScreenHistoryInfo source)
        {
            _canApply = true;
            UpdateCurrent(source.ImageFile);
            History.RemoveCommand.Execute(source);
            _historyDataStore.Add(source);
        }


        private ViewModelCommand _openCommand;
        public ViewModelCommand OpenCommand
        {
            get
            {
                if (_openCommand == null)
                {
                    _openCommand = new ViewModelCommand(() =>
                    {
                        var dialog = new OpenFileDialog();
                        dialog.Title = Models.Singleton<Models.ResourceService>.Instance.GetString(ResourceStrings.Dialog_OpenNewScreenImage);
                        dialog.Multiselect = false;
                        dialog.AddExtension = false;
                        dialog.CheckFileExists = true;
                        dialog.CheckPathExists = true;
                        dialog.ValidateNames = true;
                        dialog.InitialDirectory = Models.Settings.Current.FolderBrowseLocation;
                        dialog.Filter = Models.Singleton<Models.ResourceService>.Instance.GetString(ResourceStrings.Generic_ImageFiles) + "|*.jpeg;*.jpg;*.png;*.bmp";
                        var message = new OpenFileDialogMessage
                        {
                            Owner = App.Current.MainWindow,
                            OpenFileDialog = dialog,
                        };
                        this.Messenger.Raise(message);

                        // Only the first selected file is used because the loop breaks after it;
                        // an empty response changes nothing.
                        foreach (var selectedFile in message.Response)
                        {
                            Models.Settings.Current.FolderBrowseLocation = Path.GetDirectoryName(selectedFile);
                            // String.Equals compares ordinally and case-sensitively, so the same
                            // file spelled in a different case is treated as new.
                            var found = from x in History.Items
                                        where x.ImageFile.Location.Equals(selectedFile)
                                        select x;

                            if (found.Count() > 0)
                            {
                                // A file already in history reuses its entry, which is taken out
                                // of the history list just as a drop would take it.
                                DropInternal(found.First());
                            }
                            else
                            {
                                _canApply = true;
                                UpdateCurrent(new ImageFile(selectedFile));
                            }
                            break;
                        }

                    },
                    () =>
                    {
                        // Opening is allowed only while the custom screen is enabled.
                        return IsCustomScreenEnabled;
                    });
                }
                return _openCommand;
            }
        }

        private ViewModelCommand _applyCommand;
        public ViewModelCommand ApplyCommand
        {
            get
            {
                if (_applyCommand == null)
                {
                    _applyCommand = new ViewModelCommand(() =>
                    {
                        Exception exception = null;
                        string oldScreenFileLocation;
                        try
                        {
                            // Read before Apply, which overwrites the stored source path with the
                            // new image's location.
                            oldScreenFileLocation = Models.Settings.Current.CurrentCustomScreenOriginalLocation;
                            _data.Apply(CurrentImageFile);

                            // Only when something had been applied before does the replaced image,
                            // parked as ReservedItem, enter history with the current time.
                            if (!string.IsNullOrWhiteSpace(oldScreenFileLocation))
                            {
                                var oldScreenFile = new CustomScreenHistoryInfo
                                {
                                    ImageFile = History.ReservedItem,
                                    Timestamp = DateTime.Now
                                };
                                History.AddCommand.Execute(oldScreenFile);
                            }

                            History.ReservedItem = null;
                            // Disables Apply until another image is chosen.
                            _canApply = false;
                            ApplyCommand.RaiseCanExecuteChanged();
                        }
                        catch (Exception ex)
                        {
                            // Any failure, including the NotSupportedException raised when no JPEG
                            // quality fits the size cap, is shown in the dialog instead of
                            // propagating. A failure inside Apply leaves history and the reserved
                            // item as they were.
                            exception = ex;
                        }
                        var informationMessage = new InformationMessage
                        {
                            MessageKey = "ApplyInfoDialog",
                            Caption = App.Current.MainWindow.Title,
                            Image = exception == null ? MessageBoxImage.Information : MessageBoxImage.Error,
                            Text = exception == null ? Properties.Resources.UI_ApplySucceeded : Properties.Resources.UI_ApplyFailed + "\n" + exception.Message
                        };
                        this.Messenger.Raise(informationMessage);
                    }, 
                    () =>
                    {
                        return IsCustomScreenEnabled && CurrentImageFile != null && _canApply;
                    });
                }
                return _applyCommand;
            }
        }

        public override string Caption
        {
            get
            {
                return Models.Singleton<Models.ResourceService>.Instance.GetString(ResourceStrings.Generic_CustomScreen);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Held preview entries are returned to history so none are lost when the tab
                // closes.
                _historyDataStore.ForEach(x => History.AddCommand.Execute(x));
                if (IsCustomScreenEnabled)
                {
                    // Turns the feature off when there is no image or no background file was ever
                    // written, so the flag is not left on without a file. Setting it to false also
                    // runs the setter's image swap.
                    if (CurrentImageFile == null || !Models.CustomScreen.ExistsCustomScreenFile())
                    {
                        IsCustomScreenEnabled = false;
                    }
                }
            }
            base.Dispose(disposing);
        }

        Type IDropable.DataType
        {
            get { return typeof(CustomScreenHistoryInfo); }
        }

        bool IDropable.IsReady
        {
            // Drops are accepted only while the feature is enabled.
            get { return IsCustomScreenEnabled; }
        }

        void IDropable.Drop(object data, DragDropEffects allowedEffects, int index)
        {
            DropInternal(data as CustomScreenHistoryInfo);
        }

    }
}
