/*
 * Converts the 0x00904050 response, made of one BHCommDevice and a list of BHCommDoor, to and from
 * bytes. ToBytes writes the device and then the door list. ToBody reads them in that order and
 * appends them at indices 0 and 1, the same positions ToBytes takes them from.
 */
namespace Selnetix.YKT.Cmd
{
    using System.Collections.Generic;
    using System.IO;
    using Selnetix.Comm;
    using Selnetix.DataStructure;

    public class MsgAnalyze_0x00904050 : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x00904050;
            }
        }

        public MsgType MsgType
        {
            get
            {
                return MsgType.Response;
            }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            var device = msgDataList[0] as BHCommDevice;
            // The door list is expected at index 1. An item of another type becomes null through
            // the as cast.
            var doors = msgDataList[1] as List<BHCommDoor>;
            BaseParseUtility.WriteClassEx<BHCommDevice>(stream, device);
            BaseParseUtility.WriteClassListEx<List<BHCommDoor>, BHCommDoor>(stream, doors);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            var device = BaseParseUtility.ReadClassEx<BHCommDevice>(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<BHCommDevice>);
            // This read starts where the device read left offSet, so the device must be decoded
            // first. Each door is created through the supplied factory delegate.
            var doors = BaseParseUtility.ReadClassListEx<List<BHCommDoor>, BHCommDoor>(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<BHCommDoor>);

            msgDataList.Add(device);
            msgDataList.Add(doors);
        }
    }
}
