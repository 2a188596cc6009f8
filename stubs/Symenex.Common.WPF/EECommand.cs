/*
 * Stand-in for the maker's Symenex.Common.WPF command: an ICommand that runs the Action it was
 * made with.
 */
using System;
using System.Windows.Input;

namespace Symenex.Common.WPF.ICommands
{
    public class EECommand : ICommand
    {
        private readonly Action action;

        public EECommand(Action action)
        {
            this.action = action;
        }

        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            this.action();
        }
    }
}
