/*
 * Moves a list of S7CommInfo objects between the object list and the body bytes. ToBytes takes
 * index 0 and writes it with WriteClassList. ToBody reads the same shape with ReadClassList and
 * appends it, leaving offSet just past the list.
 */
using System;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.HCC;
using System.IO;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x000S7108 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x00070208; }
        }

        public Selnetix.Comm.MsgType MsgType
        {
            get { return Selnetix.Comm.MsgType.Response; }
        }

        /// <summary>
        /// 打包MSG成BodyByteArray
        /// msgDataList.Add(list);
        /// </summary>
        /// <param name="msgDataList"></param>
        /// <returns></returns>
        public void ToBytes(Stream stream, List<Object> msgDataList)
        {
            // An element of any other type at index 0 becomes null through the as cast and is
            // passed on as null.
            List<S7CommInfo> list = msgDataList[0] as List<S7CommInfo>;
            BaseParseUtility.WriteClassList<List<S7CommInfo>, S7CommInfo>(stream, list);
            
        }

        /// <summary>
        /// 解析BodyByteArray成subMsgData
        /// List<S7CommInfo> list = BaseParseUtility.ReadClassList<List<S7CommInfo>,S7CommInfo>(bytes, ref offSet);
        /// msgDataList.Add(list);
        /// </summary>
        /// <param name="msgDataList"></param>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public void ToBody(List<Object> msgDataList, byte[] bytes, ref int offSet)
        {
            // Exactly one entry is added, so after a round trip index 0 holds what ToBytes reads.
            List<S7CommInfo> list = BaseParseUtility.ReadClassList<List<S7CommInfo>,S7CommInfo>(bytes, ref offSet);
            msgDataList.Add(list);
        }

        #endregion
    }


}
