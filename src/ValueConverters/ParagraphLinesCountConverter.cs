/*
 * Maps a paragraph-lines setting to a bool per option, where the converter parameter names the
 * option's enum value. Convert compares the bound value with it, and ConvertBack turns a true
 * value back into that enum.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Symenex.Reports.Enums;

namespace Symenex.Reports.ValueConverters
{
    public class ParagraphLinesCountConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Parameter "TwoLines" with bound value TwoLines gives true, with OneLine false; a
            // name Enum.Parse rejects throws, and so does a bound value that is not this enum.
            ReportParagraphLinesCount paramValue = (ReportParagraphLinesCount)Enum.Parse(typeof(ReportParagraphLinesCount), parameter.ToString());
            ReportParagraphLinesCount val = (ReportParagraphLinesCount)value;
            return paramValue == val;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // On false the binding is skipped via Binding.DoNothing, so unchecking an option never
            // changes the stored value.
            if (!(bool)value)
            {
                return Binding.DoNothing;
            }

            return Enum.Parse(typeof(ReportParagraphLinesCount), parameter.ToString());
        }
    }
}
