// Stand-in for Livet's DispatcherHelper: only the members Wlsc calls.
using System.Windows.Threading;

namespace Livet
{
    public static class DispatcherHelper
    {
        public static Dispatcher UIDispatcher { get; set; }
    }
}
