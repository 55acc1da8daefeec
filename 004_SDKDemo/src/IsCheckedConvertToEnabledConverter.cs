/*
 * Inverts a bool from a binding, so a checked control can turn another off. Converting back
 * ignores its input and always returns false.
 */
using System;
using System.Windows.Data;
using Selnetix.Language;

namespace SDKDemo
{
    class IsCheckedConvertToEnabledConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The cast throws if the bound value is null or not a bool.
            var checkd = (bool)value;
            return !checkd;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return false;
        }
    }
}
