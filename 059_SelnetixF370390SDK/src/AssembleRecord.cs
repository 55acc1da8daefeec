/*
 * Represents one selectable time-slot entry with a checked flag, a display name and a slot number,
 * and raises a change notification when any of them is set. Read and Write serialize the three
 * values through BaseParseUtility in the fixed order flag, name, number, so the two methods must
 * be changed together.
 */
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using Selnetix.Comm;

namespace Selnetix.F370_390.SDK
{
    public class AssembleRecord : BaseNotifyPropertyChanged, IStructSerializable
    {
        public AssembleRecord() { }

        /// <summary>
        /// Used to build the five default slots, with tag as the slot number and name as its
        /// display text.
        /// </summary>
        public AssembleRecord(int tag, string name)
        {
            Tag = tag;
            Name = name;
        }

        /// <summary>
        /// 是否选中
        /// </summary>
        private bool m_IsChecked;
        public bool IsChecked
        {
            get
            {
                return m_IsChecked;
            }
            set
            {
                this.m_IsChecked = value;
                this.OnPropertyChanged("IsChecked");
            }
        }
        /// <summary>
        /// 名称
        /// </summary>
        private string m_Name;
        public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                this.m_Name = value;
                this.OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// 索引(时段号) 1--5
        /// </summary>
        private int m_Tag;
        /// <summary>
        /// The checked Tag values are joined as decimal digits into a combination number, so a
        /// value above 9 would add more than one digit.
        /// </summary>
        public int Tag
        {
            get
            {
                return m_Tag;
            }
            set
            {
                this.m_Tag = value;
                this.OnPropertyChanged("Tag");
            }
        }

        #region IStructSerializable 成员

        /// <summary>
        /// Reads the fields in the same order Write emits them; offSet ends just past the Tag
        /// value.
        /// </summary>
        public void Read(byte[] buffer, ref int offSet)
        {
            this.IsChecked = BaseParseUtility.ReadBoolean(buffer, ref offSet);
            this.Name = BaseParseUtility.ReadString(buffer, ref offSet);
            this.Tag = BaseParseUtility.ReadInt32(buffer, ref offSet);
        }

        public byte[] Write()
        {
            MemoryStream stream = new MemoryStream();
            BaseParseUtility.WriteObject(stream, this.IsChecked);
            BaseParseUtility.WriteObject(stream, this.Name);
            BaseParseUtility.WriteObject(stream, this.Tag);
            return stream.ToArray();
        }

        #endregion
    }
}
