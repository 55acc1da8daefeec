/*
 * A checkable choice of one AuthorizeGroup for opening the door. ConvertToByte folds a list of
 * these choices into a single byte.
 */
using Selnetix.Comm;
using Selnetix.Mellatro.Struct;
using System.Collections.Generic;

namespace Selnetix.YKT.Windows
{
    /// <summary>开门组别选择</summary>
    public class PassageOfTimeRecord : BaseNotifyPropertyChanged
    {
        private string m_Name;
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; OnPropertyChanged("Name"); }
        }

        private bool m_IsChecked;
        public bool IsChecked
        {
            get { return m_IsChecked; }
            set { m_IsChecked = value; OnPropertyChanged("IsChecked"); }
        }

        public AuthorizeGroup Group { get; set; }

        /// <summary>
        /// The Group values of the unchecked records are ORed together; checked records add
        /// nothing. For example, unchecked groups with values 1 and 4 give 5. A null or empty list,
        /// or one where every record is checked, gives 0. The cast to byte keeps only the low 8
        /// bits of each value.
        /// </summary>
        public static byte ConvertToByte(List<PassageOfTimeRecord> records)
        {
            byte tmpByte = 0;
            if (records != null && records.Count > 0)
            {
                List<PassageOfTimeRecord> temp = records.FindAll(c => !c.IsChecked);
                if (temp != null && temp.Count > 0)
                {
                    temp.ForEach(c => tmpByte = (byte)((int)c.Group | tmpByte));
                }
            }
            return tmpByte;
        }
    }
}
