/*
 * Decodes response message 32 into one CardInfo by reading its fields from bodyByteArray in a
 * fixed order. Each BaseParseUtility call moves the shared offSet on, so the order of reads is the
 * wire layout, and moving or removing one read shifts every later field. No exception is caught
 * here: if a read throws, it reaches the caller and no CardInfo is added.
 */
using Selnetix.Comm;
using Selnetix.Mellatro.Struct;
using System;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.Mellatro.Command
{
    /// <summary>
    /// 查询DK402 卡片命令
    /// </summary>
    class Response_0x00000020 : IMsgAnalyze
    {
        /// <summary>
        /// 消息ID
        /// </summary>
        public Int32 MsgID
        {
            get
            {
                return 32;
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
            CardInfo ret = new CardInfo();

            // Casting a byte to an enum does not check the value, so an unknown code is stored as
            // an unnamed SDIDType rather than rejected.
            ret.SDID = (SDIDType)BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            ret.CardType = (CardUserType)BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            // Six ASCII characters make up the card number; the next read starts right after them.
            ret.CardNo = BaseParseUtility.ReadASCII(bodyByteArray, ref offSet, 6);
            ret.Password = BaseParseUtility.ReadUInt32ASCII(bodyByteArray, ref offSet);
            ret.UseHolidayLimit = (UseType)BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            ret.PassAuthority = BaseParseUtility.ReadByte(bodyByteArray, ref offSet);

            // The single result is added only after every read has finished.
            paramDatas.Add(ret);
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
