/*
 * Decodes the body of response message 24 by reading one DateTimeInfo with
 * BaseParseUtility.ReadClass from the caller's offset, then appends it to paramDatas as the only
 * result. If the read throws, the error is logged and DateTime.MinValue is appended instead, so
 * the list gains one item either way but its type depends on the path taken. ToBytes writes
 * nothing for this message.
 */
using Selnetix.Comm;
using Selnetix.Mellatro.Struct;
using System;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.Mellatro.Command
{
    /// <summary>
    /// 读取DK401系统时间的命令 实现IMsgAnalyze接口
    /// </summary>
    class Response_0x00000018 : IMsgAnalyze
    {

        /// <summary>
        /// 消息ID
        /// </summary>
        public Int32 MsgID
        {
            get
            {
                // 24 is 0x18, the hex value in the class name.
                return 24;
            }
        }

        /// <summary>
        /// 消息类型
        /// </summary>
        /// <remarks>默认为响应消息，后续扩充</remarks>
        public MsgType MsgType
        {
            get
            {
                return MsgType.Response;
            }
        }
        #region 未实现接口

        #region 报文体解析

        /// <summary>
        /// 报文反序列化  Bytes到Struct
        /// </summary>
        /// <param name="paramDatas">映射结果存储位置</param>
        /// <param name="bodyByteArray">待映射内容</param>
        /// <param name="offSet">待映射内容起始BYTE位置</param>
        public void ToBody(List<Object> paramDatas, Byte[] bodyByteArray, ref Int32 offSet)
        {
            try
            {
                // offSet is passed by reference, so any advance ReadClass makes reaches the
                // caller.
                var receviceObject = BaseParseUtility.ReadClass<DateTimeInfo>(bodyByteArray, ref offSet, false);

                paramDatas.Add(receviceObject);
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("接收DK402 设备时间消息解析异常 原因：{0}", ex.Message), LogLevel.Error);

                // This fallback is a DateTime, not a DateTimeInfo, so a consumer that does
                // paramDatas[0] as DateTimeInfo gets null on this path.
                paramDatas.Add(DateTime.MinValue);
            }
        }

        #endregion

        #region 报文体映射

        /// <summary>
        /// 报文序列化  Struct到Bytes
        /// </summary>
        /// <param name="stream">序列化流</param>
        /// <param name="paramDatas">Struct数据（编码前数据）</param>
        public void ToBytes(Stream stream, List<Object> paramDatas)
        {

            // END通信部分
        }

        #endregion

        #endregion
    }
}
