/*
 * Converts one S7SysInfo between the object list and the body bytes. ToBytes writes index 0 with
 * WriteClass and the flag true. ToBody reads it back with ReadClass under the same flag and
 * appends it, so both sides must pass the same flag value.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.HCC;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x000S7115 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x00070215; }
        }

        public Selnetix.Comm.MsgType MsgType
        {
            get { return Selnetix.Comm.MsgType.Response; }
        }

        /// <summary>
        /// 打包MSG成BodyByteArray
        /// BaseParseUtility.WriteClass<S7SysInfo>(stream, s7SysInfo, true)
        /// </summary>
        /// <param name="msgDataList"></param>
        /// <returns></returns>
        public void ToBytes(Stream stream, List<Object> msgDataList)
        {
            // A wrongly typed value at index 0 gives null here instead of an exception.
            S7SysInfo s7SysInfo = msgDataList[0] as S7SysInfo;
            BaseParseUtility.WriteClass<S7SysInfo>(stream, s7SysInfo, true);
        }

        /// <summary>
        /// 解析BodyByteArray成subMsgData
        ///  S7SysInfo s7SysInfo = BaseParseUtility.ReadClass<S7SysInfo>(bytes,ref offSet,true)
        ///  msgDataList.Add(s7SysInfo)
        /// </summary>
        /// <param name="msgDataList"></param>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public void ToBody(List<Object> msgDataList, byte[] bytes, ref int offSet)
        {
            // offSet ends just past the S7SysInfo bytes, ready for any data the caller parses
            // next.
            S7SysInfo sevInfo = BaseParseUtility.ReadClass<S7SysInfo>(bytes, ref offSet, true);
            msgDataList.Add(sevInfo);
        }

        #endregion
    }


}
