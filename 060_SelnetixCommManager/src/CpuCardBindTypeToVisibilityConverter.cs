/*
 * Maps a CpuCardBindType to a Visibility, so only the element whose converter parameter matches
 * the current bind type is shown.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using Selnetix.YKT.Windows;
using System.Windows;
using Selnetix.YKT.Devices;

namespace Selnetix.CommManager
{
    public class CpuCardBindTypeToVisibilityConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var bindType = (CpuCardBindType)value;
            // The parameter must be an integer string: 1 means NewUser, 2 means Modify and 3 means
            // OnlyMachine. For example, Modify with parameter "2" gives Visible, and Modify with
            // "1" gives Collapsed. A non-numeric parameter makes int.Parse throw.
            int bindTypeOrder = int.Parse(parameter.ToString());

            switch (bindType)
            {
                case CpuCardBindType.NewUser:
                    return bindTypeOrder == 1 ? Visibility.Visible : Visibility.Collapsed;

                case CpuCardBindType.Modify:
                    return bindTypeOrder == 2 ? Visibility.Visible : Visibility.Collapsed;

                case CpuCardBindType.OnlyMachine:
                    return bindTypeOrder == 3 ? Visibility.Visible : Visibility.Collapsed;
                    
                // Any other bind type hides every element that uses this converter.
                default:
                    return Visibility.Collapsed;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Returns the input unchanged.
            return value;
        }

        #endregion
    }
}
