/*
 * Base row for one card authorization as shown in the authorization lists: plain properties carry
 * the IDs, GUIDs and parameters that identify the authorization, and notifying properties carry
 * the values a view binds to. Several display properties turn a raw value into text, showing "-"
 * for a password of 0 or for an unset start or validity time. The card number is normalized as it
 * is stored. CreateCardAuthorize is the hook a device-specific subclass overrides to turn the row
 * back into a CardAuthorize, and the base returns null.
 */
using System;
using Selnetix.Comm;
using Selnetix.DataStructure;
using System.Windows.Media;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// 授权记录
    /// </summary>
    public class AuthorizeRecord : BaseNotifyPropertyChanged
    {
        #region Properties
        /// <summary>
        /// 信息ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 设备GUID
        /// </summary>
        public IdentityGUID DeviceGuid { get; set; }
        /// <summary>
        /// 门GUID
        /// </summary>
        public IdentityGUID DoorGuid { get; set; }
        /// <summary>
        /// 时段ID
        /// </summary>
        public int SDID { get; set; }
        /// <summary>
        /// 人员ID
        /// </summary>
        public int PersonnelID { get; set; }
        /// <summary>
        /// 卡ID
        /// </summary>
        public int CardID { get; set; }
        /// <summary>
        /// 参数
        /// </summary>
        public IStructSerializable AuthorizeParams { get; set; }
        /// <summary>
        /// 卡号
        /// </summary>
        public string CardNo
        {
            get { return m_CardNo; }
            set
            {
                ulong tmpResult;
                // The value is parsed as an unsigned 64-bit number and stored in its canonical
                // form, so "000123" becomes "123" and " 42 " becomes "42". Anything that does not
                // parse, such as letters, null, an empty string or a value beyond the ulong range,
                // is stored as an empty string.
                if (ulong.TryParse(value, out tmpResult))
                {
                    m_CardNo = tmpResult.ToString();
                }
                else
                {
                    m_CardNo = string.Empty;
                }
                // The notification is raised in both branches, so a rejected value also refreshes
                // the binding to show the cleared number.
                OnPropertyChanged("CardNo");
            }
        }
        /// <summary>
        /// 卡密码
        /// </summary>
        public uint Password
        {
            get { return m_Password; }
            // Raises PasswordDes too, since its text depends on Password.
            set { m_Password = value; OnPropertyChanged("Password"); OnPropertyChanged("PasswordDes"); }
        }
        /// <summary>
        /// 卡密码描述
        /// </summary>
        public string PasswordDes
        {
            get
            {
                // A password of 0 is shown as "-", any other value as its decimal digits.
                if (Password > 0)
                {
                    return Password.ToString();
                }
                return "-";
            }
        }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateTime
        {
            get { return m_CreateTime; }
            set { m_CreateTime = value; OnPropertyChanged("CreateTime"); }
        }
        /// <summary>
        /// 创建时间描述
        /// </summary>
        public string CreateTimeDes
        {
            get { return CreateTime.ToString("yyyy-MM-dd HH:mm:ss"); }
        }
        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime ModifyTime
        {
            get { return m_ModifyTime; }
            set { m_ModifyTime = value; OnPropertyChanged("ModifyTime"); }
        }
        /// <summary>
        /// 修改时间描述
        /// </summary>
        public string ModifyTimeDes
        {
            get { return ModifyTime.ToString("yyyy-MM-dd HH:mm:ss"); }
        }
        /// <summary>
        /// 失效时间
        /// </summary>
        public DateTime ValidityTime
        {
            get { return m_ValidityTime; }
            set
            {
                m_ValidityTime = value;
                OnPropertyChanged("ValidityTime");
                OnPropertyChanged("ValidityTimeDes");
            }
        }
        /// <summary>
        /// 失效时间描述
        /// </summary>
        public string ValidityTimeDes
        {
            get
            {
                // DateTime.MinValue is the default of an unset DateTime field, so a validity time
                // never assigned shows "-" instead of the year-one date.
                if (ValidityTime == DateTime.MinValue)
                {
                    return "-";
                }
                // Any other time is formatted as year-month-day with a 24-hour clock and seconds.
                return ValidityTime.ToString("yyyy-MM-dd HH:mm:ss");
            }
        }
        /// <summary>
        /// 生效时间
        /// </summary>
        public DateTime StartTime
        {
            get { return m_StartTime; }
            set
            {
                m_StartTime = value;
                OnPropertyChanged("StartTime");
                OnPropertyChanged("StartTimeDes");
            }
        }
        /// <summary>
        /// 生效时间描述
        /// </summary>
        public string StartTimeDes
        {
            get
            {
                // Same rule as ValidityTimeDes: an unset start time shows "-".
                if (StartTime == DateTime.MinValue)
                {
                    return "-";
                }
                return StartTime.ToString("yyyy-MM-dd HH:mm:ss");
            }
        }
        /// <summary>
        /// 头像
        /// </summary>
        public ImageSource HeadPortrait
        {
            get { return m_HeadPortrait; }
            set { m_HeadPortrait = value; OnPropertyChanged("HeadPortrait"); }
        }
        /// <summary>
        /// 姓名
        /// </summary>
        public string PersonnelName
        {
            // The backing field starts as "-", so a row whose name was never set shows a dash.
            get { return m_PersonnelName; }
            set { m_PersonnelName = value; OnPropertyChanged("PersonnelName"); }
        }
        /// <summary>
        /// 门名称
        /// </summary>
        public string DoorName
        {
            get { return m_DoorName; }
            set { m_DoorName = value; OnPropertyChanged("DoorName"); }
        }
        /// <summary>
        /// 型号
        /// </summary>
        public string Model
        {
            get { return m_Model; }
            set { m_Model = value; OnPropertyChanged("Model"); }
        }

        /// <summary>
        /// 位置
        /// </summary>
        public string Location
        {
            get { return m_Location; }
            set { m_Location = value; OnPropertyChanged("Location"); }
        }
        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsChecked
        {
            get { return m_IsChecked; }
            set { m_IsChecked = value; OnPropertyChanged("IsChecked"); }
        }
        #endregion

        #region fields
        /// <summary>
        /// 卡号
        /// </summary>
        private string m_CardNo;
        /// <summary>
        /// 卡密码
        /// </summary>
        private uint m_Password;
        /// <summary>
        /// 创建时间
        /// </summary>
        private DateTime m_CreateTime;
        /// <summary>
        /// 修改时间
        /// </summary>
        private DateTime m_ModifyTime;
        /// <summary>
        /// 失效时间
        /// </summary>
        private DateTime m_ValidityTime;
        /// <summary>
        /// 生效时间
        /// </summary>
        private DateTime m_StartTime;
        /// <summary>
        /// 头像
        /// </summary>
        private ImageSource m_HeadPortrait;
        /// <summary>
        /// 姓名
        /// </summary>
        private string m_PersonnelName = "-";
        /// <summary>
        /// 门名称
        /// </summary>
        private string m_DoorName;
        /// <summary>
        /// 型号
        /// </summary>
        private string m_Model;
        /// <summary>
        /// 位置
        /// </summary>
        private string m_Location;
        /// <summary>
        /// 是否选中
        /// </summary>
        private bool m_IsChecked;
        #endregion

        /// <summary>
        /// 创建级卡授权
        /// </summary>
        public virtual CardAuthorize CreateCardAuthorize()
        {
            // The base builds no CardAuthorize; CU5816AuthorizeRecord overrides this, while
            // F390AuthorizeRecord does not and so also returns null.
            return null;
        }
    }
}
