/*
 * Converts message 0x00010001's body between a four-item list (string, Operator, int, DateTime)
 * and bytes: ToBytes writes the items to a stream in that order, and ToBody reads them back and
 * appends them in the same order.
 */
using System;
using System.Collections.Generic;

using Selnetix.DataStructure;
using Selnetix.Comm;
using System.IO;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 连接设备
    /// </summary>
    public class MsgAnalyze_0x00010001 : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x00010001;
            }
        }


        /// <summary>
        /// 数据包类型
        /// </summary>
        public MsgType MsgType
        {
            get
            {
                return MsgType.Response;
            }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            
            // Items are read by position with direct casts, so a short list or a wrong type
            // throws; index 2 must hold a boxed int.
            string commPassword = (string)msgDataList[0];
            Operator optor = (Operator)msgDataList[1];
            int devType = (int)msgDataList[2];
            DateTime dtNow = (DateTime)msgDataList[3];
            stream.WriteObject(commPassword);
            stream.WriteClassEx<Operator>(optor);
            stream.WriteObject(devType);
            stream.WriteObject(dtNow);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // Each read moves offSet past its field, so the read order must match the write order
            // in ToBytes exactly.
            string commPassword = bytes.ReadString(ref offSet);
            Operator optor = bytes.ReadClassEx<Operator>(ref offSet, BaseObject.InstanceCreator.CreateInstance<Operator>);
            int devType = bytes.ReadInt32(ref offSet);
            DateTime dtNow = bytes.ReadDateTime(ref offSet);
            
            msgDataList.Add(commPassword);
            msgDataList.Add(optor);
            msgDataList.Add(devType);
            msgDataList.Add(dtNow);
        }
    }
}
