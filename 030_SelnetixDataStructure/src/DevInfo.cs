/*
 * Defines serializable records for device data: a property-change base for tag records whose byte
 * form is left to subclasses, small fixed-layout structures for bells and weekly time intervals, a
 * face-detection alarm record, and a device configuration record split into a common header and a
 * type-specific rest. Every type implements Read and Write. Read parses from a ref offset, so
 * several records can be read back to back from one buffer. Write returns a new byte array. Read
 * must take fields in exactly the order Write emits them, because the format carries no field
 * names or lengths of its own.
 */
using Selnetix.Comm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Selnetix.DataStructure;

/******************************
 * 设备信息类
 *****************************/

namespace Selnetix.DataStructure
{
    #region 设备库更新

    /// <summary>
    /// Base for tag records bound to a UI. The named setters raise property-change notifications.
    /// The byte format and the Insert, Update and Delete operations are left to subclasses, and in
    /// this class they do nothing.
    /// </summary>
    public class BaseTagRecord : BaseNotifyPropertyChanged, IStructSerializable
    {
        private string m_Name;
        /// <summary>
        /// 姓名
        /// </summary>
        public string Name
        { 
            get { return m_Name;}
            // Setters store the value first and notify after, so a handler that reads Name sees
            // the new value.
            set { m_Name = value;OnPropertyChanged("Name"); }
        }

        private string m_Department;
        /// <summary>
        /// 组织
        /// </summary>
        public string Department
        {
            get { return m_Department; }
            set { m_Department = value;OnPropertyChanged("Department"); }
        }

        /// <summary>
        /// ID and PersonnelID are plain auto-properties, so changing them raises no change
        /// notification.
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 人员ID
        /// </summary>
        public int PersonnelID { get; set; }


        private DateTime m_CreateTime;

        public DateTime CreateTime
        {
            get { return m_CreateTime; }
            set
            {
                m_CreateTime = value;
                OnPropertyChanged("CreateTime");
                // CreateTimeDes has no setter of its own, so it is notified here; without this
                // line a view bound to it would keep showing the old time.
                OnPropertyChanged("CreateTimeDes");
            }
        }

        public string CreateTimeDes
        {
            // Uses a 24-hour clock with zero-padded fields; this text is derived on every read and
            // is never stored.
            get { return CreateTime.ToString("yyyy-MM-dd HH:mm:ss"); }
        }

        private DateTime m_ModifyTime;

        public DateTime ModifyTime
        {
            get { return m_ModifyTime; }
            set { 
                  m_ModifyTime = value;
                  OnPropertyChanged("ModifyTime");
                  // Same pairing as CreateTime: ModifyTimeDes is refreshed only through this
                  // notification.
                  OnPropertyChanged("ModifyTimeDes");
                }
        }

        public string ModifyTimeDes
        {
            get { return ModifyTime.ToString("yyyy-MM-dd HH:mm:ss"); }
        }

        private string m_Cause;

        public string Cause
        {
            get { return m_Cause; }
            set { m_Cause = value; OnPropertyChanged("Cause"); }
        }
      

        /// <summary>
        /// 标签类型
        /// </summary>
        public virtual AttendanceSignCardType Tag
        {
            // Base records report Unknown; a subclass overrides this to give its own tag type.
            get { return AttendanceSignCardType.Unknown; }
        }

        #region 数据库操作

        /// <summary>
        /// The three database hooks do nothing in this class, including not calling resultAction;
        /// subclasses supply the real work.
        /// </summary>
        public virtual void Insert(Action<bool, string> resultAction)
        {
        }

        public virtual void Update(Action<bool, string> resultAction)
        {
        }

        public virtual void Delete(Action<bool, string> resultAction)
        {
        }

        #endregion 数据库操作

        /// <summary>
        /// Write and Read are the IStructSerializable entry points and only forward to the V2
        /// methods, so subclasses override WriteV2 and ReadV2 rather than these.
        /// </summary>
        public byte[] Write()
        {
            return WriteV2();
        }

        public void Read(byte[] buffer, ref int offSet)
        {
            ReadV2(buffer, ref offSet);
        }

        /// <summary>
        /// 写，序列化
        /// </summary>
        /// <returns></returns>
        public virtual byte[] WriteV2()
        {
            // The base record has no byte form and returns null.
            return null;
        }

        /// <summary>
        /// 读，反序列化
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offSet"></param>
        public virtual void ReadV2(byte[] buffer, ref  int offSet)
        {
        }

        /// <summary>
        /// 数据拷贝
        /// </summary>
        /// <param name="record"></param>
        public void Fill(BaseTagRecord record)
        {
            // A null source leaves this record unchanged.
            if (record != null)
            {
                int offset = 0;
                // Copies by round trip: the source serializes itself and this record parses that
                // buffer from offset 0. It only gives a faithful copy when both records' WriteV2
                // and ReadV2 agree on the layout.
                byte[] data = record.WriteV2();
                ReadV2(data, ref offset);
            }
        }
    }
    #endregion 设备库更新

    #region 门禁特有结构体

    /// <summary>
    /// 报铃信息
    /// </summary>
    public class F390BellInfo : IStructSerializable
    {
        /// <summary>
        /// 报铃启用
        /// </summary>
        public byte Enabled { get; set; }
        /// <summary>
        /// 小时
        /// </summary>
        public byte Hour { get; set; }
        /// <summary>
        /// 分钟
        /// </summary>
        public byte Minute { get; set; }

        /// <summary>
        /// Reads Enabled, Hour and Minute in the same order Write emits them; offSet ends just past
        /// the third value.
        /// </summary>
        public void Read(byte[] buffer, ref int offSet)
        {
            Enabled = BaseParseUtility.ReadByte(buffer, ref offSet);//报铃启用
            Hour = BaseParseUtility.ReadByte(buffer, ref offSet);//小时
            Minute = BaseParseUtility.ReadByte(buffer, ref offSet);//分钟
        }

        public byte[] Write()
        {
            MemoryStream stream = new MemoryStream();
            BaseParseUtility.WriteObject(stream, Enabled);//报铃启用
            BaseParseUtility.WriteObject(stream, Hour);//小时
            BaseParseUtility.WriteObject(stream, Minute);//分钟
            return stream.ToArray();
        }
    }

    /// <summary>
    /// 选中的时间区间组
    /// </summary>
    public class F390TimeIntervalGroup : IStructSerializable
    {
        /// <summary>
        /// 星期几
        /// </summary>
        public byte Index { get; set; }
        /// <summary>
        /// 所选的时间区间1
        /// </summary>
        public byte SelectedTimeInterval1 { get; set; }
        /// <summary>
        /// 所选的时间区间2
        /// </summary>
        public byte SelectedTimeInterval2 { get; set; }
        /// <summary>
        /// 所选的时间区间3
        /// </summary>
        public byte SelectedTimeInterval3 { get; set; }

        /// <summary>
        /// Emits exactly four bytes: Index, then the three selected interval values in order.
        /// </summary>
        public byte[] Write()
        {
            MemoryStream stream = new MemoryStream();
            stream.WriteByte(Index);
            stream.WriteByte(SelectedTimeInterval1);
            stream.WriteByte(SelectedTimeInterval2);
            stream.WriteByte(SelectedTimeInterval3);
            return stream.ToArray();
        }

        /// <summary>
        /// Mirror of Write: four single-byte reads in the same order, moving offSet by four.
        /// </summary>
        public void Read(byte[] buffer, ref int offSet)
        {
            Index = BaseParseUtility.ReadByte(buffer, ref offSet);
            SelectedTimeInterval1 = BaseParseUtility.ReadByte(buffer, ref offSet);
            SelectedTimeInterval2 = BaseParseUtility.ReadByte(buffer, ref offSet);
            SelectedTimeInterval3 = BaseParseUtility.ReadByte(buffer, ref offSet);
        }
    }

    /// <summary>
    /// 门禁时间区间段
    /// </summary>
    public class F390TimeInterval : IStructSerializable
    {
        /// <summary>
        /// 以周为单位，固定7天
        /// </summary>
        public const int COUNT = 7;

        /// <summary>
        /// Pre-fills all seven days with 00:00 to 23:59. Read and Write only act when Items holds
        /// exactly COUNT entries, so a new instance works with them straight away.
        /// </summary>
        public F390TimeInterval()
        {
            Items = new List<TimeInterval>();
            for (int i = 0; i < COUNT; i++)
            {
                Items.Add(new TimeInterval(TimeSpan.Zero, new TimeSpan(23, 59, 0)));
            }
        }

        public List<TimeInterval> Items { get; set; }

        public byte[] Write()
        {
            MemoryStream stream = new MemoryStream();
            // Writes only when Items holds exactly seven entries, giving 28 bytes (7 × 4). A null
            // list or any other count yields an empty array.
            if (Items != null && Items.Count == COUNT)
            {
                for (int i = 0; i < COUNT; i++)
                {
                    // TimeSpan.Hours excludes whole days, so a span of 25 hours is written as hour
                    // 1; seconds are dropped.
                    stream.WriteByte((byte)Items[i].StartTime.Hours);
                    stream.WriteByte((byte)Items[i].StartTime.Minutes);
                    stream.WriteByte((byte)Items[i].EndTime.Hours);
                    stream.WriteByte((byte)Items[i].EndTime.Minutes);
                }
            }
            return stream.ToArray();
        }

        public void Read(byte[] buffer, ref int offSet)
        {
            // With a null list or a count other than seven nothing is read, and offSet is not
            // moved.
            if (Items != null && Items.Count == COUNT)
            {
                for (int i = 0; i < COUNT; i++)
                {
                    // Replaces each day's entry with a freshly read TimeInterval, in the same day
                    // order Write uses.
                    Items[i] = BaseParseUtility.ReadClassV2<TimeInterval>(buffer, ref offSet);
                }
            }
        }
    }

    /// <summary>
    /// 时间区间
    /// </summary>
    public class TimeInterval : IStructSerializable
    {
        /// <summary>
        /// The parameterless form leaves both times at zero, that is 00:00.
        /// </summary>
        public TimeInterval() { }
        public TimeInterval(TimeSpan startTime, TimeSpan endTime)
        {
            StartTime = startTime;
            EndTime = endTime;
        }

        /// <summary>
        /// 开始时间
        /// </summary>
        public TimeSpan StartTime { get; set; }
        /// <summary>
        /// 结束时间
        /// </summary>
        public TimeSpan EndTime { get; set; }

        public void Read(byte[] buffer, ref int offSet)
        {
            // Consumes four bytes in the order start hour, start minute, end hour, end minute. For
            // example, bytes 8, 30, 17, 45 give 08:30 to 17:45 with seconds at zero.
            byte[] arr = BaseParseUtility.ReadByteArray(buffer, ref offSet, 4);
            StartTime = new TimeSpan(arr[0], arr[1], 0);
            EndTime = new TimeSpan(arr[2], arr[3], 0);
        }

        /// <summary>
        /// Mirror of Read; the seconds and whole days of each span are lost.
        /// </summary>
        public byte[] Write()
        {
            MemoryStream stream = new MemoryStream();
            stream.WriteByte((byte)StartTime.Hours);
            stream.WriteByte((byte)StartTime.Minutes);
            stream.WriteByte((byte)EndTime.Hours);
            stream.WriteByte((byte)EndTime.Minutes);
           return stream.ToArray();
        }
    }

    #endregion 门禁特有结构体

    #region 面部识别特有结构体

    /// <summary>
    /// Alarm record for face detection: the alarm video, the matched person numbers with their
    /// similarities, and the alarm time, serialized in that order.
    /// </summary>
    public class FaceDetectionInfo : IStructSerializable
    {
        public FaceDetectionInfo()
        {
            FaceIDList = new Dictionary<string, double>();
        }

        /// <summary>
        /// 报警视频
        /// </summary>
        public Video Video { get; set; }
        /// <summary>
        /// 该报警匹配到的人员列表
        /// Key为人员编号，Value为相似度
        /// </summary>
        public Dictionary<string, double> FaceIDList { get; set; }
        /// <summary>
        /// 报警时间
        /// </summary>
        public DateTime DTime { get; set; }

        public void Read(byte[] buffer, ref int offSet)
        {
            // Resets the dictionary so entries from an earlier Read are not kept.
            FaceIDList = new Dictionary<string, double>();

            // The video comes first, then a 32-bit pair count, then that many string/double pairs,
            // then the time; Write produces the same sequence.
            Video = BaseParseUtility.ReadClassEx<Video>(buffer, ref offSet, BaseObject.InstanceCreator.CreateInstance<Video>);

            int count = BaseParseUtility.ReadInt32(buffer, ref offSet);
            for (int i = 0; i < count; i++)
            {
                var str = BaseParseUtility.ReadString(buffer, ref offSet);
                var val = BaseParseUtility.ReadDouble(buffer, ref offSet);
                // A repeated key keeps its first similarity. Later duplicates are still read, so
                // the offset moves past them; for example, count 3 with keys a, b, a yields two
                // entries.
                if (!FaceIDList.ContainsKey(str))
                {
                    FaceIDList.Add(str, val);
                }
            }

            DTime = BaseParseUtility.ReadDateTime(buffer, ref offSet);
        }

        public byte[] Write()
        {
            MemoryStream stream = new MemoryStream();

            BaseParseUtility.WriteClassEx(stream, Video);

            // The count is written even when it is zero and no pairs follow then, so Read sees 0
            // and goes straight on to the time.
            BaseParseUtility.WriteObject(stream,  FaceIDList.Count);
            if (FaceIDList.Count > 0)
            {
                // Pairs follow the dictionary's enumeration order; Read does not depend on that
                // order.
                foreach (var item in FaceIDList)
                {
                    BaseParseUtility.WriteObject(stream, item.Key);
                    BaseParseUtility.WriteObject(stream, item.Value);
                }
            }

            BaseParseUtility.WriteObject(stream, DTime);

            return stream.ToArray();
        }
    }

    #endregion 面部识别特有结构体

    #region 出入口设备特有结构体

    /// <summary>
    /// 设备基础信息
    /// </summary>
    public class DevBaseInfo : IStructSerializable
    {
        /// <summary>
        /// Written as the first field of every serialized record; there is no setter, so it stays
        /// 1.
        /// </summary>
        private int m_Version = 1;//结构体版本

        public DevBaseInfo()
        {
            // Starts with an empty BaseObject, so Device is set before any Read.
            Device = new BaseObject();
        }

        /// <summary>
        /// 设备编号，A类设备信息(编号为ObjectType类型为CTRL_GRP)，B类设备信息(编号为设备IP)
        /// </summary>
        public BaseObject Device { get; set; }
        /// <summary>
        /// 服务器编号
        /// </summary>
        public int SDID { get; set; }

        /// <summary>
        /// 结构体版本
        /// </summary>
        public int VERSION
        {
            get { return m_Version; }
        }

        /// <summary>
        /// 数据序列化
        /// </summary>
        /// <returns></returns>
        public byte[] Write()
        {
            // The common header goes first, then whatever the subclass appends; Read consumes the
            // two parts in the same order.
            MemoryStream stream = new MemoryStream();
            WriteBaseData(stream);
            WriteRestData(stream);
            return stream.ToArray();
        }

        /// <summary>
        /// 数据反序列化
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offSet"></param>
        public void Read(byte[] buffer, ref int offSet)
        {
            ReadBaseData(buffer, ref offSet);
            ReadRestData(buffer, ref offSet);
        }

        #region 方法

        /// <summary>
        /// 从字节流中读取基础数据
        /// </summary>
        /// <param name="fullData"></param>
        /// <param name="offSet"></param>
        protected virtual void ReadBaseData(byte[] fullData, ref int offSet)
        {
            // The stored version is read only to move past it. It is neither kept nor checked, so
            // VERSION still reports this class's value after a Read.
            BaseParseUtility.ReadInt32(fullData, ref offSet);//结构体版本
            Device = BaseParseUtility.ReadClassEx<BaseObject>(fullData, ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);
            SDID = BaseParseUtility.ReadInt32(fullData, ref offSet);
        }

        /// <summary>
        /// 将基础数据写入字节流
        /// </summary>
        /// <param name="stream"></param>
        protected virtual void WriteBaseData(System.IO.Stream stream)
        {
            // Header layout is the version as an int, then the device object, then SDID;
            // ReadBaseData must match it field for field.
            BaseParseUtility.WriteObject(stream, VERSION);//结构体版本
            BaseParseUtility.WriteClassEx(stream, Device);
            BaseParseUtility.WriteObject(stream, SDID);
        }

        /// <summary>
        /// 从字节中读取剩余数据
        /// </summary>
        /// <param name="fullData"></param>
        /// <param name="offSet"></param>
        protected virtual void ReadRestData(byte[] fullData, ref int offSet)
        {
        }

        /// <summary>
        /// 将剩余数据写入字节流
        /// </summary>
        /// <param name="stream"></param>
        protected virtual void WriteRestData(System.IO.Stream stream)
        {
        }
        #endregion 方法
    }

    /// <summary>
    /// S7设备配置信息
    /// 包括S7，S7A，S7E，S7I，S7LA，S7LE，S7LED，S7S，S7SA，SW2
    /// </summary>
    public class S7SysInfo : DevBaseInfo
    {
        /// <summary>
        /// 开门时间(秒)
        /// </summary>
        public int OpenDoorSecond { get; set; }
        /// <summary>
        /// 开门控制方式
        /// </summary>
        public int OpenDoorMode { get; set; }
        /// <summary>
        /// 报警时间(秒)
        /// </summary>
        public int AlarmSecond { get; set; }
        /// <summary>
        /// 防尾随
        /// </summary>
        public bool UseSafeMode { get; set; }
        /// <summary>
        /// 门磁检测
        /// </summary>
        public bool DoorStateMonitor { get; set; }
        /// <summary>
        /// 韦根类 0 标准韦根，1韦根接输入, 2韦根接输出
        /// </summary>
        public int WiegandType { get; set; }
        /// <summary>
        /// 机器语言类型
        /// </summary>
        public int Language { get; set; }
        /// <summary>
        /// 速度模式
        /// </summary>
        public int SpeedMode { get; set; }
        /// <summary>
        /// 秒
        /// </summary>
        public int Second { get; set; }
        /// <summary>
        /// 新密码
        /// </summary>
        public string NewPasswod { get; set; }
        /// <summary>
        /// 序列号
        /// </summary>
        public string SerialNumber { get; set; }
        /// <summary>
        /// LCD状态
        /// </summary>
        public Byte LCD { get; set; }
        /// <summary>
        /// 参数标识
        /// </summary>
        public Int32 ParamTag { get; set; }
        /// <summary>
        /// 参数指示
        /// </summary>
        public Byte Param { get; set; }
        /// <summary>
        /// SCODE序列
        /// </summary>
        public string SCODE { get; set; }

        /// <summary>
        /// Reads fifteen fields after the header in a fixed order. This order must match
        /// WriteRestData exactly, since nothing in the stream marks where one field ends.
        /// </summary>
        protected override void ReadRestData(byte[] fullData, ref int offSet)
        {
            // The base part is called first, so any fields a base class adds come before these in
            // the stream.
            base.ReadRestData(fullData, ref offSet);

            OpenDoorSecond = BaseParseUtility.ReadInt32(fullData, ref offSet);
            OpenDoorMode = BaseParseUtility.ReadInt32(fullData, ref offSet);
            AlarmSecond = BaseParseUtility.ReadInt32(fullData, ref offSet);
            UseSafeMode = BaseParseUtility.ReadBoolean(fullData, ref offSet);
            DoorStateMonitor = BaseParseUtility.ReadBoolean(fullData, ref offSet);
            WiegandType = BaseParseUtility.ReadInt32(fullData, ref offSet);
            Language = BaseParseUtility.ReadInt32(fullData, ref offSet);
            SpeedMode = BaseParseUtility.ReadInt32(fullData, ref offSet);
            Second = BaseParseUtility.ReadInt32(fullData, ref offSet);
            NewPasswod = BaseParseUtility.ReadString(fullData, ref offSet);
            SerialNumber = BaseParseUtility.ReadString(fullData, ref offSet);
            LCD = BaseParseUtility.ReadByte(fullData, ref offSet);
            ParamTag = BaseParseUtility.ReadInt32(fullData, ref offSet);//参数标识
            Param = BaseParseUtility.ReadByte(fullData, ref offSet);//参数指示
            SCODE = BaseParseUtility.ReadString(fullData, ref offSet);//SCODE
        }

        /// <summary>
        /// Writes the same fifteen fields in the same order; a new field has to be added at the
        /// same position here and in ReadRestData.
        /// </summary>
        protected override void WriteRestData(System.IO.Stream stream)
        {
            base.WriteRestData(stream);
            BaseParseUtility.WriteObject(stream, OpenDoorSecond);
            BaseParseUtility.WriteObject(stream, OpenDoorMode);
            BaseParseUtility.WriteObject(stream, AlarmSecond);
            BaseParseUtility.WriteObject(stream, UseSafeMode);
            BaseParseUtility.WriteObject(stream, DoorStateMonitor);
            BaseParseUtility.WriteObject(stream, WiegandType);
            BaseParseUtility.WriteObject(stream, Language);
            BaseParseUtility.WriteObject(stream, SpeedMode);
            BaseParseUtility.WriteObject(stream, Second);
            BaseParseUtility.WriteObject(stream, NewPasswod);
            BaseParseUtility.WriteObject(stream, SerialNumber);
            BaseParseUtility.WriteObject(stream, LCD);
            BaseParseUtility.WriteObject(stream, ParamTag);//参数标识
            BaseParseUtility.WriteObject(stream, Param);//参数指示
            BaseParseUtility.WriteObject(stream, SCODE);//SCODE
        }
    }

    #endregion 出入口设备特有结构体
}
