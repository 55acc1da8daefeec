using Selnetix.Comm;
using System;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.Mellatro.Command
{
    /// <summary>
    /// 查询DK402 GPRS应答间隔类型命令
    /// </summary>
    class Response_0x00000031 : IMsgAnalyze
    {
        /// <summary>
        /// 消息ID
        /// </summary>
        public Int32 MsgID
        {
            get
            {
                // 0x31 is 49, which matches the class name.
                return 49;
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
                // Replies are decoded but never encoded, so ToBytes is left empty.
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
            Int32 gprsHeart = 0;
            // The heartbeat interval comes as five ASCII characters, so offSet always moves on by
            // 5.
            string strGprsHeart = BaseParseUtility.ReadASCII(bodyByteArray, ref offSet, 5);

            // If parsing fails, TryParse sets gprsHeart to 0. Callers therefore always get one
            // Int32, and a malformed field cannot be told apart from a real zero.
            int.TryParse(strGprsHeart, out gprsHeart);

            // This is the only item in the list.
            paramDatas.Add(gprsHeart);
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
