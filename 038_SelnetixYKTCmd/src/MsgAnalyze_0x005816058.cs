/*
 * Packs a request of an authKey string and a Dictionary<int, RelayOutputType>, and unpacks it in
 * the same order in ToBody, appending the string and then the dictionary to msgDataList. The
 * dictionary goes through the generic WriteObject and ReadObject overloads that take the
 * dictionary, key and value types.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x005816058 : IMsgAnalyze
    {
        #region 公共接口实现
        public int MsgID
        {
            get { return 0x5816058; }
        }

        public MsgType MsgType
        {
            get
            {
                return MsgType.Request;
            }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            var _authKey = (string)msgDataList[0];
            // The as-cast yields null rather than throwing when slot 1 holds another type, and
            // that null is what gets passed on to WriteObject.
            var _relayOutputList = msgDataList[1] as Dictionary<int, RelayOutputType>;

            BaseParseUtility.WriteObject(stream, _authKey);
            BaseParseUtility.WriteObject<Dictionary<int, RelayOutputType>, int, RelayOutputType>(stream, _relayOutputList);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            var _authKey = BaseParseUtility.ReadString(bytes, ref offSet);
            Dictionary<int, RelayOutputType> _relayOutputList = BaseParseUtility.ReadObject<Dictionary<int, RelayOutputType>, int, RelayOutputType>(bytes, ref offSet);

            msgDataList.Add(_authKey);
            msgDataList.Add(_relayOutputList);
        }
#endregion
    }
}
