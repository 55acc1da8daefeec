/*
 * Decodes response bodies. Each class reports its MsgID with MsgType.Response, and its ToBody
 * reads fields from bodyByteArray starting at offSet, which is passed by ref to every read so that
 * consecutive reads move along the buffer. It then appends the decoded values to paramDatas in
 * read order. Callers pick results out of paramDatas by position, and the order of reads in each
 * method is the order of fields in the body. ToBytes writes nothing in any of these classes, and
 * where a request class in CommandConfig.cs shares an ID, MsgType is what separates the two.
 */
using System;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.U20W.Struct;
using Selnetix.U20W.Protocol;

namespace Selnetix.U20W.Command
{
    #region new
    //添加一张卡
    internal class Response_0x00000024 : IMsgAnalyze
    {
        /// <summary>
        /// 消息ID
        /// </summary>
        public int MsgID
        {
            get
            {
                // 0x24 is also the ID of Request_0x00000024; MsgType.Response below separates this
                // decoder from that encoder.
                return 0x24;
            }
        }

        /// <summary>
        /// 请求类型：响应包
        /// </summary>
        public MsgType MsgType
        {
            get
            {
                return MsgType.Response;
            }
        }

        /// <summary>
        /// 转换类型至BYTE数组，用于发送字节数组
        /// </summary>
        /// <param name="stream">写入数据流</param>
        /// <param name="paramDatas">数据集合</param>
        public void ToBytes(System.IO.Stream stream, List<object> paramDatas)
        {
            //无参数
        }

        /// <summary>
        /// 转换使用类型，用以命令封装使用
        /// </summary>
        /// <param name="paramDatas">数据集合</param>
        /// <param name="bodyByteArray">传入字节</param>
        /// <param name="offSet">标识</param>
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            uint number = 0;

            //读取dataLen字段
            number = BaseParseUtility.ReadUInt32(bodyByteArray, ref offSet);

            // Exactly one uint is appended, so callers find it at index 0, or at Count - 1 if
            // paramDatas already held entries, since Add never clears the list.
            paramDatas.Add(number);
        }
    }

    //删除一张卡
    internal class Response_0x00000025 : IMsgAnalyze
    {
        /// <summary>
        /// 消息ID
        /// </summary>
        public int MsgID
        {
            get
            {
                return 0x25;
            }
        }

        /// <summary>
        /// 请求类型：响应包
        /// </summary>
        public MsgType MsgType
        {
            get
            {
                return MsgType.Response;
            }
        }

        /// <summary>
        /// 转换类型至BYTE数组，用于发送字节数组
        /// </summary>
        /// <param name="stream">写入数据流</param>
        /// <param name="paramDatas">数据集合</param>
        public void ToBytes(System.IO.Stream stream, List<object> paramDatas)
        {
            //无参数
        }

        /// <summary>
        /// 转换使用类型，用以命令封装使用
        /// </summary>
        /// <param name="paramDatas">数据集合</param>
        /// <param name="bodyByteArray">传入字节</param>
        /// <param name="offSet">标识</param>
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            uint number = 0;

            //读取dataLen字段
            number = BaseParseUtility.ReadUInt32(bodyByteArray, ref offSet);

            // Same single-uint layout as 0x24; the value lands after any entries already in
            // paramDatas.
            paramDatas.Add(number);
        }
    }

    //删除一张卡
    internal class Response_0x00000026 : IMsgAnalyze
    {
        /// <summary>
        /// 消息ID
        /// </summary>
        public int MsgID
        {
            get
            {
                return 0x26;
            }
        }

        /// <summary>
        /// 请求类型：响应包
        /// </summary>
        public MsgType MsgType
        {
            get
            {
                return MsgType.Response;
            }
        }

        /// <summary>
        /// 转换类型至BYTE数组，用于发送字节数组
        /// </summary>
        /// <param name="stream">写入数据流</param>
        /// <param name="paramDatas">数据集合</param>
        public void ToBytes(System.IO.Stream stream, List<object> paramDatas)
        {
            //无参数
        }

        /// <summary>
        /// 转换使用类型，用以命令封装使用
        /// </summary>
        /// <param name="paramDatas">数据集合</param>
        /// <param name="bodyByteArray">传入字节</param>
        /// <param name="offSet">标识</param>
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            uint number = 0;

            //读取dataLen字段
            number = BaseParseUtility.ReadUInt32(bodyByteArray, ref offSet);

            // One uint again; offSet ends just past it, so a caller reading more of the buffer
            // continues from there.
            paramDatas.Add(number);
        }
    }

    /// <summary>
    /// Decodes reply 0x28 as a single uint read at offSet and appended to paramDatas; ToBytes
    /// writes nothing.
    /// </summary>
    internal class Response_0x00000028 : IMsgAnalyze
    {
        /// <summary>
        /// 消息ID
        /// </summary>
        public int MsgID
        {
            get
            {
                return 0x28;
            }
        }

        /// <summary>
        /// 请求类型：响应包
        /// </summary>
        public MsgType MsgType
        {
            get
            {
                return MsgType.Response;
            }
        }

        /// <summary>
        /// 转换类型至BYTE数组，用于发送字节数组
        /// </summary>
        /// <param name="stream">写入数据流</param>
        /// <param name="paramDatas">数据集合</param>
        public void ToBytes(System.IO.Stream stream, List<object> paramDatas)
        {
            //无参数
        }

        /// <summary>
        /// 转换使用类型，用以命令封装使用
        /// </summary>
        /// <param name="paramDatas">数据集合</param>
        /// <param name="bodyByteArray">传入字节</param>
        /// <param name="offSet">标识</param>
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            uint number = 0;

            number = BaseParseUtility.ReadUInt32(bodyByteArray, ref offSet);

            paramDatas.Add(number);
        }
    }
    #endregion

    #region old
    //删除所有卡
    internal class Response_0x0000002F : IMsgAnalyze
    {
        /// <summary>
        /// 控制ID
        /// </summary>
        public int MsgID
        {
            get
            {
                return 0x2F;
            }
        }

        /// <summary>
        /// 请求类型：响应包
        /// </summary>
        public MsgType MsgType
        {
            get
            {
                return MsgType.Response;
            }
        }

        /// <summary>
        /// 转换类型至BYTE数组，用于发送字节数组
        /// </summary>
        /// <param name="stream">写入数据流</param>
        /// <param name="paramDatas">数据集合</param>
        public void ToBytes(System.IO.Stream stream, List<object> paramDatas)
        {
            //无参数
        }

        /// <summary>
        /// 转换使用类型，用以命令封装使用
        /// </summary>
        /// <param name="paramDatas">数据集合</param>
        /// <param name="bodyByteArray">传入字节</param>
        /// <param name="offSet">标识</param>
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // ReadClassV2 builds an ICCardInfo from the bytes at offSet and moves offSet past them
            // through the ref; the whole object is added as a single entry, not as separate
            // fields.
            ICCardInfo cardInfo = BaseParseUtility.ReadClassV2<ICCardInfo>(bodyByteArray, ref offSet);
            paramDatas.Add(cardInfo);
        }
    }

    //查询一张指定的卡号的状态
    internal class Response_0x0000002E : IMsgAnalyze
    {
        /// <summary>
        /// 控制ID
        /// </summary>
        public int MsgID
        {
            get
            {
                return 0x2E;
            }
        }

        /// <summary>
        /// 请求类型：响应包
        /// </summary>
        public MsgType MsgType
        {
            get
            {
                return MsgType.Response;
            }
        }

        /// <summary>
        /// 转换类型至BYTE数组，用于发送字节数组
        /// </summary>
        /// <param name="stream">写入数据流</param>
        /// <param name="paramDatas">数据集合</param>
        public void ToBytes(System.IO.Stream stream, List<object> paramDatas)
        {
            //无参数
        }

        /// <summary>
        /// 转换使用类型，用以命令封装使用
        /// </summary>
        /// <param name="paramDatas">数据集合</param>
        /// <param name="bodyByteArray">传入字节</param>
        /// <param name="offSet">标识</param>
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // Both reads finish before either Add, so if a read throws, paramDatas is left
            // unchanged instead of holding half a result.
            uint number = 0;
            uint flag = 0;

            //读取Flag字段，获取卡状态
            number = BaseParseUtility.ReadUInt32(bodyByteArray, ref offSet);
            //读取Sector字段，获取扇区
            flag = BaseParseUtility.ReadUInt32(bodyByteArray, ref offSet);

            // Index order follows read order: the first uint read, held in number, goes in before
            // the second, held in flag, whatever the local names and comments suggest.
            paramDatas.Add(number);
            paramDatas.Add(flag);
        }
    }

    //管理员添加卡条目
    internal class Response_0x00000030 : IMsgAnalyze
    {
        /// <summary>
        /// 消息ID
        /// </summary>
        public int MsgID
        {
            get
            {
                return 0x30;
            }
        }

        /// <summary>
        /// 请求类型：响应包
        /// </summary>
        public MsgType MsgType
        {
            get
            {
                return MsgType.Response;
            }
        }

        /// <summary>
        /// 转换类型至BYTE数组，用以发送字节作用
        /// </summary>
        /// <param name="stream">写入数据流</param>
        /// <param name="paramDatas">数据集合</param>
        public void ToBytes(System.IO.Stream stream, List<object> paramDatas)
        {
            //无参数
        }

        /// <summary>
        /// 转换使用类型，用以命令封装使用
        /// </summary>
        /// <param name="paramDatas">数据集合</param>
        /// <param name="bodyByteArray">传入字节</param>
        /// <param name="offSet">标识</param>
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            uint number = 0;

            //读取dataLen字段
            number = BaseParseUtility.ReadUInt32(bodyByteArray, ref offSet);

            // One uint appended, as in 0x24; the matching request sends a whole
            // ManagerAddCardInfo, but only this single value comes back.
            paramDatas.Add(number);
        }
    }

    //通过输入ID号添加拥有最小ID号
    internal class Response_0x00000050 : IMsgAnalyze
    {
        /// <summary>
        /// 控制ID
        /// </summary>
        public int MsgID
        {
            get
            {
                return 0x50;
            }
        }

        /// <summary>
        /// 请求类型：响应包
        /// </summary>
        public MsgType MsgType
        {
            get
            {
                return MsgType.Response;
            }
        }

        /// <summary>
        /// 转换类型至BYTE数组，用于发送字节数组
        /// </summary>
        /// <param name="stream">写入数据流</param>
        /// <param name="paramDatas">数据集合</param>
        public void ToBytes(System.IO.Stream stream, List<object> paramDatas)
        {
            //无参数
        }

        /// <summary>
        /// 转换使用类型，用以命令封装使用
        /// </summary>
        /// <param name="paramDatas">数据集合</param>
        /// <param name="bodyByteArray">传入字节</param>
        /// <param name="offSet">标识</param>
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // Reads a byte, a password with the 6 argument, then three Persistent bytes; all five
            // reads finish before any Add, so if any read throws, paramDatas is left unchanged.
            byte accesslevel = BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            string password = FormatConvertHelper.BCDToPassword(bodyByteArray, ref offSet, 6);
            byte Persistent1 = BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            byte Persistent2 = BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            byte Persistent3 = BaseParseUtility.ReadByte(bodyByteArray, ref offSet);

            // Five entries in read order, typed byte, string, byte, byte, byte; callers must cast
            // each back to exactly that type when unboxing.
            paramDatas.Add(accesslevel);
            paramDatas.Add(password);
            paramDatas.Add(Persistent1);
            paramDatas.Add(Persistent2);
            paramDatas.Add(Persistent3);
        }
    }

    //添加流水开门，卡条目已存在时，不会更新其有效门禁控制数据
    internal class Response_0x00000051 : IMsgAnalyze
    {
        /// <summary>
        /// 控制ID
        /// </summary>
        public int MsgID
        {
            get
            {
                return 0x51;
            }
        }

        /// <summary>
        /// 请求类型：响应包
        /// </summary>
        public MsgType MsgType
        {
            get
            {
                return MsgType.Response;
            }
        }

        /// <summary>
        /// 转换类型至BYTE数组，用于发送字节数组
        /// </summary>
        /// <param name="stream">写入数据流</param>
        /// <param name="paramDatas">数据集合</param>
        public void ToBytes(System.IO.Stream stream, List<object> paramDatas)
        {
            //无参数
        }

        /// <summary>
        /// 转换使用类型，用以命令封装使用
        /// </summary>
        /// <param name="paramDatas">数据集合</param>
        /// <param name="bodyByteArray">传入字节</param>
        /// <param name="offSet">标识</param>
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // No body is decoded: paramDatas gains no entries and offSet stays where it was, so
            // callers must not look for a value from this reply.
            return;
        }
    }
    #endregion

    #region 新参数
    //设置时间
    internal class Response_0x00000022 : IMsgAnalyze
    {
        /// <summary>
        /// 消息ID
        /// </summary>
        public int MsgID
        {
            get
            {
                return 0x22;
            }
        }

        /// <summary>
        /// 请求类型
        /// </summary>
        public MsgType MsgType
        {
            get
            {
                return MsgType.Response;
            }
        }

        /// <summary>
        /// 转换类型至BYTE数组，用以发送字节作用
        /// </summary>
        /// <param name="stream">写入数据流</param>
        /// <param name="paramDatas">数据集合</param>
        public void ToBytes(System.IO.Stream stream, List<object> paramDatas)
        {
            return;
        }

        /// <summary>
        /// 转换使用类型，用以命令封装使用
        /// </summary>
        /// <param name="paramDatas">数据集合</param>
        /// <param name="bodyByteArray">传入字节</param>
        /// <param name="offSet">标识</param>
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // Five uints are read back to back before any Add, so an exception in any read leaves
            // paramDatas untouched.
            uint number0 = 0;
            uint number1 = 0;
            uint number2 = 0;
            uint number3 = 0;
            uint number4 = 0;

            //读取dataLen字段
            number0 = BaseParseUtility.ReadUInt32(bodyByteArray, ref offSet);
            number1 = BaseParseUtility.ReadUInt32(bodyByteArray, ref offSet);
            number2 = BaseParseUtility.ReadUInt32(bodyByteArray, ref offSet);
            number3 = BaseParseUtility.ReadUInt32(bodyByteArray, ref offSet);
            number4 = BaseParseUtility.ReadUInt32(bodyByteArray, ref offSet);

            // They land at consecutive positions in read order: for an initially empty list,
            // number0 is at index 0 and number4 at index 4.
            paramDatas.Add(number0);
            paramDatas.Add(number1);
            paramDatas.Add(number2);
            paramDatas.Add(number3);
            paramDatas.Add(number4);
        }
    }
    #endregion

    #region 客服端
    //添加一张卡
    internal class Response_0x0000005A : IMsgAnalyze
    {
        /// <summary>
        /// 消息ID
        /// </summary>
        public int MsgID
        {
            get
            {
                return 0x5A;
            }
        }

        /// <summary>
        /// 请求类型：响应包
        /// </summary>
        public MsgType MsgType
        {
            get
            {
                return MsgType.Response;
            }
        }

        /// <summary>
        /// 转换类型至BYTE数组，用于发送字节数组
        /// </summary>
        /// <param name="stream">写入数据流</param>
        /// <param name="paramDatas">数据集合</param>
        public void ToBytes(System.IO.Stream stream, List<object> paramDatas)
        {
            //无参数
        }

        /// <summary>
        /// 转换使用类型，用以命令封装使用
        /// </summary>
        /// <param name="paramDatas">数据集合</param>
        /// <param name="bodyByteArray">传入字节</param>
        /// <param name="offSet">标识</param>
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            uint number = 0;

            //读取dataLen字段
            number = BaseParseUtility.ReadUInt32(bodyByteArray, ref offSet);

            // Single uint, same layout as 0x24, although the request with this ID sends an int
            // followed by ASCII strings.
            paramDatas.Add(number);
        }
    }

    //删除所有流水（当记录数够了，因为是环型队列，所以此功能用不上）
    internal class Response_0x0000005B : IMsgAnalyze
    {
        /// <summary>
        /// 控制ID
        /// </summary>
        public int MsgID
        {
            get
            {
                return 0x5B;
            }
        }

        /// <summary>
        /// 请求类型：响应包
        /// </summary>
        public MsgType MsgType
        {
            get
            {
                return MsgType.Response;
            }
        }

        /// <summary>
        /// 转换类型至BYTE数组，用于发送字节数组
        /// </summary>
        /// <param name="stream">写入数据流</param>
        /// <param name="paramDatas">数据集合</param>
        public void ToBytes(System.IO.Stream stream, List<object> paramDatas)
        {
            //无参数
        }

        /// <summary>
        /// 转换使用类型，用以命令封装使用
        /// </summary>
        /// <param name="paramDatas">数据集合</param>
        /// <param name="bodyByteArray">传入字节</param>
        /// <param name="offSet">标识</param>
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // Only the password is read, using the same 6 argument that the request side gives to
            // PasswordToBCDRev.
            string password = FormatConvertHelper.BCDToPassword(bodyByteArray, ref offSet, 6);
            paramDatas.Add(password);
        }
    }

    //获取最后一条记录指针
    internal class Response_0x00000061 : IMsgAnalyze
    {
        /// <summary>
        /// 消息ID
        /// </summary>
        public int MsgID
        {
            get
            {
                return 0x61;
            }
        }

        /// <summary>
        /// 请求类型
        /// </summary>
        public MsgType MsgType
        {
            get
            {
                return MsgType.Response;
            }
        }

        /// <summary>
        /// 转换类型至BYTE数组，用以发送字节作用
        /// </summary>
        /// <param name="stream">写入数据流</param>
        /// <param name="paramDatas">数据集合</param>
        public void ToBytes(System.IO.Stream stream, List<object> paramDatas)
        {
            //无参数
        }

        /// <summary>
        /// 转换使用类型，用以命令封装使用
        /// </summary>
        /// <param name="paramDatas">数据集合</param>
        /// <param name="bodyByteArray">传入字节</param>
        /// <param name="offSet">标识</param>
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // Casting a byte to ResultCode_U20W does not validate it: an undefined value is kept
            // as that number rather than rejected, so callers comparing against named members may
            // also see other values.
            ResultCode_U20W result = (ResultCode_U20W)BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            paramDatas.Add(result);
        }
    }

    //获取最后一条记录指针
    internal class Response_0x00000062 : IMsgAnalyze
    {
        /// <summary>
        /// 消息ID
        /// </summary>
        public int MsgID
        {
            get
            {
                return 0x62;
            }
        }

        /// <summary>
        /// 请求类型
        /// </summary>
        public MsgType MsgType
        {
            get
            {
                return MsgType.Response;
            }
        }

        /// <summary>
        /// 转换类型至BYTE数组，用以发送字节作用
        /// </summary>
        /// <param name="stream">写入数据流</param>
        /// <param name="paramDatas">数据集合</param>
        public void ToBytes(System.IO.Stream stream, List<object> paramDatas)
        {
            //无参数
        }

        /// <summary>
        /// 转换使用类型，用以命令封装使用
        /// </summary>
        /// <param name="paramDatas">数据集合</param>
        /// <param name="bodyByteArray">传入字节</param>
        /// <param name="offSet">标识</param>
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // The layout is one state byte, one uint and five time bytes, read in that order; the
            // state byte is cast to ReadCardState without validation.
            ReadCardState readState = (ReadCardState)BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            uint sectorNo = BaseParseUtility.ReadUInt32(bodyByteArray, ref offSet);
            // The format string below places these five bytes as year (plus 2000), month, day,
            // hour and minute.
            byte[] times = BaseParseUtility.ReadByteArray(bodyByteArray, ref offSet, 5);
            DateTime dataTime;
            // Each byte is printed in decimal without padding, and seconds are fixed at 0; for
            // example, hour and minute bytes 7 and 5 give the text 7:5:0, and a year byte of 0
            // gives 2000.
            string timeStr = string.Format("{0}-{1}-{2} {3}:{4}:0", (times[0] + 2000).ToString(), times[1].ToString(), times[2].ToString(),
                                                                    times[3].ToString(), times[4].ToString());
            // TryParse follows the current culture's rules; text it rejects, such as an hour byte
            // of 24 or a minute byte of 60, yields DateTime.MinValue instead of an exception, so
            // callers can spot a bad time only by comparing with MinValue.
            if (!DateTime.TryParse(timeStr, out dataTime))
            {
                dataTime = DateTime.MinValue;
            }

            // Three entries in order, typed ReadCardState, uint and DateTime; they are added only
            // after all reads and the parse are done.
            paramDatas.Add(readState);
            paramDatas.Add(sectorNo);
            paramDatas.Add(dataTime);
        }
    }

    //获取最后一条记录指针
    internal class Response_0x00000063 : IMsgAnalyze
    {
        /// <summary>
        /// 消息ID
        /// </summary>
        public int MsgID
        {
            get
            {
                return 0x63;
            }
        }

        /// <summary>
        /// 请求类型
        /// </summary>
        public MsgType MsgType
        {
            get
            {
                return MsgType.Response;
            }
        }

        /// <summary>
        /// 转换类型至BYTE数组，用以发送字节作用
        /// </summary>
        /// <param name="stream">写入数据流</param>
        /// <param name="paramDatas">数据集合</param>
        public void ToBytes(System.IO.Stream stream, List<object> paramDatas)
        {
            //无参数
        }

        /// <summary>
        /// 转换使用类型，用以命令封装使用
        /// </summary>
        /// <param name="paramDatas">数据集合</param>
        /// <param name="bodyByteArray">传入字节</param>
        /// <param name="offSet">标识</param>
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            uint number = 0;

            //读取dataLen字段
            number = BaseParseUtility.ReadUInt32(bodyByteArray, ref offSet);

            // One uint appended, as in 0x24.
            paramDatas.Add(number);
        }
    }
    #endregion

    #region 查询设备主状态命令

    //查询设备主记录状态
    internal class Response_0x00000053 : IMsgAnalyze
    {
        /// <summary>
        /// 控制ID
        /// </summary>
        public int MsgID
        {
            get
            {
                return 0x53;
            }
        }

        /// <summary>
        /// 请求类型：响应包
        /// </summary>
        public MsgType MsgType
        {
            get
            {
                return MsgType.Response;
            }
        }

        /// <summary>
        /// 转换类型至BYTE数组，用于发送字节数组
        /// </summary>
        /// <param name="stream">写入数据流</param>
        /// <param name="paramDatas">数据集合</param>
        public void ToBytes(System.IO.Stream stream, List<object> paramDatas)
        {
            //无参数
        }

        /// <summary>
        /// 转换使用类型，用以命令封装使用
        /// </summary>
        /// <param name="paramDatas">数据集合</param>
        /// <param name="bodyByteArray">传入字节</param>
        /// <param name="offSet">标识</param>
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // Mirror of Request_0x00000053: the event byte, then the password decoded with the
            // same 6 argument.
            byte eventType = BaseParseUtility.ReadByte(bodyByteArray,ref offSet);
            string password = FormatConvertHelper.BCDToPassword(bodyByteArray, ref offSet, 6);

            paramDatas.Add(eventType);
            paramDatas.Add(password);
        }
    }

    //查询指定的记录号的消息
    internal class Response_0x00000052 : IMsgAnalyze
    {
        /// <summary>
        /// 控制ID
        /// </summary>
        public int MsgID
        {
            get
            {
                return 0x52;
            }
        }

        /// <summary>
        /// 请求类型：响应包
        /// </summary>
        public MsgType MsgType
        {
            get
            {
                return MsgType.Response;
            }
        }

        /// <summary>
        /// 转换类型至BYTE数组，用于发送字节数组
        /// </summary>
        /// <param name="stream">写入数据流</param>
        /// <param name="paramDatas">数据集合</param>
        public void ToBytes(System.IO.Stream stream, List<object> paramDatas)
        {
            //无参数
        }

        /// <summary>
        /// 转换使用类型，用以命令封装使用
        /// </summary>
        /// <param name="paramDatas">数据集合</param>
        /// <param name="bodyByteArray">传入字节</param>
        /// <param name="offSet">标识</param>
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            uint number = 0;

            //读取dataLen字段
            number = BaseParseUtility.ReadUInt32(bodyByteArray, ref offSet);

            // A single uint, although the request with this ID sends an int followed by ASCII
            // strings.
            paramDatas.Add(number);
        }
    }

    //开关继电器
    internal class Response_0x00000074 : IMsgAnalyze
    {
        /// <summary>
        /// 消息ID
        /// </summary>
        public int MsgID
        {
            get
            {
                // Both methods are empty here: a 0x74 reply adds nothing to paramDatas and leaves
                // offSet unchanged.
                return 0x74;
            }
        }

        /// <summary>
        /// 请求类型
        /// </summary>
        public MsgType MsgType
        {
            get
            {
                return MsgType.Response;
            }
        }

        /// <summary>
        /// 转换类型至BYTE数组，用以发送字节作用
        /// </summary>
        /// <param name="stream">写入数据流</param>
        /// <param name="paramDatas">数据集合</param>
        public void ToBytes(System.IO.Stream stream, List<object> paramDatas)
        {
            return;
        }

        /// <summary>
        /// 转换使用类型，用以命令封装使用
        /// </summary>
        /// <param name="paramDatas">数据集合</param>
        /// <param name="bodyByteArray">传入字节</param>
        /// <param name="offSet">标识</param>
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {

        }
    }

    #endregion
}
