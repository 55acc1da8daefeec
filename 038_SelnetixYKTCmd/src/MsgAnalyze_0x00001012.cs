/*
 * Moves a list of IdentityGUID values between the object list and the body bytes as an Int32 count
 * followed by each element. ToBytes writes the count of the list at index 0 and then every element
 * with the V2 writer. ToBody reads the count, reads that many elements with the matching V2 reader
 * and adds the filled list as one entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnetix.Comm;
using Selnetix.HCC;
using System.IO;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// SDK_0x00000012命令 人员信息文件上传
    /// </summary>
    public class MsgAnalyze_0x00001012 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x00001012; }//消息体标识 4114
        }

        public Selnetix.Comm.MsgType MsgType
        {
            get { return Selnetix.Comm.MsgType.Response; }
        }

        /// <summary>
        /// 打包MSG成BodyByteArray
        /// msgDataList.Add(paList);
        /// </summary>
        /// <param name="msgDataList"></param>
        /// <returns></returns>
        public void ToBytes(System.IO.Stream stream, List<Object> msgDataList)
        {
            List<IdentityGUID> paList = msgDataList[0] as List<IdentityGUID>;
            // There is no try block here, so if index 0 is not a List<IdentityGUID>, paList is
            // null and the Count call throws to the caller.
            BaseParseUtility.WriteObject(stream, paList.Count);
            foreach (var item in paList)
            {
                BaseParseUtility.WriteClassV2<IdentityGUID>(stream, item);
            }
        }

        /// <summary>
        /// 解析BodyByteArray成subMsgData
        /// msgDataList.Add(paList);
        /// </summary>
        /// <param name="msgDataList"></param>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public void ToBody(List<Object> msgDataList, byte[] bytes, ref int offSet)
        {
            try
            {
                List<IdentityGUID> paList = new List<IdentityGUID>();

                int dictCount = BaseParseUtility.ReadInt32(bytes, ref offSet);
                // A count of zero or less skips the loop and yields an empty list.
                for (int i = 0; i < dictCount; i++)
                {
                    IdentityGUID IDGUID = BaseParseUtility.ReadClassV2<IdentityGUID>(bytes, ref offSet);
                    paList.Add(IDGUID);
                }
                // The list is added only after every element is read, so an exception inside the
                // loop leaves msgDataList unchanged.
                msgDataList.Add(paList);
            }
            catch (Exception ex)
            {
                Log.WriteLog("解析SDK_0x00000003命令异常 原因：" + ex.Message, LogLevel.Error);
            }
        }

        #endregion
    }
}
