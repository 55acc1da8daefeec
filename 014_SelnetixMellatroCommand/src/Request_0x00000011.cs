using Selnetix.Comm;
using Selnetix.Mellatro.Struct;
using System;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.Mellatro.Command
{
    /// <summary>
    /// 设置DK402 设备时间命令
    /// </summary>
    class Request_0x00000011 : IMsgAnalyze
    {
        /// <summary>
        /// 消息ID
        /// </summary>
        public Int32 MsgID
        {
            get
            {
                // 0x11 is 17, which matches the class name.
                return 17;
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
                // This is an outgoing request, so ToBody reads nothing and only ToBytes does work.
                return MsgType.Request;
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
            // If the first item is not a DateTimeInfo, "as" gives null, which is passed on to
            // WriteClass. An empty list throws.
            var requestObject = paramDatas[0] as DateTimeInfo;

            // The false flag must match the one ReadClass uses for the 0x18 reply, so both ends
            // share one layout.
            BaseParseUtility.WriteClass<DateTimeInfo>(stream, requestObject, false);

            // END通信部分
        }

        #endregion

        #endregion
    }
}
