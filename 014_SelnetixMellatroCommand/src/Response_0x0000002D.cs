using Selnetix.Comm;
using System;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.Mellatro.Command
{
    /// <summary>
    /// 查询DK402 登陆次数类型命令
    /// </summary>
    class Response_0x0000002D : IMsgAnalyze
    {
        /// <summary>
        /// 消息ID
        /// </summary>
        public Int32 MsgID
        {
            get
            {
                // 0x2D is 45, which matches the class name.
                return 45;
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
                // This is a reply decoder only.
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
            // 按照协议文档描述取出相关字段内容
            // 中间对应关系见 报文组成1-对象转换.Excel
            byte loginCount = BaseParseUtility.ReadByte(bodyByteArray, ref offSet);

            // One count byte is followed by an eight-byte unsigned value, so offSet moves on by 9
            // in total. The byte order is whatever ReadUInt64 uses.
            ulong pcID = BaseParseUtility.ReadUInt64(bodyByteArray, ref offSet);

            // Order is a byte count then a ulong ID. Callers must unbox them as byte and ulong,
            // not int.
            paramDatas.Add(loginCount);
            paramDatas.Add(pcID);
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
