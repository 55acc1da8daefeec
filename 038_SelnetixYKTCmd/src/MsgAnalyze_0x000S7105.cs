/*
 * Converts a CardInfo list from the Selnetix.S7.Struct namespace, plus a boolean flag, between the
 * object list and the body bytes. ToBytes writes the list from index 0 and then the flag from
 * index 1. ToBody reads them in that order and appends them in the same positions.
 */
using System;
using System.Collections.Generic;

using Selnetix.Comm;
using Selnetix.HCC;

using System.IO;
using Selnetix.S7.Struct;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x000S7105 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x00070205; }
        }

        public Selnetix.Comm.MsgType MsgType
        {
            get { return Selnetix.Comm.MsgType.Response; }
        }

        /// <summary>
        /// 打包MSG成BodyByteArray
        /// msgDataList.Add(cardSettings);
        /// msgDataList.Add(isDownload);
        /// </summary>
        /// <param name="msgDataList"></param>
        /// <returns></returns>
        public void ToBytes(Stream stream, List<Object> msgDataList)
        {
            List<CardInfo> cardSettings = msgDataList[0] as List<CardInfo>;
            // Unboxing throws if index 1 is null or not a bool, and no try block catches it here.
            bool isDownload = (bool)msgDataList[1];

            BaseParseUtility.WriteClassList<List<CardInfo>, CardInfo>(stream, cardSettings);
            BaseParseUtility.WriteObject(stream, isDownload);
        }

        /// <summary>
        /// 解析BodyByteArray成subMsgData
        /// List<CardInfo> cardSettings = BaseParseUtility.ReadClassList<List<CardInfo>, CardInfo>(bytes, ref offSet);
        /// bool isDownload = BaseParseUtility.ReadBoolean(bytes, ref offSet);
        
        /// msgDataList.Add(cardSettings);
        /// msgDataList.Add(isDownload);
        /// </summary>
        /// <param name="msgDataList"></param>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public void ToBody(List<Object> msgDataList, byte[] bytes, ref int offSet)
        {
            // The list must be read before the flag because offSet points at the list's bytes
            // first. Swapping the two reads would misread both values.
            List<CardInfo> cardSettings = BaseParseUtility.ReadClassList<List<CardInfo>, CardInfo>(bytes, ref offSet);
            bool isDownload = BaseParseUtility.ReadBoolean(bytes, ref offSet);

            msgDataList.Add(cardSettings);
            msgDataList.Add(isDownload);
        }

        #endregion
    }


}
