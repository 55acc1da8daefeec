/*
 * An interval row used for authorization that adds four open-door mode checkboxes to
 * BaseTimeIntervalRecord. Mode turns the four flags into one ReadCardValidataMode value and back,
 * so a bound view edits checkboxes while the rest of the program reads or writes a single flags
 * value.
 */
using Selnetix.FC8800.Struct;

namespace Selnetix.YKT.Windows
{
    /// <summary>用于授权的时间段界面设置实体</summary>
    public class ValidataTimeIntervalRecord : BaseTimeIntervalRecord
    {
        private bool m_UseReadCard;
        public bool UseReadCard
        {
            get { return m_UseReadCard; }
            set { m_UseReadCard = value; OnPropertyChanged("UseReadCard"); }
        }
        private bool m_UsePassword;
        public bool UsePassword
        {
            get { return m_UsePassword; }
            set { m_UsePassword = value; OnPropertyChanged("UsePassword"); }
        }
        private bool m_UseCardAndPwd;
        public bool UseCardAndPwd
        {
            get { return m_UseCardAndPwd; }
            set { m_UseCardAndPwd = value; OnPropertyChanged("UseCardAndPwd"); }
        }
        private bool m_UseManualCardAndPwd;
        public bool UseManualCardAndPwd
        {
            get { return m_UseManualCardAndPwd; }
            set { m_UseManualCardAndPwd = value; OnPropertyChanged("UseManualCardAndPwd"); }
        }


        /// <summary>用于评估使用那种开门模式</summary>
        public ReadCardValidataMode Mode
        {
            get
            {
                // The result starts from ReadCardValidataMode.Node, and each checked box ORs in
                // its flag. For example, UseReadCard plus UsePassword gives ReadCard | Password.
                ReadCardValidataMode mode = ReadCardValidataMode.Node;
                if (UseReadCard)
                {
                    mode |= ReadCardValidataMode.ReadCard;
                }
                if (UsePassword)
                {
                    mode |= ReadCardValidataMode.Password;
                }
                if (UseCardAndPwd)
                {
                    mode |= ReadCardValidataMode.ReadCardAndPwd;
                }
                if (UseManualCardAndPwd)
                {
                    mode |= ReadCardValidataMode.HMCardAndPwd;
                }
                return mode;
            }
            set
            {
                var i = value;
                // Each box is set only when every bit of its flag is present in the value. Each
                // assignment raises that box's own change notice, but none is raised for Mode.
                UseReadCard = (i & ReadCardValidataMode.ReadCard) == ReadCardValidataMode.ReadCard;
                UsePassword = (i & ReadCardValidataMode.Password) == ReadCardValidataMode.Password;
                UseCardAndPwd = (i & ReadCardValidataMode.ReadCardAndPwd) == ReadCardValidataMode.ReadCardAndPwd;
                UseManualCardAndPwd = (i & ReadCardValidataMode.HMCardAndPwd) == ReadCardValidataMode.HMCardAndPwd;
            }
        }
    }
}
