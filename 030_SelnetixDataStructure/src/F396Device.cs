/*
 * Holds the configuration of an F396 access device and serializes it after the base MJNetDevice
 * data. The settings run from Wiegand type and the server and push endpoints through volume,
 * delays, verification mode and access direction. WriteRestData and ReadRestData form a pair that
 * must list the same fields in the same order with matching encodings. Enums are written and read
 * as 32-bit integers, and AdminPwd and BrightLed go through WriteClass and ReadClass. DoorType
 * tells callers to create F396Door doors for this device, and F394Device derives from it with this
 * layout unchanged.
 */
using Selnetix.Comm;
using Selnetix.F396.Struct;
using System;
using System.IO;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// F396的设备类型
    /// </summary>
    [Serializable]
    public class F396Device : MJNetDevice
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public F396Device()
        {
            // New devices default to the IN direction, so TotalAccessRecord and
            // TotalAccessPeople filtering has a value before anyone sets one.
            this.AccessSignType = Selnetix.FC8800.Struct.AccessSignType.IN;
            // Creates the two nested settings objects so a new device already has instances for
            // WriteRestData to pass to WriteClass.
            this.BrightLed = new BrightLed();
            this.AdminPwd = new AdminPwd();
        }

        /// <summary>
        /// 韦根协议类型
        /// </summary>
        public WGType WiegandType { get; set; }

        /// <summary>
        /// 访问服务的主机
        /// </summary>
        public string ServerHost { get; set; }

        /// <summary>
        /// 访问服务的端口
        /// </summary>
        public int ServerPort { get; set; }

        /// <summary>
        /// 推送服务的主机
        /// </summary>
        public string PushServerHost { get; set; }

        /// <summary>
        /// 推送服务的端口
        /// </summary>
        public int PushServerPort { get; set; }

        /// <summary>
        /// 是否启用数据推送
        /// </summary>
        public bool PushEnable { get; set; }

        /// <summary>
        /// 脉冲周期
        /// </summary>
        public int Interval { get; set; }

        /// <summary>
        /// 语言版本
        /// </summary>
        public LanguageType Language { get; set; }

        /// <summary>
        /// 音量
        /// </summary>
        public int Volume { get; set; }

        /// <summary>
        /// 防尾随
        /// </summary>
        public bool AntiPass { get; set; }

        /// <summary>
        /// 开门延迟
        /// </summary>
        public int OpenDoorDelay { get; set; }

        /// <summary>
        /// 防拆
        /// </summary>
        public bool TamperAlarm { get; set; }

        /// <summary>
        /// 警报延迟
        /// </summary>
        public int AlarmDelay { get; set; }

        /// <summary>
        /// 重复identify时间间隔
        /// </summary>
        public int ReverifyTime { get; set; }

        /// <summary>
        /// 屏幕保护时间
        /// </summary>
        public int ScreensaversTime { get; set; }

        /// <summary>
        /// 待机时间
        /// </summary>
        public int SleepTime { get; set; }

        /// <summary>
        /// 验证方式
        /// </summary>
        public VerifyMode396 VerifyMode { get; set; }

        /// <summary>
        /// 是否开启活体
        /// </summary>
        public bool Living { get; set; }

        /// <summary>
        /// 管理者密码类
        /// </summary>
        public AdminPwd AdminPwd { get; set; }

        /// <summary>
        /// 灯光亮度类
        /// </summary>
        public BrightLed BrightLed { get; set; }

        /// <summary>
        /// 是否使用读卡器
        /// </summary>
        public bool UseReadCardMachine { get; set; }

        /// <summary>
        /// 进出门方向,适用于TotalAccessRecord,TotalAccessPeople输出过滤
        /// </summary>
        public Selnetix.FC8800.Struct.AccessSignType AccessSignType { get; set; }

        /// <summary>
        /// 设备类型
        /// </summary>
        public override ObjectType ObjectType
        {
            get
            {
                return ObjectType.F396Device;
            }
        }


        /// <summary>
        /// 创建门的类型
        /// </summary>
        public override ObjectType DoorType
        {
            get
            {
                // Pairs with F396Door, whose DeviceType returns F396Device.
                return ObjectType.F396Door;
            }
        }


        /// <summary>
        /// 将属性序列化
        /// </summary>
        /// <param name="stream">将要转换成的类型</param>
        protected override void WriteRestData(Stream stream)
        {
            // Base data comes first, then each setting in a fixed order; inserting, removing or
            // reordering a line here shifts every later field unless ReadRestData changes the same
            // way.
            base.WriteRestData(stream);
            // Enum values are stored as their int value, so the numeric members of WGType,
            // LanguageType, VerifyMode396 and AccessSignType must stay stable for stored blobs to
            // read back correctly.
            BaseParseUtility.WriteObject(stream, (int)WiegandType);
            BaseParseUtility.WriteObject(stream, ServerHost);
            BaseParseUtility.WriteObject(stream, ServerPort);
            BaseParseUtility.WriteObject(stream, PushServerHost);
            BaseParseUtility.WriteObject(stream, PushServerPort);
            BaseParseUtility.WriteObject(stream, PushEnable);
            BaseParseUtility.WriteObject(stream, Interval);
            BaseParseUtility.WriteObject(stream, (int)this.Language);
            BaseParseUtility.WriteObject(stream, Volume);
            BaseParseUtility.WriteObject(stream, AntiPass);
            BaseParseUtility.WriteObject(stream, OpenDoorDelay);
            BaseParseUtility.WriteObject(stream, TamperAlarm);
            BaseParseUtility.WriteObject(stream, AlarmDelay);
            BaseParseUtility.WriteObject(stream, ReverifyTime);
            BaseParseUtility.WriteObject(stream, ScreensaversTime);
            BaseParseUtility.WriteObject(stream, SleepTime);
            BaseParseUtility.WriteObject(stream, (int)VerifyMode);
            BaseParseUtility.WriteObject(stream, Living);
            // The nested objects are written with the same flag value that ReadClass receives when
            // reading them back.
            BaseParseUtility.WriteClass(stream, this.AdminPwd, true);
            BaseParseUtility.WriteClass(stream, this.BrightLed, true);
            BaseParseUtility.WriteObject(stream, UseReadCardMachine);
            BaseParseUtility.WriteObject(stream, (int)AccessSignType);
        }

        /// <summary>
        /// 将属性反序列化
        /// </summary>
        /// <param name="fullData">序列化的数据</param>
        /// <param name="offSet">起始位置</param>
        protected override void ReadRestData(byte[] fullData, ref int offSet)
        {
            // Reads back in WriteRestData's order with no length checks, so the buffer must
            // contain every field; each call advances offSet by the size of what it consumed.
            base.ReadRestData(fullData, ref offSet);
            // The cast accepts any integer, including values with no named member in the enum.
            this.WiegandType = (WGType)BaseParseUtility.ReadInt32(fullData, ref offSet);
            this.ServerHost = BaseParseUtility.ReadString(fullData, ref offSet);
            this.ServerPort = BaseParseUtility.ReadInt32(fullData, ref offSet);
            this.PushServerHost = BaseParseUtility.ReadString(fullData, ref offSet);
            this.PushServerPort = BaseParseUtility.ReadInt32(fullData, ref offSet);
            this.PushEnable = BaseParseUtility.ReadBoolean(fullData, ref offSet);
            this.Interval = BaseParseUtility.ReadInt32(fullData, ref offSet);
            this.Language = (LanguageType)BaseParseUtility.ReadInt32(fullData, ref offSet);
            this.Volume = BaseParseUtility.ReadInt32(fullData, ref offSet);
            this.AntiPass = BaseParseUtility.ReadBoolean(fullData, ref offSet);
            this.OpenDoorDelay = BaseParseUtility.ReadInt32(fullData, ref offSet);
            this.TamperAlarm = BaseParseUtility.ReadBoolean(fullData, ref offSet);
            this.AlarmDelay = BaseParseUtility.ReadInt32(fullData, ref offSet);
            this.ReverifyTime = BaseParseUtility.ReadInt32(fullData, ref offSet);
            this.ScreensaversTime = BaseParseUtility.ReadInt32(fullData, ref offSet);
            this.SleepTime = BaseParseUtility.ReadInt32(fullData, ref offSet);
            this.VerifyMode = (VerifyMode396)BaseParseUtility.ReadInt32(fullData, ref offSet);
            this.Living = BaseParseUtility.ReadBoolean(fullData, ref offSet);
            // ReadClass supplies the objects that replace the instances the constructor created.
            this.AdminPwd = BaseParseUtility.ReadClass<AdminPwd>(fullData, ref offSet, true);
            this.BrightLed = BaseParseUtility.ReadClass<BrightLed>(fullData, ref offSet, true);
            this.UseReadCardMachine = BaseParseUtility.ReadBoolean(fullData, ref offSet);
            // After this read offSet points just past the F396Device data, where a subclass's own
            // fields would begin.
            this.AccessSignType = (Selnetix.FC8800.Struct.AccessSignType)BaseParseUtility.ReadInt32(fullData, ref offSet);
        }
    }
}
