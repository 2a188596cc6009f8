/*
 * Stand-in for the maker's Symenex.Common.WPF dialog service. A view model is shown in the window
 * that an IDialogRegister class of the view model's own assembly maps its type to.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Symenex.Common.WPF.ViewModels;

namespace Symenex.Common.WPF.Dialogs
{
    public class WindowBase : Window
    {
    }

    public interface IDialogRegister
    {
        IEnumerable<KeyValuePair<Type, Type>> GetViewModelToWindowBaseMappings();
    }

    public class DialogService
    {
        public static DialogService Instance { get; } = new DialogService();

        public bool? ShowDialog(WindowViewModel viewModel)
        {
            WindowBase window = (WindowBase)Activator.CreateInstance(FindWindowType(viewModel.GetType()));
            window.DataContext = viewModel;
            EventHandler close = (sender, e) => window.Close();
            viewModel.CloseRequested += close;
            try
            {
                return window.ShowDialog();
            }
            finally
            {
                viewModel.CloseRequested -= close;
            }
        }

        private static Type FindWindowType(Type viewModelType)
        {
            foreach (Type type in viewModelType.Assembly.GetTypes())
            {
                if (type.IsClass && !type.IsAbstract && typeof(IDialogRegister).IsAssignableFrom(type))
                {
                    IDialogRegister register = (IDialogRegister)Activator.CreateInstance(type, true);
                    foreach (KeyValuePair<Type, Type> mapping in register.GetViewModelToWindowBaseMappings())
                    {
                        if (mapping.Key == viewModelType)
                        {
                            return mapping.Value;
                        }
                    }
                }
            }

            throw new InvalidOperationException("No window is registered for " + viewModelType.FullName);
        }
    }
}
