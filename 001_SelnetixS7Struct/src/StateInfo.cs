/*
 * Holds a device status snapshot and converts it to and from bytes: two single-byte state codes
 * followed by an ASCII serial number. The switch enum is a bit set, while the work-state and
 * urgency enums list distinct codes.
 */
using System;
using System.ComponentModel;
using System.IO;
using Selnetix.Comm;
namespace Selnetix.S7.Struct
{
    public class StateInfo : IStructSerializable
    {
        public DevSwitchType DevSwitchState { get; set; }
        public DevStateType DevWorkState { get; set; }
        public string SeialNumber { get; set; }
        public byte[] Write()
        {
            var ms = new MemoryStream();
            ms.WriteByte((byte)DevSwitchState);
            ms.WriteByte((byte)DevWorkState);
            ms.WriteObjectASCII(SeialNumber);
            return ms.ToArray();
        }
        public void Read(byte[] buffer, ref int offSet)
        {
            DevSwitchState = (DevSwitchType)buffer.ReadByte(ref offSet);
            DevWorkState = (DevStateType)buffer.ReadByte(ref offSet);
            // The serial number is optional. It is read as 12 ASCII characters only when bytes
            // remain after the two state bytes; otherwise SeialNumber keeps its previous value,
            // which is null on a new instance.
            if(buffer.Length>offSet)
                SeialNumber = buffer.ReadASCII(ref offSet, 12);
        }
    }

    /// <summary>
    /// 设备切换类型
    /// </summary>
    [Flags]
    public enum DevSwitchType
    {
        /// <summary>
        /// Bits combine, so 0x05 reads as SysReset | PwdResetting, and None means no switch bit is
        /// set.
        /// </summary>
        [Description("空")]None = 0x00,
        [Description("系统复位开关")]SysReset = 0x01,
        [Description("系统复位开关")]DoorSensor = 0x02,
        [Description("密码重置开关")]PwdResetting = 0x04,
        [Description("防拆开关")]AntiDisassembly = 0x08,
        [Description("通迅密码选择开关")]TcpIP = 0x010
    }

    public enum UrgentType
    {
        [Description("结束紧急状态")]Finish = 48,
        [Description("紧急关门")]Close = 49,
        [Description("紧急开门")]Open = 50
    }

    public enum DevStateType
    {
        /// <summary>
        /// 设备状态工作位
        /// </summary>
        [Description("正常")]
        Normal = 0x00,    //正常
        [Description("紧急关门")]
        CloseDoor = 0x01,//紧急关门
        [Description("紧急开门")]
        OpenDoor = 0x02,   //紧急开门
        [Description("正设置操作")]
        IsBusy = 0x04,    //正设置操作
        [Description("安全模式死机中")]
        IsSafetyModeCrash = 0x08,    //安全模式死机中
        [Description("正开门")]
        InProcessOfOpenDoor = 0x010,    //正开门
        [Description("正报警")]
        InProcessOfAlarm = 0x020     //正报警
    }
}
