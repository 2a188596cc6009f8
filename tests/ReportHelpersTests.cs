using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Office.Interop.Word;
using Xunit;

namespace Symenex.Reports.Tests
{
    public class ReportHelpersTests
    {
        /// <summary>
        /// Writes a minimal stylesheet whose body can hold docx:reportSource and docx:reportFile
        /// elements in the urn:docx namespace. The XML declaration stands alone on the first line
        /// so that a test can strip it.
        /// </summary>
        private static string WriteTransform(string folder, string name, string body)
        {
            string path = Path.Combine(folder, name);
            File.WriteAllText(path, "<?xml version=\"1.0\"?>\n<xsl:stylesheet version=\"1.0\" xmlns:xsl=\"http://www.w3.org/1999/XSL/Transform\" xmlns:docx=\"urn:docx\">" + body + "</xsl:stylesheet>");
            return path;
        }

        [Fact]
        public void GetReportSourceReadsTheReportFileElseTheReportSource()
        {
            string folder = TestAppData.NewFolder();
            bool isDocXamine = false;

            // When both elements are present, the report file wins and isDocXamine stays false. A
            // report source alone sets the flag to true.
            Assert.Equal("file.docx", Reports.GetReportSource(WriteTransform(folder, "both.xslt", "<docx:reportSource>source.xml</docx:reportSource><docx:reportFile>file.docx</docx:reportFile>"), ref isDocXamine));
            Assert.False(isDocXamine);

            Assert.Equal("source.xml", Reports.GetReportSource(WriteTransform(folder, "source.xslt", "<docx:reportSource>source.xml</docx:reportSource>"), ref isDocXamine));
            Assert.True(isDocXamine);

            isDocXamine = false;
            // With neither element the result is null and the flag, reset just above, stays false.
            Assert.Null(Reports.GetReportSource(WriteTransform(folder, "neither.xslt", "<xsl:template match=\"/\" />"), ref isDocXamine));
            Assert.False(isDocXamine);

            string noDeclaration = WriteTransform(folder, "nodeclaration.xslt", "<docx:reportFile>file.docx</docx:reportFile>");
            // Skip(1) drops the declaration line, which checks that a transform without a
            // declaration is still read.
            File.WriteAllLines(noDeclaration, File.ReadAllLines(noDeclaration).Skip(1));
            Assert.Equal("file.docx", Reports.GetReportSource(noDeclaration, ref isDocXamine));
        }

        [Fact]
        public void ContextMenuHoldsOneItemPerMatchingFileAndReloadsInPlace()
        {
            string folder = TestAppData.NewFolder();
            File.WriteAllText(Path.Combine(folder, "Custom One.xslt"), string.Empty);
            File.WriteAllText(Path.Combine(folder, "notes.txt"), string.Empty);
            object clicked = null;
            EventHandler handler = (sender, e) => clicked = sender;
            ContextMenu menu = new ContextMenu(new[] { new MenuItem("Existing") });

            // A folder that does not exist gives back the same menu, still holding only its
            // Existing item.
            Assert.Same(menu, Reports.LoadContextMenueDirectoryBased(menu, Path.Combine(folder, "missing"), "*.xslt", SearchOption.TopDirectoryOnly, handler, true));
            Assert.Single(menu.MenuItems);

            // The menu is loaded twice, with a second file added in between. The custom items must
            // be replaced rather than appended, leaving Existing, one separator and one item per
            // .xslt file, with notes.txt left out.
            Reports.LoadContextMenueDirectoryBased(menu, folder, "*.xslt", SearchOption.TopDirectoryOnly, handler, true);
            File.WriteAllText(Path.Combine(folder, "Custom Two.xslt"), string.Empty);
            Reports.LoadContextMenueDirectoryBased(menu, folder, "*.xslt", SearchOption.TopDirectoryOnly, handler, true);

            string[] texts = menu.MenuItems.Cast<MenuItem>().Select(item => item.Text).ToArray();
            Assert.Equal("Existing", texts[0]);
            Assert.Equal("-", texts[1]);
            // The order in which the folder lists its files is not fixed, hence the sort before
            // comparing.
            Assert.Equal(new[] { "Custom One", "Custom Two" }, texts.Skip(2).OrderBy(text => text));
            MenuItem custom = menu.MenuItems.Cast<MenuItem>().Single(item => item.Text == "Custom One");
            // Each item's Tag holds its file's full path, and a click passes the item itself to
            // the handler as sender.
            Assert.Equal(Path.Combine(folder, "Custom One.xslt"), custom.Tag);
            custom.PerformClick();
            Assert.Same(custom, clicked);
        }

        [Fact]
        public void ResolveFilePathParameterExpandsKeepsOrResolvesBesideTheLibrary()
        {
            string folder = TestAppData.NewFolder();
            string transform = Path.Combine(folder, "Report.xslt");
            File.WriteAllText(transform, string.Empty);
            // The variable is set for this process only, so %SYMENEX_REPORTS_TEST% expands to the
            // test folder. An existing absolute path comes back unchanged.
            Environment.SetEnvironmentVariable("SYMENEX_REPORTS_TEST", folder);

            Assert.Equal(transform, Reports.ResolveFilePathParameter(Path.Combine("%SYMENEX_REPORTS_TEST%", "Report.xslt")));
            Assert.Equal(transform, Reports.ResolveFilePathParameter(transform));
            string libraryFolder = Path.GetDirectoryName(new Uri(typeof(Reports).Assembly.CodeBase).LocalPath);
            // A path that begins with a backslash is resolved against the folder of the Reports
            // assembly.
            Assert.Equal(Path.Combine(libraryFolder, @"Transforms\Custom.xslt"), Reports.ResolveFilePathParameter(@"\Transforms\Custom.xslt"));
        }

        [Fact]
        public void GetDocumentNameFallsBackToTheCaptionBeforeItsFirstDash()
        {
            Document document = new Document { Name = "Lease.docx" };
            document.ActiveWindow.Caption = "Other - Word";
            // A non-empty Name is returned as it is. With an empty Name, the caption "Other -
            // Word" gives the text before its first dash without the trailing space.
            Assert.Equal("Lease.docx", Reports.GetDocumentName(document));

            document.Name = string.Empty;
            Assert.Equal("Other", Reports.GetDocumentName(document));
        }

        [Fact]
        public void WrapReportDataAddsAReportPerCallUnderOneRoot()
        {
            // The first call, given null, creates the Reports root, and the later calls add to the
            // document they are given. InnerText escapes "a < b" to "a &lt; b", InnerXml parses
            // the markup, and an empty string leaves a Report with no Detail element.
            XmlDocument document = Reports.WrapReportData(null, "a < b", "Lease.docx", "Text", Reports.eAssignType.InnerText);
            Reports.WrapReportData(document, "<Results><Entry /></Results>", "Lease.docx", "Xml", Reports.eAssignType.InnerXml);
            Reports.WrapReportData(document, string.Empty, "Lease.docx", "Empty", Reports.eAssignType.InnerXml);

            Assert.Equal(
                "<Reports><Report fileName=\"Lease.docx\"><Detail type=\"Text\">a &lt; b</Detail></Report>"
                + "<Report fileName=\"Lease.docx\"><Detail type=\"Xml\"><Results><Entry /></Results></Detail></Report>"
                + "<Report fileName=\"Lease.docx\" /></Reports>",
                document.OuterXml);
        }
    }
}
