/*
 * Pairs a CmdType with a list of SignCardRecord entries for GetSignCards. ToBytes takes the
 * CmdType from msgDataList[0] and the list from [1] and writes them in that order. ToBody reads
 * them back the same way and appends them at positions 0 and 1.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x0000001D : IMsgAnalyze
    {
        #region IMsgAnalyze Members

        public int MsgID
        {
            get
            {
                return (int)CmdData.GetSignCards;
            }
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
            // Unboxing throws on a null or non-CmdType entry. The as cast below gives null for a
            // list of another type.
            CmdType type = (CmdType)msgDataList[0];
            List<SignCardRecord> signCardList = msgDataList[1] as List<SignCardRecord>;
            BaseParseUtility.WriteObject(stream, type);
            BaseParseUtility.WriteClassList<List<SignCardRecord>, SignCardRecord>(stream, signCardList);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // The enum comes back through ReadInt32 and a cast, so it must precede the list
            // exactly as in ToBytes.
            CmdType type = (CmdType)BaseParseUtility.ReadInt32(bytes,ref offSet);
            List<SignCardRecord> signCardList = BaseParseUtility.ReadClassList<List<SignCardRecord>, SignCardRecord>(bytes, ref offSet);
            msgDataList.Add(type);
            msgDataList.Add(signCardList);
        }
      
        #endregion
    }
}
