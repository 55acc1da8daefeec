/*
 * Converts a DeviceConnState binding value into a brush: connected is lime, added is orange, not
 * connected is red, and Unknown or any other state uses the theme foreground brush. Null or
 * non-DeviceConnState input stays white, and ConvertBack returns its input unchanged.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;
using Selnetix.CustomControl;
using Selnetix.DataStructure;

namespace Selnetix.MJDeviceManager
{
    /// <summary>
    /// 设备状态和颜色画刷的转换器
    /// </summary>
    public class DeviceStateToSolidColorBrushConverter : IValueConverter
    {
        /// <summary>
        /// 状态转换
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // White is kept for null or non-DeviceConnState input, and for Unknown when the theme
            // resource is not a SolidColorBrush.
            SolidColorBrush brush = new SolidColorBrush(Colors.White);
            if (value != null && value is DeviceConnState)
            {
                switch ((DeviceConnState)value)
                {
                    case DeviceConnState.AlreadConnect:
                        brush = new SolidColorBrush(Colors.Lime);
                        break;
                    case DeviceConnState.AlreadyAdd:
                        brush = new SolidColorBrush(Colors.Orange);
                        break;
                    case DeviceConnState.NoConnect:
                        brush = new SolidColorBrush(Colors.Red);
                        break;
                    case DeviceConnState.Unknown:
                    default:
                        // The theme resource is used only if it is a SolidColorBrush; any other
                        // type leaves the white default.
                        object resource = CustomResource.GetResource(CustomResource.ForegroundBrush);
                        if (resource is SolidColorBrush)
                            brush = (SolidColorBrush)resource;
                        break;
                }
            }
            return brush;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // No reverse mapping; the brush is handed back as is.
            return value;
        }
    }
}
