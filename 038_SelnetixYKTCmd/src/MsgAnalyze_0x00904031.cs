/*
 * Carries one BHCommDevice as the body of response 0x00904031. ToBytes writes the first list entry
 * with WriteClassEx, and ToBody reads it back with ReadClassEx and appends it to msgDataList.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.DataStructure;
using System.IO;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 向消费机接口发送通讯设备信息
    /// </summary>
    public class MsgAnalyze_0x00904031 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x00904031; }
        }

        public Selnetix.Comm.MsgType MsgType
        {
            get { return Selnetix.Comm.MsgType.Response; }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            // The device must be at index 0. The as-cast gives null if that entry is of another
            // type.
            BHCommDevice device = msgDataList[0] as BHCommDevice;
            BaseParseUtility.WriteClassEx(stream, device);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // ReadClassEx is given the InstanceCreator factory for BHCommDevice to build the
            // object, and it moves offSet past the device's bytes.
            BHCommDevice device = BaseParseUtility.ReadClassEx<BHCommDevice>(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<BHCommDevice>);
            msgDataList.Add(device);
        }

        #endregion
    }
}
