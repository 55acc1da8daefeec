/*
 * Converts a status snapshot to and from bytes: normally-open, relay output and lock flag lists,
 * plus an alarm value and a monitor flag. On write, each flag list is packed by
 * AuthorizeCardInfo64.ConvertStateToByte. On read, it is unpacked by ConvertByteToState, so the
 * first flag is always the lowest bit of the first byte.
 */
using Selnetix.Comm;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// 主机状态信息
    /// </summary>
    public class PortStatusInfo64 : IStructSerializable 
    {
        /// <summary>
        /// 常开状态列表
        /// </summary>
        public List<bool> NormallyOpenStateList { get; set; }
        /// <summary>
        /// 设备报警状态
        /// </summary>
        public DeviceAlarmType DeviceAlarmStatus { get; set; }
        /// <summary>
        /// 继电器输出(开锁/关锁)状态列表
        /// </summary>
        public List<bool> RelayOutputStateList { get; set; }
        /// <summary>
        /// 锁状态列表
        /// </summary>
        public List<bool> LockStateList { get; set; }
        /// <summary>
        /// 监控模式
        /// </summary>
        public bool Monitor { get; set; }
        /// <summary>
        /// 写入
        /// </summary>
        /// <returns></returns>
        public byte[] Write()
        {
            MemoryStream stream = new MemoryStream();
            // ConvertStateToByte uses its default length of 9, matching the 9-byte groups Read
            // takes. Each list must be non-null, and lists of up to 72 flags produce exactly 9
            // bytes.
            List<byte> normallyOpenState = AuthorizeCardInfo64.ConvertStateToByte(NormallyOpenStateList);
            List<byte> relayOutputState = AuthorizeCardInfo64.ConvertStateToByte(RelayOutputStateList);
            List<byte> lockState = AuthorizeCardInfo64.ConvertStateToByte(LockStateList);

            BaseParseUtility.WriteByteArrayV2(stream, normallyOpenState.ToArray());
            BaseParseUtility.WriteObject(stream,(byte)DeviceAlarmStatus);
            BaseParseUtility.WriteByteArrayV2(stream, relayOutputState.ToArray());
            BaseParseUtility.WriteByteArrayV2(stream, lockState.ToArray());
            BaseParseUtility.WriteObject(stream, (byte)(Monitor?1:0));
            return stream.ToArray();
        }
        /// <summary>
        /// 读取
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offSet"></param>
        public void Read(byte[] buffer, ref int offSet)
        {
            // All raw fields are read first, in the order 9 bytes, alarm byte, 9 bytes, 9 bytes,
            // monitor byte, and only then unpacked.
            byte[] temNormallyOpenState = BaseParseUtility.ReadByteArray(buffer, ref offSet, 9);
            DeviceAlarmStatus = (DeviceAlarmType)BaseParseUtility.ReadByte(buffer,ref offSet);
            byte[] temRelayOutputState = BaseParseUtility.ReadByteArray(buffer, ref offSet, 9);
            byte[] temLockState = BaseParseUtility.ReadByteArray(buffer, ref offSet, 9);
            Monitor = BaseParseUtility.ReadByte(buffer, ref offSet) == 1;

            // The three groups are unpacked to 64, 66 and 65 flags respectively, each taken from
            // the low end of its 72 available bits.
            this.NormallyOpenStateList = AuthorizeCardInfo64.ConvertByteToState(temNormallyOpenState.ToList(), 64);
            this.RelayOutputStateList = AuthorizeCardInfo64.ConvertByteToState(temRelayOutputState.ToList(), 66);
            this.LockStateList = AuthorizeCardInfo64.ConvertByteToState(temLockState.ToList(), 65);
        }
    }
}
