/*
 * Sends one DateTime as the request body. ToBytes writes the value from slot 0, and ToBody reads a
 * DateTime back with the matching reader and appends it.
 */
using System;
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.FC8800.Struct;
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00681603D : IMsgAnalyze
    {
        #region IMsgAnalyze 成员
        /// <summary>
        /// 设置数据块复位计数（传入：时间对象）
        /// </summary>
        public int MsgID
        {
            get { return 0x00681603D; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            //解析参数
            DateTime timeInfo = (DateTime)msgDataList[0];

            BaseParseUtility.WriteObject(stream, timeInfo);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            //获取设置结果
            DateTime timeInfo = BaseParseUtility.ReadDateTime(bytes, ref offSet);

            msgDataList.Add(timeInfo);
        }
        #endregion
    }
}
