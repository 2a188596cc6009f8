/*
 * A name and value pair for passing one setting to a report. The constants are the names for paper
 * size, orientation, notes and line count, and the value is untyped.
 */
using System;

namespace Symenex.Reports
{
    /// <summary>
    /// Class Object of Report Parameter
    /// </summary>
    public class ReportParameter
    {
        #region Constants

        public const string ParameterName_PaperSize = @"paperSize";
        public const string ParameterName_Orientation = @"orientation";
        public const string ParameterName_IncludeNotes = @"includeNotes";
        public const string ParameterName_NumberOfLines = @"numberOfLines";

        #endregion
        /// <summary>
        /// Name of the Parameter
        /// </summary>
        public string ParameterName {get;set;}
        /// <summary>
        /// Value of the Parameter
        /// </summary>
        public object ParameterValue {get; set;}
    }
}
