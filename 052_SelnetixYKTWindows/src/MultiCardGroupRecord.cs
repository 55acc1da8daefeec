/*
 * Models one multi-card group: its number, group type, header text, selected mode and the
 * personnel assigned to it. Each instance gets its own mode list and an empty personnel collection
 * in the constructor. CreateEmptyList builds a numbered run of such groups. Header, SelectedMode
 * and Items notify bound views; GroupNum, GroupType and ModeList do not.
 */
using Selnetix.Comm;
using Selnetix.FC8800.Struct;
using Selnetix.Language;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Selnetix.YKT.Windows
{
    public class MultiCardGroupRecord : BaseNotifyPropertyChanged
    {
        public const int MAX_ITEM = 8;

        public MultiCardGroupRecord()
        {
            // ModeList is filled per instance, so each group's selector has its own list of
            // MutilCardMode entries.
            ModeList = CommHelper.Fill<MutilCardMode>();
            Items = new ObservableCollection<BasePeronnelInfo>();
        }

        public ObservableCollection<KeyValuePair<MutilCardMode, string>> ModeList { get; set; }

        public int GroupNum { get; set; }

        public GroupType GroupType { get; set; }

        private string m_Header;
        public string Header
        {
            get { return m_Header; }
            set { m_Header = value; OnPropertyChanged("Header"); }
        }

        private MutilCardMode m_SelectedMode;
        public MutilCardMode SelectedMode
        {
            get { return m_SelectedMode; }
            set { m_SelectedMode = value; OnPropertyChanged("SelectedMode"); }
        }

        private ObservableCollection<BasePeronnelInfo> m_Items;
        public ObservableCollection<BasePeronnelInfo> Items
        {
            get { return m_Items; }
            set { m_Items = value; OnPropertyChanged("Items"); }
        }

        /// <summary>
        /// Groups are numbered from 1, and each header is prefix + number + suffix. For example,
        /// count 3 with prefix "Group " and an empty suffix gives "Group 1", "Group 2" and "Group
        /// 3". A count of 0 or less returns an empty collection.
        /// </summary>
        public static ObservableCollection<MultiCardGroupRecord> CreateEmptyList(int count, string prefix, string suffix, GroupType groupType = GroupType.GroupA)
        {
            ObservableCollection<MultiCardGroupRecord> result = new ObservableCollection<MultiCardGroupRecord>();
            for (int i = 1; i <= count; i++)
            {
                MultiCardGroupRecord multiCardGroupRecord = new MultiCardGroupRecord();
                multiCardGroupRecord.GroupNum = i;
                multiCardGroupRecord.GroupType = groupType;
                multiCardGroupRecord.Header = string.Format("{0}{1}{2}", prefix, i, suffix);
                result.Add(multiCardGroupRecord);
            }
            return result;
        }
    }
}
