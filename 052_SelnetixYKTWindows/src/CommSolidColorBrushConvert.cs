/*
 * WPF value converters that turn status enums into SolidColorBrush values for bindings. Card
 * states map to fixed colours, and anything unlisted falls back to white. A connected device is
 * lime. Every other device state takes the shared foreground brush when that resource is a
 * SolidColorBrush, and white otherwise. ConvertBack is not a real reverse mapping: the card
 * converter returns false and the device converter hands the value back unchanged.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Selnetix.DataStructure;
using System.Windows.Data;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Windows
{
    public class CardStateToSolidBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be a boxed CardState, because this direct unboxing cast throws for
            // null or any other type.
            CardState cState = (CardState)value;
            switch (cState)
            {
                case CardState.NoUse: return new SolidColorBrush(Colors.White);
                case CardState.Used: return new SolidColorBrush(Colors.Lime);
                case CardState.Loss: return new SolidColorBrush(Colors.Orange);
                case CardState.Blacklist: return new SolidColorBrush(Colors.Red);
            }
            // Reached for CardState values the switch does not list, which get the same white as
            // NoUse.
            return new SolidColorBrush(Colors.White);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return false;
        }
    }
    public class DeviceStateToSolidColorBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            SolidColorBrush brush = new SolidColorBrush(Colors.White);
            // Null or non-DeviceConnState input returns plain white instead of throwing, unlike
            // the card converter.
            if (value == null || !(value is DeviceConnState))
                return brush;
            DeviceConnState state = (DeviceConnState)value;
            switch (state)
            {
                // NoConnect and every unlisted state share this branch, so they match the themed
                // foreground colour and keep white only if that resource is missing or not a
                // SolidColorBrush.
                case DeviceConnState.NoConnect:
                default:
                    object foregroundBrush = Selnetix.CustomControl.CustomResource.GetResource(Selnetix.CustomControl.CustomResource.ForegroundBrush);
                    if (foregroundBrush is SolidColorBrush)
                    {
                        brush = foregroundBrush as SolidColorBrush;
                    }
                    break;
                // Only a connected device gets a distinct colour.
                case DeviceConnState.AlreadConnect: return new SolidColorBrush(Colors.Lime);
            }
            return brush;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }
    }
}
