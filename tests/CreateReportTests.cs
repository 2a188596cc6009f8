using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Threading;
using System.Windows.Threading;
using Microsoft.Office.Interop.Word;
using Symenex.IQ.Build;
using Symenex.IQ.Extensions;
using Xunit;

namespace Symenex.Reports.Tests
{
    public class CreateReportTests
    {
        /// <summary>
        /// These four parameters go to every report. The landscape orientation is what the first
        /// test finds again as w:orient in the report.
        /// </summary>
        private static readonly ReportParameter[] Parameters =
        {
            new ReportParameter { ParameterName = ReportParameter.ParameterName_PaperSize, ParameterValue = "a4" },
            new ReportParameter { ParameterName = ReportParameter.ParameterName_Orientation, ParameterValue = "landscape" },
            new ReportParameter { ParameterName = ReportParameter.ParameterName_IncludeNotes, ParameterValue = true },
            new ReportParameter { ParameterName = ReportParameter.ParameterName_NumberOfLines, ParameterValue = 2 },
        };

        /// <summary>
        /// Makes one group of one word whose sentence points at paragraphId; p1 and p2 are the ids
        /// in the page table of CreateReport.
        /// </summary>
        private static GroupWordsIQ CreateResult(string text, string paragraphId)
        {
            GroupWordsIQ result = new GroupWordsIQ { Text = text };
            result.Words.Add(new Word
            {
                Text = text,
                Sentence = new Sentence { Text = "Sentence of " + text, Paragraph = new Paragraph { Position = new Position { Id = paragraphId } } }
            });
            return result;
        }

        /// <summary>
        /// Each group is both key and value. A call with no groups yields an empty result set, as
        /// the first test uses for TermsUsedNotDefined.
        /// </summary>
        private static DataResultDated CreateResultSet(string dataType, string header, params GroupWordsIQ[] results)
        {
            DataResult dataResult = new DataResult { DataType = dataType, Header = header };
            foreach (GroupWordsIQ result in results)
            {
                dataResult.Results.Add(result, result);
            }

            return new DataResultDated { DataResultData = dataResult };
        }

        /// <summary>
        /// Runs the report as the add-in does and gives the report's document.xml once the print
        /// program has written it.
        /// </summary>
        private static string CreateReport(string reportType, List<string> dataTypes, Dictionary<string, DataResultDated> results, string documentName)
        {
            Document document = new Document { Name = documentName + ".docx", Application = new Application() };
            Dictionary<string, MSWordInfoRequest> pages = new Dictionary<string, MSWordInfoRequest>
            {
                ["p1"] = new MSWordInfoRequest { Page = 7, PageRelative = 3, Section = 2 },
                ["p2"] = new MSWordInfoRequest { Page = 9, PageRelative = 5, Section = 2 },
            };
            ExtensionWord extensionWord = new ExtensionWord(document.Application, document, results, pages);
            string reportDirectory = Path.Combine(Path.GetTempPath(), Reports.TMP_SUBDIRECTORY_NAME);
            string reportPath = Path.Combine(reportDirectory, Symenex.Helpers.Reports.REPORT_NAME_PREFIX + reportType + " " + documentName + Reports.REPORT_EXTENSION);
            // The old report is deleted first so that the polling below cannot open a report left
            // by an earlier run.
            File.Delete(reportPath);
            // Parts that an earlier, broken run left behind would be appended to.
            foreach (string partDirectory in Directory.Exists(reportDirectory) ? Directory.GetDirectories(reportDirectory) : new string[0])
            {
                Directory.Delete(partDirectory, true);
            }

            // No results are listed for reset. The report is written by the separate print
            // program, so the loop below waits for the file to appear.
            new Reports(extensionWord, extensionWord.GetReportsData(dataTypes, new List<string>()), dataTypes).CreateReport(reportType, Parameters, Dispatcher.CurrentDispatcher);

            // Polls every 250 ms. Any exception while the report is missing, still being written
            // or not yet a complete zip is swallowed until 60 seconds have passed. After that the
            // filter is false and the last exception fails the test.
            Stopwatch stopwatch = Stopwatch.StartNew();
            while (true)
            {
                try
                {
                    using (ZipArchive archive = ZipFile.OpenRead(reportPath))
                    using (StreamReader reader = new StreamReader(archive.GetEntry("word/document.xml").Open()))
                    {
                        // The print program deletes its part folder before it generates the
                        // report, so once the report opens, no part folder may remain.
                        Assert.Empty(Directory.GetDirectories(reportDirectory));
                        return reader.ReadToEnd();
                    }
                }
                catch (Exception) when (stopwatch.Elapsed < TimeSpan.FromSeconds(60))
                {
                    Thread.Sleep(250);
                }
            }
        }

        /// <summary>
        /// The child group's word sits in p2, so "Page 9" and "section 2, page 5" show that
        /// children are placed too. The empty TermsUsedNotDefined set still writes its header.
        /// </summary>
        [Fact]
        public void CreateReportMakesAWordReportOfEachDataTypeWithThePagesTheHostAnswered()
        {
            GroupWordsIQ parent = CreateResult("Seller", "p1");
            GroupWordsIQ child = CreateResult("Sellers", "p2");
            parent.Children.Add(child, child);
            Dictionary<string, DataResultDated> results = new Dictionary<string, DataResultDated>
            {
                ["TermsDefinedNotUsed"] = CreateResultSet("TermsDefinedNotUsed", "Terms defined but not used", parent),
                ["TermsUsedNotDefined"] = CreateResultSet("TermsUsedNotDefined", "Terms used but not defined"),
            };

            string document = CreateReport(ReportData.REPORT_ERROR, new List<string> { "TermsDefinedNotUsed", "TermsUsedNotDefined" }, results, "Contract");

            Assert.Contains("Terms defined but not used", document);
            Assert.Contains("Terms used but not defined", document);
            Assert.Contains("Seller</w:t>", document);
            Assert.Contains("Page 7", document);
            Assert.Contains("Sellers</w:t>", document);
            Assert.Contains("Page 9", document);
            Assert.Contains("Sentence of Sellers", document);
            Assert.Contains("section 2, page 5", document);
            Assert.Contains("w:orient=\"landscape\"", document);
        }

        [Fact]
        public void TheDataTypeAllWritesEveryResultSetThatTheHostReturned()
        {
            Dictionary<string, DataResultDated> results = new Dictionary<string, DataResultDated>
            {
                ["ProperNouns"] = CreateResultSet("ProperNouns", "Proper Nouns", CreateResult("London", "p1")),
                ["InconsistentPhrases"] = CreateResultSet("InconsistentPhrases", "Inconsistent phrases", CreateResult("in force", "p2")),
            };

            string document = CreateReport(ReportData.REPORT_LIST, new List<string> { "All" }, results, "Lease");

            Assert.Contains("Proper Nouns", document);
            Assert.Contains("London", document);
            Assert.Contains("Inconsistent phrases", document);
            Assert.Contains("in force", document);
        }
    }
}
