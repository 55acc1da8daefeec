/*
 * Decodes response message 33 into seven separate values rather than one struct: a device byte, a
 * six-character ASCII card number, four unsigned 16-bit numbers read from ASCII for the start and
 * end positions, and a query-type byte. Each read advances the shared offSet, so the read order
 * must follow the wire order. Consumers pick results by index, so the Add order fixes the layout
 * of the list.
 */
using Selnetix.Comm;
using Selnetix.Mellatro.Struct;
using System;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.Mellatro.Command
{
    /// <summary>
    /// 查询DK402 事件存储开始座位类型命令
    /// </summary>
    class Response_0x00000021 : IMsgAnalyze
    {
        /// <summary>
        /// 消息ID
        /// </summary>
        public Int32 MsgID
        {
            get
            {
                // 33 is 0x21, the hex value in the class name.
                return 33;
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
            // 按照协议文档描述取出相关字段内容
            // 中间对应关系见 报文组成1-对象转换.Excel
            // 设备编号

            SDIDType sdidType = (SDIDType)BaseParseUtility.ReadByte(bodyByteArray, ref offSet);

            // 卡号
            string cardNo = BaseParseUtility.ReadASCII(bodyByteArray, ref offSet, 6);
            // 开始座位
            ushort startY = BaseParseUtility.ReadUInt16ASCII(bodyByteArray, ref offSet);
            // 开始凳座
            ushort startDZ = BaseParseUtility.ReadUInt16ASCII(bodyByteArray, ref offSet);
            // 结束座位
            ushort endY = BaseParseUtility.ReadUInt16ASCII(bodyByteArray, ref offSet);
            // 结束凳座
            ushort endDZ = BaseParseUtility.ReadUInt16ASCII(bodyByteArray, ref offSet);
            // 查询类型
            byte queryType = BaseParseUtility.ReadByte(bodyByteArray, ref offSet);

            // The resulting indexes are: 0 SDIDType, 1 card number string, 2 startY, 3 startDZ, 4
            // endY, 5 endDZ (all boxed ushort), and 6 query type as a boxed byte. Unboxing must
            // use these exact types; for example, (int)paramDatas[2] throws InvalidCastException.
            paramDatas.Add(sdidType);
            paramDatas.Add(cardNo);
            paramDatas.Add(startY);
            paramDatas.Add(startDZ);
            paramDatas.Add(endY);
            paramDatas.Add(endDZ);
            paramDatas.Add(queryType);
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
