// Stand-in for Livet's InteractionMessenger: Raise hands the message at once to the view's listeners.
using System;

namespace Livet.Messaging
{
    public sealed class InteractionMessenger
    {
        public event EventHandler<InteractionMessageRaisedEventArgs> Raised;

        public void Raise(InteractionMessage message)
        {
            var handler = Raised;
            if (handler != null)
            {
                handler(this, new InteractionMessageRaisedEventArgs(message));
            }
        }
    }

    public sealed class InteractionMessageRaisedEventArgs : EventArgs
    {
        public InteractionMessage Message { get; private set; }

        public InteractionMessageRaisedEventArgs(InteractionMessage message)
        {
            Message = message;
        }
    }
}
