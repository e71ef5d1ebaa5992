// Stand-in for Livet's InteractionMessage and InformationMessage: only the members Wlsc calls.
using System.Windows;

namespace Livet.Messaging
{
    public class InteractionMessage
    {
        public string MessageKey { get; set; }
    }

    public class InformationMessage : InteractionMessage
    {
        public string Caption { get; set; }
        public string Text { get; set; }
        public MessageBoxImage Image { get; set; }
    }
}
