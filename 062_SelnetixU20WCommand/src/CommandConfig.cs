/*
 * Builds request message bodies for the device's command set. Each internal class implements
 * IMsgAnalyze, reports a fixed MsgID with MsgType.Request, and in ToBytes pulls arguments out of
 * the positional paramDatas list and writes them to the stream in a fixed order. The index, the
 * boxed type and the write order of each argument together form the body layout, so callers must
 * fill paramDatas exactly as each ToBytes reads it. Structured arguments go to BaseParseUtility's
 * class writers, scalars to WriteObject or Stream.WriteByte, and string fields to
 * FormatConvertHelper.PasswordToBCDRev. ToBody in every class returns without touching its
 * arguments, because these types only encode.
 */
using Selnetix.Comm;
using System.Collections.Generic;
using Selnetix.U20W.Struct;

namespace Selnetix.U20W.Command
{
    #region 设置命令
    //注册卡片
    internal class Request_0x00000021 : IMsgAnalyze
    {
        /// <summary>
        /// 消息ID
        /// </summary>
        public int MsgID
        {
            get
            {
                // The decoders in ResponseCommand.cs use the same ID numbering, so where a request
                // and a reply share an ID, only MsgType tells the two classes apart.
                return 0x21;
            }
        }

        /// <summary>
        /// 消息类型
        /// </summary>
        public MsgType MsgType
        {
            // MsgType.Request marks this class as an encoder: ToBytes carries all the logic and
            // ToBody does nothing.
            get
            {
                return MsgType.Request;
            }
        }

        /// <summary>
        /// 转换类型至BYTE数组，用以发送字节作用
        /// </summary>
        /// <param name="stream">写入数据流</param>
        /// <param name="paramDatas">数据集合</param>
        public void ToBytes(System.IO.Stream stream, List<object> paramDatas)
        {
            // A direct cast: an empty paramDatas throws ArgumentOutOfRangeException and an element
            // of any other type throws InvalidCastException, so element 0 must be a
            // RegisterCardInfo.
            RegisterCardInfo temp = (RegisterCardInfo)paramDatas[0];
            // The whole body is whatever WriteClassV2 emits for this one object; nothing is
            // written before or after it.
            BaseParseUtility.WriteClassV2<RegisterCardInfo>(stream, temp);
        }

        /// <summary>
        /// 转换使用类型，用以命令封装使用
        /// </summary>
        /// <param name="paramDatas">数据集合</param>
        /// <param name="bodyByteArray">传入字节</param>
        /// <param name="offSet">标识</param>
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // Request classes are never used to parse a body here: paramDatas and offSet are left
            // as they came in, so calling ToBody yields no values.
            return;
        }
    }

    //设置K58参数设置
    internal class Request_0x00000020 : IMsgAnalyze
    {
        /// <summary>
        /// 消息ID
        /// </summary>
        public int MsgID
        {
            get
            {
                // MsgID plus MsgType is the only identity the IMsgAnalyze members expose, so each
                // request class needs an ID of its own.
                return 0x20;
            }
        }

        /// <summary>
        /// 消息类型
        /// </summary>
        public MsgType MsgType
        {
            get
            {
                return MsgType.Request;
            }
        }

        /// <summary>
        /// 转换类型至BYTE数组，用以发送字节作用
        /// </summary>
        /// <param name="stream">写入数据流</param>
        /// <param name="paramDatas">数据集合</param>
        public void ToBytes(System.IO.Stream stream, List<object> paramDatas)
        {
            // Same pattern as 0x21: element 0 must be a K58ParamInfo or the cast throws before
            // anything reaches the stream.
            K58ParamInfo temp = (K58ParamInfo)paramDatas[0];
            BaseParseUtility.WriteClassV2<K58ParamInfo>(stream, temp);
        }

        /// <summary>
        /// 转换使用类型，用以命令封装使用
        /// </summary>
        /// <param name="paramDatas">数据集合</param>
        /// <param name="bodyByteArray">传入字节</param>
        /// <param name="offSet">标识</param>
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            return;
        }
    }

    //设置时间控制方式
    internal class Request_0x0000001F : IMsgAnalyze
    {
        /// <summary>
        /// 消息ID
        /// </summary>
        public int MsgID
        {
            get
            {
                return 0x1F;
            }
        }

        /// <summary>
        /// 消息类型
        /// </summary>
        public MsgType MsgType
        {
            get
            {
                return MsgType.Request;
            }
        }

        /// <summary>
        /// 转换类型至BYTE数组，用以发送字节作用
        /// </summary>
        /// <param name="stream">写入数据流</param>
        /// <param name="paramDatas">数据集合</param>
        public void ToBytes(System.IO.Stream stream, List<object> paramDatas)
        {
            // Unboxing needs the exact type: element 0 must be a boxed byte, so passing an int
            // such as 1 throws InvalidCastException, while (byte)1 works.
            byte mode = (byte)paramDatas[0];
            // `as` gives null instead of throwing when element 1 is not a DateTimeInfo, so a wrong
            // type reaches WriteClassV2 as null.
            DateTimeInfo temp = paramDatas[1] as DateTimeInfo;

            // The mode byte goes first and the time structure follows it; swapping these two
            // writes changes the body layout.
            stream.WriteByte(mode);
            BaseParseUtility.WriteClassV2<DateTimeInfo>(stream, temp);
        }

        /// <summary>
        /// 转换使用类型，用以命令封装使用
        /// </summary>
        /// <param name="paramDatas">数据集合</param>
        /// <param name="bodyByteArray">传入字节</param>
        /// <param name="offSet">标识</param>
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            return;
        }
    }

    //设置时间
    internal class Request_0x0000001E : IMsgAnalyze
    {
        /// <summary>
        /// 消息ID
        /// </summary>
        public int MsgID
        {
            get
            {
                return 0x1E;
            }
        }

        /// <summary>
        /// 消息类型
        /// </summary>
        public MsgType MsgType
        {
            get
            {
                return MsgType.Request;
            }
        }

        /// <summary>
        /// 转换类型至BYTE数组，用以发送字节作用
        /// </summary>
        /// <param name="stream">写入数据流</param>
        /// <param name="paramDatas">数据集合</param>
        public void ToBytes(System.IO.Stream stream, List<object> paramDatas)
        {
            // Only element 0 is read; any other type turns into null through `as`, and further
            // elements are ignored.
            DateTimeInfo temp = paramDatas[0] as DateTimeInfo;

            // This goes through WriteClass with its flag argument set to false, not through
            // WriteClassV2 as in 0x1F, so the same DateTimeInfo type is encoded by a different
            // helper here.
            BaseParseUtility.WriteClass(stream, temp, false);
        }

        /// <summary>
        /// 转换使用类型，用以命令封装使用
        /// </summary>
        /// <param name="paramDatas">数据集合</param>
        /// <param name="bodyByteArray">传入字节</param>
        /// <param name="offSet">标识</param>
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            return;
        }
    }

    //删除所有子卡
    internal class Request_0x0000001D : IMsgAnalyze
    {
        /// <summary>
        /// 消息ID
        /// </summary>
        public int MsgID
        {
            get
            {
                // ToBytes below writes nothing and reads nothing, so this request has an empty
                // body and paramDatas may be empty.
                return 0x1D;
            }
        }

        /// <summary>
        /// 消息类型
        /// </summary>
        public MsgType MsgType
        {
            get
            {
                return MsgType.Request;
            }
        }

        /// <summary>
        /// 转换类型至BYTE数组，用以发送字节作用
        /// </summary>
        /// <param name="stream">写入数据流</param>
        /// <param name="paramDatas">数据集合</param>
        public void ToBytes(System.IO.Stream stream, List<object> paramDatas)
        {

        }

        /// <summary>
        /// 转换使用类型，用以命令封装使用
        /// </summary>
        /// <param name="paramDatas">数据集合</param>
        /// <param name="bodyByteArray">传入字节</param>
        /// <param name="offSet">标识</param>
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            return;
        }
    }
    #endregion

    #region 查询命令

    //查询子卡注册信息
    internal class Request_0x0000001C : IMsgAnalyze
    {
        /// <summary>
        /// 消息ID
        /// </summary>
        public int MsgID
        {
            get
            {
                return 0x1C;
            }
        }

        /// <summary>
        /// 消息类型
        /// </summary>
        public MsgType MsgType
        {
            get
            {
                return MsgType.Request;
            }
        }

        /// <summary>
        /// 转换类型至BYTE数组，用以发送字节作用
        /// </summary>
        /// <param name="stream">写入数据流</param>
        /// <param name="paramDatas">数据集合</param>
        public void ToBytes(System.IO.Stream stream, List<object> paramDatas)
        {
            DateTimeInfo temp = paramDatas[0] as DateTimeInfo;
            // Same helper and flag as 0x1E, so for the same DateTimeInfo, 0x1C and 0x1E produce
            // bodies with identical layout.
            BaseParseUtility.WriteClass<DateTimeInfo>(stream, temp, false);
        }

        /// <summary>
        /// 转换使用类型，用以命令封装使用
        /// </summary>
        /// <param name="paramDatas">数据集合</param>
        /// <param name="bodyByteArray">传入字节</param>
        /// <param name="offSet">标识</param>
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            return;
        }
    }

    //设置时间
    internal class Request_0x00000022 : IMsgAnalyze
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
        /// 消息类型
        /// </summary>
        public MsgType MsgType
        {
            get
            {
                return MsgType.Request;
            }
        }

        /// <summary>
        /// 转换类型至BYTE数组，用以发送字节作用
        /// </summary>
        /// <param name="stream">写入数据流</param>
        /// <param name="paramDatas">数据集合</param>
        public void ToBytes(System.IO.Stream stream, List<object> paramDatas)
        {
            // Element 0 must be a boxed int; a boxed uint or long throws InvalidCastException even
            // when the value fits.
            int ammeID = (int)paramDatas[0];
            // Element 1 must be a List<uint>; `as` turns a List<int> or any other list type into
            // null.
            List<uint> cardList = paramDatas[1] as List<uint>;

            // The int goes first, then one WriteObject per card in list order.
            BaseParseUtility.WriteObject(stream, ammeID);

            // This method writes no count before the cards, so with an empty list the body holds
            // only the int, and a null cardList makes foreach throw NullReferenceException after
            // the int has already been written.
            foreach (uint item in cardList)
            {
                BaseParseUtility.WriteObject(stream, item);
            }
        }

        /// <summary>
        /// 转换使用类型，用以命令封装使用
        /// </summary>
        /// <param name="paramDatas">数据集合</param>
        /// <param name="bodyByteArray">传入字节</param>
        /// <param name="offSet">标识</param>
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            return;
        }
    }

    //查询卡片
    internal class Request_0x00000023 : IMsgAnalyze
    {
        /// <summary>
        /// 消息ID
        /// </summary>
        public int MsgID
        {
            get
            {
                // This request takes no arguments: ToBytes returns at once and leaves the stream
                // untouched.
                return 0x23;
            }
        }

        /// <summary>
        /// 消息类型
        /// </summary>
        public MsgType MsgType
        {
            get
            {
                return MsgType.Request;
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
            return;
        }
    }
    #endregion

    #region 客户端命令

    //添加一张卡
    internal class Request_0x00000024 : IMsgAnalyze
    {
        /// <summary>
        /// 消息ID
        /// </summary>
        public int MsgID
        {
            get
            {
                // Request_0x00000024 and Response_0x00000024 share this ID; the MsgType.Request
                // below is what keeps them apart.
                return 0x24;
            }
        }

        /// <summary>
        /// 消息类型
        /// </summary>
        public MsgType MsgType
        {
            get
            {
                return MsgType.Request;
            }
        }

        /// <summary>
        /// 转换类型至BYTE数组，用以发送字节作用
        /// </summary>
        /// <param name="stream">写入数据流</param>
        /// <param name="paramDatas">数据集合</param>
        public void ToBytes(System.IO.Stream stream, List<object> paramDatas)
        {
            // Direct cast, so paramDatas[0] must be an AddCardInfo; WriteClassV2 then produces the
            // whole body from it.
            AddCardInfo cardInfo = (AddCardInfo)paramDatas[0];
            BaseParseUtility.WriteClassV2<AddCardInfo>(stream, cardInfo);
        }

        /// <summary>
        /// 转换使用类型，用以命令封装使用
        /// </summary>
        /// <param name="paramDatas">数据集合</param>
        /// <param name="bodyByteArray">传入字节</param>
        /// <param name="offSet">标识</param>
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            return;
        }
    }

    //删除一张卡
    internal class Request_0x00000025 : IMsgAnalyze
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
        /// 消息类型
        /// </summary>
        public MsgType MsgType
        {
            get
            {
                return MsgType.Request;
            }
        }

        /// <summary>
        /// 转换类型至BYTE数组，用以发送字节作用
        /// </summary>
        /// <param name="stream">写入数据流</param>
        /// <param name="paramDatas">数据集合</param>
        public void ToBytes(System.IO.Stream stream, List<object> paramDatas)
        {
            // Fourteen positional arguments, indices 0 to 13. Every one except the string at index
            // 1 must be a boxed byte. All of them are unboxed before the first write, so a wrong
            // type throws InvalidCastException with nothing yet on the stream.
            byte level = (byte)paramDatas[0];
            string password = (string)paramDatas[1];
            byte Persistent1 = (byte)paramDatas[2];
            byte Persistent2 = (byte)paramDatas[3];
            byte Persistent3 = (byte)paramDatas[4];
            byte Persistent4 = (byte)paramDatas[5];
            byte Valid_Time1 = (byte)paramDatas[6];
            byte Valid_Time2 = (byte)paramDatas[7];
            byte Valid_Date1 = (byte)paramDatas[8];
            byte Valid_Date2 = (byte)paramDatas[9];
            byte Valid_Month1 = (byte)paramDatas[10];
            byte Valid_Month2 = (byte)paramDatas[11];
            byte Week_Day = (byte)paramDatas[12];
            byte TimeZone_Mode = (byte)paramDatas[13];

            // Write order is the level byte, then the password through PasswordToBCDRev, then the
            // twelve bytes from indices 2 to 13 in the order they were read; the body layout
            // depends on this exact sequence.
            stream.WriteByte(level);
            // The argument 6 is the same one that Response_0x00000050, 0x5B and 0x53 pass to
            // BCDToPassword when they read a password back.
            FormatConvertHelper.PasswordToBCDRev(stream, password, 6);
            stream.WriteByte(Persistent1);
            stream.WriteByte(Persistent2);
            stream.WriteByte(Persistent3);
            stream.WriteByte(Persistent4);
            stream.WriteByte(Valid_Time1);
            stream.WriteByte(Valid_Time2);
            stream.WriteByte(Valid_Date1);
            stream.WriteByte(Valid_Date2);
            stream.WriteByte(Valid_Month1);
            stream.WriteByte(Valid_Month2);
            stream.WriteByte(Week_Day);
            stream.WriteByte(TimeZone_Mode);
        }

        /// <summary>
        /// 转换使用类型，用以命令封装使用
        /// </summary>
        /// <param name="paramDatas">数据集合</param>
        /// <param name="bodyByteArray">传入字节</param>
        /// <param name="offSet">标识</param>
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            return;
        }
    }

    //删除一张卡
    internal class Request_0x00000026 : IMsgAnalyze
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
        /// 消息类型
        /// </summary>
        public MsgType MsgType
        {
            get
            {
                return MsgType.Request;
            }
        }

        /// <summary>
        /// 转换类型至BYTE数组，用以发送字节作用
        /// </summary>
        /// <param name="stream">写入数据流</param>
        /// <param name="paramDatas">数据集合</param>
        public void ToBytes(System.IO.Stream stream, List<object> paramDatas)
        {
            // Index 0 must be a string, and a null element also passes this cast; it is written by
            // the same PasswordToBCDRev call with 6 that 0x25 uses for its password.
            string kahao = (string)paramDatas[0];
            FormatConvertHelper.PasswordToBCDRev(stream, kahao, 6);
        }

        /// <summary>
        /// 转换使用类型，用以命令封装使用
        /// </summary>
        /// <param name="paramDatas">数据集合</param>
        /// <param name="bodyByteArray">传入字节</param>
        /// <param name="offSet">标识</param>
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            return;
        }
    }

    //删除所有卡
    internal class Request_0x0000002F : IMsgAnalyze
    {
        /// <summary>
        /// 控制ID
        /// </summary>
        public int MsgID
        {
            get
            {
                // No arguments are needed; the reply with this ID is decoded by
                // Response_0x0000002F into one ICCardInfo.
                return 0x2F;
            }
        }

        /// <summary>
        /// 请求类型：请求包
        /// </summary>
        public MsgType MsgType
        {
            get
            {
                return MsgType.Request;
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
            return;
        }
    }

    //查询一张指定的卡号的状态
    internal class Request_0x0000002E : IMsgAnalyze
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
        /// 请求类型：请求包
        /// </summary>
        public MsgType MsgType
        {
            get
            {
                return MsgType.Request;
            }
        }

        /// <summary>
        /// 转换类型至BYTE数组，用于发送字节数组
        /// </summary>
        /// <param name="stream">写入数据流</param>
        /// <param name="paramDatas">数据集合</param>
        public void ToBytes(System.IO.Stream stream, List<object> paramDatas)
        {
            // Element 0 must be a boxed uint; a card number boxed as int throws
            // InvalidCastException here even when the value is positive.
            uint cardNum = (uint)paramDatas[0];
            BaseParseUtility.WriteObject(stream, cardNum);
        }

        /// <summary>
        /// 转换使用类型，用以命令封装使用
        /// </summary>
        /// <param name="paramDatas">数据集合</param>
        /// <param name="bodyByteArray">传入字节</param>
        /// <param name="offSet">标识</param>
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            return;
        }
    }

    //管理员添加卡条目
    internal class Request_0x00000030 : IMsgAnalyze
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
        /// 请求类型
        /// </summary>
        public MsgType MsgType
        {
            get
            {
                return MsgType.Request;
            }
        }

        /// <summary>
        /// 转换类型至BYTE数组，用以发送字节作用
        /// </summary>
        /// <param name="stream">写入数据流</param>
        /// <param name="paramDatas">数据集合</param>
        public void ToBytes(System.IO.Stream stream, List<object> paramDatas)
        {
            // `as` gives null for any other type, and that null goes straight to WriteClassV2.
            ManagerAddCardInfo temp = paramDatas[0] as ManagerAddCardInfo;
            BaseParseUtility.WriteClassV2<ManagerAddCardInfo>(stream, temp);
        }

        /// <summary>
        /// 转换使用类型，用以命令封装使用
        /// </summary>
        /// <param name="paramDatas">数据集合</param>
        /// <param name="bodyByteArray">传入字节</param>
        /// <param name="offSet">标识</param>
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            return;
        }
    }

    //通过输入ID号添加拥有最小ID号
    internal class Request_0x00000050 : IMsgAnalyze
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
        /// 请求类型：请求包
        /// </summary>
        public MsgType MsgType
        {
            get
            {
                return MsgType.Request;
            }
        }

        /// <summary>
        /// 转换类型至BYTE数组，用于发送字节数组
        /// </summary>
        /// <param name="stream">写入数据流</param>
        /// <param name="paramDatas">数据集合</param>
        public void ToBytes(System.IO.Stream stream, List<object> paramDatas)
        {
            // Six positional arguments: a byte, a string, then four bytes, each unboxed by exact
            // type before any write.
            byte level = (byte)paramDatas[0];
            string password = (string)paramDatas[1];
            byte Persistent1 = (byte)paramDatas[2];
            byte Persistent2 = (byte)paramDatas[3];
            byte Persistent3 = (byte)paramDatas[4];
            byte Persistent4 = (byte)paramDatas[5];

            // Single bytes go through WriteObject here rather than Stream.WriteByte as in 0x25;
            // the order is level, password, then Persistent1 to Persistent4.
            BaseParseUtility.WriteObject(stream, level);
            // Response_0x00000050 reads back a byte, a password with the same 6 argument and then
            // three Persistent bytes, not four.
            FormatConvertHelper.PasswordToBCDRev(stream, password, 6);
            BaseParseUtility.WriteObject(stream, Persistent1);
            BaseParseUtility.WriteObject(stream, Persistent2);
            BaseParseUtility.WriteObject(stream, Persistent3);
            BaseParseUtility.WriteObject(stream, Persistent4);
        }

        /// <summary>
        /// 转换使用类型，用以命令封装使用
        /// </summary>
        /// <param name="paramDatas">数据集合</param>
        /// <param name="bodyByteArray">传入字节</param>
        /// <param name="offSet">标识</param>
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            return;
        }
    }

    //添加流水开门，卡条目已存在时，不会更新其有效门禁控制数据
    internal class Request_0x00000051 : IMsgAnalyze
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
        /// 请求类型：请求包
        /// </summary>
        public MsgType MsgType
        {
            get
            {
                return MsgType.Request;
            }
        }

        /// <summary>
        /// 转换类型至BYTE数组，用于发送字节数组
        /// </summary>
        /// <param name="stream">写入数据流</param>
        /// <param name="paramDatas">数据集合</param>
        public void ToBytes(System.IO.Stream stream, List<object> paramDatas)
        {
            // Only element 0 is used, written as one raw byte; any further elements in paramDatas
            // are ignored.
            byte accesslevel = (byte)paramDatas[0];
            stream.WriteByte(accesslevel);
        }

        /// <summary>
        /// 转换使用类型，用以命令封装使用
        /// </summary>
        /// <param name="paramDatas">数据集合</param>
        /// <param name="bodyByteArray">传入字节</param>
        /// <param name="offSet">标识</param>
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            return;
        }
    }

    //查询设备主记录状态
    internal class Request_0x00000052 : IMsgAnalyze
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
        /// 请求类型：请求包
        /// </summary>
        public MsgType MsgType
        {
            get
            {
                return MsgType.Request;
            }
        }

        /// <summary>
        /// 转换类型至BYTE数组，用于发送字节数组
        /// </summary>
        /// <param name="stream">写入数据流</param>
        /// <param name="paramDatas">数据集合</param>
        public void ToBytes(System.IO.Stream stream, List<object> paramDatas)
        {
            // Element 0 must be a boxed int and element 1 a List<string>; `as` turns any other
            // list type into null.
            int recordNum = (int)paramDatas[0];
            List<string> recordList = paramDatas[1] as List<string>;

            // The int is written before the strings, and each string goes through WriteObjectASCII
            // in list order; this method adds no count of its own.
            BaseParseUtility.WriteObject(stream, recordNum);
            // A null recordList throws NullReferenceException here after the int has already been
            // written to the stream.
            foreach (string item in recordList)
            {
                BaseParseUtility.WriteObjectASCII(stream, item);
            }
        }

        /// <summary>
        /// 转换使用类型，用以命令封装使用
        /// </summary>
        /// <param name="paramDatas">数据集合</param>
        /// <param name="bodyByteArray">传入字节</param>
        /// <param name="offSet">标识</param>
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            return;
        }
    }

    //查询指定的记录号的消息
    internal class Request_0x00000053 : IMsgAnalyze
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
        /// 请求类型：请求包
        /// </summary>
        public MsgType MsgType
        {
            get
            {
                return MsgType.Request;
            }
        }

        /// <summary>
        /// 转换类型至BYTE数组，用于发送字节数组
        /// </summary>
        /// <param name="stream">写入数据流</param>
        /// <param name="paramDatas">数据集合</param>
        public void ToBytes(System.IO.Stream stream, List<object> paramDatas)
        {
            // Element 0 must be a boxed byte and element 1 a string; both are read before anything
            // is written.
            byte eventType = (byte)paramDatas[0];
            string password = (string)paramDatas[1];

            // Event byte first, then the password; Response_0x00000053 reads the same two fields
            // in the same order with ReadByte and BCDToPassword.
            BaseParseUtility.WriteObject(stream, eventType);
            FormatConvertHelper.PasswordToBCDRev(stream, password, 6);
        }

        /// <summary>
        /// 转换使用类型，用以命令封装使用
        /// </summary>
        /// <param name="paramDatas">数据集合</param>
        /// <param name="bodyByteArray">传入字节</param>
        /// <param name="offSet">标识</param>
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            return;
        }
    }


    //添加流水开门，卡条目已存在时，不会更新其有效门禁控制数据
    internal class Request_0x0000005A : IMsgAnalyze
    {
        /// <summary>
        /// 控制ID
        /// </summary>
        public int MsgID
        {
            get
            {
                return 0x5A;
            }
        }

        /// <summary>
        /// 请求类型：请求包
        /// </summary>
        public MsgType MsgType
        {
            get
            {
                return MsgType.Request;
            }
        }

        /// <summary>
        /// 转换类型至BYTE数组，用于发送字节数组
        /// </summary>
        /// <param name="stream">写入数据流</param>
        /// <param name="paramDatas">数据集合</param>
        public void ToBytes(System.IO.Stream stream, List<object> paramDatas)
        {
            // Same layout as 0x52: a boxed int followed by a List<string>, each string written by
            // WriteObjectASCII.
            int groupNum = (int)paramDatas[0];
            List<string> cardlist = paramDatas[1] as List<string>;

            BaseParseUtility.WriteObject(stream, groupNum);
            // An empty list gives a body holding only the int; a null list throws at foreach after
            // the int has been written.
            foreach (string item in cardlist)
            {
                BaseParseUtility.WriteObjectASCII(stream, item);
            }
        }

        /// <summary>
        /// 转换使用类型，用以命令封装使用
        /// </summary>
        /// <param name="paramDatas">数据集合</param>
        /// <param name="bodyByteArray">传入字节</param>
        /// <param name="offSet">标识</param>
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            return;
        }
    }

    //删除所有流水（当记录数够了，因为是环型队列，所以此功能用不上）
    internal class Request_0x0000005B : IMsgAnalyze
    {
        /// <summary>
        /// 控制ID
        /// </summary>
        public int MsgID
        {
            get
            {
                // No arguments are sent; Response_0x0000005B reads a single password field back.
                return 0x5B;
            }
        }

        /// <summary>
        /// 请求类型：请求包
        /// </summary>
        public MsgType MsgType
        {
            get
            {
                return MsgType.Request;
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
            return;
        }
    }

    //开关继电器
    internal class Request_0x00000074 : IMsgAnalyze
    {
        /// <summary>
        /// 消息ID
        /// </summary>
        public int MsgID
        {
            get
            {
                // ToBytes ignores paramDatas entirely, so nothing placed there reaches the stream
                // for this ID.
                return 0x74;
            }
        }

        /// <summary>
        /// 消息类型
        /// </summary>
        public MsgType MsgType
        {
            get
            {
                return MsgType.Request;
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
            return;
        }
    }

    #endregion
}
