/*
 * Three one-way WPF value converters. The first maps an object type plus a numeric parameter to a
 * Visibility, the second maps a business type to a Visibility, and the third maps a password
 * question to a bool. None of them converts back; each ConvertBack returns false.
 */
using System;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Data;
using Selnetix.Communication;
using Selnetix.Comm;
using Selnetix.Mellatro.Struct;
using Selnetix.Mellatro.Protocol;
using Selnetix.FC8800.Protocol;
using Selnetix.FC8800.Struct;
using Selnetix.F398.Struct;
using Selnetix.YKT.Protocol;
using Selnetix.DataBase;
using Selnetix.DataStructure;
using Selnetix.Config;
using Selnetix.F370_390.SDK;
using IPCameraSDK;
using Selnetix.Language;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Windows
{
    class DeviceTypeConvertToVisibilyConverter : IValueConverter
    {
        #region IValueConverter 成员

        /// <summary>
        /// value must be a boxed ObjectType, or the unboxing cast throws, and parameter must parse
        /// as an int. Example: MJNetDevice with parameter "3" gives Visible, while the same type
        /// with "2" gives Collapsed. Any other object type is Collapsed whatever the parameter.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            ObjectType sourceType = (ObjectType)value;
            int index = int.Parse(parameter.ToString());
            switch (sourceType)
            {
                case ObjectType.MJNetDevice:
                    return index == 3 ? Visibility.Visible : Visibility.Collapsed;
                default:
                    return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// No reverse conversion is done; false is returned whatever the input.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return false;
        }

        #endregion
    }

    class BusinessTypeConvertToVisibilyConverter : IValueConverter
    {
        #region IValueConverter 成员

        /// <summary>
        /// Collapsed only for BusinessType.View; every other business type gives Visible.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Selnetix.CustomControl.BusinessType businessType = (Selnetix.CustomControl.BusinessType)value;
            return businessType == Selnetix.CustomControl.BusinessType.View ? Visibility.Collapsed : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return false;
        }

        #endregion
    }

    class QuestionConvertToVisibilyConverter : IValueConverter
    {
        #region IValueConverter 成员

        /// <summary>
        /// Returns a bool rather than a Visibility: false for PwdQuestion.Unknown, true for any
        /// other question.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            PwdQuestion businessType = (PwdQuestion)value;
            return businessType == PwdQuestion.Unknown ? false : true;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return false;
        }

        #endregion
    }
}
