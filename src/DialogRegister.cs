/*
 * Registers one pairing with the dialog service: a ReportsDialogViewModel is shown in a
 * ReportsDialog window. The pairing is returned as a pair of types.
 */
using System;
using System.Collections.Generic;
using Symenex.Common.WPF.Dialogs;
using Symenex.Reports.ViewModels;

namespace Symenex.Reports
{
    class DialogRegister : IDialogRegister
    {
        public IEnumerable<KeyValuePair<Type, Type>> GetViewModelToWindowBaseMappings()
        {

             yield return new KeyValuePair<Type, Type>(typeof(ReportsDialogViewModel), typeof(Controls.ReportsDialog));
        }
    }
}
