using Selnetix.Comm;
using System;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.Mellatro.Command
{
    /// <summary>
    /// 查询DK402 密码类型命令
    /// </summary>
    class Response_0x0000002B : IMsgAnalyze
    {
        /// <summary>
        /// 消息ID
        /// </summary>
        public Int32 MsgID
        {
            get
            {
                // 0x2B is 43, which matches the class name.
                return 43;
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
                // Replies are decoded only, so ToBytes is empty.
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
            string passWord = BaseParseUtility.ReadASCII(bodyByteArray, ref offSet, 6);

            // The password is kept as the raw six-character ASCII string. Leading zeros and any
            // padding stay as received, and no numeric conversion is done.
            paramDatas.Add(passWord);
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
