/*
 * One batch passed to the report runner: its kind, the selected data set names and the parameters
 * shared across batches.
 */
using System.Collections.Generic;

namespace Symenex.Reports
{
    public class ReportData
    {
        public const string REPORT_ERROR = "ReportError";
        public const string REPORT_LIST = "ReportList";

        public string ReportType { get; set; }

        public List<string> DataTypes { get; set; }

        public ReportParameter[] ReportParameters { get; set; }
    }
}
