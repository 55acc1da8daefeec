/*
 * Binds one F398 face-device person record to a WPF list and converts it to and from the device's
 * PersonnelInfo and the data layer's Personnel. Setters also notify their paired description or
 * brush properties. Those properties turn marker values into display text: a pass count of
 * PASSCOUNT_MAX and any date before 1980 both show the Comm_Key2514 string. Unset dates are
 * DateTime.MinValue inside this record and -1 in PersonnelInfo. A true use flag in
 * CreatePersonnelF398 or UpdatePersonnelF398 selects those markers. The savePhoto flags let
 * callers move records without the Base64 photo.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.F398.Struct;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Media;

namespace Selnetix.YKT.Windows
{
    public class PersonnelRecordF398 : BaseNotifyPropertyChanged
    {
        //ID
        private string m_ID;
        public string ID
        {
            get { return m_ID; }
            set { m_ID = value; OnPropertyChanged("ID"); }
        }
        //姓名
        private string m_Name;
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; OnPropertyChanged("Name"); }
        }
        //卡号
        private string m_IC_NO;
        public string IC_NO
        {
            get { return m_IC_NO; }
            set { m_IC_NO = value; OnPropertyChanged("IC_NO"); }
        }
        private string m_ID_NO;
        /// <summary>
        /// ID_NO
        /// </summary>
        public string ID_NO
        {
            get { return m_ID_NO; }
            set { m_ID_NO = value; OnPropertyChanged("ID_NO"); }
        }
        private string m_Photo;
        /// <summary>
        /// 个人照片
        /// </summary>
        public string Photo
        {
            get { return m_Photo; }
            set { m_Photo = value; OnPropertyChanged("Photo"); }
        }

        /// <summary>
        /// Marker pass count: it is stored when usePassCount is true and is shown as the
        /// Comm_Key2514 text instead of the number.
        /// </summary>
        private const int PASSCOUNT_MAX = 10000;
        private long m_PassCount;
        /// <summary>
        /// 通道数
        /// </summary>
        public long PassCount
        {
            get { return m_PassCount; }
            // PassCountDes is computed from this value, so it is raised too.
            set { m_PassCount = value; OnPropertyChanged("PassCount"); OnPropertyChanged("PassCountDes"); }
        }
        public string PassCountDes
        {
            get 
            {
                // Only the exact value 10000 maps to the text; 9999 or 10001 print as numbers.
                if (PassCount == PASSCOUNT_MAX)
                {
                    return LanguageManager.GetString(CommKey.Comm_Key2514);
                }
                return PassCount.ToString();
            }
        }
        private DateTime m_StartTs;
        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime StartTs
        {
            get { return m_StartTs; }
            set { m_StartTs = value; OnPropertyChanged("StartTs"); OnPropertyChanged("StartTsDes"); }
        }
        public string StartTsDes
        {
            get
            {
                // Any year before 1980 counts as unset, which covers the DateTime.MinValue stored
                // by UpdatePersonnelF398.
                if (StartTs.Year < 1980)
                {
                    return LanguageManager.GetString(CommKey.Comm_Key2514);
                }
                return StartTs.ToString("yyyy-MM-dd HH:mm:ss"); 
            }
        }
        private DateTime m_EndTs;
        /// <summary>
        ///结束时间
        /// </summary>
        public DateTime EndTs
        {
            get { return m_EndTs; }
            set { m_EndTs = value; OnPropertyChanged("EndTs"); OnPropertyChanged("EndTsDes"); }
        }
        public string EndTsDes
        {
            get
            {
                // Same before-1980 rule as StartTsDes.
                if (EndTs.Year < 1980)
                {
                    return LanguageManager.GetString(CommKey.Comm_Key2514);
                }
                return EndTs.ToString("yyyy-MM-dd HH:mm:ss");
            }
        }
        private bool m_IsVisitor;
        /// <summary>
        /// 是否访客用户
        /// </summary>
        public bool IsVisitor
        {
            get { return m_IsVisitor; }
            set { m_IsVisitor = value; OnPropertyChanged("IsVisitor"); OnPropertyChanged("IsVisitorDes"); }
        }
        public string IsVisitorDes
        {
            get 
            {
                // The Yes/No text follows IsVisitor, whose setter raises this property.
                if (!IsVisitor)
                {
                    return LanguageManager.GetString(CommKey.Comm_No);
                }
                return LanguageManager.GetString(CommKey.Comm_Yes);
            }
        }

        private bool m_IsChecked;
        public bool IsChecked
        {
            get { return m_IsChecked; }
            set { m_IsChecked = value; this.OnPropertyChanged("IsChecked"); }
        }

        private bool m_IsDownload;
        /// <summary>
        /// 设备端是否已经下载人脸
        /// </summary>
        public bool IsDownload
        {
            get { return m_IsDownload; }
            // Raises ForegroundBrush too, because the row colour is computed from this flag.
            set { m_IsDownload = value; this.OnPropertyChanged("IsDownload"); OnPropertyChanged("ForegroundBrush"); }
        }

        private YKTResultCode m_ResultCode = YKTResultCode.Unkown;
        public YKTResultCode ResultCode
        {
            get { return m_ResultCode; }
            set { m_ResultCode = value; this.OnPropertyChanged("ResultCode"); OnPropertyChanged("ResultDes"); OnPropertyChanged("ResultBrush"); }
        }
        public string ResultDes
        {
            get
            {
                // Undefined enum values give an empty string. Success codes show their own text,
                // and failure text is inserted into the Comm_Key3273 format string.
                if (Enum.IsDefined(typeof(YKTResultCode), ResultCode))
                {
                    if (YKTResultCodeHelper.IsOK(ResultCode))
                    {
                        return LanguageManager.GetString(ResultCode);
                    }
                    else
                    {
                        return string.Format(string.Format(LanguageManager.GetString(CommKey.Comm_Key3273), LanguageManager.GetString(ResultCode)));
                    }
                }

                return string.Empty;
            }
        }
        public SolidColorBrush ResultBrush
        {
            get
            {
                // Lime when IsOK accepts the code, and red for every other code.
                if (YKTResultCodeHelper.IsOK(ResultCode))
                {
                    return Brushes.Lime;
                }
                else
                {
                    return Brushes.Red;
                }
            }
        }

        public SolidColorBrush ForegroundBrush
        {
            get
            {
                // A new coloured brush while the flag is set, and the shared white brush
                // otherwise.
                if (IsDownload)
                {
                    return new SolidColorBrush(Color.FromRgb(254, 76, 64));
                }
                else
                {
                    return Brushes.White;
                }
            }
        }

        /// <summary>
        /// PersonnelRecordF398--》Personnel
        /// </summary>
        /// <param name="personnel"></param>
        public void UpdateToPersonnel(Personnel personnel)
        {
            // Only name, face ID, credential number and, when non-blank, the photo are written. A
            // null personnel is ignored, and a blank photo leaves the existing portrait. The
            // record's ID becomes FaceID, which CreatePersonnelF398 reads back as id.
            if (personnel != null)
            {
                personnel.Name = Name;
                personnel.FaceID = ID;
                personnel.CredentialsNum = ID_NO;
                if (!string.IsNullOrWhiteSpace(Photo))
                {
                    personnel.HeadPortraitBuff = System.Convert.FromBase64String(Photo);
                }
            }
        }

        /// <summary>
        /// 根据当前记录生成Personnel
        /// </summary>
        /// <returns></returns>
        public Personnel CreatePersonnel()
        {
            Personnel personnel = DataStructure.BaseObject.Create(ObjectType.Personnel) as Personnel;
            // A blank photo keeps the new personnel's default buffer, as UpdateToPersonnel does;
            // a malformed one makes this throw before any field is set.
            byte[] photoBuff = string.IsNullOrWhiteSpace(Photo) ? personnel.HeadPortraitBuff : System.Convert.FromBase64String(Photo);
            // The record's ID becomes the face ID and the credential type is reset to its default.
            // Face recognition is switched on whether or not a photo was given.
            personnel.Name = Name;
            personnel.FaceID = ID;
            personnel.CredentialsType = default(CredentialsType);
            personnel.CredentialsNum = ID_NO;
            personnel.HeadPortraitBuff = photoBuff;
            personnel.UseFaceRecognition = true;
            return personnel;
        }

        /// <summary>
        /// PersonnelRecordF398--》PersonnelInfo
        /// </summary>
        /// <param name="savePhoto"></param>
        /// <returns></returns>
        public PersonnelInfo ConvertToPersonnelInfo(bool savePhoto = true)
        {
            PersonnelInfo info = new PersonnelInfo();
            // ID_NO on the device info is filled from this record's ID_NO, not from the card
            // number.
            info.ID_NO = ID_NO;
            info.id = ID;
            info.name = Name;
            info.IC_NO = IC_NO;
            info.passCount = PassCount;
            // An unset start or end, held as DateTime.MinValue, is sent as -1; other times go
            // through ConvertDateTimeZone.
            info.startTs = StartTs == DateTime.MinValue ? -1 : FormatConvertHelper.ConvertDateTimeZone(StartTs);
            info.endTs = EndTs == DateTime.MinValue ? -1 : FormatConvertHelper.ConvertDateTimeZone(EndTs);
            info.visitor = IsVisitor;
            // With savePhoto false, photo is left at PersonnelInfo's default, so the record goes
            // out without an image.
            if (savePhoto)
            {
                info.photo = Photo;
            }
            return info;
        }

        /// <summary>
        /// Personnel --》PersonnelInfo
        /// </summary>
        /// <returns></returns>
        public static PersonnelInfo CreatePersonnelF398(Personnel personnel, bool useBegin, DateTime startTime, bool useEnd, DateTime endTime, bool usePassCount, int passCount, bool useVisitor)
        {
            //获取卡号信息
            List<Card> cards = CardHelper.Single.GetBindingCardInfo(personnel.ID);
            PersonnelInfo personInfo = new PersonnelInfo();
            // The first bound card supplies IC_NO even if its number is blank; with no card, IC_NO
            // is not set.
            if (cards != null && cards.Count > 0)
            {
                personInfo.IC_NO = cards[0].CardNo;
            }
            personInfo.id = personnel.FaceID;
            personInfo.name = personnel.Name;
            personInfo.ID_NO = personnel.CredentialsNum;
            // A true flag selects the marker: usePassCount true stores 10000 and ignores
            // passCount, and useBegin and useEnd likewise send -1 and ignore their times.
            personInfo.passCount = usePassCount ? PASSCOUNT_MAX : passCount;
            // Base64 of the head portrait; a null buffer makes ToBase64String throw
            // ArgumentNullException.
            personInfo.photo = System.Convert.ToBase64String(personnel.HeadPortraitBuff);
            personInfo.startTs = useBegin ? -1 : FormatConvertHelper.ConvertDateTimeZone(startTime);
            personInfo.endTs = useEnd ? -1 : FormatConvertHelper.ConvertDateTimeZone(endTime);
            personInfo.visitor = useVisitor;
            return personInfo;
        }

        public void UpdatePersonnelF398(bool useBegin, DateTime startTime, bool useEnd, DateTime endTime, bool usePassCount, int passCount, bool useVisitor)
        {
            // Mirrors CreatePersonnelF398 on this record. A true flag stores 10000 or
            // DateTime.MinValue, which the description properties then show as the Comm_Key2514
            // text.
            PassCount = usePassCount ? PASSCOUNT_MAX : passCount;
            StartTs = useBegin ? DateTime.MinValue : startTime;
            EndTs = useEnd ? DateTime.MinValue : endTime;
            IsVisitor = useVisitor;
        }

        public static PersonnelRecordF398 Create(PersonnelInfo personnelF398, bool savePhoto = true)
        {
            PersonnelRecordF398 personnel = new PersonnelRecordF398();
            personnel.ID = personnelF398.id;
            personnel.Name = personnelF398.name;
            personnel.IC_NO = personnelF398.IC_NO;
            personnel.ID_NO = personnelF398.ID_NO;
            personnel.PassCount = personnelF398.passCount;
            // Timestamps are passed to ConvertDateTime in their decimal string form.
            personnel.StartTs = Selnetix.Comm.FormatConvertHelper.ConvertDateTime(personnelF398.startTs.ToString());
            personnel.EndTs = Selnetix.Comm.FormatConvertHelper.ConvertDateTime(personnelF398.endTs.ToString());
            personnel.IsVisitor = personnelF398.visitor;
            // With savePhoto false, Photo stays null, so a later UpdateToPersonnel leaves the
            // existing portrait alone.
            if (savePhoto)
            {
                personnel.Photo = personnelF398.photo;
            }
            return personnel;
        }
    }
}
