// Stand-in for Livet's ListenerCommand<T>: only the members Wlsc calls.
using System;
using System.Windows.Input;

namespace Livet.Commands
{
    public sealed class ListenerCommand<T> : ICommand
    {
        private readonly Action<T> _execute;

        event EventHandler ICommand.CanExecuteChanged
        {
            add { }
            remove { }
        }

        public ListenerCommand(Action<T> execute)
        {
            _execute = execute;
        }

        public void Execute(T parameter)
        {
            _execute(parameter);
        }

        bool ICommand.CanExecute(object parameter)
        {
            return true;
        }

        void ICommand.Execute(object parameter)
        {
            Execute((T)parameter);
        }
    }
}
