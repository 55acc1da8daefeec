/*
 * Describes one filter field: its database column, display name and filter type (Text unless
 * given), plus a list of integer/string pairs that the constructor creates empty so it is not null
 * after construction.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Windows
{
    public class FilterItem
    {
        public FilterItem(string field, string name, FilterType filterType = FilterType.Text)
        {
            this.DBField = field;
            this.Name = name;
            this.Type = filterType;
            this.EnumList = new ObservableCollection<KeyValuePair<int, string>>();
        }

        public string DBField { get; set; }

        public string Name { get; set; }

        public FilterType Type { get; set; }

        public ObservableCollection<KeyValuePair<int,string>> EnumList { get; set; }
    }
}
