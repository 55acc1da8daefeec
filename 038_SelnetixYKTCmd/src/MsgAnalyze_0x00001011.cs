/*
 * Carries four fields between the object list and the body bytes: a GUID string, a device serial
 * string, a DateTime and an int state. ToBytes writes them in list order and ToBody reads them
 * back in that same order through the shared offSet, so reordering either side breaks the other.
 * Both methods catch every exception and only log it, so callers get no exception and must judge
 * success from the stream or the list.
 */
using System;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.HCC;
using System.IO;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// SDK_0x00000011命令 人员信息文件上传
    /// </summary>
    public class MsgAnalyze_0x00001011 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x00001011; }//消息体标识 4113
        }

        public Selnetix.Comm.MsgType MsgType
        {
            get { return Selnetix.Comm.MsgType.Response; }
        }

        /// <summary>
        /// 打包MSG成BodyByteArray
        /// msgDataList.Add();
        /// </summary>
        /// <param name="msgDataList"></param>
        /// <returns></returns>
        public void ToBytes(System.IO.Stream stream, List<Object> msgDataList)
        {
            // A cast or write that fails midway is logged and not rethrown, so the stream keeps
            // whatever fields were written before the failure.
            try
            {
                string strGuid = (string)msgDataList[0];
                string strDeviceSN = (string)msgDataList[1];
                // Unboxing needs a DateTime at index 2 and an int at index 3. A boxed long at
                // index 3, for example, throws and ends in the catch.
                DateTime dtTime = (DateTime)msgDataList[2];
                int consumerState = (int)msgDataList[3];

                BaseParseUtility.WriteObject(stream, strGuid);
                BaseParseUtility.WriteObject(stream, strDeviceSN);
                BaseParseUtility.WriteObject(stream, dtTime);
                BaseParseUtility.WriteObject(stream, consumerState);
            }
            catch (Exception ex)
            {
                Log.WriteLog("打包SDK_0x00000011命令异常 原因：" + ex.Message, LogLevel.Error);
            }
        }

        /// <summary>
        /// 解析BodyByteArray成subMsgData
        /// msgDataList.Add();
        /// </summary>
        /// <param name="msgDataList"></param>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public void ToBody(List<Object> msgDataList, byte[] bytes, ref int offSet)
        {
            try
            {
                string strGUID = BaseParseUtility.ReadString(bytes, ref offSet);
                string strSN = BaseParseUtility.ReadString(bytes, ref offSet);
                DateTime dtTime = BaseParseUtility.ReadDateTime(bytes, ref offSet);
                int consumerState = BaseParseUtility.ReadInt32(bytes, ref offSet);
                // All four fields are read before this check, so offSet moves past the whole body
                // even when it fails. With an empty serial, nothing is added and the list stays as
                // it was.
                if (!string.IsNullOrWhiteSpace(strGUID) && !string.IsNullOrWhiteSpace(strSN))
                {
                    msgDataList.Add(strGUID);
                    msgDataList.Add(strSN);
                    msgDataList.Add(dtTime);
                    msgDataList.Add(consumerState);
                }
                else
                {
                    Log.WriteLog("SDK_0x00000011命令错误 原因：人员名称为空或SN为空！", LogLevel.Error);
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("解析SDK_0x00000011命令异常 原因：" + ex.Message, LogLevel.Error);
            }
        }

        #endregion
    }
}
