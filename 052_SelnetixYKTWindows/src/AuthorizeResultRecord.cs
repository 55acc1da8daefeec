/*
 * Holds one row of an authorization result for display: the person, card number, location, door,
 * model, granted content and outcome code. Each settable text or code property stores its value
 * and signals a change. ResultStr and TextBrush have no backing field and are worked out from
 * ResultCode on every read.
 */
using System.Text;
using System.Windows.Media;
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Windows
{
    public class AuthorizeResultRecord : BaseNotifyPropertyChanged
    {
        private string m_Name;
        /// <summary>
        /// 人员姓名
        /// </summary>
        public string Name
        {
            get { return m_Name; }
            set
            {
                m_Name = value;
                OnPropertyChanged("Name");
            }
        }

        private string m_CardNo;
        /// <summary>
        /// 卡号
        /// </summary>
        public string CardNo
        {
            get { return m_CardNo; }
            set
            {
                // The text goes through ulong and back, so it is stored in a standard form:
                // "00123" or " 123 " becomes "123". Null, "", "-5", "12a" or anything above
                // ulong.MaxValue stores an empty string rather than the raw input.
                ulong realValue = 0;
                if (ulong.TryParse(value, out realValue))
                {
                    m_CardNo = realValue.ToString();
                }
                else
                {
                    m_CardNo = string.Empty;
                }
                OnPropertyChanged("CardNo");
            }
        }

        /// <summary>
        /// Starts as "-" so a row shows a placeholder until content is assigned.
        /// </summary>
        private string m_AuthorozeContent = "-";
        /// <summary>
        /// 授权内容
        /// </summary>
        public string AuthorozeContent
        {
            get { return m_AuthorozeContent; }
            set
            {
                m_AuthorozeContent = value;
                OnPropertyChanged("AuthorozeContent");
            }
        }

        private string m_Location;
        /// <summary>
        /// 位置
        /// </summary>
        public string Location
        {
            get { return m_Location; }
            set
            {
                m_Location = value;
                OnPropertyChanged("Location");
            }
        }

        private YKTResultCode m_ResultCode;
        /// <summary>
        /// 结果值
        /// </summary>
        public YKTResultCode ResultCode
        {
            get { return m_ResultCode; }
            set
            {
                m_ResultCode = value;
                OnPropertyChanged("ResultCode");
                // ResultStr and TextBrush are computed from ResultCode, so they are signalled here
                // too. Without these lines a bound view would keep showing the old text and
                // colour.
                OnPropertyChanged("ResultStr");
                OnPropertyChanged("TextBrush");
            }
        }

        /// <summary>
        /// 结果值
        /// </summary>
        public string ResultStr
        {
            get
            {
                // A success code maps to one fixed localized text, and any other code is looked up
                // by its own value. string.Format turns a null lookup result into an empty string.
                if (YKTResultCodeHelper.IsOK(ResultCode))
                {
                    return LanguageManager.GetString(CommKey.Comm_Key1889);
                }
                return string.Format("{0}", LanguageManager.GetString(ResultCode));
            }
        }

        /// <summary>
        /// 颜色
        /// </summary>
        public SolidColorBrush TextBrush 
        {
            get 
            {
                // A new brush is built on every read: lime for a success code and red for any
                // other.
                if (YKTResultCodeHelper.IsOK(ResultCode))
                {
                    return new SolidColorBrush(Colors.Lime);
                }
                else
                {
                    return new SolidColorBrush(Colors.Red);
                }
            }
        }

        private string m_Model;
        public string Model 
        {
            get { return m_Model; }
            set 
            {
               m_Model=value; 
               OnPropertyChanged("Model");
            }
        }

        /// <summary>
        /// PersonnelID and Door are plain auto-properties and raise no change signal.
        /// </summary>
        public int PersonnelID { get; set; }

        public IdentityGUID Door { get; set; }
    }
}
