using System.Windows;
using System.Windows.Controls;
using Ixribex.Wlsc.Utilities.Messages;
using Livet;
using Livet.Messaging;

namespace Ixribex.Wlsc.Views.Contents
{
    public partial class CustomScreenView : UserControl
    {
        public CustomScreenView()
        {
            InitializeComponent();
            DataContextChanged += OnDataContextChanged;
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var oldViewModel = e.OldValue as ViewModel;
            if (oldViewModel != null)
            {
                oldViewModel.Messenger.Raised -= OnMessageRaised;
            }
            var newViewModel = e.NewValue as ViewModel;
            if (newViewModel != null)
            {
                newViewModel.Messenger.Raised += OnMessageRaised;
            }
        }

        private void OnMessageRaised(object sender, InteractionMessageRaisedEventArgs e)
        {
            var openFileDialogMessage = e.Message as OpenFileDialogMessage;
            if (openFileDialogMessage != null && openFileDialogMessage.OpenFileDialog.ShowDialog(openFileDialogMessage.Owner) == true)
            {
                openFileDialogMessage.Response = openFileDialogMessage.OpenFileDialog.FileNames;
            }
            var informationMessage = e.Message as InformationMessage;
            if (informationMessage != null && informationMessage.MessageKey == "ApplyInfoDialog")
            {
                MessageBox.Show(Window.GetWindow(this), informationMessage.Text, informationMessage.Caption, MessageBoxButton.OK, informationMessage.Image);
            }
        }
    }
}
