/*
 * Carries a boolean result and a YKTResultCode between the object list and the body bytes. ToBytes
 * writes the flag and then the code as an int. ToBody reads a boolean and an Int32 in that order,
 * casts the int back to YKTResultCode and appends both in the positions ToBytes reads.
 */
using System;
using System.Collections.Generic;

using Selnetix.Comm;
using Selnetix.HCC;
using Selnetix.YKT.Comm;
using System.IO;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x000S7124 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x00070224; }
        }

        public Selnetix.Comm.MsgType MsgType
        {
            get { return Selnetix.Comm.MsgType.Response; }
        }

        /// <summary>
        /// 打包MSG成BodyByteArray
        /// msgDataList.Add(result);
        /// msgDataList.Add(code);
        /// </summary>
        /// <param name="msgDataList"></param>
        /// <returns></returns>
        public void ToBytes(Stream stream, List<Object> msgDataList)
        {
            bool result = (bool)msgDataList[0];
            YKTResultCode code = (YKTResultCode)msgDataList[1];

            BaseParseUtility.WriteObject(stream, result);
            // The code is written as a plain int, which matches the ReadInt32 call in ToBody.
            BaseParseUtility.WriteObject(stream, (int)code);
        }

        /// <summary>
        /// 解析BodyByteArray成subMsgData
        ///  bool result = BaseParseUtility.ReadBoolean(bytes, ref offSet);
        ///  YKTResultCode code = (YKTResultCode)BaseParseUtility.ReadInt32(bytes, ref offSet);
        
        ///  msgDataList.Add(result);
        ///  msgDataList.Add(code);
        /// </summary>
        /// <param name="msgDataList"></param>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public void ToBody(List<Object> msgDataList, byte[] bytes, ref int offSet)
        {
            bool result = BaseParseUtility.ReadBoolean(bytes, ref offSet);
            // The enum cast accepts any Int32 value, including one with no named YKTResultCode
            // member.
            YKTResultCode code = (YKTResultCode)BaseParseUtility.ReadInt32(bytes, ref offSet);

            msgDataList.Add(result);
            msgDataList.Add(code);
        }

        #endregion
    }


}
