/*
 * Shows or collapses an element from the card sender type, with the binding's ConverterParameter
 * choosing which sender type counts as visible.
 */
using System;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows;
using Selnetix.Comm;
using Selnetix.YKT.Windows;

namespace Selnetix.LK.PersonnelManager
{
    public class CardSenderTypeToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            CardSenderType senderType = (CardSenderType)value;
            // The parameter must parse as an int. "1" shows the element only for Keyboard; any
            // other number, such as "0" or "2", shows it only for SerialPort.
            int conditionParameter = int.Parse(parameter.ToString());
            switch (conditionParameter)
            {
                case 1: return senderType == CardSenderType.Keyboard ? Visibility.Visible : Visibility.Collapsed;
                default: return senderType == CardSenderType.SerialPort ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public object ConvertBack(object value, Type targetType,
      object parameter, System.Globalization.CultureInfo culture)
        {
            return false;
        }
    }

}
