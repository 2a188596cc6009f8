/*
 * Turns an orientation into a bool for one option, where the converter parameter names the
 * option's enum value. Convert returns true when the bound value equals that value, and
 * ConvertBack returns that value when the option becomes true.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Symenex.Reports.Enums;

namespace Symenex.Reports.ValueConverters
{
    public class OrientationToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The parameter must be a member name or number that Enum.Parse accepts, else it
            // throws; e.g. parameter "Landscape" with value Landscape gives true, with Portrait
            // false.
            ReportOrientation paramValue = (ReportOrientation)Enum.Parse(typeof(ReportOrientation), parameter.ToString());
            ReportOrientation val = (ReportOrientation)value;
            return paramValue == val;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A false value returns Binding.DoNothing, so clearing one option never writes to the
            // source; only the option that turns true sets it.
            if (!(bool)value)
            {
                return Binding.DoNothing;
            }

            return Enum.Parse(typeof(ReportOrientation), parameter.ToString());
        }
    }
}
