/*
 * Decodes the reply with ID 0x104C by reading three consecutive bytes: a device byte, a state flag
 * and a CheckMode. All three are added to paramDatas in that order. ToBytes writes nothing.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
    /// <summary>
    /// 查询主机检查状态应答
    /// </summary>
    class Response_0x0000004C : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get
            {
                return 0x104C;
            }
        }

        public Comm.MsgType MsgType
        {
            get
            {
                return Comm.MsgType.Response;
            }
        }

        public void ToBody(System.Collections.Generic.List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            byte deviceID = BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            // Any nonzero byte gives true here, so 1 and 2 both read as true and only 0 reads as
            // false.
            bool state = BaseParseUtility.ReadByte(bodyByteArray, ref offSet) != 0;
            // The mode is the third byte via the shared by-reference offSet. The enum cast keeps
            // unknown values instead of rejecting them.
            CheckMode mode = (CheckMode)BaseParseUtility.ReadByte(bodyByteArray, ref offSet);

            paramDatas.Add(deviceID);
            paramDatas.Add(state);
            paramDatas.Add(mode);
        }

        public void ToBytes(System.IO.Stream stream, System.Collections.Generic.List<object> paramDatas)
        {
            
        }

        #endregion
    }
}
