/*
 * Carries one set of card access-authorization settings and turns them into a flat binary record
 * whose field order Write and Read share. The constructor and InitDefaultValue both build the
 * 65-entry time-interval map and the nine-byte Authorize list. Only InitDefaultValue also sets the
 * scalar fields to fixed values, so a newly constructed instance and a reset one differ.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Selnetix.DataStructure
{
    public class CU5816AuthorizeParamsInfo : IStructSerializable
    {
        public CU5816AuthorizeParamsInfo()
        {
            // Nine zero bytes; Read replaces this list with whatever length was stored.
            this.Authorize = new List<byte>() { 0, 0, 0, 0, 0, 0, 0, 0, 0 };
            this.OpenDoorTimeIntervalDic = new Dictionary<int, int>();
            // Keys run from 0 through 64 inclusive, giving 65 entries, each with value 0.
            for (int i = 0; i <= 64; i++)
            {
                this.OpenDoorTimeIntervalDic.Add(i,0);
            }
        }
        /// <summary>
        /// 开门时间段01~64号
        /// </summary>
        public Dictionary<int, int> OpenDoorTimeIntervalDic
        {
            get;set;
        }
        /// <summary>
        /// 授权时限
        /// </summary>
        public DateTime ValidityTime
        {
            get;
            set;
        }

        /// <summary>
        /// 开门次数
        /// </summary>
        public int OpenDoorCount
        {
            get;
            set;
        }

        /// <summary>
        /// 人员类型
        /// </summary>
        public int Privilege
        {
            get;
            set;
        }
        /// <summary>
        /// 节假日门禁限制是否启用
        /// </summary>
        public bool HolidayLimit
        {
            get;
            set;
        }
        /// <summary>
        /// 卡片状态
        /// </summary>
        public int Status
        {
            get;
            set;
        }
        /// <summary>
        /// 卡片密码
        /// </summary>
        public int Password
        {
            get;
            set;
        }
        /// <summary>
        /// 授权 
        /// </summary>
        public List<byte> Authorize
        {
            get;set;
        }

        /// <summary>
        /// The order here is the record layout: map, ValidityTime, OpenDoorCount, Privilege,
        /// HolidayLimit, Status, Password, Authorize. Read follows the same sequence, so a field
        /// added to one must go in the same place in the other.
        /// </summary>
        public byte[] Write()
        {
            var stream = new MemoryStream();
            stream.WriteObject<Dictionary<int, int>, int, int>(this.OpenDoorTimeIntervalDic);
            stream.WriteObject(this.ValidityTime);
            stream.WriteObject(this.OpenDoorCount);
            stream.WriteObject(this.Privilege);
            stream.WriteObject(this.HolidayLimit);
            stream.WriteObject(this.Status);
            stream.WriteObject(this.Password);
            stream.WriteObject<List<byte>, byte>(this.Authorize);

            return stream.ToArray();
        }

        /// <summary>
        /// The map and Authorize list come from the data, so their sizes follow what was stored
        /// rather than the 65 and 9 set by the constructor.
        /// </summary>
        public void Read(byte[] buffer, ref int offSet)
        {
            this.OpenDoorTimeIntervalDic = BaseParseUtility.ReadObject<Dictionary<int, int>, int,int>(buffer,ref offSet);
            this.ValidityTime = BaseParseUtility.ReadDateTime(buffer, ref offSet);
            this.OpenDoorCount = BaseParseUtility.ReadInt32(buffer, ref offSet);
            this.Privilege = BaseParseUtility.ReadInt32(buffer, ref offSet);
            this.HolidayLimit = BaseParseUtility.ReadBoolean(buffer, ref offSet);
            this.Status = BaseParseUtility.ReadInt32(buffer, ref offSet);
            this.Password = BaseParseUtility.ReadInt32(buffer, ref offSet);
            this.Authorize = BaseParseUtility.ReadObject<List<byte>, byte>(buffer, ref offSet);
        }
        /// <summary>
        /// Rebuilds the map and list as the constructor does and, unlike the constructor, also
        /// gives ValidityTime and OpenDoorCount fixed non-zero values, with Privilege, Status and
        /// Password at 0 and HolidayLimit off.
        /// </summary>
        public void InitDefaultValue()
        {
            this.OpenDoorTimeIntervalDic = new Dictionary<int, int>();
            for (int i = 0; i <= 64; i++)
            {
                this.OpenDoorTimeIntervalDic.Add(i, 0);
            }
            this.ValidityTime = new DateTime(2088,12,30,23,59,59);
            this.OpenDoorCount = 65535;
            this.Privilege = 0;
            this.HolidayLimit = false;

            this.Status = 0;

            this.Password = 0;
            this.Authorize = new List<byte>() { 0, 0, 0, 0, 0, 0, 0, 0, 0 };
        }
    }
}
