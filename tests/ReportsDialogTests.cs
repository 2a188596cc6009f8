/*
 * Tests the reports dialog view model, which is built from search rows placed in
 * DataObjectIQ.SideFilters. CreateViewModel installs the rows and calls the helper's private
 * builder by reflection. Each test first calls TestAppData.UseNewFolder, so the options saved by
 * one run don't leak into the next. The tests cover how rows are grouped into a category/report
 * tree, how list reports are kept apart, the error shown when nothing is selected, the settings
 * summary text, and when generating saves the options.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Symenex.IQ.Build;
using Symenex.Reports.Enums;
using Symenex.Reports.Helpers;
using Symenex.Reports.ViewModels;
using Xunit;

namespace Symenex.Reports.Tests
{
    public class ReportsDialogTests
    {
        /// <summary>
        /// Builds the dialog's view model as ShowReportsDialog does, through the helper's private
        /// builder, since the window can't open here.
        /// </summary>
        private static ReportsDialogViewModel CreateViewModel(List<string[]> rows)
        {
            // Replaces the whole DefineTool entry, so rows from an earlier call don't remain. In
            // each row, as the asserts below show, index 1 is the data set, index 2 the report and
            // index 3 its category.
            DataObjectIQ.SideFilters[eSideFilterType.DefineTool] = new Dictionary<string, Dictionary<eSideFilterTriggersCollectionType, object>>
            {
                ["Reports_Extended"] = new Dictionary<eSideFilterTriggersCollectionType, object> { [eSideFilterTriggersCollectionType.Search] = rows }
            };
            // If the method is renamed or stops being private static, GetMethod returns null and
            // the Invoke call throws a NullReferenceException instead of failing an assert.
            MethodInfo builder = typeof(ReportsDialogHelper).GetMethod("CreateReportsDialogViewModel", BindingFlags.NonPublic | BindingFlags.Static);
            return (ReportsDialogViewModel)builder.Invoke(null, new object[] { new ReportRunner(null) });
        }

        [Fact]
        public void TheTreeGroupsRowsByReportUnderTheirCategory()
        {
            TestAppData.UseNewFolder();
            // The two TermsDefinedNotUsed rows should merge into one report holding both data
            // sets. The row with category "errorsothers" is expected to appear under no category,
            // because ErrorsOthers ends up holding only Others1.
            ReportsDialogViewModel viewModel = CreateViewModel(new List<string[]>
            {
                new[] { "", "Others1", "UnPairedPunctuation", "ErrorsOthers" },
                new[] { "", "Terms1", "TermsDefinedNotUsed", "ErrorsDefinedTerms" },
                new[] { "", "List1", "ProperNouns", "Lists" },
                new[] { "", "Terms2", "TermsDefinedNotUsed", "ErrorsDefinedTerms" },
                new[] { "", "Refs1", "ReferencesMapped", "ErrorsReferences" },
                new[] { "", "Unknown1", "TermsDefined", "errorsothers" },
            });

            // The expected category order differs from the row order, where ErrorsOthers came
            // first, so the order comes from the builder and not from the input.
            Assert.Equal(new[] { "ErrorsDefinedTerms", "ErrorsReferences", "ErrorsOthers" }, viewModel.ParentItem.Items.Select(item => item.Name));
            ReportItemViewModel definedTerms = viewModel.ParentItem.Items[0];
            ReportItemViewModel terms = Assert.Single(definedTerms.Items);
            Assert.Equal(new[] { "Terms1", "Terms2" }, terms.DataSets);
            // UIName is the display text shown for the report, while Name keeps the report key
            // from the row.
            Assert.Equal("Terms defined but not used", terms.UIName);
            Assert.Equal(new[] { "Refs1" }, Assert.Single(viewModel.ParentItem.Items[1].Items).DataSets);
            Assert.Equal(new[] { "Others1" }, Assert.Single(viewModel.ParentItem.Items[2].Items).DataSets);
            // The row in category "Lists" is expected in ListReports rather than in the error
            // tree, and it has no parent.
            ReportItemViewModel list = Assert.Single(viewModel.ListReports);
            Assert.Equal("ProperNouns", list.Name);
            Assert.Null(list.Parent);

            definedTerms.IsSelected = true;
            Assert.True(terms.IsSelected);
            // Selecting the category selects its single report, and ErrorReportsToGenerate then
            // yields that report's two data sets in row order.
            Assert.Equal(new List<string> { "Terms1", "Terms2" }, viewModel.ErrorReportsToGenerate);
            viewModel.ParentItem.Items[1].Items[0].IsSelected = true;
            viewModel.ParentItem.Items[2].Items[0].IsSelected = true;
            // Once each category's only report is selected, every category is full, so the upward
            // rule also selects the dialog's root.
            Assert.True(viewModel.ParentItem.IsSelected);
        }

        [Fact]
        public void GeneratingWithNothingSelectedShowsTheErrorAndStartsNoRun()
        {
            TestAppData.UseNewFolder();
            // The only row is a list report and nothing is selected, so generating must show the
            // error and must not raise CloseRequested.
            ReportsDialogViewModel viewModel = CreateViewModel(new List<string[]> { new[] { "", "List1", "ProperNouns", "Lists" } });
            bool closeRequested = false;
            viewModel.CloseRequested += (sender, e) => closeRequested = true;

            viewModel.GenerateReportsCommand.Execute(null);

            Assert.True(viewModel.ErrorIsVisible);
            Assert.False(closeRequested);
        }

        [Fact]
        public void TheSettingsSummaryFollowsTheOptions()
        {
            TestAppData.UseNewFolder();
            ReportsDialogViewModel viewModel = CreateViewModel(new List<string[]>());
            // Fresh defaults: portrait, two lines and notes off. With notes off, the summary's
            // last part reads "Include Notes".
            Assert.Equal("portrait | 2 Lines | Include Notes", viewModel.AdvancedSettingsState);
            List<string> changed = new List<string>();
            viewModel.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);

            viewModel.Orientation = ReportOrientation.Landscape;
            viewModel.ParagraphLinesCount = ReportParagraphLinesCount.OneLine;
            viewModel.IsIncludeNotes = true;

            Assert.Equal("landscape | 1 Line | Yes, include Notes", viewModel.AdvancedSettingsState);
            // Each of the three setters must raise a change notification for
            // AdvancedSettingsState, so that anything bound to the summary refreshes.
            Assert.Equal(3, changed.Count(name => name == "AdvancedSettingsState"));
        }

        [Fact]
        public void GeneratingSavesTheOptionsOnlyWhenAskedToRememberThem()
        {
            TestAppData.UseNewFolder();
            ReportsDialogViewModel viewModel = CreateViewModel(new List<string[]>());
            viewModel.Orientation = ReportOrientation.Landscape;
            viewModel.ReportPaperSize = ReportsSettingsHelper.REPORTS_SETTINGS_PAGE_SIZE_A4;
            // IsRememberAdvanced is still off, so a fresh view model must read the default
            // Portrait and not the Landscape set here.
            viewModel.GenerateReportsCommand.Execute(null);
            Assert.Equal(ReportOrientation.Portrait, CreateViewModel(new List<string[]>()).Orientation);

            viewModel.IsRememberAdvanced = true;
            viewModel.ParagraphLinesCount = ReportParagraphLinesCount.OneLine;
            viewModel.IsIncludeNotes = true;
            // No report is selected, yet the options are expected to be saved, so saving does not
            // depend on a run starting.
            viewModel.GenerateReportsCommand.Execute(null);

            // All four options are expected back, including orientation and paper size, which were
            // set before remember was turned on, because the save writes the current values.
            ReportsDialogViewModel reloaded = CreateViewModel(new List<string[]>());
            Assert.Equal(ReportOrientation.Landscape, reloaded.Orientation);
            Assert.Equal(ReportsSettingsHelper.REPORTS_SETTINGS_PAGE_SIZE_A4, reloaded.ReportPaperSize);
            Assert.Equal(ReportParagraphLinesCount.OneLine, reloaded.ParagraphLinesCount);
            Assert.True(reloaded.IsIncludeNotes);
        }
    }
}
