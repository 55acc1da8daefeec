/*
 * Holds the settings of a host device that talks to a service: server address and port, a
 * pass-through flag, an admin attempt count, a language code, a baud rate, a card-reader flag and
 * an access sign type. WriteRestData always appends all eight fields after the base class's data,
 * and ReadRestData reads them back in the same order. The last two fields are read only while
 * bytes remain, so data that stops after BaudRate or after UseReadCardMachine still loads.
 */
using System;
using Selnetix.Comm;
using System.IO;
using Selnetix.FC8800.Struct;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// 抽屉管理主机
    /// </summary>
    [Serializable]
    public class F390CommDevice : MJNetDevice
    {
        /// <summary>
        /// The base constructor runs first, and then AccessSignType gets its starting value of IN,
        /// which ReadRestData leaves in place if the data has no access sign field.
        /// </summary>
        public F390CommDevice()
            :base()
        {
            AccessSignType = AccessSignType.IN;
        }

        /// <summary>
        /// 获取或设置服务器IP
        /// </summary>
        public string ServiceIP { get; set; }

        /// <summary>
        /// 获取或设置服务器端口
        /// </summary>
        public int ServicePort { get; set; }

        /// <summary>
        /// 获取或设置是否使用透传
        /// </summary>
        public bool UseTransmission { get; set; }

        /// <summary>
        /// 获取或设置管理员尝试次数
        /// </summary>
        public int AdminLoginCount { get; set; }

        /// <summary>
        /// 获取或设置语言代码
        /// </summary>
        public int Language { get; set; }

        /// <summary>
        /// 获取或设置波特率
        /// </summary>
        public int BaudRate { get; set; }

        /// <summary>
        /// 获取或设置是否使用读卡机
        /// </summary>
        public bool UseReadCardMachine { get; set; }

        /// <summary>
        /// 获取或设置刷卡根据"使用签收功能"确定的业务
        /// </summary>
        public AccessSignType AccessSignType { get; set; }

        /// <summary>
        /// 获取对象类型
        /// </summary>
        public override ObjectType ObjectType
        {
            get { return ObjectType.F390CommDevice; }
        }

        /// <summary>
        /// 获取门对象类型
        /// </summary>
        public override ObjectType DoorType
        {
            get { return ObjectType.F390CommDoor; }
        }

        /// <summary>
        /// 把剩余的对象数据写入数据流
        /// </summary>
        /// <param name="stream">数据流</param>
        protected override void WriteRestData(Stream stream)
        {
            // The base fields are written first, and ReadRestData reads them first, so this
            // class's eight fields sit after them in both directions.
            base.WriteRestData(stream);

            BaseParseUtility.WriteObject(stream, ServiceIP);
            BaseParseUtility.WriteObject(stream, ServicePort);
            BaseParseUtility.WriteObject(stream, UseTransmission);
            BaseParseUtility.WriteObject(stream, AdminLoginCount);
            BaseParseUtility.WriteObject(stream, Language);
            BaseParseUtility.WriteObject(stream, BaudRate);
            BaseParseUtility.WriteObject(stream, UseReadCardMachine);
            // AccessSignType is written as an int, and ReadRestData casts that int back to the
            // enum.
            BaseParseUtility.WriteObject(stream, (int)AccessSignType);
        }

        /// <summary>
        /// 根据剩余数据读取对象其它属性
        /// </summary>
        /// <param name="fullData">数据</param>
        /// <param name="offSet">当前位置</param>
        protected override void ReadRestData(byte[] fullData, ref int offSet)
        {
            base.ReadRestData(fullData, ref offSet);

            ServiceIP = BaseParseUtility.ReadString(fullData, ref offSet);
            ServicePort = BaseParseUtility.ReadInt32(fullData, ref offSet);
            UseTransmission = BaseParseUtility.ReadBoolean(fullData, ref offSet);
            AdminLoginCount = BaseParseUtility.ReadInt32(fullData, ref offSet);
            Language = BaseParseUtility.ReadInt32(fullData, ref offSet);
            BaudRate = BaseParseUtility.ReadInt32(fullData, ref offSet);

            // Before each of these two reads, the code only checks that at least one more byte
            // exists. For example, data ending right after BaudRate skips both reads, so
            // UseReadCardMachine keeps its current value (false on a new object) and
            // AccessSignType keeps its value as well.
            if (fullData.Length > offSet)
                UseReadCardMachine = BaseParseUtility.ReadBoolean(fullData, ref offSet);
            // If data ends after UseReadCardMachine, AccessSignType keeps its IN default.
            if (fullData.Length > offSet)
                AccessSignType = (AccessSignType)BaseParseUtility.ReadInt32(fullData, ref offSet);
        }
    }
}
