/*
 * Code-behind for the reports dialog window; its constructor only loads the content defined in the
 * XAML.
 */
using Symenex.Common.WPF.Dialogs;
using Symenex.Reports.ViewModels;

namespace Symenex.Reports.Controls
{
    /// <summary>
    /// Interaction logic for ReportsDialog.xaml
    /// </summary>
    public partial class ReportsDialog : WindowBase
    {
        public ReportsDialog()
        {
            this.InitializeComponent();
        }
    }
}
