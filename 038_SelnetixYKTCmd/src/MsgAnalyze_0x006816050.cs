/*
 * Sends a BHCommDevice followed by a list of BHCommDoor objects, using the Ex variants of the
 * class writer and reader. ToBody reads the device, then the door list, and appends them in that
 * order, matching the sender's slots 0 and 1.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.FC8800.Struct;
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x006816050 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员
        /// <summary>
        /// 直接设置 读卡控制器-停用门-设备信息（传入：读卡控制器设备信息、门信息）
        /// </summary>
        public int MsgID
        {
            get { return 0x006816050; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            //解析参数
            BHCommDevice device = msgDataList[0] as BHCommDevice;
            // Both slots are read with as, so a wrong type in either one becomes null instead of
            // throwing.
            List<BHCommDoor> doors = msgDataList[1] as List<BHCommDoor>;

            BaseParseUtility.WriteClassEx(stream, device);
            BaseParseUtility.WriteClassListEx<List<BHCommDoor>, BHCommDoor>(stream, doors);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            //获取设置结果
            BHCommDevice device = BaseParseUtility.ReadClassEx<BHCommDevice>(bytes, ref offSet,BaseObject.InstanceCreator.CreateInstance<BHCommDevice> );
            // Each Ex reader is passed the InstanceCreator factory for its own type, the device
            // and the door respectively.
            List<BHCommDoor> doors = BaseParseUtility.ReadClassListEx<List<BHCommDoor>, BHCommDoor>(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<BHCommDoor>);

            msgDataList.Add(device);
            msgDataList.Add(doors);
        }
        #endregion
    }
}
