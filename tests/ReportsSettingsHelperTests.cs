/*
 * Tests how report settings are loaded from and saved to TermDefinitionStorage's user data file,
 * with each test given an empty temporary folder. A first load is expected to create that file and
 * give the defaults: Letter paper, Portrait, two lines and no notes. Values that are saved come
 * back on a fresh load, even when the save happens before any load. Stored orientation and line
 * values are parsed strictly.
 */
using Symenex.IQ.Build;
using Symenex.Reports.Enums;
using Symenex.Reports.Helpers;
using Xunit;

namespace Symenex.Reports.Tests
{
    public class ReportsSettingsHelperTests
    {
        [Fact]
        public void FirstLoadCopiesTheMasterStoreAndGivesTheDefaults()
        {
            TestAppData.UseNewFolder();
            // Precondition: the new folder holds no user file yet, so the load below is a first
            // load.
            Assert.False(TermDefinitionStorage.USER_DATA_STORAGE_FILE.Exists);

            ReportsSettingsHelper helper = new ReportsSettingsHelper();
            helper.LoadReportsSettings();

            // The load itself must create the user file.
            Assert.True(TermDefinitionStorage.USER_DATA_STORAGE_FILE.Exists);
            Assert.Equal(ReportsSettingsHelper.REPORTS_SETTINGS_PAGE_SIZE_LETTER, helper.ReportPaperSize);
            Assert.Equal(ReportOrientation.Portrait, helper.ReportOrientation);
            Assert.Equal(ReportParagraphLinesCount.TwoLines, helper.NumberOfLines);
            Assert.False(helper.IncludeNotes);
        }

        [Fact]
        public void SavedSettingsAreReadBackByAFreshLoad()
        {
            TestAppData.UseNewFolder();
            ReportsSettingsHelper helper = new ReportsSettingsHelper();
            helper.LoadReportsSettings();
            helper.ReportPaperSize = ReportsSettingsHelper.REPORTS_SETTINGS_PAGE_SIZE_A4;
            helper.ReportOrientation = ReportOrientation.Landscape;
            helper.NumberOfLines = ReportParagraphLinesCount.OneLine;
            helper.IncludeNotes = true;
            helper.SaveReportsSettings();

            ReportsSettingsHelper loaded = new ReportsSettingsHelper();
            loaded.LoadReportsSettings();

            Assert.Equal(ReportsSettingsHelper.REPORTS_SETTINGS_PAGE_SIZE_A4, loaded.ReportPaperSize);
            Assert.Equal(ReportOrientation.Landscape, loaded.ReportOrientation);
            Assert.Equal(ReportParagraphLinesCount.OneLine, loaded.NumberOfLines);
            Assert.True(loaded.IncludeNotes);
        }

        [Fact]
        public void SaveBeforeAnyLoadWritesTheSettings()
        {
            TestAppData.UseNewFolder();
            ReportsSettingsHelper helper = new ReportsSettingsHelper();
            helper.ReportPaperSize = ReportsSettingsHelper.REPORTS_SETTINGS_PAGE_SIZE_A4;
            // The helper has never loaded, yet the save must still write the file that the next
            // load reads.
            helper.SaveReportsSettings();

            ReportsSettingsHelper loaded = new ReportsSettingsHelper();
            loaded.LoadReportsSettings();
            Assert.Equal(ReportsSettingsHelper.REPORTS_SETTINGS_PAGE_SIZE_A4, loaded.ReportPaperSize);
        }

        [Fact]
        public void OnlyExactlyPortraitAndOneLoadAsPortraitAndOneLine()
        {
            TestAppData.UseNewFolder();
            // Writes raw values straight into storage, bypassing the helper, to test how the
            // helper parses what it finds.
            using (TermDefinitionStorage storage = new TermDefinitionStorage())
            {
                storage.SetProperty(ReportsSettingsHelper.REPORTS_SETTINGS_ORIENTATION, "Portrait");
                storage.SetProperty(ReportsSettingsHelper.REPORTS_SETTINGS_NUMBER_OF_LINES, "0");
                storage.Save(TermDefinitionStorage.USER_DATA_STORAGE_FILE);
            }

            ReportsSettingsHelper helper = new ReportsSettingsHelper();
            helper.LoadReportsSettings();
            // The literal "Portrait" is expected to load as Landscape, and "0" as two lines. So a
            // plain "Portrait" is not the value the helper stores for portrait orientation.
            Assert.Equal(ReportOrientation.Landscape, helper.ReportOrientation);
            Assert.Equal(ReportParagraphLinesCount.TwoLines, helper.NumberOfLines);

            // Setting the string and integer forms, then saving and loading again on the same
            // instance, must give Portrait and one line. The reload overwrites the typed
            // properties from the file.
            helper.ReportOrientationStringValue = ReportsSettingsHelper.REPORTS_SETTINGS_ORIENTATION_PORTRAIT;
            helper.NumberOfLinesIntValue = 1;
            helper.SaveReportsSettings();
            helper.LoadReportsSettings();
            Assert.Equal(ReportOrientation.Portrait, helper.ReportOrientation);
            Assert.Equal(ReportParagraphLinesCount.OneLine, helper.NumberOfLines);
        }
    }
}
