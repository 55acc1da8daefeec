/*
 * Holds one person's record: identity, privilege, card, password, fingerprint, face, palm and
 * photo strings, a validity window and time groups. It converts that record between a binary form
 * and PersonnelInfoF396. UserId, Name, Privilege, Card and Pwd raise change notifications; the
 * rest are plain auto-properties. Read and Write share one field order, with the fingerprint list
 * written as a count followed by that many strings and the time groups handed to
 * BaseParseUtility's class reader and writer. SetUsersTimeGroupsRecord uses the same
 * count-then-items pattern to carry one time-group set for many user IDs.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Selnetix.Comm;

namespace Selnetix.F396.Struct
{
    public class PersonnelRecordF396 : BaseNotifyPropertyChanged, IStructSerializable
    {
        /// <summary>
        /// 人员编号
        /// </summary>
        private int m_UserId;

        public int UserId
        {
            get { return m_UserId; }
            set
            {
                m_UserId = value;
                OnPropertyChanged("UserId");
            }
        }

        /// <summary>
        /// 人名字
        /// </summary>
        private string m_Name;

        public string Name
        {
            get { return m_Name; }
            set
            {
                m_Name = value;
                OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// 权限(1 user  0 admin)
        /// </summary>
        private int m_Privilege;

        /// <summary>
        /// Setting Privilege also notifies PrivilegeDes, because that property has no field of its
        /// own and is computed from Privilege; without the second notification, bindings to it
        /// would not refresh.
        /// </summary>
        public int Privilege
        {
            get { return m_Privilege; }
            set
            {
                m_Privilege = value;
                OnPropertyChanged("Privilege");
                OnPropertyChanged("PrivilegeDes");
            }
        }

        /// <summary>
        /// 权限(admin 管理员  user 普通用户）
        /// </summary>
        public UserType PrivilegeDes
        {
            // A plain cast of the stored integer; any number is accepted, including ones with no
            // UserType member.
            get { return (UserType) Privilege; }
        } 

        /// <summary>
        /// 门禁卡
        /// </summary>
        private string m_Card;

        public string Card
        {
            get { return m_Card; }
            set
            {
                m_Card = value;
                OnPropertyChanged("Card");
            }
        }

        /// <summary>
        /// 门禁密码
        /// </summary>
        private string m_Pwd;

        public string Pwd
        {
            get { return m_Pwd; }
            set
            {
                m_Pwd = value;
                OnPropertyChanged("Pwd");
            }
        }

        /// <summary>
        /// 指纹(base-64编码)
        /// </summary>
        public List<string> Fps { get; set; }

        /// <summary>
        /// 人脸(base-64编码)
        /// </summary>
        public string Face { get; set; }

        /// <summary>
        /// 手掌(base-64编码)
        /// </summary>
        public string Palm { get; set; }

        /// <summary>
        /// 身份证照片(base-64编码)
        /// </summary>
        public string Photo { get; set; }

        /// <summary>
        /// 有效期起始时间
        /// </summary>
        public string VaildStart { get; set; }

        /// <summary>
        /// 有效期结束时间
        /// </summary>
        public string VaildEnd { get; set; }

        /// <summary>
        /// 时间组
        /// </summary>
        public TimeGroupF396 TimeGroups { get; set; }

        /// <summary>
        /// 更新标志
        /// </summary>
        public int Update { get; set; }

        /// <summary>
        /// 证件照片登记标志
        /// </summary>
        public int PhotoEnroll { get; set; }

        /// <summary>
        /// Starts Fps and TimeGroups as empty objects so a fresh record can be written or filled
        /// without a null check.
        /// </summary>
        public PersonnelRecordF396()
        {
            Fps = new List<string>();
            TimeGroups = new TimeGroupF396();
        }

        public void Read(byte[] buffer, ref int offSet)
        {
            UserId = BaseParseUtility.ReadInt32(buffer, ref offSet);
            Name = BaseParseUtility.ReadString(buffer, ref offSet);
            Privilege = BaseParseUtility.ReadInt32(buffer, ref offSet);
            Card = BaseParseUtility.ReadString(buffer, ref offSet);
            Pwd = BaseParseUtility.ReadString(buffer, ref offSet);
            // Read replaces Fps with a new list rather than appending, so a reused record never
            // keeps fingerprints from an earlier read.
            Fps = new List<string>();
            // The fingerprint count comes first; a zero or negative count reads no strings and
            // leaves Fps empty. Example: count 2 followed by two strings gives a two-item list.
            var numFp = BaseParseUtility.ReadInt32(buffer, ref offSet);
            for (var i = 0; i < numFp; i++)
            {
                var fp = BaseParseUtility.ReadString(buffer, ref offSet);
                Fps.Add(fp);
            }
            Face = BaseParseUtility.ReadString(buffer, ref offSet);
            Palm = BaseParseUtility.ReadString(buffer, ref offSet);
            Photo = BaseParseUtility.ReadString(buffer, ref offSet);
            VaildStart = BaseParseUtility.ReadString(buffer, ref offSet);
            VaildEnd = BaseParseUtility.ReadString(buffer, ref offSet);
            // The same flag is passed to WriteClass in Write, so both directions handle the time
            // groups the same way.
            TimeGroups = BaseParseUtility.ReadClass<TimeGroupF396>(buffer, ref offSet, true);
            Update = BaseParseUtility.ReadInt32(buffer, ref offSet);
            PhotoEnroll = BaseParseUtility.ReadInt32(buffer, ref offSet);
        }

        public byte[] Write()
        {
            var stream = new MemoryStream();
            BaseParseUtility.WriteObject(stream, UserId);
            BaseParseUtility.WriteObject(stream, Name);
            BaseParseUtility.WriteObject(stream, Privilege);
            BaseParseUtility.WriteObject(stream, Card);
            BaseParseUtility.WriteObject(stream, Pwd);
            // A null Fps is written as a count of 0, so after a Write and Read it comes back as an
            // empty list, not null.
            if (Fps != null)
            {
                BaseParseUtility.WriteObject(stream, Fps.Count);
                for (var i = 0; i < Fps.Count; i++)
                {
                    BaseParseUtility.WriteObject(stream, Fps[i]);
                }
            }
            else
            {
                BaseParseUtility.WriteObject(stream, 0);
            }
            BaseParseUtility.WriteObject(stream, Face);
            BaseParseUtility.WriteObject(stream, Palm);
            BaseParseUtility.WriteObject(stream, Photo);
            BaseParseUtility.WriteObject(stream, VaildStart);
            BaseParseUtility.WriteObject(stream, VaildEnd);
            BaseParseUtility.WriteClass(stream, TimeGroups, true);
            BaseParseUtility.WriteObject(stream, Update);
            BaseParseUtility.WriteObject(stream, PhotoEnroll);
            return stream.ToArray();
        }

        /// <summary>
        /// Builds a record from PersonnelInfoF396. userId text that fails int.TryParse leaves
        /// UserId at 0; the other fields, except TimeGroups, are assigned as they are.
        /// </summary>
        public static PersonnelRecordF396 Create(PersonnelInfoF396 personnelInfo)
        {
            int tryResult;
            var record = new PersonnelRecordF396();
            if (int.TryParse(personnelInfo.userId, out tryResult))
                record.UserId = tryResult;
            record.Name = personnelInfo.name;
            record.Privilege = personnelInfo.privilege;
            record.Card = personnelInfo.card;
            record.Pwd = personnelInfo.pwd;
            record.Fps = personnelInfo.fps;
            record.Face = personnelInfo.face;
            record.Palm = personnelInfo.palm;
            record.Photo = personnelInfo.photo;
            record.VaildStart = personnelInfo.vaildStart;
            record.VaildEnd = personnelInfo.vaildEnd;
            // Time groups are converted through TimeGroupF396.Create rather than assigned
            // directly.
            record.TimeGroups = TimeGroupF396.Create(personnelInfo.timeGroups);
            record.Update = personnelInfo.update;
            record.PhotoEnroll = personnelInfo.photoEnroll;
            return record;
        }

        /// <summary>
        /// Reverse conversion. UserId becomes decimal text, so leading zeros are not restored:
        /// "00123" read by the other Create becomes 123 and comes back as "123".
        /// </summary>
        public static PersonnelInfoF396 Create(PersonnelRecordF396 m_PersonnelRecordF396)
        {
            var userInfo = new PersonnelInfoF396();
            userInfo.userId = m_PersonnelRecordF396.UserId.ToString();
            userInfo.name = m_PersonnelRecordF396.Name;
            userInfo.privilege = m_PersonnelRecordF396.Privilege;
            userInfo.card = m_PersonnelRecordF396.Card;
            userInfo.pwd = m_PersonnelRecordF396.Pwd;
            userInfo.fps = m_PersonnelRecordF396.Fps;
            userInfo.face = m_PersonnelRecordF396.Face;
            userInfo.palm = m_PersonnelRecordF396.Palm;
            userInfo.photo = m_PersonnelRecordF396.Photo;
            userInfo.vaildStart = m_PersonnelRecordF396.VaildStart;
            userInfo.vaildEnd = m_PersonnelRecordF396.VaildEnd;
            userInfo.timeGroups = TimeGroupF396.Create(m_PersonnelRecordF396.TimeGroups);
            userInfo.update = m_PersonnelRecordF396.Update;
            userInfo.photoEnroll = m_PersonnelRecordF396.PhotoEnroll;
            return userInfo;
        }
    }

    /// <summary>
    /// Carries a list of user IDs and one TimeGroupF396 to apply to them; the binary layout is the
    /// ID count, each ID as a string, then the time groups.
    /// </summary>
    public class SetUsersTimeGroupsRecord:BaseNotifyPropertyChanged, IStructSerializable
    {
        public List<string> UsersId { get; set; }

        public TimeGroupF396 TimeGroups { get; set; }

        public SetUsersTimeGroupsRecord()
        {
            UsersId = new List<string>();
            TimeGroups = new TimeGroupF396();
        }

        public void Read(byte[] buffer, ref int offSet)
        {
            // numFp holds the number of user IDs that follow; each is read as a string and added
            // to UsersId.
            var numFp = BaseParseUtility.ReadInt32(buffer, ref offSet);
            for (var i = 0; i < numFp; i++)
            {
                var userId = BaseParseUtility.ReadString(buffer, ref offSet);
                UsersId.Add(userId);
            }

            TimeGroups = BaseParseUtility.ReadClass<TimeGroupF396>(buffer, ref offSet, true);
        }

        public byte[] Write()
        {
            var stream = new MemoryStream();
            BaseParseUtility.WriteObject(stream, UsersId.Count);
            for (var i = 0; i < UsersId.Count; i++)
            {
                BaseParseUtility.WriteObject(stream, UsersId[i]);
            }

            // Written with the same flag Read passes to ReadClass, keeping both sides in step.
            BaseParseUtility.WriteClass(stream, TimeGroups, true);
            return stream.ToArray();
        }
    }
}
