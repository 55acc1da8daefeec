/*
 * A converter that maps an ObjectType value to a Visibility. Every path, including the MJNetDevice
 * and MJSerialPortDevice device branch, returns Visibility.Visible. The converter parameter must
 * parse as an integer, although the result does not depend on it. ConvertBack returns false.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Selnetix.DataStructure;
using System.Windows.Data;
using Selnetix.CustomControl;
using Selnetix.YKT.Comm;
using Selnetix.Language;
using Selnetix.YKT.Protocol;
using Selnetix.DataBase;
using Selnetix.Config;

namespace Selnetix.YKT.Windows
{
    //转换成可视化
    internal class ModelConvertToVisibilyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be a boxed ObjectType, or this cast throws.
            ObjectType moudleType = (ObjectType)value;
            // The parameter must be a non-null integer string, otherwise ToString or int.Parse
            // throws.
            int paramValue = int.Parse(parameter.ToString());
            // This device-subtype check only chooses the switch, and the result is Visible either
            // way.
            if (BaseObject.IsSubclassOf(moudleType, DataStructure.ObjectType.Device))
            {
                switch (moudleType)
                {
                    case DataStructure.ObjectType.MJNetDevice:     //门禁
                    case DataStructure.ObjectType.MJSerialPortDevice:
                        return Visibility.Visible;
                }
            }

            return Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Returns a fixed false whatever it is given.
            return false;
        }
    }


}
