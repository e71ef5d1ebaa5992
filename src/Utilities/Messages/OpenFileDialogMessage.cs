using System.Windows;
using Livet.Messaging;
using Microsoft.Win32;

namespace Ixribex.Wlsc.Utilities.Messages
{
    internal sealed class OpenFileDialogMessage : InteractionMessage
    {
        public Window Owner { get; set; }
        public OpenFileDialog OpenFileDialog { get; set; }
        public string[] Response { get; set; }

        public OpenFileDialogMessage()
        {
            Response = new string[0];
        }
    }
}
