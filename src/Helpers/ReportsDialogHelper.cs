/*
 * Builds the reports dialog's view model and shows it. Each configured row is a string array:
 * element 3 names a category, element 2 a report name and element 1 a data set. Rows are filtered
 * by category and grouped by report name, so one dialog item carries the data sets of all its
 * rows.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Symenex.Common.WPF.Dialogs;
using Symenex.IQ.Build;
using Symenex.IQ.Extensions;
using Symenex.Reports.Enums;
using Symenex.Reports.ViewModels;

#endregion

namespace Symenex.Reports.Helpers
{
    public class ReportsDialogHelper
    {
        #region Constants

        /// <summary>
        /// Key of the configuration entry, under the DefineTool side filters, that holds the report
        /// rows.
        /// </summary>
        private const string REPORTS_EXTENDED = "Reports_Extended";

        #endregion Constants

        #region Public Methods

        /// <summary>
        /// The argument is cast with as, so anything that is not an ExtensionWord reaches
        /// ReportRunner as null.
        /// </summary>
        public static void ShowReportsDialog(Object extensionWord)
        {
            DialogService.Instance.ShowDialog(
                CreateReportsDialogViewModel(new ReportRunner(extensionWord as ExtensionWord)));
        }

        #endregion Public Methods

        #region Private Methods

        private static ReportsDialogViewModel CreateReportsDialogViewModel(ReportRunner reportRunner)
        {
            var reportsDialogViewModel = new ReportsDialogViewModel(reportRunner);

            var reportDescriptionList =
                DataObjectIQ.SideFilters[eSideFilterType.DefineTool][REPORTS_EXTENDED]
                [eSideFilterTriggersCollectionType.Search] as List<string[]>;
            // When the entry is not a List<string[]>, neither ListReports nor ParentItem is
            // assigned, so the view model keeps whatever its constructor set.
            if (reportDescriptionList != null)
            {
                // List reports form a flat collection with no parent. Categories are matched
                // against enum member names by exact, case-sensitive equality, so rows with any
                // other text in element 3 are dropped. GroupBy keeps the order in which each name
                // first appears.
                reportsDialogViewModel.ListReports = new ObservableCollection<ReportItemViewModel>(
                    reportDescriptionList.Where(x => x[3] == ReportsCategory.Lists.ToString()).GroupBy(x => x[2], (key, group) => MapConfigurationToReportItem(key, group)));
                reportsDialogViewModel.ParentItem = new ReportItemViewModel();
                // ParentItem is a root with three category nodes. They must stay in the add order
                // DefinedTerms, References, Others, because the later child assignments and parent
                // links reach them by index 0, 1 and 2.
                reportsDialogViewModel.ParentItem.Items=new ObservableCollection<ReportItemViewModel>(){new ReportItemViewModel(reportsDialogViewModel.ParentItem){Name=ReportsCategory.ErrorsDefinedTerms.ToString()}};
                reportsDialogViewModel.ParentItem.Items[0].Items =
                    new ObservableCollection<ReportItemViewModel>(
                        reportDescriptionList.Where(x => x[3] == ReportsCategory.ErrorsDefinedTerms.ToString()).GroupBy(x => x[2], (key, group) => MapConfigurationToReportItem(key, group, reportsDialogViewModel.ParentItem.Items[0])));

                reportsDialogViewModel.ParentItem.Items.Add(new ReportItemViewModel(reportsDialogViewModel.ParentItem) { Name = ReportsCategory.ErrorsReferences.ToString() });
                reportsDialogViewModel.ParentItem.Items.Add(new ReportItemViewModel(reportsDialogViewModel.ParentItem) { Name = ReportsCategory.ErrorsOthers.ToString() });

                reportsDialogViewModel.ParentItem.Items[1].Items =
                    new ObservableCollection<ReportItemViewModel>(
                        reportDescriptionList.Where(x => x[3] == ReportsCategory.ErrorsReferences.ToString())
                                             .GroupBy(x => x[2],
                                                 (key, group) =>
                                                     MapConfigurationToReportItem(key, group, reportsDialogViewModel.ParentItem.Items[1])));

                reportsDialogViewModel.ParentItem.Items[2].Items =
                    new ObservableCollection<ReportItemViewModel>(
                        reportDescriptionList.Where(x => x[3] == ReportsCategory.ErrorsOthers.ToString())
                                             .GroupBy(x => x[2],
                                                 (key, group) =>
                                                     MapConfigurationToReportItem(key, group, reportsDialogViewModel.ParentItem.Items[2])));

                
            }
            return reportsDialogViewModel;
        }

        /// <summary>
        /// Makes one item per group. Name is the shared element 2, and DataSets holds element 1 of
        /// each row in order. For example, rows {_, "A", "Dup", c} and {_, "B", "Dup", c} give an
        /// item named Dup with DataSets [A, B].
        /// </summary>
        private static ReportItemViewModel MapConfigurationToReportItem(string key,
                                                                        IEnumerable<string[]> dataSets, ReportItemViewModel parent = null)
        {
            return new ReportItemViewModel(parent) {Name = key, DataSets = (from x in dataSets select x[1]).ToArray()};
        }

        #endregion Private Methods
    }
}
