/*
 * Stand-in for the host add-in's ExtensionWord: it holds the Word objects, the results and the
 * page of each paragraph that the host gives it, and answers Symenex.Reports' requests from them.
 */
using System.Collections.Generic;
using System.Linq;
using Symenex.IQ.Build;

namespace Symenex.IQ.Extensions
{
    public class ExtensionWord
    {
        private readonly Dictionary<string, DataResultDated> results;
        private readonly Dictionary<string, MSWordInfoRequest> paragraphPages;

        public ExtensionWord(object word, object document, Dictionary<string, DataResultDated> results, Dictionary<string, MSWordInfoRequest> paragraphPages)
        {
            this.Word = word;
            this.Document = document;
            this.results = results;
            this.paragraphPages = paragraphPages;
        }

        public object Word { get; }

        public object Document { get; }

        // The host's progress bar is host UI that the stand-in doesn't show.
        public void ShowDefaultProgressBar()
        {
        }

        public void ProgressBarFinish()
        {
        }

        public Dictionary<string, DataResultDated> GetReportsData(List<string> dataTypes, List<string> listResultsToReset)
        {
            return this.results.Where(pair => dataTypes.Contains("All") || dataTypes.Contains(pair.Key))
                               .ToDictionary(pair => pair.Key, pair => pair.Value);
        }

        // The stand-in computes no result on request, so GetReportsData lists none to reset.
        public void ResetResultData(List<string> listResultsToReset)
        {
        }

        public void _documentIQ_IQActionRequest(object sender, IQEventArgs eventArgs)
        {
            Dictionary<string, MSWordInfoRequest> request = eventArgs.Data as Dictionary<string, MSWordInfoRequest>;
            if (eventArgs.Operation != eDocumentOperation.PageInfo || request == null)
            {
                return;
            }

            foreach (KeyValuePair<string, MSWordInfoRequest> pair in request)
            {
                MSWordInfoRequest page;
                if (this.paragraphPages.TryGetValue(pair.Key, out page))
                {
                    pair.Value.Page = page.Page;
                    pair.Value.PageRelative = page.PageRelative;
                    pair.Value.Section = page.Section;
                }
            }
        }
    }
}
