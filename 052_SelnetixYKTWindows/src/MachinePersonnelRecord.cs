/*
 * Carries one person between a device-side record (DevToPersonnelRecord) and the application's
 * Personnel data, and shows the person as a bindable grid row. One static Create builds a row from
 * a device record. The other builds a row from a Personnel: it converts finger templates to a
 * 1680-byte form, parses password and card number into numbers and encodes them. The instance
 * Create goes back to a device record, CreatePersonnel and UpdateToPersonnel write to Personnel,
 * and Copy moves fields to another row. Byte arrays and dictionaries are passed as references, so
 * rows and records share them.
 */
using System;
using System.Windows;
using System.Windows.Media;
using Selnetix.Comm;
using Selnetix.DataStructure;
using System.Collections.Generic;
using System.IO;
using Selnetix.YKT.Comm;
using Selnetix.Language;
using Selnetix.F370_390.SDK;

namespace Selnetix.YKT.Windows
{
    public class MachinePersonnelRecord : BaseNotifyPropertyChanged
    {
        /// <summary>
        /// The device record this row was built from. Only the device-record Create and Copy set
        /// it, so it is null for rows built from a Personnel.
        /// </summary>
        public DevToPersonnelRecord CurrentRecord { get; private set; }

        private bool m_IsChecked = false;

        /// <summary>
        /// Defaults to a dash; the device-record Create keeps the dash when the device returns a
        /// blank name.
        /// </summary>
        private string m_Name = "-";
        /// <summary>
        /// Application personnel ID, set only by the Personnel-based Create; the device-side ID is
        /// MachinePeronnelID.
        /// </summary>
        public int PersonnelID { get; set; }
        /// <summary>
        /// Zero means no password: PasswordDes shows a dash, and CreatePersonnel and
        /// UpdateToPersonnel store an empty string.
        /// </summary>
        private uint m_Password = 0;
                

        /// <summary>
        /// Zero means no card, which CardNoDes shows as a dash.
        /// </summary>
        private uint m_CardNo = 0;

        public bool IsChecked
        {
            get
            {
                return m_IsChecked;
            }
            set
            {
                m_IsChecked = value;
                this.OnPropertyChanged("IsChecked");
            }
        }

        public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                m_Name = value;
                this.OnPropertyChanged("Name");
            }
        }

        public uint Password
        {
            get
            {
                return m_Password;
            }
            set
            {
                m_Password = value;
                this.OnPropertyChanged("Password");
            }
        }

        /// <summary>
        /// Encoded password bytes. The Personnel-based Create replaces them with
        /// F370_390_Util.getPWD output only when the parsed password is above zero.
        /// </summary>
        public byte[] PasswordData
        {
            get;
            set;
        }

        /// <summary>
        /// Encoded card bytes. The Personnel-based Create encodes with getCardV2 when its encrypt
        /// flag is true (the default) and with getCard otherwise.
        /// </summary>
        public byte[] CardNoData
        {
            get;
            set;
        }

            
        private int m_MachinePeronnelID;

        private MachinePrivilege m_MachinePrivilege;

        private FeatureType m_Feature = FeatureType.None;

        /// <summary>
        /// Display text only, set by the device-record Create: either a localized message or a
        /// start and end date range.
        /// </summary>
        private string m_ValidityTime;

        public string ValidityTime
        {
            get
            {
                return m_ValidityTime;
            }
            set
            {
                m_ValidityTime = value;
                this.OnPropertyChanged("ValidityTime");
            }
        }

        /// <summary>
        /// Display text of the seven weekly pass-time values joined by full-width commas, set by
        /// the device-record Create.
        /// </summary>
        private string m_TimeInterval;

        public string TimeInterval
        {
            get
            {
                return m_TimeInterval;
            }
            set
            {
                m_TimeInterval = value;
                this.OnPropertyChanged("TimeInterval");
            }
        }

        /// <summary>
        /// Starts true (see m_IsDownload); changing it also refreshes ForegroundBrush.
        /// </summary>
        public bool IsDownload
        {
            get
            {
                return m_IsDownload;
            }
            set
            {
                m_IsDownload = value;
                this.OnPropertyChanged("IsDownload");
                this.OnPropertyChanged("ForegroundBrush");
            }
        }

        /// <summary>
        /// Red-orange text while IsDownload is true and white otherwise; the red-orange brush is
        /// created anew on each read.
        /// </summary>
        public SolidColorBrush ForegroundBrush
        {
            get
            {
                if (this.IsDownload)
                {
                    return new SolidColorBrush(Color.FromRgb(254,76,64));
                }
                return Brushes.White;
            }
        }

        public bool IsUse 
        { 
            get; 
            set; 
        }
                
        /// <summary>
        /// Finger templates keyed by an integer index. The Personnel-based Create replaces each
        /// entry with a 1680-byte form.
        /// </summary>
        public Dictionary<int, Byte[]> FingerData
        {
            get;
            set;
        }

        public byte[] FaceData
        {
            get;
            set;
        }

        private YKTResultCode m_ResultCode = YKTResultCode.Unkown;
        public YKTResultCode ResultCode
        {
            get
            {
                return m_ResultCode;
            }
            set
            {
                m_ResultCode = value;
                this.OnPropertyChanged("ResultCode");
                this.OnPropertyChanged("ResultDes");
                this.OnPropertyChanged("ResultBrush");
            }
        }


        /// <summary>
        /// Empty for a value outside the YKTResultCode enum. Codes IsOK accepts show their own
        /// localized text, and other defined codes are placed into a localized template.
        /// </summary>
        public string ResultDes
        {
            get
            {
                if (Enum.IsDefined(typeof(YKTResultCode), (int)this.ResultCode))
                {
                    if (YKTResultCodeHelper.IsOK(this.ResultCode))
                    {
                        return LanguageManager.GetString(this.ResultCode);
                    }

                    return string.Format(string.Format(LanguageManager.GetString(CommKey.Comm_Key3273), LanguageManager.GetString(this.ResultCode)));
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Returns the shared static brushes: lime for codes IsOK accepts and red otherwise.
        /// </summary>
        public SolidColorBrush ResultBrush
        {
            get
            {
                if (YKTResultCodeHelper.IsOK(this.ResultCode))
                {
                    return Brushes.Lime;
                }

                return Brushes.Red;
            }
        }
        /// <summary>
        /// A dash for 0, otherwise the number as text; for example 1234 gives "1234".
        /// </summary>
        public string PasswordDes
        {
            get
            {
                if (Password>0)
                {
                    return Password.ToString();
                }
                return "-";
            }
        }

        public uint CardNo
        {
            get
            {
                return m_CardNo;
            }
            set
            {
                m_CardNo = value;
                this.OnPropertyChanged("CardNo");
                this.OnPropertyChanged("CardNoDes");
            }
        }

        public string CardNoDes
        {
            get
            {
                if (this.CardNo>0)
                {
                    return this.CardNo.ToString();
                }
                return "-";
            }
        }
        public int MachinePeronnelID
        {
            get
            {
                return m_MachinePeronnelID;
            }
            set
            {
                m_MachinePeronnelID = value;
                this.OnPropertyChanged("MachinePeronnelID");
            }
        }

        public MachinePrivilege MachinePrivilege
        {
            get
            {
                return m_MachinePrivilege;
            }
            set
            {
                m_MachinePrivilege = value;
                this.OnPropertyChanged("UserType");
                this.OnPropertyChanged("UserTypeDes");
            }
        }


        /// <summary>
        /// Localized text of MachinePrivilege; the MachinePrivilege setter raises a notification
        /// under this name.
        /// </summary>
        public string UserTypeDes
        {
            get
            {
                return LanguageManager.GetString(this.MachinePrivilege);
            }
        }


        /// <summary>
        /// Used as a flag set: the Personnel-based Create tests the Face bit with a bitwise AND.
        /// The setter also notifies the three counts, but the counts are stored separately and not
        /// derived from Feature.
        /// </summary>
        public FeatureType Feature
        {
            get
            {
                return m_Feature;
            }
            set
            {
                m_Feature = value;
                this.OnPropertyChanged("Feature");
                this.OnPropertyChanged("FingerCount");
                this.OnPropertyChanged("FaceCount");
                this.OnPropertyChanged("PalmveinCount");
            }
        }

        /// <summary>
        /// Plain counts copied between rows and records. Only the Personnel-based Create computes
        /// them from the data it holds.
        /// </summary>
        public int FingerCount
        {
            get;
            set;
        }

        public int FaceCount
        {
            get;
            set;
        }

        public int PalmveinCount
        {
            get;
            set;
        }

        public Dictionary<int, byte[]> PalmveinData
        {
            get;
            set;
        }

        /// <summary>
        /// Starts true, so new rows use the red-orange foreground until IsDownload is cleared.
        /// </summary>
        private bool m_IsDownload = true;

        /// <summary>
        /// Builds a new device record from this row, sharing its buffers. Both branches copy the
        /// same fields. Only the default branch also sets all seven weekly pass-time entries to 1;
        /// with useReadCardMachine set, the week buffer stays as the new record initializes it.
        /// </summary>
        public DevToPersonnelRecord Create(bool useReadCardMachine=false)
        {
            var record = new DevToPersonnelRecord();

            if (useReadCardMachine==false)
            {
                record.Name = this.Name;
                record.PersonnelID = this.MachinePeronnelID;
                record.MachinePrivilege = this.MachinePrivilege;
                record.IsUse = this.IsUse;
                record.Password = this.Password;
                record.CardNo = this.CardNo;
                record.CardNoData = this.CardNoData;
                record.FingerBuffer = this.FingerData;
                record.FaceBuffer = this.FaceData;
                record.CardNoData = this.CardNoData;
                record.PasswordData = this.PasswordData;
                record.Feature = this.Feature;
                record.PalmveinBuffer = this.PalmveinData;
                record.FaceCount = this.FaceCount;
                record.FingerCount = this.FingerCount;
                record.PalmveinCount = this.PalmveinCount;

                // The buffer is read right after construction, so DevToPersonnelRecord must
                // already allocate it. Any length other than seven skips the fill.
                if (record.WeekPassTimeBuffer.Length == 7)
                {
                    record.WeekPassTimeBuffer[0] = 1;
                    record.WeekPassTimeBuffer[1] = 1;
                    record.WeekPassTimeBuffer[2] = 1;
                    record.WeekPassTimeBuffer[3] = 1;
                    record.WeekPassTimeBuffer[4] = 1;
                    record.WeekPassTimeBuffer[5] = 1;
                    record.WeekPassTimeBuffer[6] = 1;
                }
            }
            else
            {
                record.Name = this.Name;
                record.PersonnelID = this.MachinePeronnelID;
                record.MachinePrivilege = this.MachinePrivilege;
                record.IsUse = this.IsUse;
                record.Password = this.Password;
                record.CardNo = this.CardNo;
                record.CardNoData = this.CardNoData;
                record.FingerBuffer = this.FingerData;
                record.FaceBuffer = this.FaceData;
                record.CardNoData = this.CardNoData;
                record.PasswordData = this.PasswordData;
                record.Feature = this.Feature;
                record.PalmveinBuffer = this.PalmveinData;
                record.FaceCount = this.FaceCount;
                record.FingerCount = this.FingerCount;
                record.PalmveinCount = this.PalmveinCount;
                record.MachinePrivilege = this.MachinePrivilege;
                record.IsUse = this.IsUse;
                record.Name = this.Name;
                record.Password = this.Password;
                record.CardNo = this.CardNo;
                record.CardNoData = this.CardNoData;
                record.FingerBuffer = this.FingerData;
                record.FaceBuffer = this.FaceData;
                record.CardNoData = this.CardNoData;
                record.PasswordData = this.PasswordData;
                record.Feature = this.Feature;
                record.PalmveinBuffer = this.PalmveinData;
                record.FaceCount = this.FaceCount;
                record.FingerCount = this.FingerCount;
                record.PalmveinCount = this.PalmveinCount;
            }
            
            
            return record;
        }

        /// <summary>
        /// 创建人员记录
        /// </summary>
        /// <returns></returns>
        public Personnel CreatePersonnel()
        {
            // The result is used without a null check, so BaseObject.Create has to return a
            // Personnel for this type.
            var personnel = BaseObject.Create(ObjectType.Personnel) as Personnel;

            // For example, 0 becomes an empty string and 1234 becomes "1234".
            var passWord = this.Password == 0 ? string.Empty : this.Password.ToString();

            personnel.Name = this.Name;
            personnel.MachineID = this.MachinePeronnelID;
            personnel.Password = passWord;
            personnel.MachinePrivilege = (int)this.MachinePrivilege;
            personnel.FingerData = this.FingerData;
            personnel.FaceData = this.FaceData;
            personnel.PasswordData = this.PasswordData;
            personnel.CardNoData = this.CardNoData;
            personnel.FeatureType = (int)this.Feature;
            // Each call assigns a fresh GUID, so two personnel created from the same row have
            // different FaceID values.
            personnel.FaceID = Guid.NewGuid().ToString();
            personnel.PalmveinData = this.PalmveinData;

            return personnel;
        }

        /// <summary>
        /// 更新到人员管理
        /// </summary>
        /// <param name="personnel"></param>
        public void UpdateToPersonnel(Personnel personnel)
        {
            // A null personnel is ignored. Unlike CreatePersonnel, this leaves FaceID unchanged.
            if (personnel!=null)
            {
                var passWord = this.Password == 0 ? string.Empty : this.Password.ToString();

                personnel.Name = this.Name;
                personnel.FeatureType = (int)this.Feature;
                personnel.MachineID = this.MachinePeronnelID;
                personnel.Password = passWord;
                personnel.MachinePrivilege = (int)this.MachinePrivilege;
                personnel.FingerData = this.FingerData;
                personnel.FaceData = this.FaceData;
                personnel.PasswordData = this.PasswordData;
                personnel.CardNoData = this.CardNoData;
                personnel.PalmveinData = this.PalmveinData;
            }
        }

        /// <summary>
        /// Copies this row's fields into tmpRecord and does nothing when it is null. IsChecked,
        /// PersonnelID, ValidityTime, TimeInterval, IsDownload and ResultCode are not copied. The
        /// byte arrays and dictionaries end up shared by both rows.
        /// </summary>
        public void Copy(MachinePersonnelRecord tmpRecord)
        {
            if (tmpRecord!=null)
            {
                tmpRecord.CurrentRecord = this.CurrentRecord;
                tmpRecord.CardNo = this.CardNo;
                tmpRecord.Password = this.Password;
                tmpRecord.MachinePeronnelID = this.MachinePeronnelID;
                tmpRecord.MachinePrivilege = this.MachinePrivilege;
                tmpRecord.IsUse = this.IsUse;
                tmpRecord.FingerData = this.FingerData;
                tmpRecord.FaceData = this.FaceData;
                tmpRecord.PasswordData = this.PasswordData;
                tmpRecord.CardNoData = this.CardNoData;
                tmpRecord.Feature = this.Feature;
                tmpRecord.Name = this.Name;
                tmpRecord.PalmveinData = this.PalmveinData;
                tmpRecord.FaceCount = this.FaceCount;
                tmpRecord.FingerCount = this.FingerCount;
                tmpRecord.PalmveinCount = this.PalmveinCount;
            }
        }

        /// <summary>
        /// Builds a row from a device record, which must not be null.
        /// </summary>
        public static MachinePersonnelRecord Create(DevToPersonnelRecord record)
        {
            var machinePersonnel = new MachinePersonnelRecord();
            machinePersonnel.CurrentRecord = record;
            machinePersonnel.CardNo = record.CardNo;
            machinePersonnel.Password = record.Password;
            machinePersonnel.MachinePeronnelID = record.PersonnelID;
            machinePersonnel.MachinePrivilege = record.MachinePrivilege;
            machinePersonnel.IsUse = record.IsUse;
            machinePersonnel.FingerData = record.FingerBuffer;
            machinePersonnel.FaceData = record.FaceBuffer;
            machinePersonnel.PasswordData = record.PasswordData;
            machinePersonnel.CardNoData = record.CardNoData;
            machinePersonnel.Feature = record.Feature;
            machinePersonnel.PalmveinData = record.PalmveinBuffer;
            machinePersonnel.FaceCount = record.FaceCount;
            machinePersonnel.FingerCount = record.FingerCount;
            machinePersonnel.PalmveinCount = record.PalmveinCount;

            // If either the start or the end equals DateTime.MinValue or the other sentinel date
            // checked here, a localized message is shown. Otherwise both dates appear in
            // yyyy-MM-dd form joined by " - ".
            if (record.StartTime==DateTime.MinValue || record.StartTime==new DateTime(1899, 12, 30) || record.EndTime==DateTime.MinValue || record.EndTime==new DateTime(1899, 12, 30))
            {
                machinePersonnel.ValidityTime = LanguageManager.GetString(CommKey.Comm_Key2514);
            }
            else
            {
                machinePersonnel.ValidityTime = string.Format("{0} - {1}", record.StartTime.ToString("yyyy-MM-dd"), record.EndTime.ToString("yyyy-MM-dd"));
            }
            
            // WeekPassTimeBuffer must hold at least seven entries. For example, all ones gives
            // 1，1，1，1，1，1，1.
            machinePersonnel.TimeInterval = string.Format("{0}，{1}，{2}，{3}，{4}，{5}，{6}", 
                  record.WeekPassTimeBuffer[0], 
                  record.WeekPassTimeBuffer[1],
                  record.WeekPassTimeBuffer[2],
                  record.WeekPassTimeBuffer[3],
                  record.WeekPassTimeBuffer[4],
                  record.WeekPassTimeBuffer[5],
                  record.WeekPassTimeBuffer[6]);

            // A blank device name keeps the dash default.
            if (!string.IsNullOrWhiteSpace(record.Name))
            {
                machinePersonnel.Name = record.Name;
            }

            return machinePersonnel;
        }

        /// <summary>
        /// Builds a row from application personnel data, which must not be null. Finger templates
        /// are normalized to 1680 bytes. The password and the first bound card number are parsed as
        /// unsigned integers and encoded, and encrypt selects the card encoding.
        /// </summary>
        public static MachinePersonnelRecord Create(Personnel personnel, bool encrypt = true)
        {
            var tmpRecord = new MachinePersonnelRecord();
            tmpRecord.Name = personnel.Name;
            tmpRecord.MachinePeronnelID = personnel.MachineID;
            tmpRecord.MachinePrivilege = (MachinePrivilege)personnel.MachinePrivilege;
            tmpRecord.FaceData = personnel.FaceData;
            tmpRecord.PasswordData = personnel.PasswordData;
            tmpRecord.CardNoData = personnel.CardNoData;
            tmpRecord.Feature = (FeatureType)personnel.FeatureType;
            tmpRecord.PersonnelID = personnel.ID;
            tmpRecord.PalmveinData = personnel.PalmveinData;
            // Starts as an empty dictionary, so FingerData is not null even when the personnel has
            // no templates.
            tmpRecord.FingerData = new Dictionary<int, byte[]>();
            if (personnel.FingerData != null)
            {
                Dictionary<int, byte[]> tmp = new Dictionary<int, byte[]>();
                foreach (var item in personnel.FingerData)
                {
                    // Sums the bytes from offset 1388 to the end. A 1680-byte template with a zero
                    // sum goes through AST2500_ToFK; with a non-zero sum it is kept as is.
                    long sum = 0;
                    for (int i = 1388; i < item.Value.Length; i++)
                    {
                        sum += item.Value[i];
                    }
                    if (item.Value.Length == 1680)
                    {
                        if (sum == 0)
                        {
                            // The conversion gets a copy, so the personnel's own array is not
                            // passed to it.
                            byte[] temp = new byte[item.Value.Length];
                            Array.Copy(item.Value, temp, temp.Length);
                            F370_390.SDK.Gather.FingerGatherSDK.AST2500_ToFK(temp);
                            tmp.Add(item.Key, temp);
                        }
                        else
                        {
                            tmp.Add(item.Key, item.Value);
                        }
                    }
                    else
                    {
                        // Any other length is wrapped. The fixed header goes at offset 0 and the
                        // template at offset 80, then ConvEnrollData writes a 1680-byte result
                        // into buffer. Array.Copy throws for a template longer than 1600 bytes.
                        Byte[] buffer = new Byte[80 + 1600];
                        Byte[] temp = new Byte[80 + 1600];
                        // Fixed header bytes copied to the start of the wrapped template.
                        Byte[] fp80 = new Byte[10] { 69, 78, 82, 79, 76, 76, 70, 80, 1, 40 };

                        Array.Copy(fp80, 0, temp, 0, fp80.Length);
                        Array.Copy(item.Value, 0, temp, 80, item.Value.Length);
                        F370_390.SDK.Gather.FingerGatherHelper.ConvEnrollData(temp, ref buffer, 1680);

                        tmp.Add(item.Key, buffer);
                    }
                }
                tmpRecord.FingerData = tmp;
            }
            // For example, face data with the Face flag set gives FaceCount 1, and face data
            // without the flag gives 0.
            if (personnel.FaceData != null && ((int)tmpRecord.Feature & (int)FeatureType.Face) == (int)FeatureType.Face)
            {
                tmpRecord.FaceCount = 1;
            }
            else
            {
                tmpRecord.FaceCount = 0;
            }
            // Counts the source templates; zero when FingerData is null.
            tmpRecord.FingerCount = personnel.FingerData != null ? personnel.FingerData.Count : 0;
            // Zero when PalmveinData is null, like the finger count above.
            tmpRecord.PalmveinCount = personnel.PalmveinData != null ? personnel.PalmveinData.Count : 0;


            // Password is set only when the text parses as a UInt32. For example, "0123" gives
            // 123, while "abc" or "-5" leaves Password at 0 and PasswordData as copied from
            // personnel.
            uint parsedNumber = 0;
            if (!string.IsNullOrWhiteSpace(personnel.Password))
            {
                if (UInt32.TryParse(personnel.Password, out parsedNumber))
                {
                    tmpRecord.Password = parsedNumber;

                    if (tmpRecord.Password > 0)
                    {
                        tmpRecord.PasswordData = F370_390_Util.getPWD(tmpRecord.Password.ToString());
                    }
                }
            }
            // Only the first bound card is used. A blank, non-numeric or zero card number keeps
            // CardNo at 0 and CardNoData as copied from personnel.
            var cardlist = CardHelper.Single.GetBindingCardInfo(personnel.ID);

            if (cardlist!=null && cardlist.Count>0 && !string.IsNullOrWhiteSpace(cardlist[0].CardNo))
            {
                parsedNumber = 0;

                if (UInt32.TryParse(cardlist[0].CardNo, out parsedNumber))
                {
                    tmpRecord.CardNo = parsedNumber;
                    if (tmpRecord.CardNo > 0)
                    {
                        if (encrypt)
                        {
                            tmpRecord.CardNoData = F370_390_Util.getCardV2(tmpRecord.CardNo.ToString());
                        }
                        else
                        {
                            tmpRecord.CardNoData = F370_390_Util.getCard(tmpRecord.CardNo.ToString());
                        }
                    }
                }
            }

            return tmpRecord;
        }
    }
}
