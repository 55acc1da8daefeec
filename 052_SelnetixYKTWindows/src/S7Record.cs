/*
 * Holds one display row with MAC, device location, personnel name, card number, creation time and
 * state, and turns such a row into a SwingCardInfo through CreateRecord. CreateRecord takes the
 * device node's identity and its first Door child, copies the row's time, state and card number,
 * and adds the person's details when a personnel node is given. CreateTime and State each
 * re-announce their text forms, CreateTimeDes and StateDes, which are computed on every read.
 */
namespace Selnetix.YKT.Windows
{
    using Selnetix.Comm;
    using Selnetix.CustomControl;
    using Selnetix.DataStructure;
    using Selnetix.Language;
    using Selnetix.S7.Struct;
    using Selnetix.YKT.Comm;
    using System;
    using System.Linq;

    public class S7Record : BaseNotifyPropertyChanged
    {
        private string m_MAC;
        private bool m_IsChecked;
        private string m_DevLocation;
        /// <summary>
        /// PersonnelName starts as "-" so a row with no person still shows a placeholder; the other
        /// text fields start as null.
        /// </summary>
        private string m_PersonnelName = "-";
        private string m_CardNo;
        private DateTime m_CreateTime;
        private StateType m_State;

        /// <summary>
        /// Returns null when dev or record is null or when dev's type is not an MJNetDevice
        /// subtype; per is optional and only adds person fields.
        /// </summary>
        public static SwingCardInfo CreateRecord(BaseViewNode dev, BaseViewNode per, S7Record record)
        {
            SwingCardInfo info = null;
            if ((dev != null) && (record != null))
            {
                Personnel personnel;
                if (BaseObject.IsSubclassOf(dev.Identity.TypeID, ObjectType.MJNetDevice))
                {
                    MJNetDevice device = dev.ObjectInfo as MJNetDevice;
                    info = new SwingCardInfo();
                    info.DeviceGuid = dev.Identity;
                    // Find returns the first child whose type is a Door subtype, or the default
                    // value when none matches.
                    IdentityGUID doorGuid = ((Container) device).Childs.ToList<IdentityGUID>().Find(c => BaseObject.IsSubclassOf(c.TypeID, ObjectType.Door));
                    info.DoorGuid = doorGuid;
                    info.CreateDateTime = record.CreateTime;
                    // The state is stored as its integer value, not as the enum.
                    info.State = (int) record.State;
                    info.MonitorType = MonitorType.Device;
                    // AccessSign, SDID and CardType are set to 1, and MonitorType to Device, for
                    // every record built here.
                    info.AccessSign = 1;
                    info.SDID = 1;
                    info.DevLocation = dev.LocationEasy;
                    info.CardNo = record.CardNo;
                    info.CardType = 1;
                    if (per != null)
                    {
                        // per.ObjectInfo must be a Personnel, because the lines below dereference
                        // the cast result directly.
                        personnel = per.ObjectInfo as Personnel;
                        info.Name = ((BaseObject) personnel).Name;
                        info.PersonnelID = ((BaseObject) personnel).ID;
                        info.PhoneNumber = personnel.PhoneNumber;
                        info.CredentialsNum = personnel.CredentialsNum;
                        info.Sex = personnel.Sex;
                        // Nation is stored as localized text rather than as its raw value.
                        info.Nation = LanguageManager.GetString(personnel.Nation);
                        info.PerLocation = per.Location;
                        // Only the last 190 characters are kept, so a 250-character location loses
                        // its first 60. PerLocation must be non-null here, since its Length is
                        // read directly.
                        if (info.PerLocation.Length > 190)
                        {
                            info.PerLocation = info.PerLocation.Substring(info.PerLocation.Length - 190);
                        }
                    }
                }
            }
            return info;
        }

        public string MAC
        {
            get
            {
                return this.m_MAC;
            }
            set
            {
                this.m_MAC = value;
                base.OnPropertyChanged("MAC");
            }
        }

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

        /// <summary>
        /// The property and its notice both use the spelling DevLoction, so bindings must use that
        /// name; it is backed by m_DevLocation.
        /// </summary>
        public string DevLoction
        {
            get
            {
                return this.m_DevLocation;
            }
            set
            {
                this.m_DevLocation = value;
                base.OnPropertyChanged("DevLoction");
            }
        }

        public string PersonnelName
        {
            get
            {
                return this.m_PersonnelName;
            }
            set
            {
                this.m_PersonnelName = value;
                base.OnPropertyChanged("PersonnelName");
            }
        }

        public string CardNo
        {
            get
            {
                return this.m_CardNo;
            }
            set
            {
                this.m_CardNo = value;
                base.OnPropertyChanged("CardNo");
            }
        }

        public DateTime CreateTime
        {
            get
            {
                return this.m_CreateTime;
            }
            set
            {
                this.m_CreateTime = value;
                base.OnPropertyChanged("CreateTime");
                base.OnPropertyChanged("CreateTimeDes");
            }
        }

        public string CreateTimeDes
        {
            get
            {
                // Four-digit year, two-digit month, day, minute and second, and a 24-hour clock
                // (HH); an unset CreateTime formats as the DateTime minimum value.
                return this.CreateTime.ToString("yyyy-MM-dd HH:mm:ss");
            }
        }

        public StateType State
        {
            get
            {
                return this.m_State;
            }
            set
            {
                this.m_State = value;
                base.OnPropertyChanged("State");
                base.OnPropertyChanged("StateDes");
            }
        }

        public string StateDes
        {
            get
            {
                // The state text is looked up on every read rather than stored, which is why
                // State's setter re-announces StateDes.
                return LanguageManager.GetString(this.State);
            }
        }
    }
}
