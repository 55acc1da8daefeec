/*
 * Maps a device connection state to a brush for WPF binding. The three known states get fixed
 * colours (Lime, Orange, Red), and anything else falls back to white or to the theme foreground
 * brush. ConvertBack hands the value back unchanged, so no state is rebuilt from a colour.
 */
using Selnetix.Search;
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using Selnetix.CustomControl;
using Selnetix.Language;
using Selnetix.Communication;
using Selnetix.DataStructure;



namespace Selnetix.LK.DeviceManager
{
    /// <summary>
    /// 网络状态转颜色
    /// </summary>
    public class DeviceStateToSolidColorBrushConverter : IValueConverter
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // White is returned for null or non-state values, and for Unknown or unlisted states when
            // the theme resource is not a SolidColorBrush.
            SolidColorBrush retValue = new SolidColorBrush(Colors.White);
            // A boxed DeviceConnState is required before the cast below; a value of any other type
            // keeps the white brush.
            if (value != null && value is DeviceConnState)
            {
                switch ((DeviceConnState)value)
                {
                    // Each fixed-colour branch creates a new brush on every call rather than
                    // sharing one instance.
                    case DeviceConnState.AlreadConnect:
                        {
                            retValue = new SolidColorBrush(Colors.Lime);
                            break;
                        }
                    case DeviceConnState.AlreadyAdd:
                        {
                            retValue = new SolidColorBrush(Colors.Orange);
                            break;
                        }
                    case DeviceConnState.NoConnect:
                        {
                            retValue = new SolidColorBrush(Colors.Red);
                            break;
                        }
                    // Unknown shares the default branch, so unknown and any unlisted state both take
                    // the theme foreground brush.
                    case DeviceConnState.Unknown:
                    default:
                        {
                            // The resource is looked up on every conversion, so a changed theme
                            // brush is used the next time this converter runs.
                            Object bgJ = CustomResource.GetResource(CustomResource.ForegroundBrush);
                            // If the resource is missing or is some other kind of brush, the white
                            // default stays.
                            if (bgJ is SolidColorBrush)
                            {
                                retValue = bgJ as SolidColorBrush;
                            }
                            
                            break;
                        }
                }
            }
            return retValue;
        }

        /// <summary>
        /// Returns the incoming brush as is, so a two-way binding would push a brush back to the
        /// source.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }

        #endregion

    }
}
