/*
 * Converts a request carrying one BHCommDevice and a list of BHCommDoor objects to and from its
 * byte body. ToBytes writes the device first and then the door list. ToBody reads them back in
 * that same order and appends them, so index 0 holds the device and index 1 holds the door list.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.DataStructure;
using Selnetix.Comm;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x005816050 : IMsgAnalyze
    {
        #region 公共接口实现
        public int MsgID
        {
            get { return 0x5816050; }
        }

        public Selnetix.Comm.MsgType MsgType
        {
            get
            {
                return Selnetix.Comm.MsgType.Request;
            }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            var _device = msgDataList[0] as BHCommDevice;
            var _doorList = msgDataList[1] as List<BHCommDoor>;

            BaseParseUtility.WriteClassEx<BHCommDevice>(stream, _device);
            BaseParseUtility.WriteClassListEx<List<BHCommDoor>, BHCommDoor>(stream, _doorList);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // ReadClassEx moves offSet past the bytes it consumed, so the door list read next
            // starts exactly where the device ended.
            BHCommDevice _device = BaseParseUtility.ReadClassEx<BHCommDevice>(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<BHCommDevice>);
            List<BHCommDoor> _doorList = BaseParseUtility.ReadClassListEx<List<BHCommDoor>, BHCommDoor>(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<BHCommDoor>);

            msgDataList.Add(_device);
            msgDataList.Add(_doorList);
        }

#endregion
    }
}
