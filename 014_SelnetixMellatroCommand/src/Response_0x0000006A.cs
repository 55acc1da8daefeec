using Selnetix.Comm;
using System;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.Mellatro.Command
{
    /// <summary>
    /// 读取测试卡类型命令 实现IMsgAnalyze接口
    /// </summary>
    class Response_0x0000006A : IMsgAnalyze
    {
        /// <summary>
        /// 消息ID
        /// </summary>
        public Int32 MsgID
        {
            get
            {
                // 0x6A is 106, which matches the class name.
                return 106;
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
                // This class both decodes and encodes a single status byte.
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
            byte status = BaseParseUtility.ReadByte(bodyByteArray, ref offSet);

            // The status is kept as a raw byte and not mapped to an enum.
            paramDatas.Add(status);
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
            // The first item must be a boxed byte. A boxed int throws InvalidCastException, and an
            // empty list throws ArgumentOutOfRangeException.
            byte data = (byte)paramDatas[0];

            //1 BYTE 
            BaseParseUtility.WriteObject(stream, data);

            // END通信部分
        }

        #endregion

        #endregion
    }
}
