/*
 * Converts a CPU-card bind type into the visibility of one of three panels, where the binding
 * parameter holds the panel number as text. Panel 1 shows only for NewUser, 2 only for Modify and
 * 3 only for OnlyMachine. For example, Modify with parameter "2" gives Visible, and Modify with
 * parameter "1" gives Collapsed.
 */
using System;
using System.Windows;

using Selnetix.YKT.Windows;

namespace Selnetix.MJDeviceManager
{
    public class CpuCardBindTypeToVisibilityConverter : System.Windows.Data.IValueConverter
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            CpuCardBindType cpuCardBindType = (CpuCardBindType)value;
            // The parameter must be present and must parse as an integer, or this line throws; any
            // bind type not listed below falls to Collapsed.
            int currentNum = int.Parse(parameter.ToString());
            switch (cpuCardBindType)
            {
                case CpuCardBindType.NewUser:
                    return currentNum == 1 ? Visibility.Visible : Visibility.Collapsed;
                case CpuCardBindType.Modify:
                    return currentNum == 2 ? Visibility.Visible : Visibility.Collapsed;
                case CpuCardBindType.OnlyMachine:
                    return currentNum == 3 ? Visibility.Visible : Visibility.Collapsed;
                default:
                    return Visibility.Collapsed;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }

        #endregion
    }
}
