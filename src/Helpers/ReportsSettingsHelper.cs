/*
 * Holds the report page settings and moves them to and from the user's term definition storage
 * file. The constructor sets defaults, LoadReportsSettings overwrites them from storage, and
 * SaveReportsSettings writes the current values back. The string and int wrapper properties
 * convert the enums to the text and numbers kept in storage. Values only reflect stored settings
 * after a load.
 */
#region Using Directives

using System;
using Symenex.IQ.Build;
using Symenex.Reports.Enums;

#endregion

namespace Symenex.Reports.Helpers
{
    public class ReportsSettingsHelper
    {
        #region Constants

        /// <summary>
        /// Storage keys for the four settings. Load and Save use the same keys, so renaming one
        /// leaves a previously saved value unread.
        /// </summary>
        public const string REPORTS_SETTINGS_PAPER_SIZE = "ReportsSettingsPaperSize";
        public const string REPORTS_SETTINGS_ORIENTATION = "ReportsSettingsOrientation";
        public const string REPORTS_SETTINGS_INCLUDE_NOTES = "ReportsSettingsIncludeNotes";
        public const string REPORTS_SETTINGS_NUMBER_OF_LINES = "ReportsSettingsNumberOfLines";

        public const string REPORTS_SETTINGS_ORIENTATION_PORTRAIT = "portrait";
        public const string REPORTS_SETTINGS_ORIENTATION_LANDSCAPE = "landscape";

        public const string REPORTS_SETTINGS_PAGE_SIZE_A4 = "a4";
        public const string REPORTS_SETTINGS_PAGE_SIZE_LETTER = "letter";

        #endregion Constants

        #region Public Properties

        public string ReportPaperSize { get; set; }

        public ReportOrientation ReportOrientation { get; set; }

        /// <summary>
        /// Any value other than exactly "portrait" becomes Landscape, so "Portrait" or "PORTRAIT"
        /// loads as Landscape.
        /// </summary>
        public string ReportOrientationStringValue {
            get {return (this.ReportOrientation == ReportOrientation.Portrait)
                           ? REPORTS_SETTINGS_ORIENTATION_PORTRAIT
                           : REPORTS_SETTINGS_ORIENTATION_LANDSCAPE;}
            set {this.ReportOrientation = (value == REPORTS_SETTINGS_ORIENTATION_PORTRAIT) ? ReportOrientation.Portrait : ReportOrientation.Landscape;}
        }

        public bool IncludeNotes { get; set; }

        public ReportParagraphLinesCount NumberOfLines { get; set; }

        /// <summary>
        /// Maps 1 to OneLine and every other integer to TwoLines. For example, a stored 0 or 3
        /// loads as TwoLines and is saved back as 2.
        /// </summary>
        public int NumberOfLinesIntValue {
            get { return (this.NumberOfLines == ReportParagraphLinesCount.OneLine) ? 1 : 2;}
            set {this.NumberOfLines = (value == 1) ? ReportParagraphLinesCount.OneLine : ReportParagraphLinesCount.TwoLines;}
        }



        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// The defaults are letter, portrait, two lines and no notes, which match the fallback
        /// values passed to GetProperty when loading.
        /// </summary>
        public ReportsSettingsHelper()
        {
            ReportOrientation = ReportOrientation.Portrait;
            NumberOfLines = ReportParagraphLinesCount.TwoLines;
            IncludeNotes = false;
            ReportPaperSize = REPORTS_SETTINGS_PAGE_SIZE_LETTER;
        }

        public void LoadReportsSettings()
        {
            using (var termDefinitionStorage = new TermDefinitionStorage())
            {
                var userTermDataStorageFile = TermDefinitionStorage.USER_DATA_STORAGE_FILE;
                // The user file is read when it exists. Otherwise the master file is read and
                // saved as the user file, so later loads and saves use that copy. When neither
                // file exists, nothing is read and each property is requested with only its
                // fallback argument to rely on.
                if (userTermDataStorageFile.Exists)
                {
                    termDefinitionStorage.ReadXml(userTermDataStorageFile.FullName);
                }
                else
                {
                    var masterTermDataStorageFile = TermDefinitionStorage.MASTER_DATA_STORAGE_FILE;
                    if (masterTermDataStorageFile.Exists)
                    {
                        termDefinitionStorage.ReadXml(masterTermDataStorageFile.FullName);
                        termDefinitionStorage.Save(userTermDataStorageFile);
                    }
                }

                ReportPaperSize = termDefinitionStorage.GetProperty(REPORTS_SETTINGS_PAPER_SIZE,
                                                                    REPORTS_SETTINGS_PAGE_SIZE_LETTER);
                ReportOrientationStringValue = termDefinitionStorage.GetProperty(REPORTS_SETTINGS_ORIENTATION,
                                                                                 REPORTS_SETTINGS_ORIENTATION_PORTRAIT);
                // Convert.ToBoolean accepts "true" or "false" in any case, which matches the
                // "True" and "False" that Save writes from bool.ToString; any other text throws
                // FormatException. Convert.ToInt32 below likewise throws on non-numeric text.
                IncludeNotes =
                    Convert.ToBoolean(termDefinitionStorage.GetProperty(REPORTS_SETTINGS_INCLUDE_NOTES, "false"));
                NumberOfLinesIntValue =
                    Convert.ToInt32(termDefinitionStorage.GetProperty(REPORTS_SETTINGS_NUMBER_OF_LINES, "2"));
            }
        }

        public void SaveReportsSettings()
        {
            using (var termDefinitionStorage = new TermDefinitionStorage())
            {
                var userTermDataStorageFile = TermDefinitionStorage.USER_DATA_STORAGE_FILE;
                // The user file, when it exists, is read first, so the four values are set into
                // its current contents before the whole store is saved back.
                if (userTermDataStorageFile.Exists)
                {
                    termDefinitionStorage.ReadXml(userTermDataStorageFile.FullName);
                }
                termDefinitionStorage.SetProperty(REPORTS_SETTINGS_PAPER_SIZE, ReportPaperSize);
                termDefinitionStorage.SetProperty(REPORTS_SETTINGS_ORIENTATION, ReportOrientationStringValue);
                termDefinitionStorage.SetProperty(REPORTS_SETTINGS_INCLUDE_NOTES, IncludeNotes.ToString());
                termDefinitionStorage.SetProperty(REPORTS_SETTINGS_NUMBER_OF_LINES, NumberOfLinesIntValue.ToString());

                termDefinitionStorage.Save(userTermDataStorageFile);
            }
        }

        #endregion Public Methods
    }
}
