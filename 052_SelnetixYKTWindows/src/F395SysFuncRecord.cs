/*
 * Builds checkable rows for system functions, either one per SysFuncType value or a numbered run
 * of rows sharing a name prefix. Each row carries a display name, an optional SysFuncType tag and
 * a checked flag. Name and IsChecked raise change notices; Tag does not.
 */
namespace Selnetix.YKT.Windows
{
    using Selnetix.Comm;
    using Selnetix.F398.Struct;
    using Selnetix.Language;
    using System;
    using System.Collections.Generic;

    public class F395SysFuncRecord : BaseNotifyPropertyChanged
    {
        private string m_Name;
        private bool m_IsChecked;

        /// <summary>
        /// With isAll false the list is empty; with isAll true every function
        /// except None is listed, in enum order.
        /// </summary>
        public static List<F395SysFuncRecord> CreateEmptyList(bool isAll = false)
        {
            List<F395SysFuncRecord> list = new List<F395SysFuncRecord>();
            foreach (SysFuncType type in Enum.GetValues(typeof(SysFuncType)))
            {
                if (type == SysFuncType.None)
                {
                    continue;
                }
                if (isAll)
                {
                    F395SysFuncRecord record2 = new F395SysFuncRecord();
                    record2.Tag = type;
                    // The label is the localized function text followed by a full-width colon.
                    record2.Name = string.Format("{0}：", LanguageManager.GetString(type));
                    list.Add(record2);
                }
            }
            return list;
        }

        public static List<F395SysFuncRecord> CreateEmptyList(string name, int count)
        {
            List<F395SysFuncRecord> list = new List<F395SysFuncRecord>();
            // Numbering runs from 1 to count, so name "Door" with count 3 gives Door1, Door2 and
            // Door3; a count of zero or less yields an empty list. Rows built here keep Tag at its
            // default value.
            for (int i = 1; i <= count; i++)
            {
                F395SysFuncRecord item = new F395SysFuncRecord();
                item.Name = string.Format("{0}{1}", name, i);
                list.Add(item);
            }
            return list;
        }

        public string Name
        {
            get
            {
                return this.m_Name;
            }
            set
            {
                this.m_Name = value;
                base.OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// Auto-property with no change notice; of the two factories, only the isAll branch of the
        /// first one sets it.
        /// </summary>
        public SysFuncType Tag { get; set; }

        public bool IsChecked
        {
            get
            {
                return this.m_IsChecked;
            }
            set
            {
                this.m_IsChecked = value;
                base.OnPropertyChanged("IsChecked");
            }
        }
    }
}
