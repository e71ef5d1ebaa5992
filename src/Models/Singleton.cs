using Livet;

namespace Ixribex.Wlsc.Models
{
    internal abstract class Singleton<T> : NotificationObject where T : Singleton<T>
    {
        public static T Instance { get; private set; }

        protected Singleton()
        {
            Instance = (T)this;
        }
    }
}
