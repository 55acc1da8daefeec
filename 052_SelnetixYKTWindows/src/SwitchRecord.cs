/*
 * A named, checkable switch entry, optionally tagged with a KeyboardHeadType. Two factories build
 * lists of entries: one from every KeyboardHeadType except None, with alternating direction names,
 * and one from a base name plus a running number.
 */
using Selnetix.Comm;
using Selnetix.FC8800.Struct;
using Selnetix.Language;
using System;
using System.Collections.Generic;
using System.Text;

namespace Selnetix.YKT.Windows
{
    public class SwitchRecord : BaseNotifyPropertyChanged
    {
        private string m_Name;
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; OnPropertyChanged("Name"); }
        }

        public KeyboardHeadType Tag { get; set; }

        private bool m_IsChecked;
        public bool IsChecked
        {
            get { return m_IsChecked; }
            set { m_IsChecked = value; OnPropertyChanged("IsChecked"); }
        }

        public static List<SwitchRecord> CreateEmptyList()
        {
            int index01 = 1;
            int index02 = 1;
            List<SwitchRecord> result = new List<SwitchRecord>();
            // Enum.GetValues returns the values sorted by their numeric value, which sets the
            // order of the alternating names.
            foreach (KeyboardHeadType item in Enum.GetValues(typeof(KeyboardHeadType)))
            {
                if (item != KeyboardHeadType.None)
                {
                    SwitchRecord switchRecord = new SwitchRecord();
                    switchRecord.Tag = item;
                    // The text is built as direction + localized Comm_Key422 text + pair number.
                    // Odd positions use Out and even positions use IN, and the number goes up
                    // after each IN. So the first four entries are Out 1, IN 1, Out 2, IN 2.
                    switchRecord.Name = string.Format("{0}{2}{1}", index01 % 2 == 0 ? LanguageManager.GetString(AccessSignType.IN) : LanguageManager.GetString(AccessSignType.Out), index02, LanguageManager.GetString(CommKey.Comm_Key422));
                    result.Add(switchRecord);
                    if (index01 % 2 == 0)
                    {
                        index02++;
                    }
                    index01++;
                }
            }
            return result;
        }

        /// <summary>
        /// Entries are named name + 1 up to name + count, with no Tag set. A count of 0 or less
        /// returns an empty list.
        /// </summary>
        public static List<SwitchRecord> CreateEmptyList(string name, int count)
        {
            List<SwitchRecord> result = new List<SwitchRecord>();
            for (int i = 1; i <= count; i++)
            {
                SwitchRecord switchRecord = new SwitchRecord();
                switchRecord.Name = string.Format("{0}{1}", name, i);
                result.Add(switchRecord);
            }
            return result;
        }
    }
}
