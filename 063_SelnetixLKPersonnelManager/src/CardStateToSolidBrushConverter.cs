/*
 * Maps a card state to a new solid brush for display: white for NoUse, lime for Loss, orange for
 * Blacklist and red for Used. A fresh brush is built on every call.
 */
using System;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows;
using Selnetix.Comm;
using System.Windows.Media;
using Selnetix.YKT.Windows;

namespace Selnetix.LK.PersonnelManager
{
    public class CardStateToSolidBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            // The bound value must be a CardState; any other boxed type makes this unboxing cast
            // throw.
            CardState state = (CardState)value;
            switch (state)
            {
                case CardState.NoUse:
                    return new SolidColorBrush(Colors.White);
                case CardState.Loss:
                    return new SolidColorBrush(Colors.Lime);
                case CardState.Blacklist:
                    return new SolidColorBrush(Colors.Orange);
                case CardState.Used:
                    return new SolidColorBrush(Colors.Red);
                // States not listed above fall back to white, the same as NoUse.
                default:
                    return new SolidColorBrush(Colors.White);
            }
        }

        public object ConvertBack(object value, Type targetType,
      object parameter, System.Globalization.CultureInfo culture)
        {
            return false;
        }
    }

}
