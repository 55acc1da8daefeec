/*
 * Represents the serial-port DK402 controller, an MJSerialPortDevice whose object kind is DK402_SP
 * and whose doors use DK402Door.
 */
namespace Selnetix.DataStructure
{
    /// <summary>
    /// DK402串口门禁控制器
    /// </summary>
    public class DK402_SP : MJSerialPortDevice
    {
        public override ObjectType ObjectType
        {
            get { return ObjectType.DK402_SP; }
        }

        /// <summary>
        /// 串口控制器下的门与网络型DK402相同，使用DK402Door类型
        /// </summary>
        public override ObjectType DoorType
        {
            get { return ObjectType.DK402Door; }
        }
    }
}
