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
        /// <summary>
        /// Decides whether a device-tree item is shown for the mode given in the converter
        /// parameter.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be an ObjectType; any other value makes the cast throw.
            ObjectType moudleType = (ObjectType)value;
            // The parameter must be an integer string; a null or non-numeric parameter throws
            // here.
            int paramValue = int.Parse(parameter.ToString());
            // Types outside the access-controller family are always visible.
            if (BaseObject.IsSubclassOf(moudleType, DataStructure.ObjectType.YKT_AccessController))
            {
                switch (moudleType)
                {
                    case DataStructure.ObjectType.YKT_MJ:     //门禁
                    case DataStructure.ObjectType.YKT_MJ_HisenR10N:
                    case DataStructure.ObjectType.YKT_MJ_Qualcomm:
                    case DataStructure.ObjectType.YKT_MJ_Serial:
                    case DataStructure.ObjectType.YKT_MJ_HisenR308:
                    case DataStructure.ObjectType.YKT_MJ_SD10N:
                    case DataStructure.ObjectType.YKT_MJ_SD5N:
                        // Controllers themselves show for every parameter value.
                        return Visibility.Visible;
                    case DataStructure.ObjectType.YKT_MJ_Reader:
                    case DataStructure.ObjectType.YKT_MJ_HisenR308_Reader:  
                    case DataStructure.ObjectType.YKT_MJ_HisenR10N_Reader:
                    case DataStructure.ObjectType.YKT_MJ_Qualcomm_Reader:
                    case DataStructure.ObjectType.YKT_MJ_Serial_Reader:
                    case DataStructure.ObjectType.YKT_MJ_SD10N_Reader:
                    case DataStructure.ObjectType.YKT_MJ_SD5N_Reader:
                        // Readers show only for parameter 1 or 2.
                        return paramValue == 1 || paramValue == 2 ? Visibility.Visible : Visibility.Collapsed;
                    case DataStructure.ObjectType.YKT_MJ_Button:
                    case DataStructure.ObjectType.YKT_MJ_HisenR308_Button:
                    case DataStructure.ObjectType.YKT_MJ_HisenR10N_Button:
                    case DataStructure.ObjectType.YKT_MJ_Qualcomm_Button:
                    case DataStructure.ObjectType.YKT_MJ_Serial_button:
                    case DataStructure.ObjectType.YKT_MJ_SD10N_Button:
                    case DataStructure.ObjectType.YKT_MJ_SD5N_Button:
                        // Buttons show only for parameter 1, so parameter 2 shows controllers and
                        // readers but not buttons.
                        return paramValue == 1 ? Visibility.Visible : Visibility.Collapsed;
                }
            }

            // Access-controller types not listed in the switch also fall through to visible.
            return Visibility.Visible;
        }

        /// <summary>
        /// One-way converter; the value returned here is not a Visibility.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return false;
        }
    }


}
