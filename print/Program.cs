/*
 * The print program that Reports.CreateReport starts. It reads the report parts that CreateReport
 * wrote into <temp>/IQ/<n>/, wraps them into one report document and turns that into a Word report
 * through the report type's transform. Its arguments are, in order: the part folder number n, the
 * number of the first part, the document name, the report type, the path of Winword.exe, the
 * parameters name#value|... and the data types type#header|...
 */
using System;
using System.Globalization;
using System.IO;
using System.Security;
using System.Xml;
using System.Xml.Xsl;

namespace Symenex.Reports.Print
{
    internal static class Program
    {
        private const string WRAPPER_START = "<Results xmlns:d2p1=\"http://schemas.microsoft.com/2003/10/Serialization/Arrays\" xmlns:i=\"http://www.w3.org/2001/XMLSchema-instance\" header=\"{0}\">";

        private static void Main(string[] args)
        {
            string partDirectory = Path.Combine(Path.Combine(Path.GetTempPath(), Reports.TMP_SUBDIRECTORY_NAME), args[0]);
            int firstPart = int.Parse(args[1], CultureInfo.InvariantCulture);
            string documentName = args[2];
            string reportType = args[3];
            string wordPath = args[4];

            XsltArgumentList arguments = new XsltArgumentList();
            foreach (string parameter in args[5].Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int separator = parameter.IndexOf('#');
                arguments.AddParam(parameter.Substring(0, separator), string.Empty, parameter.Substring(separator + 1));
            }

            XmlDocument data = null;
            string[] dataTypes = args.Length > 6 ? args[6].Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries) : new string[0];
            for (int index = 0; index < dataTypes.Length; index++)
            {
                int separator = dataTypes[index].IndexOf('#');
                string dataType = dataTypes[index].Substring(0, separator);
                string header = dataTypes[index].Substring(separator + 1);
                string partPath = Path.Combine(partDirectory, (firstPart + index).ToString(CultureInfo.InvariantCulture).PadLeft(4, '0') + dataType + Reports.PART_OF_REPORT_EXTENSION_XML);
                string part = File.Exists(partPath) ? File.ReadAllText(partPath) : string.Empty;
                string wrappedPart = string.Format(WRAPPER_START, SecurityElement.Escape(header)) + part + "</Results>";
                data = Reports.WrapReportData(data, wrappedPart, documentName, dataType, Reports.eAssignType.InnerXml);
            }

            if (Directory.Exists(partDirectory))
            {
                Directory.Delete(partDirectory, true);
            }

            data = data ?? Reports.WrapReportData(null, null, documentName, reportType, Reports.eAssignType.InnerXml);
            Reports.GenerateReport(reportType, documentName, wordPath, data, arguments, Reports.ResolveFilePathParameter(reportType + ".xslt"));
        }
    }
}
