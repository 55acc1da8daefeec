/*
 * Converts an AutoGatherType value into a WPF Visibility so that an element is shown for only one
 * gather type, with the converter parameter choosing which type that is.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using Selnetix.YKT.Handler;
using System.Windows;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Service
{
    /// <summary>
    /// comboBox 枚举类型 Visibility类型转换器
    /// </summary>
    class AutoGatherTypeToVisibilityConverter : IValueConverter
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed AutoGatherType; null or any other type makes this cast
            // throw.
            AutoGatherType autoGatherType = (AutoGatherType)value;
            // The parameter must be text that parses as an int, so a missing or non-numeric
            // ConverterParameter throws here.
            int status = int.Parse(parameter.ToString());
            // Parameter "1" shows the element only for Day; any other number shows it only
            // for Time.
            switch (status)
            {
                case 1:
                    return autoGatherType == AutoGatherType.Day ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                default:
                    return autoGatherType == AutoGatherType.Time ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            }

        }

        public object ConvertBack(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            // Conversion back is not supported; false is returned whatever value is given.
            return false;
        }

        #endregion
    }
}
