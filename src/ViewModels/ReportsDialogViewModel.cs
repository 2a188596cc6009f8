/*
 * Backs the reports dialog. The constructor loads saved advanced settings into the orientation,
 * paragraph-lines, notes and paper-size properties. Error reports come from the ParentItem tree
 * and list reports from the flat ListReports collection. The generate command copies the settings
 * back into the helper and saves them only if asked. It then builds up to two ReportData batches
 * that share one parameter array, passes them to the runner and closes the dialog. If nothing is
 * selected it shows the error flag and stays open. AdvancedSettingsState is re-announced whenever
 * any of the three settings it summarizes changes.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Symenex.Common.WPF.ICommands;
using Symenex.Common.WPF.ViewModels;
using Symenex.Reports.Enums;
using Symenex.Reports.Helpers;
using Symenex.Reports.Properties;

namespace Symenex.Reports.ViewModels
{
    public class ReportsDialogViewModel : WindowViewModel
    {
        private ReportRunner _reportRunner;
        /// <summary>
        /// Holds the loaded settings and, at generate time, supplies the converted parameter
        /// values, so the dialog's choices must be copied into it first.
        /// </summary>
        private ReportsSettingsHelper _settingsHelper;
        private ReportItemViewModel parentItem;

        private ReportOrientation orientation;
        private ReportParagraphLinesCount paragraphLinesCount;
        private bool isIncludeNotes;
        private ICommand generateReportsCommand;
        private bool errorIsVisible;

        public ReportsDialogViewModel(ReportRunner runner)
        {
            _settingsHelper = new ReportsSettingsHelper();
            // Settings must load before the four assignments below read them; those setters also
            // raise change notifications.
            _settingsHelper.LoadReportsSettings();
            this.IsIncludeNotes = _settingsHelper.IncludeNotes;
            this.ParagraphLinesCount = _settingsHelper.NumberOfLines;
            this.Orientation = _settingsHelper.ReportOrientation;
            this.ReportPaperSize = _settingsHelper.ReportPaperSize;

            _reportRunner = runner;
            this.generateReportsCommand = new EECommand(this.GenerateReportsAndClose);

            this.WindowWidth = 780;
        }

        /// <summary>
        /// Plain auto-property with no change notification; its value goes from the loaded settings
        /// to the PaperSize parameter.
        /// </summary>
        public string ReportPaperSize { get; set; }

        public double WindowWidth { get; set; }

        public bool IsDefinedTermsOnlyVersion { get; set; }

        public bool ErrorIsVisible
        {
            get
            {
                return this.errorIsVisible;
            }
            set
            {
                if (this.errorIsVisible != value)
                {
                    this.errorIsVisible = value;
                    this.OnPropertyChanged("ErrorIsVisible");
                }
            }
        }

        public ICommand GenerateReportsCommand => this.generateReportsCommand;

        public ObservableCollection<ReportItemViewModel> ListReports { get; set; }

        /// <summary>
        /// Rebuilt from the tree on every read, so ParentItem must be set before generating or this
        /// throws.
        /// </summary>
        public List<string> ErrorReportsToGenerate => this.parentItem.GetReportsDataSetsRecursively();

        /// <summary>
        /// Looks only at top-level items, not their children. ListReports must be set, and each
        /// selected item needs non-null DataSets, or AddRange throws.
        /// </summary>
        public List<string> ListReportsToGenerate
        {
            get
            {
                List<string> lst = new List<string>();

                foreach (ReportItemViewModel vm in this.ListReports)
                {
                    if (vm.IsSelected)
                    {
                        lst.AddRange(vm.DataSets);
                    }
                }

                return lst;
            }
        }

        /// <summary>
        /// Joins the three setting texts with " | "; each setter below re-announces it, since it
        /// depends on those values.
        /// </summary>
        public string AdvancedSettingsState => this.OrientationString + " | " + this.ParagraphLinesCountString + " | " + this.IncludeNotesString;

        public ReportItemViewModel ParentItem
        {
            get
            {
                return this.parentItem;
            }
            set
            {
                if (this.parentItem == value)
                {
                    return;
                }

                this.parentItem = value;
                this.OnPropertyChanged("ParentItem");
            }
        }

        public ReportOrientation Orientation
        {
            get { return this.orientation; }
            set
            {
                if (this.orientation == value)
                {
                    return;
                }

                this.orientation = value;
                this.OnPropertyChanged("Orientation");
                this.OnPropertyChanged("AdvancedSettingsState");
            }
        }

        public ReportParagraphLinesCount ParagraphLinesCount
        {
            get { return this.paragraphLinesCount; }
            set
            {
                if (this.paragraphLinesCount == value)
                {
                    return;
                }

                this.paragraphLinesCount = value;
                this.OnPropertyChanged("ParagraphLinesCount");
                this.OnPropertyChanged("AdvancedSettingsState");
            }
        }

        public bool IsIncludeNotes
        {
            get { return this.isIncludeNotes; }
            set
            {
                if (this.isIncludeNotes == value)
                {
                    return;
                }

                this.isIncludeNotes = value;
                this.OnPropertyChanged("IsIncludeNotes");
                this.OnPropertyChanged("AdvancedSettingsState");
            }
        }

        public string OrientationString
        {
            get
            {
                switch (this.orientation)
                {
                    case ReportOrientation.Landscape:
                        return Resources.ReportOrientationLandscape;
                    case ReportOrientation.Portrait:
                        return Resources.ReportOrientationPortrait;
                }

                // Reached only for a value outside the two defined members, such as a cast
                // integer.
                return string.Empty;
            }
        }

        public string ParagraphLinesCountString
        {
            get
            {
                switch (this.ParagraphLinesCount)
                {
                    case ReportParagraphLinesCount.OneLine:
                        return Resources.ParagraphLinesOne;
                    case ReportParagraphLinesCount.TwoLines:
                        return Resources.ParagraphLinesTwo;
                }

                return string.Empty;
            }
        }

        public string IncludeNotesString
        {
            get
            {
                return this.IsIncludeNotes ? Resources.IncludeNotesTrue : Resources.IncludeNotesFalse;
            }
        }

        /// <summary>
        /// Controls only whether the settings are saved; the current choices are used for this run
        /// either way.
        /// </summary>
        public bool IsRememberAdvanced { get; set; }

        private void GenerateReportsAndClose()
        {
            // The parameters below read from the helper, including the converted orientation
            // string and line-count number, so these copies must come first.
            _settingsHelper.IncludeNotes = this.IsIncludeNotes;
            _settingsHelper.NumberOfLines = this.ParagraphLinesCount;
            _settingsHelper.ReportOrientation = this.Orientation;
            _settingsHelper.ReportPaperSize = this.ReportPaperSize;
            if (IsRememberAdvanced)
            {
                try
                {
                    // A failed save leaves the run going with the values just chosen.
                    _settingsHelper.SaveReportsSettings();
                }
                catch
                {
                    // we don't bother the user with an error. He will get
                    // the default value settings just this time.
                }
            }

            // One array is shared by both batches, so error and list reports get the same layout
            // parameters.
            ReportParameter[] compRepParams = new ReportParameter[]
            {
                new ReportParameter(){ ParameterName = ReportParameter.ParameterName_PaperSize, ParameterValue = _settingsHelper.ReportPaperSize},
                new ReportParameter(){ ParameterName = ReportParameter.ParameterName_Orientation, ParameterValue = _settingsHelper.ReportOrientationStringValue },
                new ReportParameter(){ ParameterName = ReportParameter.ParameterName_IncludeNotes, ParameterValue = _settingsHelper.IncludeNotes },
                new ReportParameter(){ ParameterName = ReportParameter.ParameterName_NumberOfLines, ParameterValue = _settingsHelper.NumberOfLinesIntValue }
            };

            List<ReportData> reports = new List<ReportData>();

            // Each read walks the tree again, so the list stored in DataTypes is a new one,
            // separate from the one counted here.
            if (this.ErrorReportsToGenerate.Count > 0)
            {
                reports.Add(new ReportData()
                {
                    ReportType = ReportData.REPORT_ERROR,
                    DataTypes = this.ErrorReportsToGenerate,
                    ReportParameters = compRepParams
                });
            }

            if (this.ListReportsToGenerate.Count > 0)
            {
                reports.Add(new ReportData()
                {
                    ReportType = ReportData.REPORT_LIST,
                    DataTypes = this.ListReportsToGenerate,
                    ReportParameters = compRepParams,
                });
            }

            // The flag is cleared before running so an earlier warning disappears, and the dialog
            // closes only after the runner has been called.
            if (reports.Count > 0)
            {
                this.ErrorIsVisible = false;
                _reportRunner.CreateReports(reports);
                this.RequestClose();
            }
            else
            {
                // Nothing selected in either group: the dialog stays open and shows the error
                // instead.
                this.ErrorIsVisible = true;
            }
        }
    }
}
