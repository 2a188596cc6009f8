/*
 * Example: plays the host add-in's part and opens the reports dialog. It builds the stand-in
 * ExtensionWord over a stand-in Word document and results for a few data types, fills the report
 * rows that the dialog is built from, and shows the dialog on its STA main thread.
 */
using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.Word;
using Symenex.IQ.Build;
using Symenex.IQ.Extensions;
using Symenex.Reports.Helpers;

namespace Symenex.Reports.Example
{
    /// <summary>
    /// Without STAThread the main thread would run in an MTA, and WPF, which needs an STA thread
    /// for its windows, would throw when the dialog's window is created.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static int Main()
        {
            // ExtensionWord below receives document.Application as its Word object, so the
            // document and ExtensionWord share one Application.
            Document document = new Document { Name = "Example.docx", Application = new Application() };
            // The keys are the data types that ExtensionWord.GetReportsData filters on.
            // ReferencesMapped is named by a report row below but has no entry here, so a request
            // for it finds no result set.
            Dictionary<string, DataResultDated> results = new Dictionary<string, DataResultDated>
            {
                ["TermsDefinedNotUsed"] = CreateResult("TermsDefinedNotUsed", "Terms defined but not used", "Seller", "p1"),
                ["TermsUsedNotDefined"] = CreateResult("TermsUsedNotDefined", "Terms used but not defined", "Buyer", "p2"),
                ["UnPairedPunctuation"] = CreateResult("UnPairedPunctuation", "Unpaired punctuation", "(see", "p3"),
                ["ProperNouns"] = CreateResult("ProperNouns", "Proper Nouns", "London", "p1"),
            };
            // The pages are keyed by the paragraph ids given to CreateResult. A page info request
            // copies Page, PageRelative and Section for each id found here. Seller and London
            // therefore get page 1 of section 1, and "(see" gets page 3, which is page 1 of
            // section 2.
            Dictionary<string, MSWordInfoRequest> pages = new Dictionary<string, MSWordInfoRequest>
            {
                ["p1"] = new MSWordInfoRequest { Page = 1, PageRelative = 1, Section = 1 },
                ["p2"] = new MSWordInfoRequest { Page = 2, PageRelative = 2, Section = 1 },
                ["p3"] = new MSWordInfoRequest { Page = 3, PageRelative = 1, Section = 2 },
            };
            ExtensionWord extensionWord = new ExtensionWord(document.Application, document, results, pages);

            // Each row: {_, data set, report name, category}; report names are keys of Resources.resx.
            DataObjectIQ.SideFilters[eSideFilterType.DefineTool] = new Dictionary<string, Dictionary<eSideFilterTriggersCollectionType, object>>
            {
                ["Reports_Extended"] = new Dictionary<eSideFilterTriggersCollectionType, object>
                {
                    [eSideFilterTriggersCollectionType.Search] = new List<string[]>
                    {
                        new[] { "", "TermsDefinedNotUsed", "TermsDefinedNotUsed", "ErrorsDefinedTerms" },
                        new[] { "", "TermsUsedNotDefined", "TermsUsedNotDefined", "ErrorsDefinedTerms" },
                        new[] { "", "ReferencesMapped", "ReferencesMapped", "ErrorsReferences" },
                        new[] { "", "UnPairedPunctuation", "UnPairedPunctuation", "ErrorsOthers" },
                        new[] { "", "ProperNouns", "ProperNouns", "Lists" },
                    }
                }
            };

            // Any exception while the dialog is shown ends the program with exit code 1 and a
            // message on the error stream, not an unhandled crash. Exit code 0 means the dialog
            // was shown and closed.
            try
            {
                ReportsDialogHelper.ShowReportsDialog(extensionWord);
            }
            catch (Exception exception)
            {
                Console.Error.WriteLine("The reports dialog could not be shown: " + exception.Message);
                return 1;
            }

            return 0;
        }

        /// <summary>
        /// Builds a result set that holds one group of one word. The word's sentence points at
        /// paragraphId so that a page info request can place it, while the group's own Page,
        /// PageRelative and Section stay 0.
        /// </summary>
        private static DataResultDated CreateResult(string dataType, string header, string text, string paragraphId)
        {
            GroupWordsIQ result = new GroupWordsIQ { Text = text };
            result.Words.Add(new Word
            {
                Text = text,
                Sentence = new Sentence { Text = "A sentence that holds " + text + ".", Paragraph = new Paragraph { Position = new Position { Id = paragraphId } } }
            });
            DataResult dataResult = new DataResult { DataType = dataType, Header = header };
            // The group is both key and value. GroupWordsIQ does not override equality, so each
            // group is a distinct key even when two groups share the same text.
            dataResult.Results.Add(result, result);
            return new DataResultDated { DataResultData = dataResult };
        }
    }
}
