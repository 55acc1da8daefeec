/*
 * An authorization record variant that adds a card user type, a holiday-limit flag held as UseType
 * and a permission limit to the inherited AuthorizeRecord fields. The setters raise change
 * notices; UseHolidayLimit also raises HolidayTypeDes so its yes/no text refreshes.
 * CreateCardAuthorize maps the record to the data layer's CardAuthorize.
 */
using Selnetix.Mellatro.Struct;
using System.Text;

namespace Selnetix.YKT.Windows
{
    public class DKAuthorizeRecord : AuthorizeRecord
    {
        private CardUserType m_AuthorizeType;
        public CardUserType AuthorizeType
        {
            get { return m_AuthorizeType; }
            set { m_AuthorizeType = value; OnPropertyChanged("AuthorizeType"); }
        }

        public string AuthorizeTypeDes
        {
            get { return Selnetix.Language.LanguageManager.GetString(AuthorizeType); }
        }

        private UseType m_UseHolidayLimit;
        public UseType UseHolidayLimit
        {
            get { return m_UseHolidayLimit; }
            set { m_UseHolidayLimit = value; OnPropertyChanged("UseHolidayLimit"); OnPropertyChanged("HolidayTypeDes"); }
        }

        public string HolidayTypeDes
        {
            get
            {
                // Every UseType value other than Yes shows as the localized "no" text.
                if (UseHolidayLimit != UseType.Yes)
                {
                    return Selnetix.Language.LanguageManager.GetString(Selnetix.Language.CommKey.Comm_No);
                }
                return Selnetix.Language.LanguageManager.GetString(Selnetix.Language.CommKey.Comm_Yes);
            }
        }

        private int m_PermissionLimit;
        public int PermissionLimit
        {
            get { return m_PermissionLimit; }
            set { m_PermissionLimit = value; OnPropertyChanged("PermissionLimit"); }
        }

        /// <summary>
        /// Only the inherited identity, card, password, SDID and AuthorizeParams values are copied.
        /// AuthorizeType, UseHolidayLimit and PermissionLimit do not reach the CardAuthorize.
        /// </summary>
        public override Selnetix.DataStructure.CardAuthorize CreateCardAuthorize()
        {
            Selnetix.DataStructure.CardAuthorize cardAuthorize = new Selnetix.DataStructure.CardAuthorize();
            cardAuthorize.ID = ID;
            cardAuthorize.PersonnelName = PersonnelName;

            cardAuthorize.DeviceGuid = DeviceGuid;
            cardAuthorize.DoorGuid = DoorGuid;
            cardAuthorize.PersonnelID = PersonnelID;

            cardAuthorize.CardID = CardID;
            cardAuthorize.CardNo = CardNo;
            cardAuthorize.Password = Password;

            cardAuthorize.SDID = SDID;
            cardAuthorize.AuthorizeParams = AuthorizeParams;

            return cardAuthorize;
        }
    }
}
