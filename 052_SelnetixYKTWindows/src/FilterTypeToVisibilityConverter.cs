/*
 * Maps a FilterType to a WPF Visibility so that, of several editors bound to the same filter type,
 * only the one whose converter parameter matches that type is shown.
 */
using Selnetix.CustomControl;
using System;
using System.Windows;

namespace Selnetix.YKT.Windows
{
    public class FilterTypeToVisibilityConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            FilterType ft = (FilterType)value;
            // The parameter picks the asking editor: 1 for text, 2 for enum and 3 for time. A null
            // parameter or a non-integer string throws here.
            int p = int.Parse(parameter.ToString());

            switch (ft)
            {
                case FilterType.Text:
                    return p == 1 ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                case FilterType.Enum:
                    return p == 2 ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                case FilterType.Time:
                    return p == 3 ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                default:
                    return System.Windows.Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Hands the Visibility back unchanged instead of mapping it to a FilterType.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }
    }
}
