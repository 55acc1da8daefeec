/*
 * Serializes and parses a request made of a string authKey followed by a single BHCommDoor.
 * ToBytes and ToBody handle the fields in the same order. ToBody appends them to the end of
 * msgDataList and leaves any items already there in place.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.DataStructure;
using Selnetix.Comm;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x005816051 : IMsgAnalyze
    {
        #region 公共接口实现
        public int MsgID
        {
            get { return 0x5816051; }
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
            // The direct cast throws InvalidCastException if slot 0 holds a non-string, while the
            // as-cast on the door yields null for a wrong type instead of throwing.
            var _authKey = (string)msgDataList[0];
            var _door = msgDataList[1] as BHCommDoor;

            BaseParseUtility.WriteObject(stream, _authKey);
            BaseParseUtility.WriteClassEx<BHCommDoor>(stream, _door);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            string authKey = BaseParseUtility.ReadString(bytes, ref offSet);
            BHCommDoor _door = BaseParseUtility.ReadClassEx<BHCommDoor>(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<BHCommDoor>);

            msgDataList.Add(authKey);
            msgDataList.Add(_door);
        }

        #endregion
    }
}
