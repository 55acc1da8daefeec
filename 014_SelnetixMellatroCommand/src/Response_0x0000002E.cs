/*
 * Decodes response message 46: a device byte followed by a five-character ASCII port number. The
 * device type is added once both reads complete. The port is added as an int only when its text
 * parses, so paramDatas gains two items on success and one otherwise.
 */
using Selnetix.Comm;
using Selnetix.Mellatro.Struct;
using System;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.Mellatro.Command
{
    /// <summary>
    /// 查询DK402 拨号服务器IP类型命令
    /// </summary>
    class Response_0x0000002E : IMsgAnalyze
    {
        /// <summary>
        /// 消息ID
        /// </summary>
        public Int32 MsgID
        {
            get
            {
                return 46;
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
            Int32 port = 0;

            // 按照协议文档描述取出相关字段内容
            // 中间对应关系见 报文组成1-对象转换.Excel
            SDIDType sdidType = (SDIDType)BaseParseUtility.ReadByte(bodyByteArray, ref offSet);

            // Five characters fit any port number up to 65535.
            string strPort = BaseParseUtility.ReadASCII(bodyByteArray, ref offSet, 5);

            paramDatas.Add(sdidType);

            // int.TryParse accepts leading zeros and surrounding whitespace, so "08080" gives
            // 8080. Text such as "80a0" fails, and then the port is left out rather than added as
            // 0.
            if (int.TryParse(strPort, out port))
            {
                paramDatas.Add(port);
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
