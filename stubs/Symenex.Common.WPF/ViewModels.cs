/*
 * Stand-in for the maker's Symenex.Common.WPF view model base classes, written from what
 * Symenex.Reports calls.
 */
using System;
using System.ComponentModel;

namespace Symenex.Common.WPF.ViewModels
{
    public class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public class WindowViewModel : ViewModelBase
    {
        /// <summary>
        /// Raised when the view model asks the window that shows it to close.
        /// </summary>
        public event EventHandler CloseRequested;

        public void RequestClose()
        {
            this.CloseRequested?.Invoke(this, EventArgs.Empty);
        }
    }
}
