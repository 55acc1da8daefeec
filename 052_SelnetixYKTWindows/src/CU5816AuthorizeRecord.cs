/*
 * Extends the base authorization row with the fields the CU5816 view shows: door indexes, an
 * open-door count, privilege, state and a holiday limit, each with a localized or formatted
 * description. The DoorIndexList, OpenDoorCount, State and HolidayLimit setters also raise their
 * description property. CreateCardAuthorize copies only base-class values into a new
 * CardAuthorize, so these five fields are not carried over.
 */
using System.Collections.Generic;
using System.Text;
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using Selnetix.YKT.Comm;
using Selnetix.DataBase;
using Selnetix.Language;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// CU5816授权记录
    /// </summary>
    public class CU5816AuthorizeRecord : AuthorizeRecord
    {
        #region Properties
        /// <summary>
        /// 门索引列表
        /// </summary>
        public HashSet<int> DoorIndexList
        {
            get { return m_DoorIndexList; }
            set
            {
                m_DoorIndexList = value;
                OnPropertyChanged("DoorIndexList");
                OnPropertyChanged("DoorIndexDes");
            }
        }
        /// <summary>
        /// 门索引描述
        /// </summary>
        public string DoorIndexDes
        {
            get
            {
                string tmpStr = string.Empty;
                // Each index gets the localized suffix and a slash, in the set's enumeration
                // order; for indexes 1 and 3 with suffix S the loop builds "1S/3S/" and the
                // trailing slash is then cut, leaving "1S/3S". An empty set gives an empty string.
                foreach (int item in DoorIndexList)
                {
                    tmpStr += string.Format("{0}{1}/", item, LanguageManager.GetString(CommKey.Comm_Key2866));
                }
                if (!string.IsNullOrWhiteSpace(tmpStr))
                {
                    tmpStr = tmpStr.Substring(0, tmpStr.Length - 1);
                }
                return tmpStr;
            }
        }

        /// <summary>
        /// 开门次数
        /// </summary>
        public int OpenDoorCount
        {
            get { return m_OpenDoorCount; }
            set
            {
                m_OpenDoorCount = value;
                OnPropertyChanged("OpenDoorCount");
                OnPropertyChanged("OpenDoorCountDes");
            }
        }
        /// <summary>
        /// 开门次数描述
        /// </summary>
        public string OpenDoorCountDes
        {
            get
            {
                // The count 65535 is not shown as a number but replaced by a localized text; any
                // other count is shown as its digits.
                if (OpenDoorCount == 65535)
                {
                    return LanguageManager.GetString(CommKey.Comm_Key2514);
                }
                return OpenDoorCount.ToString();
            }
        }
        /// <summary>
        /// 权限
        /// </summary>
        public AuthorizePrivilege Privilege
        {
            get { return m_Privilege; }
            set { m_Privilege = value; OnPropertyChanged("Privilege"); }
        }
        /// <summary>
        /// 权限描述
        /// </summary>
        public string PrivilegeDes
        {
            get { return LanguageManager.GetString(Privilege); }
        }
        /// <summary>
        /// 状态
        /// </summary>
        public AuthorizeStatus State
        {
            get { return m_State; }
            set { m_State = value; OnPropertyChanged("State"); OnPropertyChanged("StateDes"); }
        }
        /// <summary>
        /// 状态描述
        /// </summary>
        public string StateDes
        {
            // State is translated through the language manager each time the text is read.
            get { return LanguageManager.GetString(State); }
        }
        /// <summary>
        /// 假日限制
        /// </summary>
        public bool HolidayLimit
        {
            get { return m_HolidayLimit; }
            set { m_HolidayLimit = value; OnPropertyChanged("HolidayLimit"); OnPropertyChanged("HolidayLimitDes"); }
        }
        /// <summary>
        /// 假日限制描述
        /// </summary>
        public string HolidayLimitDes
        {
            // The Yes or No text is looked up in the current language on each read.
            get { return LanguageManager.GetString(HolidayLimit ? CommKey.Comm_Yes : CommKey.Comm_No); }
        }
        #endregion

        #region fields
        /// <summary>
        /// 门索引列表
        /// </summary>
        private HashSet<int> m_DoorIndexList;
        /// <summary>
        /// 开门次数
        /// </summary>
        private int m_OpenDoorCount;
        /// <summary>
        /// 权限
        /// </summary>
        private AuthorizePrivilege m_Privilege;
        /// <summary>
        /// 状态
        /// </summary>
        private AuthorizeStatus m_State;
        /// <summary>
        /// 假日限制
        /// </summary>
        private bool m_HolidayLimit;
        #endregion

        #region Ctor
        /// <summary>
        /// CU5816授权记录
        /// </summary>
        public CU5816AuthorizeRecord()
        {
            // Starting with an empty set lets DoorIndexDes read the list before any index is
            // added.
            DoorIndexList = new HashSet<int>();
        }
        #endregion

        /// <summary>
        /// 创建级卡授权
        /// </summary>
        public override CardAuthorize CreateCardAuthorize()
        {
            // Copied are the ID, name, device and door GUIDs, personnel and card IDs, card number,
            // password, SDID and parameters; the start, validity, create and modify times are not
            // copied.
            CardAuthorize auth = new CardAuthorize();
            auth.ID = ID;
            auth.PersonnelName = PersonnelName;
            auth.DeviceGuid = DeviceGuid;
            auth.DoorGuid = DoorGuid;
            auth.PersonnelID = PersonnelID;
            auth.CardID = CardID;
            auth.CardNo = CardNo;
            auth.Password = Password;
            auth.SDID = SDID;
            auth.AuthorizeParams = AuthorizeParams;
            return auth;
        }
    }
}
