/*
 * Base for record types that share one serialization contract. Write and Read only forward to the
 * abstract OnWrite and OnRead that each subclass supplies. Create picks the concrete record class
 * for a module type, so a parser can build the right object before calling Read.
 */
using Selnetix.Comm;

namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// 基础记录信息(在消息集合中自动判断类型)
    /// </summary>
    public abstract class BaseRecordHandle : IStructSerializable
    {
        /// <summary>
        /// 模块类型
        /// </summary>
        public abstract RecordModuleType ModuleType { get; }
        /// <summary>
        /// 写
        /// </summary>
        /// <returns></returns>
        public byte[] Write()
        {
            return OnWrite();
        }
        /// <summary>
        /// 读
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offSet"></param>
        public void Read(byte[] buffer, ref int offSet)
        {
            // offSet is passed through by reference, so the subclass's OnRead is what advances it
            // past the record.
            OnRead(buffer, ref offSet);
        }
        /// <summary>
        /// 写实现
        /// </summary>
        /// <returns></returns>
        public abstract byte[] OnWrite();
        /// <summary>
        /// 读实现
        /// </summary>
        public abstract void OnRead(byte[] buffer,ref int offSet);
        /// <summary>
        /// 创建消息类型
        /// </summary>
        /// <param name="moduleType"></param>
        /// <returns></returns>
        public static BaseRecordHandle Create(RecordModuleType moduleType)
        {
            // Each supported module type maps to its own record class, with SoftwareOperator
            // mapped to RecordRemoteOpenDoorFormatInfo. Any other value returns null, so callers
            // must check the result before calling Read.
            switch (moduleType)
            {
                case RecordModuleType.ReadCard:
                    return new RecordReadCardFormatInfo();
                case RecordModuleType.GoOutSwitch:
                    return new RecordOutSwitchFormatInfo();
                case RecordModuleType.DoorSensor:
                    return new RecordDoorSensorFormatInfo();
                case RecordModuleType.SoftwareOperator:
                    return new RecordRemoteOpenDoorFormatInfo();
                case RecordModuleType.Alarm:
                    return new RecordAlarmFormatInfo();
                case RecordModuleType.System:
                    return new RecordSystemFormatInfo();
                default:
                    return null;
            }
        }
    }
}
