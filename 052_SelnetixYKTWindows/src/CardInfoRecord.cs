/*
 * Wraps a stored card as a list row: card number, type, state, creation time, owner name and
 * password, plus localized or formatted text derived from type, state and time. The two factory
 * methods copy the card's fields and then look up its personnel ID in a shared personnel tree to
 * fill in name and password. Create searches one tree keyed by object type, while CreateV2 first
 * picks a tree by the card's service ID. When no person is found, the record keeps the default
 * name text and a password of 0.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Selnetix.Comm;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;

namespace Selnetix.YKT.Windows
{
    public class CardInfoRecord : BaseNotifyPropertyChanged
    {
        /// <summary>
        /// New records start with the current time, IC type and NoUse state, and the factories
        /// overwrite all three from the card.
        /// </summary>
        public CardInfoRecord()
        {
            CreateTime = System.DateTime.Now;
            CardType = CardType.IC;
            CardState = CardState.NoUse;
        }

        public Card CardInfo { get; set; }

        /// <summary>
        /// The default name is a fixed localized text, kept whenever no owner is found.
        /// </summary>
        private string m_Name = LanguageManager.GetString(CommKey.Comm_Key3272);
        /// <summary>
        /// 用户名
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
                // The ulong round trip drops leading zeros and surrounding spaces, so "0042"
                // becomes "42". Null, negative or non-numeric input stores an empty string.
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

        private CardType m_CardType;
        /// <summary>
        /// 卡类型
        /// </summary>
        public CardType CardType
        {
            get { return m_CardType; }
            set 
            {
                m_CardType = value;
                OnPropertyChanged("CardType");
                // CardTypeDes is derived from CardType and has no setter, so it is signalled
                // together with it, as CardStateDes and CreateTimeDes are in their setters.
                OnPropertyChanged("CardTypeDes");
            }
        }

        /// <summary>
        /// 卡类型
        /// </summary>
        public string CardTypeDes
        {
            get { return LanguageManager.GetString(CardType); }
        }

        private CardState m_CardState;
        /// <summary>
        /// 卡片状态
        /// </summary>
        public CardState CardState
        {
            get { return m_CardState; }
            set 
            {
                m_CardState = value;
                OnPropertyChanged("CardState");

                OnPropertyChanged("CardStateDes");
            }
        }

        /// <summary>
        /// 卡片状态
        /// </summary>
        public string CardStateDes 
        {
            get { return LanguageManager.GetString(CardState); }
        }

        private uint m_Password;
        /// <summary>
        /// 用户密码
        /// </summary>
        public uint Password
        {
            get { return m_Password; }
            set 
            {
                m_Password = value;
                OnPropertyChanged("Password");
            }
        }

        private bool m_IsChecked;
        /// <summary>
        /// 选择状态
        /// </summary>
        public bool IsChecked
        {
            get { return m_IsChecked; }
            set 
            {
                m_IsChecked = value;
                OnPropertyChanged("IsChecked");
            }
        }

        private System.DateTime m_CreateTime;
        /// <summary>
        /// 创建时间
        /// </summary>
        public System.DateTime CreateTime 
        {
            get { return m_CreateTime; }
            set 
            {
                m_CreateTime = value;
                OnPropertyChanged("CreateTime");
                OnPropertyChanged("CreateTimeDes");
            }
        }

        /// <summary>
        /// 创建时间
        /// </summary>
        public string CreateTimeDes 
        {
            // Gives year-month-day with a 24-hour clock to the second.
            get { return CreateTime.ToString("yyyy-MM-dd HH:mm:ss"); }
        }

        public static CardInfoRecord Create(Card cardInfo)
        {
            CardInfoRecord result = new CardInfoRecord();
            result.CardInfo = cardInfo;
            result.CardNo = cardInfo.CardNo;
            // The card's raw type and state values are cast straight to the enums. A value with no
            // matching member is kept as an unnamed enum value.
            result.CardType = (CardType)cardInfo.CardType;
            result.CardState = (CardState)cardInfo.CardState;
            result.CreateTime = cardInfo.CreateDateTime;

           

            // A personnel ID of 0 or less skips the lookup entirely, leaving the default name and
            // password 0.
            if (cardInfo.PersonnelID > 0)
            {
                Dictionary<int, BaseViewNode> personnelDic;
                if (PersonnelTreeHelper.Single.AllNodeDic
                    .TryGetValue(ObjectType.Personnel, out personnelDic))
                {
                    if (personnelDic.ContainsKey(cardInfo.PersonnelID))
                    {
                        Personnel personnel = personnelDic[cardInfo.PersonnelID].ObjectInfo as Personnel;
                        result.Name = personnel.Name;
                        uint pwd;
                        // The person's password text is parsed as a uint, so "1234" gives 1234.
                        // Empty, negative or non-numeric text leaves Password at 0, and leading
                        // zeros are lost: "0123" is stored as 123.
                        if (uint.TryParse(personnel.Password, out pwd))
                        {
                            result.Password = pwd;
                        }
                    }
                }
            }
            return result;
        }

        public static CardInfoRecord CreateV2(Card cardInfo)
        {
            CardInfoRecord result = new CardInfoRecord();
            result.CardInfo = cardInfo;
            result.CardNo = cardInfo.CardNo;
            result.CardType = (CardType)cardInfo.CardType;
            result.CardState = (CardState)cardInfo.CardState;
            result.CreateTime = cardInfo.CreateDateTime;



            // The && chain short-circuits. The service's tree is looked up only for a positive
            // personnel ID, and its personnel dictionary only when that service is present. Any
            // miss leaves the defaults.
            if (cardInfo.PersonnelID > 0
                && LKPersonnelTreeHelper.Single.AllNodeDic
                    .TryGetValue(cardInfo.ServiceID, out var dic2)
                && dic2.TryGetValue(ObjectType.Personnel, out var personnelDic))
            {
                if (personnelDic.ContainsKey(cardInfo.PersonnelID))
                {
                    Personnel personnel = personnelDic[cardInfo.PersonnelID].ObjectInfo as Personnel;
                    result.Name = personnel.Name;
                    uint pwd;
                    if (uint.TryParse(personnel.Password, out pwd))
                    {
                        result.Password = pwd;
                    }
                }

            }
            return result;
        }
    }
}
