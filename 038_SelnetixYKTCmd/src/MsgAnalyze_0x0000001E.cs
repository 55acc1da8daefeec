/*
 * Identifies one object by its ObjectType and integer ID for the BaseObject command. ToBytes
 * writes msgDataList[0] then [1]. ToBody reads two 32-bit integers in that order and casts the
 * first back to ObjectType.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x0000001E : IMsgAnalyze
    {
        #region IMsgAnalyze Members

        public int MsgID
        {
            get
            {
                return (int)CmdData.BaseObject;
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
            // Both entries are unboxed with hard casts, so a null, or a value of another type such
            // as a long ID, throws.
            ObjectType type = (ObjectType)msgDataList[0];
            int nID = (int)msgDataList[1];
            BaseParseUtility.WriteObject(stream,type);
            BaseParseUtility.WriteObject(stream,nID);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            ObjectType type = (ObjectType)BaseParseUtility.ReadInt32(bytes, ref offSet);
            int nID = BaseParseUtility.ReadInt32(bytes, ref offSet);
            msgDataList.Add(type);
            msgDataList.Add(nID);
        }
      
        #endregion
    }
}
