/*
 * Wraps a device person record in a WPF-bindable row that adds a selection flag, biometric counts,
 * a download flag and a result code. Each of these raises change notification, and the derived
 * text and brush properties update with it. CreatePersonnel and UpdateToPersonnel decode the
 * record's Base64 strings into a data-layer Personnel. The Create overloads build rows from
 * another device record, from a Personnel, or from an id-to-name dictionary. The two-argument
 * Create goes the other way: it encodes a Personnel plus authorisation settings into a device
 * record, converting each finger template on the way.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.F370_390.SDK;
using Selnetix.F370_390.SDK.Gather;
using Selnetix.F396.Struct;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Media;

namespace Selnetix.YKT.Windows
{
    public class MachinePersonnelRecordF396 : PersonnelRecordF396
    {
        public MachinePersonnelRecordF396():base()
        { 
        
        }
        /// <summary>
        /// Database ID of the Personnel this row came from; only the Personnel overload of Create
        /// sets it, so rows made by the other overloads keep 0.
        /// </summary>
        public int PersonnelID { get; set; }
        private bool m_IsChecked;
        public bool IsChecked
        {
            get { return m_IsChecked; }
            set { m_IsChecked = value; this.OnPropertyChanged("IsChecked"); }
        }
        /// <summary>
        /// Counts shown in the list. Only the Create overloads that take a device record or a
        /// Personnel fill them, and nothing here keeps them in step with later changes to Fps, Face
        /// or Palm.
        /// </summary>
        public int FingerCount { get; set; }
        public int FaceCount { get; set; }
        public int PalmveinCount { get; set; }
        private bool m_IsDownload;
        /// <summary>
        /// 设备端是否已经使用
        /// </summary>
        public bool IsDownload
        {
            get { return m_IsDownload; }
            // Also raises ForegroundBrush, so a bound foreground repaints when the flag flips.
            set { m_IsDownload = value; this.OnPropertyChanged("IsDownload"); OnPropertyChanged("ForegroundBrush"); }
        }
        /// <summary>
        /// Text colour for the row: a newly allocated coloured brush while IsDownload is set, and
        /// the shared white brush otherwise.
        /// </summary>
        public SolidColorBrush ForegroundBrush
        {
            get
            {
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
        public bool IsUse { get; set; }
        private YKTResultCode m_ResultCode = YKTResultCode.Unkown;
        public YKTResultCode ResultCode
        {
            get { return m_ResultCode; }
            // One assignment notifies three bindings, because ResultDes and ResultBrush are
            // computed from this value and have no setters of their own.
            set { m_ResultCode = value; this.OnPropertyChanged("ResultCode"); OnPropertyChanged("ResultDes"); OnPropertyChanged("ResultBrush"); }
        }
        public string ResultDes
        {
            get
            {
                // Values that are not members of the enum, such as a code cast from an unknown
                // integer, give an empty string. Success codes show their own text, and failure
                // text is inserted into the Comm_Key3273 format string.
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
                // Lime for codes IsOK accepts and red for every other code, using the same IsOK
                // test as ResultDes.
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
        /// <summary>
        /// 根据当前记录生成Personnel
        /// </summary>
        /// <returns></returns>
        public Personnel CreatePersonnel()
        {
            // Starts from the data layer's factory so the new object has whatever defaults it
            // assigns. Every string decoded below is Base64, and a malformed one makes
            // FromBase64String throw FormatException partway through.
            Personnel personnel = DataStructure.BaseObject.Create(ObjectType.Personnel) as Personnel;
            personnel.Name = Name;
            personnel.MachineID = UserId;
            personnel.Password = Pwd;
            personnel.MachinePrivilege = Privilege;
            // Each call makes a fresh face ID, so two Personnel created from the same row never
            // share one.
            personnel.FaceID = Guid.NewGuid().ToString();
            if (!string.IsNullOrWhiteSpace(Photo))
            {
                personnel.HeadPortraitBuff = System.Convert.FromBase64String(Photo);
            }
            // Finger templates are keyed by list position, so three entries in Fps become keys 0,
            // 1 and 2.
            for (int i = 0; i < Fps.Count; i++)
            {
                personnel.FingerData.Add(i, System.Convert.FromBase64String(Fps[i]));
            }
            if (!string.IsNullOrWhiteSpace(Face))
            {
                personnel.FaceData = System.Convert.FromBase64String(Face);
            }
            if (!string.IsNullOrWhiteSpace(Palm))
            {
                // The single palm template always goes under key 0.
                personnel.PalmveinData.Add(0, System.Convert.FromBase64String(Palm));
            }
            // Face recognition is switched on from HeadPortraitBuff, which holds the decoded photo
            // or the factory's value, and it needs more than one byte. Face is not consulted.
            if (personnel.HeadPortraitBuff != null && personnel.HeadPortraitBuff.Length > 1)
            {
                personnel.UseFaceRecognition = true;
            }

            return personnel;
        }

        /// <summary>
        /// 更新信息到Personnel
        /// </summary>
        /// <returns></returns>
        public void UpdateToPersonnel(Personnel personnel)
        {
            if (personnel != null)
            {
                // Finger and palm maps are emptied first so templates the device no longer holds
                // do not linger. Photo and face, by contrast, are only overwritten when non-blank,
                // so blank ones keep the existing data; FaceID is not touched.
                personnel.FingerData.Clear();
                personnel.PalmveinData.Clear();
                personnel.Name = Name;
                personnel.MachineID = UserId;
                personnel.Password = Pwd;
                personnel.MachinePrivilege = Privilege;
                if (!string.IsNullOrWhiteSpace(Photo))
                {
                    personnel.HeadPortraitBuff = System.Convert.FromBase64String(Photo);
                }
                for (int i = 0; i < Fps.Count; i++)
                {
                    personnel.FingerData.Add(i, System.Convert.FromBase64String(Fps[i]));
                }
                if (!string.IsNullOrWhiteSpace(Face))
                {
                    personnel.FaceData = System.Convert.FromBase64String(Face);
                }
                if (!string.IsNullOrWhiteSpace(Palm))
                {
                    personnel.PalmveinData.Add(0, System.Convert.FromBase64String(Palm));
                }
                personnel.Password = Pwd;
            }
        }
        /// <summary>
        /// Copies every device field into a new row and derives the counts. FingerCount is the
        /// number of Fps entries; FaceCount and PalmveinCount are 1 when the matching string is
        /// non-blank, else 0. PersonnelID stays 0.
        /// </summary>
        public static MachinePersonnelRecordF396 Create(PersonnelRecordF396 record)
        {
            return new MachinePersonnelRecordF396
            {
                UserId = record.UserId,
                Name = record.Name,
                Privilege = record.Privilege,
                Card = record.Card,
                Pwd = record.Pwd,
                Fps = record.Fps,
                Face = record.Face,
                Palm = record.Palm,
                Photo = record.Photo,
                VaildStart = record.VaildStart,
                VaildEnd = record.VaildEnd,
                TimeGroups = record.TimeGroups,
                Update = record.Update,
                PhotoEnroll = record.PhotoEnroll,
                FingerCount = record.Fps.Count,
                FaceCount = string.IsNullOrWhiteSpace(record.Face) ? 0 : 1,
                PalmveinCount = string.IsNullOrWhiteSpace(record.Palm) ? 0 : 1,
            };
        }
        /// <summary>
        /// 根据DataStructure.Personnel生成
        /// </summary>
        /// <param name="personnel"></param>
        /// <returns></returns>
        public static MachinePersonnelRecordF396 Create(DataStructure.Personnel personnel)
        {
            // Builds a row from stored data by Base64-encoding each byte buffer. Pwd and Card come
            // from PasswordData and CardNoData, not from the Password string.
            MachinePersonnelRecordF396 record = new MachinePersonnelRecordF396();
            record.Name = personnel.Name;
            record.UserId = personnel.MachineID;
            record.Privilege = personnel.MachinePrivilege;
            foreach (var finger in personnel.FingerData)
            {
                // Templates are appended in the dictionary's enumeration order, and the keys
                // themselves are dropped.
                record.Fps.Add(Convert.ToBase64String(finger.Value));
            }
            record.Face = Convert.ToBase64String(personnel.FaceData);
            record.Pwd = Convert.ToBase64String(personnel.PasswordData);
            record.Card = Convert.ToBase64String(personnel.CardNoData);
            record.PersonnelID = personnel.ID;
            // Each palm entry overwrites Palm, so only the last one enumerated survives, while
            // PalmveinCount below still reports how many entries the map had.
            foreach (var item in personnel.PalmveinData)
            {
                record.Palm = Convert.ToBase64String(item.Value);
            }
            // FaceCount requires more than one byte of face data, so a one-byte buffer counts as
            // no face.
            if (personnel.FaceData != null && personnel.FaceData.Length > 1)
            {
                record.FaceCount = 1;
            }
            else
            {
                record.FaceCount = 0;
            }
            record.FingerCount = personnel.FingerData.Count;
            record.PalmveinCount = personnel.PalmveinData.Count;

            return record;
        }
        /// <summary>
        /// 只包含用户名信息
        /// </summary>
        /// <param name="perDic"></param>
        /// <returns></returns>
        public static List<MachinePersonnelRecordF396> Create(Dictionary<string, string> perDic)
        {
            // Builds name-only rows, one per entry. A key that is not an integer, such as "A12",
            // leaves UserId at 0 instead of failing.
            int result;
            List<MachinePersonnelRecordF396> personnels = new List<MachinePersonnelRecordF396>();
            foreach (var item in perDic)
            {
                MachinePersonnelRecordF396 record = new MachinePersonnelRecordF396();
                if (int.TryParse(item.Key, out result))
                {
                    record.UserId = result;
                }
                record.Name = item.Value;
                personnels.Add(record);
            }
            return personnels;
        }
        /// <summary>
        /// 根据DataStructure.Personnel生成
        /// </summary>
        /// <param name="personnel"></param>
        /// <returns></returns>
        public static PersonnelRecordF396 Create(Personnel personnel, F396AuthorizeParamsInfo paramsInfo)
        {
            // Returns the plain device record type, not this row type. Privilege and time groups
            // come from paramsInfo, Update is 0 and PhotoEnroll is 1.
            PersonnelRecordF396 record = new PersonnelRecordF396();

            record.UserId = personnel.MachineID;
            record.Name = personnel.Name;
            record.Privilege = (int)paramsInfo.Privilege;
            record.Pwd = personnel.Password;
            record.TimeGroups = paramsInfo.Group;
            record.Update = 0;
            record.PhotoEnroll = 1;
            // Face and Photo both carry the head portrait; the Personnel's separate FaceData is
            // not used here.
            record.Face = System.Convert.ToBase64String(personnel.HeadPortraitBuff);
            record.Photo = System.Convert.ToBase64String(personnel.HeadPortraitBuff);
            // Validity dates go out as eight-digit yyyyMMdd strings. With validity off, both ends
            // become all zeros.
            if (paramsInfo.UseValidity)
            {
                record.VaildStart = paramsInfo.StartTime.ToString("yyyyMMdd");
                record.VaildEnd = paramsInfo.EndTime.ToString("yyyyMMdd");
            }
            else
            {
                record.VaildStart = "00000000";
                record.VaildEnd = "00000000";
            }


            // As in the Personnel overload, only the last palm entry enumerated is kept.
            foreach (var palm in personnel.PalmveinData)
            {
                record.Palm = System.Convert.ToBase64String(palm.Value);
            }
            foreach (var item in personnel.FingerData)
            {
                //兼容 v4 指纹算法 
                if (item.Value.Length == 1680)
                {
                    int s = 0;
                    for (int i = 1388; i < item.Value.Length; i++)
                    {
                        s += item.Value[i];
                    }
                    //兼容 v4版指纹 指纹数据补0满1680 
                    if (s <= 0)
                    {
                        // All-zero tail: only the first 1388 bytes are kept and converted with the
                        // same routine used for shorter templates.
                        byte[] fingerData = new byte[1388];
                        Array.Copy(item.Value, fingerData, fingerData.Length);
                        byte[] gatherFinger = null;
                        FingerGatherHelper.ConvertFingerBuffer(fingerData, out gatherFinger);
                        record.Fps.Add(System.Convert.ToBase64String(gatherFinger));
                        continue;
                    }
                    //兼容 v4指纹
                    else
                    {
                        // Any non-zero trailing byte sends the full 1680-byte buffer to
                        // ConvertFingerBufferV2 instead.
                        byte[] gatherFinger = null;
                        FingerGatherHelper.ConvertFingerBufferV2(item.Value, out gatherFinger);
                        record.Fps.Add(System.Convert.ToBase64String(gatherFinger));
                        continue;
                    }
                }
                // Other lengths are copied into a zero-filled 1388-byte buffer: a 1000-byte
                // template gains 388 zero bytes, and one longer than 1388 bytes makes Array.Copy
                // throw.
                byte[] fingerData2 = new byte[1388];
                System.Array.Copy(item.Value, fingerData2, item.Value.Length);
                byte[] gatherFinger2 = null;
                FingerGatherHelper.ConvertFingerBuffer(fingerData2, out gatherFinger2);
                record.Fps.Add(System.Convert.ToBase64String(gatherFinger2));
            }

            // Only the first bound card is used, and only when its number is non-blank; otherwise
            // Card keeps the new record's default.
            List<Card> cards = CardHelper.Single.GetBindingCardInfo(personnel.ID);
            if (cards != null && cards.Count > 0 && !string.IsNullOrWhiteSpace(cards[0].CardNo))
            {
                record.Card = cards[0].CardNo;
            }

            return record;
        }


    }
}
