/*
 * Holds a door password with its remark, valid-until time and an authorization bit mask, raises
 * change notifications for binding, and encodes itself to bytes. The mask is mirrored in
 * DoorAuthorizeList, one checkable item per OpenDoorAuthorize value except None: setting Authorize
 * updates the checks, and Write rebuilds Authorize from the checks before encoding. Read decodes
 * password, time, remark and mask, then re-syncs the checks. Equality and hashing use the password
 * text alone.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;
using System.Collections.ObjectModel;
using Selnetix.Language;

namespace Selnetix.DataStructure
{
    [Serializable]
    public class PasswordInfo : BaseNotifyPropertyChanged, IStructSerializable,IEquatable<PasswordInfo>
    {
        /// <summary>
        /// DTime starts at the current time, and every authorization flag starts checked.
        /// </summary>
        public PasswordInfo()
        {
            DTime = DateTime.Now;
            m_DoorAuthorizeList = new ObservableCollection<ListBoxItemRecordV2>();
            ListBoxItemRecordV2 itemRecord;
            // One item per enum value; None is skipped because as a zero flag it would match every
            // mask.
            foreach (OpenDoorAuthorize each in Enum.GetValues(typeof(OpenDoorAuthorize)))
            {
                if (each == OpenDoorAuthorize.None)
                {
                    continue;
                }
                itemRecord = new ListBoxItemRecordV2();
                // The item's label is the localized name of the flag and its Tag is the flag's
                // integer value, which the mask logic below relies on.
                itemRecord.Name = LanguageManager.GetString(each);
                itemRecord.Tag = (int)each;
                itemRecord.IsChecked = true;
                DoorAuthorizeList.Add(itemRecord);
            }
        }

        /// <summary>
        /// Starts as an empty string rather than null.
        /// </summary>
        private string m_Password = string.Empty;
        /// <summary>
        /// 密码
        /// </summary>
        public string Password
        {
            get { return m_Password; }
            set
            {
                m_Password = value;
                OnPropertyChanged("Password");
            }
        }

        private string m_Remark;
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get { return m_Remark; }
            set
            {
                m_Remark = value;
                OnPropertyChanged("Remark");
            }
        }

        private DateTime m_DTime;
        /// <summary>
        /// 有效时间
        /// </summary>
        public DateTime DTime
        {
            // Changing DTime also notifies DTimeDes, because that text is derived from it.
            get { return m_DTime; }
            set
            {
                m_DTime = value;
                OnPropertyChanged("DTime");
                OnPropertyChanged("DTimeDes");
            }
        }

        /// <summary>
        /// Read-only text of DTime as year-month-day and 24-hour time.
        /// </summary>
        public string DTimeDes
        {
            get { return DTime.ToString("yyyy-MM-dd HH:mm:ss"); ; }
        }

        private int m_Authorize;
        /// <summary>
        /// Bit mask of OpenDoorAuthorize flags, kept in step with the checkboxes in
        /// DoorAuthorizeList.
        /// </summary>
        public int Authorize
        {
            get
            {
                return m_Authorize;
            }
            set
            {
                m_Authorize = value;
                // The guard covers the case where the list has been replaced with null or emptied.
                if (DoorAuthorizeList != null && DoorAuthorizeList.Count > 0)
                {
                    OpenDoorAuthorize rawAuthorize = (OpenDoorAuthorize)Authorize;
                    foreach (ListBoxItemRecordV2 each in DoorAuthorizeList)
                    {
                        // An item is checked only when all bits of its Tag are set: with Authorize
                        // 5, Tag 4 gives 5 & 4 = 4 (checked) and Tag 2 gives 0 (unchecked).
                        each.IsChecked = ((int)rawAuthorize & each.Tag) == each.Tag;
                    }
                }
            }
        }

        private ObservableCollection<ListBoxItemRecordV2> m_DoorAuthorizeList;
        /// <summary>
        /// 门权限
        /// </summary>
        public ObservableCollection<ListBoxItemRecordV2> DoorAuthorizeList
        {
            get
            {
                return m_DoorAuthorizeList;
            }
            set
            {
                m_DoorAuthorizeList = value;
                OnPropertyChanged("DoorAuthorizeList");
            }
        }

        /// <summary>
        /// The checkboxes are the source here: the mask is rebuilt from them first, so a value set
        /// earlier on Authorize is replaced by what the list shows.
        /// </summary>
        public byte[] Write()
        {
            MemoryStream memory = new MemoryStream();
            // Starts from None so only the checked flags are OR'd in; with nothing checked the
            // mask is 0.
            OpenDoorAuthorize tmpAuthorize = OpenDoorAuthorize.None;
            foreach (ListBoxItemRecordV2 each in DoorAuthorizeList)
            {
                if (each.IsChecked)
                {
                    tmpAuthorize |= (OpenDoorAuthorize)each.Tag;
                }
            }
            // Assigning through the property runs the sync loop again, which leaves the checks as
            // they were.
            Authorize = (int)tmpAuthorize;

            // Wire layout: Password, DTime, Remark, Authorize.
            BaseParseUtility.WriteObject(memory, Password);
            BaseParseUtility.WriteObject(memory, DTime);
            BaseParseUtility.WriteObject(memory, Remark);
            BaseParseUtility.WriteObject(memory, Authorize);
            return memory.ToArray();
        }

        /// <summary>
        /// Reads the four fields in write order and advances offSet past them.
        /// </summary>
        public void Read(byte[] buffer, ref int offSet)
        {
            Password = BaseParseUtility.ReadString(buffer, ref offSet);
            DTime = BaseParseUtility.ReadDateTime(buffer, ref offSet);
            Remark = BaseParseUtility.ReadString(buffer, ref offSet);
            // Setting Authorize already refreshes the checks while the list is non-empty; the loop
            // below repeats that refresh directly.
            Authorize = BaseParseUtility.ReadInt32(buffer, ref offSet);

            OpenDoorAuthorize rawAuthorize = (OpenDoorAuthorize)Authorize;
            foreach (ListBoxItemRecordV2 each in DoorAuthorizeList)
            {
                each.IsChecked = ((int)rawAuthorize & each.Tag) == each.Tag;
            }
        }

        #region IEquatable<PasswordInfo> 成员

        /// <summary>
        /// Two entries are equal when their password strings match; remark, time and mask are
        /// ignored.
        /// </summary>
        public bool Equals(PasswordInfo other)
        {
            return Password == other.Password;
        }

        #endregion

        /// <summary>
        /// Hashes the password alone, consistent with Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return Password.GetHashCode();
        }

        /// <summary>
        /// MemberwiseClone is a shallow copy, so the clone shares the same DoorAuthorizeList
        /// collection and items with the original.
        /// </summary>
        public PasswordInfo Clone()
        {
            return this.MemberwiseClone() as PasswordInfo;
        }
    }
}
