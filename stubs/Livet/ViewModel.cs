// Stand-in for Livet's ViewModel: only the members Wlsc calls.
using System;
using Livet.Messaging;

namespace Livet
{
    public class ViewModel : NotificationObject, IDisposable
    {
        private readonly InteractionMessenger _messenger = new InteractionMessenger();
        public InteractionMessenger Messenger
        {
            get
            {
                return _messenger;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
