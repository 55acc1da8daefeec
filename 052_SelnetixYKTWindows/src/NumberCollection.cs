using System;
using System.Collections.Generic;
using System.Windows.Markup;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// XAML markup extension: {yktcc:NumberCollection Max=255, Min=1, Space=1} gives the numbers
    /// Min, Min+Space, ... up to Max as a ComboBox's items. The items are bytes, the type of the
    /// door seconds (OpenDoorSecond, AlarmSecond) the ComboBoxes select, so a stored value finds
    /// its item.
    /// </summary>
    [MarkupExtensionReturnType(typeof(List<byte>))]
    public class NumberCollection : MarkupExtension
    {
        public byte Max { get; set; }

        public byte Min { get; set; }

        public byte Space { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            List<byte> list = new List<byte>();
            for (int i = Min; i <= Max; i += Space)
            {
                list.Add((byte)i);
            }
            return list;
        }
    }
}
