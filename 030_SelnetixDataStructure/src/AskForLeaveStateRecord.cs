/*
 * Holds one leave type, whether it is enabled and its display name, and converts them to and from
 * bytes; AttendanceRule keeps a list of these records.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Selnetix.Comm;
using Selnetix.Language;

namespace Selnetix.DataStructure
{
    [Serializable]
    public class AskForLeaveStateRecord : BaseNotifyPropertyChanged, IStructSerializable
    {
        #region prop

        //请假的类型
        public AskForLeaveType Type
        {
            get;
            set;
        }
        //是否允许某种请假类型
        private bool m_IsChecked;

        public bool IsChecked
        {
            get { return m_IsChecked; }
            set { m_IsChecked = value; OnPropertyChanged("IsChecked"); }
        }

        //显示该种类型
        public string Name
        {
            get;
            set;
        }
        #endregion

        #region method

        public byte[] Write()
        {
            MemoryStream stream = new MemoryStream();
            stream.WriteObject(Type);
            stream.WriteObject(IsChecked);
            stream.WriteObject(Name);

            return stream.ToArray();
        }

        public void Read(byte[] buffer, ref int offSet)
        {
            // Values are read in the order Write emits them: first the type as an Int32, then the
            // enabled flag.
            Type = (AskForLeaveType)buffer.ReadInt32(ref offSet);
            IsChecked = buffer.ReadBoolean(ref offSet);
            // The stored name is read only to move the offset past it. Name is then rebuilt from
            // Type through LanguageManager, so it follows the current language.
            buffer.ReadString(ref offSet);
            Name = LanguageManager.GetString(Type);
        }
        #endregion
    }
}
