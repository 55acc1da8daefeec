    /*
     * Holds one row of an attendance-class result: a person's name, the name of that person's
     * parent node, and a result code. From the code it derives a localized text and a Lime or Red
     * brush. The node constructor fills the row in one step, and setting ResultCode also raises
     * change notices for the two derived values, since both are computed on every read rather than
     * stored.
     */
    using Selnetix.Comm;
    using Selnetix.CustomControl;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using System.Text;
using System.Windows.Media;

namespace Selnetix.YKT.Windows
{
    public class AttendanceClassesResultRecord:BaseNotifyPropertyChanged
    {
        public AttendanceClassesResultRecord()
        {
        }

        /// <summary>
        /// Requires node, its ObjectInfo, its Parent and the parent's ObjectInfo to be non-null;
        /// Department takes the parent's name, not the node's.
        /// </summary>
        public AttendanceClassesResultRecord(BaseViewNode node, YKTResultCode resultCode)
        {
            this.Name = node .ObjectInfo .Name ;
            this.Department = node.Parent.ObjectInfo.Name;
            this.ResultCode = resultCode;
        }
        private string m_Name;
        public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                m_Name = value;
                OnPropertyChanged("Name");
            }
        }
        private string m_Department;
        public string Department
        {
            get
            {
                return m_Department;
            }
            set
            {
                m_Department = value;
                OnPropertyChanged("Department");
            }
        }
        private YKTResultCode m_ResultCode;
        public YKTResultCode ResultCode
        {
            get
            {
                return m_ResultCode;
            }
            set
            {
                m_ResultCode = value;
                OnPropertyChanged("ResultCode");
                // ResultStr and TextBrush have no backing field, so they must be announced here or
                // a bound view keeps the old text and colour.
                OnPropertyChanged("ResultStr");
                OnPropertyChanged("TextBrush");
            }
        }

        public string ResultStr
        {
            get
            {
                return LanguageManager.GetString(ResultCode);
            }
        }

        public Brush TextBrush
        {
            get
            {
                // IsOK alone decides the colour: Lime when it holds, Red for every other code.
                if (ResultCode .IsOK ())
                {
                    return Brushes.Lime;
                }
                return Brushes.Red;
            }
        }
    }
}
