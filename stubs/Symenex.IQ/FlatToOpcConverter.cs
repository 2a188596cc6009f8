/*
 * Stand-in for the Flat OPC converter that Symenex.Reports calls: it hands the conversion on to
 * the Open XML SDK.
 */
using System.Xml.Linq;
using DocumentFormat.OpenXml.Packaging;

namespace Microsoft.Windows.Documents
{
    public static class FlatToOpcConverter
    {
        public static void FlatToOpc(XDocument document, string path)
        {
            using (WordprocessingDocument.FromFlatOpcDocument(document, path, true))
            {
            }
        }
    }
}
