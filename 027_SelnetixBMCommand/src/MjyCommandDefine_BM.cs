/*
 * Builds the request bodies for the BM command set. Each class implements IMsgAnalyze, reports a
 * fixed MsgID and MsgType.Request, and in ToBytes writes its arguments into the caller's Stream.
 * Arguments arrive by position in paramDatas, so callers must supply them in the order and with
 * the boxed types each ToBytes casts to. Single bytes go out through Stream.WriteByte, while wider
 * values, structs and card numbers go through BaseParseUtility.WriteObjectRev, WriteClassV2 and
 * FormatConvertHelper.CardNoToByteArrayBM. ToBody is empty in every class here, and the one piece
 * of shared state is the static ModuleType on Request_0x00000088.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnetix.Comm;
using System.IO;

namespace Selnetix.BM.Command
{
    /// <summary>
    /// 设置布撤防开关
    /// </summary>
    class Request_0x0000004F : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        /// <summary>
        /// The ID is the decimal form of the class name's hex suffix (0x4F = 79), and that holds
        /// for every class below except Request_0x0000008C_1, so the suffix can be used to find the
        /// class for an ID.
        /// </summary>
        public int MsgID
        {
            get { return 79; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        /// <summary>
        /// Reads nothing from bodyByteArray and leaves offSet where it was, so this class adds
        /// nothing when a body is parsed.
        /// </summary>
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
            // This is an unboxing cast, so paramDatas[0] must be a boxed byte. A boxed int such as
            // 1 throws InvalidCastException instead of converting. The body is exactly this one
            // byte.
            byte m_UB_enable = (byte)paramDatas[0];
            stream.WriteByte(m_UB_enable);
        }

        #endregion
    }

    /// <summary>
    /// 进门天梯开关
    /// </summary>
    class Request_0x00000057 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 87; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
            // A direct cast rather than "as", so an argument of the wrong type throws
            // InvalidCastException here instead of reaching WriteClassV2.
            FC8800.Struct.GoOutDoorSwitchInfo m_Info = (FC8800.Struct.GoOutDoorSwitchInfo)paramDatas[0];
            BaseParseUtility.WriteClassV2(stream, m_Info);
        }

        #endregion
    }

    /// <summary>
    /// 联合开门――操作
    /// </summary>
    class Request_0x0000008C_1 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            // 2188 is 0x88C, so this request has an ID distinct from the 140 of Request_0x0000008C
            // even though both names share the 8C suffix.
            get { return 2188; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
          
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
            // "as" yields null when paramDatas[0] is not a MutilCardOpenDoorInfoByABCardBM, and
            // that null is passed straight to WriteClassV2 instead of failing at the cast.
            FC8800.Struct.MutilCardOpenDoorInfoByABCardBM m_Info = paramDatas[0] as FC8800.Struct.MutilCardOpenDoorInfoByABCardBM;
            BaseParseUtility.WriteClassV2(stream, m_Info);
        }

        #endregion
    }

    /// <summary>
    /// 获取二次出门时间
    /// </summary>
    class Request_0x0000009E : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 158; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            
        }

        /// <summary>
        /// Writes nothing, so this request has an empty body and paramDatas is never read.
        /// </summary>
        public void ToBytes(Stream stream, List<object> paramDatas)
        { 
        }

        #endregion
    }

    /// <summary>
    /// 获取二次出门时间
    /// </summary>
    class Request_0x0000009D : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 157; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
            // paramDatas[0] must be a boxed ushort. An int such as 30 throws InvalidCastException
            // at this unboxing even though 30 fits in a ushort. The value itself goes out through
            // WriteObjectRev.
            ushort time = (ushort)paramDatas[0];         
            BaseParseUtility.WriteObjectRev(stream, time);
        }

        #endregion
    }

    /// <summary>
    /// 获取二次出门时间
    /// </summary>
    class Request_0x0000009C : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 156; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
            // The body is built the same way as in Request_0x0000009D. Only the MsgID differs (156
            // here against 157), so the ID alone decides how the receiver treats the value.
            ushort time = (ushort)paramDatas[0];
            BaseParseUtility.WriteObjectRev(stream, time);
        }

        #endregion
    }

    /// <summary>
    /// 心跳
    /// </summary>
    class Request_0x00000FFF : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 4095; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
            // Random.Next excludes its upper bound, so the payload lies in 1 to 65529. It never
            // reaches ushort's 65535, so the cast cannot wrap. The heartbeat ignores paramDatas
            // entirely, and a fresh Random is created on every call.
            BaseParseUtility.WriteObjectRev(stream, (ushort)(new Random()).Next(1, 65530));
        }

        #endregion
    }

    /// <summary>
    /// 获得二次验证的开关
    /// </summary>
    class Request_0x0000009B : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 155; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            
        }

        /// <summary>
        /// Empty body; paramDatas may be empty or null because it is never touched.
        /// </summary>
        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }

        #endregion
    }


    /// <summary>
    /// 设置二次验证开关
    /// </summary>
    class Request_0x0000009A : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 154; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
           
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
            // The bool is encoded as one byte, with true written as 1 and false as 0.
            // paramDatas[0] must be a boxed bool, and a byte or int there throws
            // InvalidCastException.
            bool value = (bool)paramDatas[0];
            stream.WriteByte((byte)(value ? 1 : 0));
        }

        #endregion
    }


    /// <summary>
    /// 获得二次刷卡离开门的开关
    /// </summary>
    class Request_0x00000099 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 153; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
          
        }

        /// <summary>
        /// Empty body, so nothing from paramDatas is sent.
        /// </summary>
        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }

        #endregion
    }

    /// <summary>
    /// 设置二次刷卡离开门的开关
    /// </summary>
    class Request_0x00000098 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 152; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
            // Same one-byte 1/0 encoding of a boxed bool as the other set-switch requests; false
            // produces a single 0x00.
            bool value = (bool)paramDatas[0];
            stream.WriteByte((byte)(value ? 1 : 0));
        }

        #endregion
    }

    /// <summary>
    /// 获得登陆密码开关
    /// </summary>
    class Request_0x00000097 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 151; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            
        }

        /// <summary>
        /// Empty body.
        /// </summary>
        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }

        #endregion
    }

    /// <summary>
    /// 设置登陆密码开关
    /// </summary>
    class Request_0x00000096 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 150; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
            // One byte, 1 for true and 0 for false, taken from a boxed bool in paramDatas[0].
            bool value = (bool)paramDatas[0];
            stream.WriteByte((byte)(value ? 1 : 0));
        }

        #endregion
    }

    /// <summary>
    /// 获得登陆密码长度
    /// </summary>
    class Request_0x00000095 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 149; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            
        }

        /// <summary>
        /// Empty body.
        /// </summary>
        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }

        #endregion
    }

    /// <summary>
    /// 设置登陆密码长度
    /// </summary>
    class Request_0x00000094 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 148; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
            // Although the summary mentions a length, the code writes a bool as a single 1 or 0
            // byte, so callers must pass a boxed bool here, not a number.
            bool value = (bool)paramDatas[0];
            stream.WriteByte((byte)(value ? 1 : 0));
        }

        #endregion
    }

    /// <summary>
    /// 关灯总开关
    /// </summary>
    class Request_0x00000093 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 147; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            
        }

        /// <summary>
        /// Empty body.
        /// </summary>
        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }

        #endregion
    }

    /// <summary>
    /// 关灯总开关
    /// </summary>
    class Request_0x00000092 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 146; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            
        }

        /// <summary>
        /// Empty body; the request differs from Request_0x00000093 only by its MsgID.
        /// </summary>
        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }

        #endregion
    }

    /// <summary>
    /// 软退出
    /// </summary>
    class Request_0x00000091 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 145; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
            // Sends the caller's byte unchanged as the whole body. It must arrive as a boxed byte.
            byte value = (byte)paramDatas[0];
            stream.WriteByte(value);
        }

        #endregion
    }

    /// <summary>
    /// 防劫持监视功能
    /// </summary>
    class Request_0x00000090 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 144; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
            // "as" turns a wrongly typed argument into null, which then goes to WriteClassV2. The
            // explicit generic argument fixes the serialized type as AreaFQHFunctionInfo whatever
            // the runtime object is.
            FC8800.Struct.AreaFQHFunctionInfo areaFQHFunctionInfo = paramDatas[0] as FC8800.Struct.AreaFQHFunctionInfo;
            BaseParseUtility.WriteClassV2<FC8800.Struct.AreaFQHFunctionInfo>(stream, areaFQHFunctionInfo);
        }

        #endregion
    }

    /// <summary>
    /// 关灯总开关
    /// </summary>
    class Request_0x0000008F : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 143; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
            // A single boxed byte written as-is; the body is one byte long.
            byte value = (byte)paramDatas[0];
            stream.WriteByte(value);
        }

        #endregion
    }

    /// <summary>
    /// 防劫持监视功能
    /// </summary>
    class Request_0x0000008E : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 142; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
            // Same serialization as Request_0x00000090. The two share a payload type and differ
            // only in MsgID (142 against 144).
            FC8800.Struct.AreaFQHFunctionInfo areaFQHFunctionInfo = paramDatas[0] as FC8800.Struct.AreaFQHFunctionInfo;
            BaseParseUtility.WriteClassV2<FC8800.Struct.AreaFQHFunctionInfo>(stream, areaFQHFunctionInfo);
        }

        #endregion
    }

    /// <summary>
    /// 防劫持报警
    /// </summary>
    class Request_0x0000008D : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 141; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
            // paramDatas needs at least two elements, otherwise indexing [1] throws
            // ArgumentOutOfRangeException. Both must be boxed bytes. The body is two bytes, type
            // first and then reserved, and swapping them changes what the receiver reads.
            byte type = (byte)paramDatas[0];
            byte reserved = (byte)paramDatas[1];
            stream.WriteByte(type);
            stream.WriteByte(reserved);
        }

        #endregion
    }

    /// <summary>
    /// 联合开门――操作
    /// </summary>
    class Request_0x0000008C : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 140; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
          
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
            // A null or mismatched argument becomes null through "as" and is handed to
            // WriteClassV2 unchanged.
            FC8800.Struct.MutilCardOpenDoorInfoByABBM m_Info = paramDatas[0] as FC8800.Struct.MutilCardOpenDoorInfoByABBM;
            BaseParseUtility.WriteClassV2<FC8800.Struct.MutilCardOpenDoorInfoByABBM>(stream, m_Info);
        }

        #endregion
    }


    /// <summary>
    /// 设置动环参数
    /// </summary>
    class Request_0x0000008B : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 139; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
            // The whole body is this one status byte, which must be a boxed byte.
            byte m_dhStatus = (byte)paramDatas[0];
            stream.WriteByte(m_dhStatus); 
        }
        #endregion
    }


    /// <summary>
    /// 开门命令包含其他操作
    /// </summary>
    class Request_0x0000008A : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 138; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
            // The first two arguments are unboxed and must be a boxed byte and a boxed
            // OpenDoorValidMode exactly. The last two go through Convert.ToByte, which accepts any
            // convertible number.
            byte enable = (byte)paramDatas[0];
            FC8800.Struct.OpenDoorValidMode openDoorValidMode = (FC8800.Struct.OpenDoorValidMode)paramDatas[1];
            // Convert.ToByte turns an int 5 into 5 but throws OverflowException for 300 or -1, so
            // these times are limited to 0 to 255.
            byte openDoorDalyTime = Convert.ToByte(paramDatas[2]);
            byte alarmTime = Convert.ToByte(paramDatas[3]);
            stream.WriteByte(enable);
            // The enum is narrowed to a byte. The four bytes always go out in this order: enable,
            // mode, delay time, alarm time.
            stream.WriteByte((byte)openDoorValidMode);
            stream.WriteByte(openDoorDalyTime);
            stream.WriteByte(alarmTime);
        }

        #endregion
    }

    /// <summary>
    /// 获取历史记录
    /// </summary>
    class Request_0x00000088 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        /// <summary>
        /// Static, so it is shared by every instance and holds the module type of the most recent
        /// ToBytes call from any of them.
        /// </summary>
        public static FC8800.Struct.RecordModuleType ModuleType;

        public int MsgID
        {
            get { return 136; }
        }

        public MsgType MsgType
        {
            get
            {
                return MsgType.Request;
            }
        }


        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
            // Expects a RecordModuleType, then two boxed ints (start index and count). Passing a
            // long or short for either number throws InvalidCastException.
            FC8800.Struct.RecordModuleType curModuleType = (FC8800.Struct.RecordModuleType)paramDatas[0];
            int startIndex = (int)paramDatas[1];
            int count = (int)paramDatas[2];

            // The static field is assigned before the write, so once a call completes it matches
            // the type byte that was just written.
            ModuleType = curModuleType;
            stream.WriteByte((byte)ModuleType);
            // The start index and count follow the type byte in that order, both written by
            // WriteObjectRev. For example, type, 0 and 100 asks for the range starting at index 0
            // with count 100.
            BaseParseUtility.WriteObjectRev(stream, startIndex);
            BaseParseUtility.WriteObjectRev(stream, count);
        }

        #endregion
    }


    /// <summary>
    /// 备份所有历史记录
    /// </summary>
    class Request_0x00000087 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 135; }
        }

        public MsgType MsgType
        {
            get
            {
                return MsgType.Request;
            }
        }


        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
            // Expects a RecordModuleType, then a RecordHandleInfoV2. "as" makes a wrongly typed
            // second argument null before it reaches WriteClassV2.
            FC8800.Struct.RecordModuleType curModuleType = (FC8800.Struct.RecordModuleType)paramDatas[0];
            FC8800.Struct.RecordHandleInfoV2 infoV2 = paramDatas[1] as FC8800.Struct.RecordHandleInfoV2;
            // The one-byte module type comes first and the serialized handle info follows it
            // directly.
            stream.WriteByte((byte)curModuleType);
            BaseParseUtility.WriteClassV2(stream, infoV2);
        }

        #endregion
    }

    /// <summary>
    /// 删除所有历史记录
    /// </summary>
    class Request_0x00000086 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 134; }
        }

        public MsgType MsgType
        {
            get
            {
                return MsgType.Request;
            }
        }


        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
            // Builds the same type-byte-plus-RecordHandleInfoV2 layout as Request_0x00000087. Only
            // the MsgID (134 against 135) tells the two requests apart.
            FC8800.Struct.RecordModuleType curModuleType = (FC8800.Struct.RecordModuleType)paramDatas[0];
            FC8800.Struct.RecordHandleInfoV2 infoV2 = paramDatas[1] as FC8800.Struct.RecordHandleInfoV2;
            stream.WriteByte((byte)curModuleType);
            BaseParseUtility.WriteClassV2(stream, infoV2);
        }

        #endregion
    }

    /// <summary>
    /// 获取历史记录总量
    /// </summary>
    class Request_0x00000085 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 133; }
        }

        public MsgType MsgType
        {
            get
            {
                return MsgType.Request;
            }
        }


        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
            // The body is a single byte, the record module type cast from its enum.
            FC8800.Struct.RecordModuleType curModuleType = (FC8800.Struct.RecordModuleType)paramDatas[0];
            stream.WriteByte((byte)curModuleType);
        }

        #endregion
    }

    /// <summary>
    /// 发送人员信息
    /// </summary>
    class Request_0x00000084 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 132; }
        }

        public MsgType MsgType
        {
            get
            {
                return MsgType.Request;
            }
        }


        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
        }

        /// <summary>
        /// Empty body, so no person data is written by this class despite the summary.
        /// </summary>
        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }

        #endregion
    }

    /// <summary>
    /// 获行取人员信息
    /// </summary>
    class Request_0x00000083 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 131; }
        }

        public MsgType MsgType
        {
            get
            {
                return MsgType.Request;
            }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
        }

        /// <summary>
        /// Empty body.
        /// </summary>
        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }

        #endregion
    }

    /// <summary>
    /// 获取时间段段数
    /// </summary>
    class Request_0x00000082 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 130; }
        }

        public MsgType MsgType
        {
            get
            {
                return MsgType.Request;
            }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
        }

        /// <summary>
        /// Empty body.
        /// </summary>
        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }

        #endregion
    }


    /// <summary>
    /// 设置时间段
    /// </summary>
    class Request_0x00000080 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 128; }
        }

        public MsgType MsgType
        {
            get
            {
                return MsgType.Request;
            }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
            // paramDatas[0] must be a boxed int and paramDatas[1] a List<AuthorizeCardInfoBM>. A
            // wrongly typed list becomes null through "as" and then throws NullReferenceException
            // at infoList.Count.
            int count = (int)paramDatas[0];
            List<FC8800.Struct.AuthorizeCardInfoBM> infoList = paramDatas[1] as List<FC8800.Struct.AuthorizeCardInfoBM>;
            // Two counts are written: first the caller's count, then the real list length. With
            // count 10 and three records the body holds 10, 3 and then three serialized records,
            // because the two values are never compared.
            BaseParseUtility.WriteObjectRev(stream, count);
            BaseParseUtility.WriteObjectRev(stream, infoList.Count);
            // The records are serialized in list order, one WriteClassV2 call each, with nothing
            // between them.
            for (int i = 0; i < infoList.Count; i++)
            {
                BaseParseUtility.WriteClassV2(stream, infoList[i]);
            }
        }

        #endregion
    }

    /// <summary>
    /// 获取工厂卡序列
    /// </summary>
    class Request_0x0000007F : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 127; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
        }

        /// <summary>
        /// Empty body.
        /// </summary>
        public void ToBytes(Stream stream, List<object> paramDatas)
        {

        }

        #endregion
    }
    /// <summary>
    /// 检查工厂卡
    /// </summary>
    class Request_0x0000007E : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 126; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
            // A null or non-List<string> argument becomes null and throws NullReferenceException
            // at cardNos.Count.
            List<string> cardNos = paramDatas[0] as List<string>;

            // The card count goes first, then each card number in list order. An empty list
            // produces only the count 0.
            BaseParseUtility.WriteObjectRev(stream, cardNos.Count);
            for (int i = 0; i < cardNos.Count; i++)
            {
                // The helper writes the converted card number directly into the stream, so cards
                // follow one another with no separator added here.
                FormatConvertHelper.CardNoToByteArrayBM(stream, cardNos[i]);
            }
        }

        #endregion
    }

    /// <summary>
    /// 批量增加授权卡
    /// </summary>
    class Request_0x0000007D : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 125; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
            // Must be a List<AuthorizeCardInfoBM>, since "as" gives null otherwise and infos.Count
            // then throws.
            List<FC8800.Struct.AuthorizeCardInfoBM> infos = paramDatas[0] as List<FC8800.Struct.AuthorizeCardInfoBM>;
           
            // The count is written from the list itself, so it always matches the number of
            // records that follow. Three cards produce 3 and then three serialized records.
            BaseParseUtility.WriteObjectRev(stream, infos.Count);
            for (int i = 0; i < infos.Count; i++)
            {
                BaseParseUtility.WriteClassV2(stream, infos[i]);
            }
        }

        #endregion
    }

    /// <summary>
    /// 获取指定卡的固有数据
    /// </summary>
    class Request_0x0000007C : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 124; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
            // A direct cast, so a non-string throws InvalidCastException. A null argument casts to
            // null and is passed on to CardNoToByteArrayBM.
            string cardNo = (string)paramDatas[0];
            FormatConvertHelper.CardNoToByteArrayBM(stream, cardNo);
        }
        #endregion
    }

    /// <summary>
    /// 批量修改授权卡
    /// </summary>
    class Request_0x0000007A : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 122; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
            //数据类型
            FC8800.Struct.AreaType modeType = (FC8800.Struct.AreaType)paramDatas[0];
            // Despite the summary, the body is only the AreaType cast to a single byte; no card
            // data is written.
            stream.WriteByte((byte)modeType);
        }
        #endregion
    }

    /// <summary>
    /// 批量删除授权卡
    /// </summary>
    class Request_0x00000079 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 121; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
            //数据类型
            FC8800.Struct.AreaType modeType = (FC8800.Struct.AreaType)paramDatas[0];
            // The body is a single AreaType byte, the same layout as Request_0x0000007A but sent
            // under ID 121.
            stream.WriteByte((byte)modeType);
        }
        #endregion
    }

    /// <summary>
    /// 添加工厂卡
    /// </summary>
    class Request_0x00000078 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 120; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
        }

        /// <summary>
        /// Empty body.
        /// </summary>
        public void ToBytes(Stream stream, List<object> paramDatas)
        {
           
        }
        #endregion
    }

    /// <summary>
    /// 发送时间段
    /// </summary>
    class Request_0x00000077 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 119; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
            // The section number must be a boxed byte, and the list must be a
            // List<TimeIntervalInfoV2>, or infos is null and throws at infos.Count.
            byte timeSectionNum = (byte)paramDatas[0];
            List<FC8800.Struct.TimeIntervalInfoV2> infos = paramDatas[1] as List<FC8800.Struct.TimeIntervalInfoV2>;
            // Only this byte precedes the records; the list length is not written. Keeping
            // timeSectionNum consistent with infos.Count is up to the caller.
            stream.WriteByte(timeSectionNum);
            for (int i = 0; i < infos.Count; i++)
            {
                BaseParseUtility.WriteClassV2(stream, infos[i]);
            }
        }

        #endregion
    }

    /// <summary>
    /// 获取密码授权功能开关
    /// </summary>
    class Request_0x00000076 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 118; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
        }

        /// <summary>
        /// Empty body.
        /// </summary>
        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }

        #endregion
    }

    /// <summary>
    /// 设置密码授权功能开关
    /// </summary>
    class Request_0x00000075 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 117; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
        }

        /// <summary>
        /// Empty body, so no switch value is sent even though the summary names a setting.
        /// </summary>
        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }

        #endregion
    }

    /// <summary>
    /// 批量授权密码
    /// </summary>
    class Request_0x00000074 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 116; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
            // Requires a List<PwdInfo>; otherwise "as" gives null and infos.Count throws
            // NullReferenceException.
            List<FC8800.Struct.PwdInfo> infos = paramDatas[0] as List<FC8800.Struct.PwdInfo>;

            // The list length is written before the passwords, so it always matches the records
            // that follow. An empty list sends only 0.
            BaseParseUtility.WriteObjectRev(stream, infos.Count);
            for (int i = 0; i < infos.Count; i++)
            {
                BaseParseUtility.WriteClassV2(stream, infos[i]);
            }
        }

        #endregion
    }
}
