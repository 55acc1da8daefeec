/*
 * Serializes values onto a Stream and parses them back out of a byte array, using extension
 * methods that share one wire format. Writers append fixed-size primitives in BitConverter's host
 * byte order (the Rev variants reverse them), strings as UTF-16 with a length prefix and
 * terminator, DataTable and DataSet as length-prefixed XML, and structs through Marshal.
 * Collections and dictionaries go out as a 4-byte count followed by their elements, and
 * IStructSerializableEX objects carry a 4-byte TypeID that readers turn back into an object
 * through a caller-supplied factory. Readers advance a caller-owned ref position, so fields must
 * be read in the order and variant that wrote them.
 */
namespace Selnetix.Comm
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Xml;

    /// <summary>
    ///     数据解析工具类
    /// </summary>
    public static class BaseParseUtility
    {
        #region 字段

        /// <summary>
        /// Checked by GetBytes and the ToInt16/ToInt32/ToInt64 helpers and their unsigned forms,
        /// which reverse bytes only when this is false; with it true they return BitConverter's
        /// host order unchanged.
        /// </summary>
        private static readonly bool LowOrder = true; //大小端标志

        /// <summary>
        /// UTF-16 little-endian, two bytes per UTF-16 code unit; shared by GetBytesV3, ReadString,
        /// ReadStringV2, the ToString helpers and GetBytes(string), so their length arithmetic
        /// counts in two-byte steps.
        /// </summary>
        private static readonly Encoding s_encoding = Encoding.Unicode;

        #endregion

        #region 写数据

        /// <summary>
        /// 写数据
        /// </summary>
        /// <param name="memoryStream">流</param>
        /// <param name="bytes">字节数组</param>
        public static void WriteObject(this Stream memoryStream, byte[] bytes)
        {
            // Raw bytes with no length prefix, so the reader has to know the size; a null array
            // fails inside Write when its Length is read.
            Write(memoryStream, bytes);
        }

        /// <summary>
        /// 写数据
        /// </summary>
        /// <param name="memoryStream">流</param>
        /// <param name="aByte">数据</param>
        public static void WriteObject(this Stream memoryStream, byte aByte)
        {
            // One byte wrapped in a one-element array so it goes through the same Write path as
            // the other overloads.
            Write(memoryStream, new byte[] { aByte });
        }

        /// <summary>
        /// 写数据
        /// </summary>
        /// <param name="memoryStream">流</param>
        /// <param name="num">数据</param>
        public static void WriteObject(this Stream memoryStream, float num)
        {
            // Four bytes in host order from BitConverter; on a little-endian machine 1.0f goes out
            // as 00 00 80 3F, which ReadSingle reads back.
            WriteObject(memoryStream, BitConverter.GetBytes(num));
        }

        /// <summary>
        /// 写数据
        /// </summary>
        /// <param name="memoryStream">流</param>
        /// <param name="num">数据</param>
        public static void WriteObject(this Stream memoryStream, int num)
        {
            // Four bytes in host order; on a little-endian machine 1 goes out as 01 00 00 00,
            // which ReadInt32 reads back.
            WriteObject(memoryStream, BitConverter.GetBytes(num));
        }

        /// <summary>
        /// 写数据
        /// </summary>
        /// <param name="memoryStream">流</param>
        /// <param name="num">数据</param>
        public static void WriteObject(this Stream memoryStream, uint num)
        {
            WriteObject(memoryStream, BitConverter.GetBytes(num));
        }

        /// <summary>
        /// 写数据
        /// </summary>
        /// <param name="memoryStream">流</param>
        /// <param name="num">数据</param>
        public static void WriteObject(this Stream memoryStream, short num)
        {
            WriteObject(memoryStream, BitConverter.GetBytes(num));
        }

        /// <summary>
        /// 写数据
        /// </summary>
        /// <param name="memoryStream">流</param>
        /// <param name="num">数据</param>
        public static void WriteObject(this Stream memoryStream, ushort num)
        {
            WriteObject(memoryStream, BitConverter.GetBytes(num));
        }
        /// <summary>
        /// 写数据
        /// </summary>
        /// <param name="memoryStream">流</param>
        /// <param name="num">数据</param>
        public static void WriteObject(this Stream memoryStream, int[] num)
        {
            // Elements go out back to back, four bytes each, with no count in front, so the reader
            // must already know how many there are; an array of three ints adds 12 bytes.
            foreach (var item in num)
            {
                WriteObject(memoryStream, item);
            }
        }

        /// <summary>
        /// 写数据
        /// </summary>
        /// <param name="memoryStream">流</param>
        /// <param name="num">数据</param>
        public static void WriteObject(this Stream memoryStream, long num)
        {
            WriteObject(memoryStream, BitConverter.GetBytes(num));
        }

        /// <summary>
        /// 写数据
        /// </summary>
        /// <param name="memoryStream">流</param>
        /// <param name="num">数据</param>
        public static void WriteObject(this Stream memoryStream, ulong num)
        {
            WriteObject(memoryStream, BitConverter.GetBytes(num));
        }

        /// <summary>
        /// 写数据
        /// </summary>
        /// <param name="memoryStream">流</param>
        /// <param name="num">数据</param>
        public static void WriteObject(this Stream memoryStream, double num)
        {
            WriteObject(memoryStream, BitConverter.GetBytes(num));
        }

        /// <summary>
        /// 写数据
        /// </summary>
        /// <param name="memoryStream">流</param>
        /// <param name="boolValue">数据</param>
        public static void WriteObject(this Stream memoryStream, bool boolValue)
        {
            // A bool is padded to four bytes with the value byte first, so true becomes 01 00 00
            // 00. ReadBoolean looks at that first byte and advances four, so the widths must
            // match.
            byte[] buffer = new byte[4];
            Buffer.BlockCopy(BitConverter.GetBytes(boolValue), 0, buffer, 0, 1);
            WriteObject(memoryStream, buffer);
        }

        /// <summary>
        /// 按照大端序写数据
        /// </summary>
        /// <param name="memoryStream">流</param>
        /// <param name="num">数据</param>
        public static void WriteObjectRev(this Stream memoryStream, float num)
        {
            var bytes = BitConverter.GetBytes(num);
            // Reverses the four host-order bytes of the float; on a little-endian machine 1.0f
            // goes out as 3F 80 00 00.
            Array.Reverse(bytes);
            WriteObject(memoryStream, bytes);
        }

        /// <summary>
        /// 按照大端序写数据
        /// </summary>
        /// <param name="memoryStream">流</param>
        /// <param name="num">数据</param>
        public static void WriteObjectRev(this Stream memoryStream, int num)
        {
            var bytes = BitConverter.GetBytes(num);
            // Reversing BitConverter's host-order bytes gives big-endian output on a little-endian
            // machine: 1 becomes 00 00 00 01 instead of 01 00 00 00. ReadInt32Rev and the other
            // Rev readers undo it.
            Array.Reverse(bytes);
            WriteObject(memoryStream, bytes);
        }

        /// <summary>
        /// 按照大端序写数据
        /// </summary>
        /// <param name="memoryStream">流</param>
        /// <param name="num">数据</param>
        public static void WriteObjectRev(this Stream memoryStream, uint num)
        {
            var bytes = BitConverter.GetBytes(num);
            Array.Reverse(bytes);
            WriteObject(memoryStream, bytes);
        }

        /// <summary>
        /// 按照大端序写数据
        /// </summary>
        /// <param name="memoryStream">流</param>
        /// <param name="num">数据</param>
        public static void WriteObjectRev(this Stream memoryStream, short num)
        {
            var bytes = BitConverter.GetBytes(num);
            Array.Reverse(bytes);
            WriteObject(memoryStream, bytes);
        }

        /// <summary>
        /// 按照大端序写数据
        /// </summary>
        /// <param name="memoryStream">流</param>
        /// <param name="num">数据</param>
        public static void WriteObjectRev(this Stream memoryStream, ushort num)
        {
            var bytes = BitConverter.GetBytes(num);
            Array.Reverse(bytes);
            WriteObject(memoryStream, bytes);
        }

        /// <summary>
        /// 按照大端序写数据
        /// </summary>
        /// <param name="memoryStream">流</param>
        /// <param name="num">数据</param>
        public static void WriteObjectRev(this Stream memoryStream, int[] num)
        {
            foreach (var item in num)
            {
                // Each element is reversed on its own, so the array keeps its order and only the
                // bytes inside each int flip: {1, 2} becomes 00 00 00 01 00 00 00 02.
                WriteObjectRev(memoryStream, item);
            }
        }

        /// <summary>
        /// 按照大端序写数据
        /// </summary>
        /// <param name="memoryStream">流</param>
        /// <param name="num">数据</param>
        public static void WriteObjectRev(this Stream memoryStream, long num)
        {
            var bytes = BitConverter.GetBytes(num);
            Array.Reverse(bytes);
            WriteObject(memoryStream, bytes);
        }

        /// <summary>
        /// 按照大端序写数据
        /// </summary>
        /// <param name="memoryStream">流</param>
        /// <param name="num">数据</param>
        public static void WriteObjectRev(this Stream memoryStream, ulong num)
        {
            var bytes = BitConverter.GetBytes(num);
            Array.Reverse(bytes);
            WriteObject(memoryStream, bytes);
        }

        /// <summary>
        /// 按照大端序写数据
        /// </summary>
        /// <param name="memoryStream">流</param>
        /// <param name="num">数据</param>
        public static void WriteObjectRev(this Stream memoryStream, double num)
        {
            var bytes = BitConverter.GetBytes(num);
            Array.Reverse(bytes);
            WriteObject(memoryStream, bytes);
        }

        /// <summary>
        /// 按照大端序写数据
        /// </summary>
        /// <param name="memoryStream">流</param>
        /// <param name="boolValue">数据</param>
        public static void WriteObjectRev(this Stream memoryStream, bool boolValue)
        {
            // No reversal happens here: the output is the same four bytes as WriteObject(bool),
            // value byte first.
            byte[] buffer = new byte[4];
            Buffer.BlockCopy(BitConverter.GetBytes(boolValue), 0, buffer, 0, 1);
            WriteObject(memoryStream, buffer);
        }

        /// <summary>
        /// 写数据
        /// </summary>
        /// <param name="memoryStream">流</param>
        /// <param name="boolValue">数据</param>
        public static void WriteBoolean(this Stream memoryStream, bool boolValue)
        {
            // One byte, 01 for true and 00 for false; ReadByteBoolean is the matching reader, not
            // ReadBoolean, which advances four.
            byte[] buffer = new byte[1];
            Buffer.BlockCopy(BitConverter.GetBytes(boolValue), 0, buffer, 0, 1);
            WriteObject(memoryStream, buffer);
        }
        /// <summary>
        /// 写数据
        /// </summary>
        /// <param name="memoryStream">流</param>
        /// <param name="dateTime">数据</param>
        public static void WriteObject(this Stream memoryStream, DateTime dateTime)
        {
            // Stored as an OLE Automation date, an 8-byte double counting days from the OA epoch
            // with the time of day as the fraction; DateTimeKind is not kept. ReadDateTime turns
            // it back with FromOADate.
            WriteObject(memoryStream, dateTime.ToOADate());
        }

        /// <summary>
        /// 将 DataTable 写成Xml格式
        /// </summary>
        /// <param name="memoryStream">流</param>
        /// <param name="dataTable">DataTable 对象</param>
        public static void WriteObject(this Stream memoryStream, DataTable dataTable)
        {
            // A null table yields an empty buffer, so only a 4-byte zero length goes out.
            byte[] xmlBuffer = new byte[0];
            if (dataTable != null)
            {
                var ms = new MemoryStream();
                // WriteSchema embeds the column definitions with the rows, which lets
                // ReadDataTable rebuild a table with typed columns from the bytes alone.
                dataTable.WriteXml(ms, XmlWriteMode.WriteSchema);
                xmlBuffer = ms.ToArray();
            }
            WriteByteArray(memoryStream, xmlBuffer);
        }

        /// <summary>
        /// 将 DataSet 写成Xml格式
        /// </summary>
        /// <param name="memoryStream">流</param>
        /// <param name="ds">DataSet 对象</param>
        public static void WriteObject(this Stream memoryStream, DataSet ds)
        {
            // Same length-prefixed XML layout as the DataTable overload, read back by ReadDataSet;
            // a null set writes just a zero length.
            byte[] xmlBuffer = new byte[0];
            if (ds != null)
            {
                var ms = new MemoryStream();
                ds.WriteXml(ms, XmlWriteMode.WriteSchema);
                xmlBuffer = ms.ToArray();
            }
            WriteByteArray(memoryStream, xmlBuffer);
        }

        /// <summary>
        /// 字符串写成ASCII格式的Byte数组
        /// </summary>
        /// <param name="memoryStream">流</param>
        /// <param name="str">字符串</param>
        public static void WriteObjectASCII(this Stream memoryStream, string str)
        {
            // Null, empty or whitespace-only text writes nothing at all, not even a length, so a
            // fixed-width reader such as ReadASCII has to expect no bytes; characters outside
            // ASCII are encoded as '?'.
            if (!string.IsNullOrWhiteSpace(str))
            {
                byte[] buffer = Encoding.ASCII.GetBytes(str);
                WriteByteArrayV2(memoryStream, buffer);
            }
        }
        
        /// <summary>
        /// 字符串写成Default格式的Byte数组
        /// </summary>
        /// <param name="memoryStream">流</param>
        /// <param name="str">字符串</param>
        public static void WriteObjectASCIIV2(this Stream memoryStream, string str)
        {
            // Encoding.Default depends on the platform (the ANSI code page on .NET Framework,
            // UTF-8 on .NET Core), so the reader, ReadASCIIV2, must run with the same encoding.
            if (!string.IsNullOrWhiteSpace(str))
            {
                WriteByteArrayV2(memoryStream, Encoding.Default.GetBytes(str));
            }
        }
        /// <summary>
        /// 写数据
        /// </summary>
        /// <param name="memoryStream">流</param>
        /// <param name="num">数据</param>
        public static void WriteObjectASCII(this Stream memoryStream, byte num)
        {
            // The byte is written as decimal text with no padding, so its width varies: 7 gives
            // the single byte '7', while 200 gives three bytes.
            WriteObjectASCII(memoryStream, num.ToString());
        }
        /// <summary>
        /// 补4位，范围0~9999，写数据
        /// </summary>
        /// <param name="memoryStream">流</param>
        /// <param name="num">数据</param>
        public static void WriteObjectASCII(this Stream memoryStream, int num)
        {
            // PadLeft only widens, so 42 becomes "0042" while 12345 stays five characters;
            // ReadUInt32ASCII reads exactly four.
            var str = num.ToString().PadLeft(4, '0');
            WriteObjectASCII(memoryStream, str);
        }
        /// <summary>
        /// 补4位，范围0~9999，写数据
        /// </summary>
        /// <param name="memoryStream">流</param>
        /// <param name="num">数据</param>
        public static void WriteObjectASCII(this Stream memoryStream, uint num)
        {
            var str = num.ToString().PadLeft(4, '0');
            WriteObjectASCII(memoryStream, str);
        }
        /// <summary>
        /// 补2位，范围0~99，写数据
        /// </summary>
        /// <param name="memoryStream">流</param>
        /// <param name="num">数据</param>
        public static void WriteObjectASCII(this Stream memoryStream, short num)
        {
            // Two-character field: 5 becomes "05", matching the fixed two bytes ReadUInt16ASCII
            // takes.
            var str = num.ToString().PadLeft(2, '0');
            WriteObjectASCII(memoryStream, str);
        }
        /// <summary>
        /// 补2位，范围0~99，写数据
        /// </summary>
        /// <param name="memoryStream">流</param>
        /// <param name="num">数据</param>
        public static void WriteObjectASCII(this Stream memoryStream, ushort num)
        {
            var str = num.ToString().PadLeft(2, '0');
            WriteObjectASCII(memoryStream, str);
        }
        /// <summary>
        /// 补8位，范围0~99999999，写数据
        /// </summary>
        /// <param name="memoryStream">流</param>
        /// <param name="num">数据</param>
        public static void WriteObjectASCII(this Stream memoryStream, long num)
        {
            // Eight-character field: 123 becomes "00000123", matching the fixed eight bytes
            // ReadUInt64ASCII takes.
            var str = num.ToString().PadLeft(8, '0');
            WriteObjectASCII(memoryStream, str);
        }
        /// <summary>
        /// 补8位，范围0~99999999，写数据
        /// </summary>
        /// <param name="memoryStream">流</param>
        /// <param name="num">数据</param>
        public static void WriteObjectASCII(this Stream memoryStream, ulong num)
        {
            var str = num.ToString().PadLeft(8, '0');
            WriteObjectASCII(memoryStream, str);
        }

        /// <summary>
        /// 写Json
        /// </summary>
        /// <param name="memoryStream">流</param>
        /// <param name="str">数据</param>
        public static void WriteJson(this Stream memoryStream, string str)
        {
            // UTF-8 with no length prefix, and blank text writes nothing. ReadJson decodes a whole
            // array, so the caller has to cut the JSON bytes out first.
            if (!string.IsNullOrWhiteSpace(str))
            {
                WriteByteArrayV2(memoryStream, Encoding.UTF8.GetBytes(str));
            }
        }
        /// <summary>
        /// 写UTC数据
        /// </summary>
        /// <param name="memoryStream">流</param>
        /// <param name="dateTime">DateTime对象</param>
        public static void WriteUtcDateTime(this Stream memoryStream, DateTime dateTime)
        {
            var tempDateTime = dateTime;
            // ToUniversalTime treats Local and Unspecified values as local time; a value already
            // marked Utc is written unchanged. ReadUtcDateTime converts back with ToLocalTime.
            if (dateTime.Kind != DateTimeKind.Utc)
            {
                tempDateTime = dateTime.ToUniversalTime();
            }
            WriteObject(memoryStream, tempDateTime);
        }

        /// <summary>
        /// 写成字符串 yyyy-MM-dd HH:mm:ss 格式
        /// </summary>
        /// <param name="memoryStream">流</param>
        /// <param name="dateTime">DateTime对象</param>
        public static void WriteStrDateTime(this Stream memoryStream, DateTime dateTime)
        {
            // Passing through ToOADate and FromOADate first gives the text the same precision as
            // an OA date; the formatted string is then written by WriteObject(string) with its
            // UTF-16 length prefix and terminator, and ReadStrDataTime parses it.
            double data = dateTime.ToOADate();
            var tempDateTime = DateTime.FromOADate(data);
            string str = tempDateTime.ToString("yyyy-MM-dd HH:mm:ss");
            WriteObject(memoryStream, str);
        }

        /// <summary>
        /// 写数据
        /// </summary>
        /// <param name="memoryStream">流</param>
        /// <param name="decimalValue">数据</param>
        public static void WriteObject(this Stream memoryStream, decimal decimalValue)
        {
            // GetBits returns the lo, mid and hi 32-bit words of the 96-bit integer, then a flags
            // word holding the scale in bits 16 to 23 and the sign in bit 31.
            int[] bits = decimal.GetBits(decimalValue);

            // Shifting the flags right by 16 moves the scale into the low byte, and the byte cast
            // keeps only that byte; for 1.23m (integer 123, scale 2) the flags are 0x00020000,
            // giving scale 2.
            byte scale = (byte)BitConverter.ToInt16(BitConverter.GetBytes(bits[3] >> 16), 0);

            // Bit 31 of the flags is the sign: set for negative values, giving 1, otherwise 0.
            byte sign = (bits[3] & 0x80000000L) == 0 ? (byte)0 : (byte)1;

            // Sixteen bytes in OLE DECIMAL field order: two zero reserved bytes, scale, sign, hi,
            // then lo and mid as the low 64 bits. On a little-endian machine 1.23m becomes 00 00
            // 02 00 | 00 00 00 00 | 7B 00 00 00 | 00 00 00 00; ReadDecimal reads the same order.
            WriteObject(memoryStream, new byte[2]);
            WriteObject(memoryStream, scale);
            WriteObject(memoryStream, sign);
            WriteObject(memoryStream, bits[2]);
            WriteObject(memoryStream, bits[0]);
            WriteObject(memoryStream, bits[1]);
        }

        /// <summary>
        /// 写数据
        /// </summary>
        /// <param name="memoryStream">流</param>
        /// <param name="text">数据</param>
        public static void WriteObject(this Stream memoryStream, string text)
        {
            // Delegates to GetBytesV3: a 4-byte count of UTF-16 units plus one, the UTF-16 bytes,
            // then two zero bytes. ReadString is the matching reader.
            WriteObject(memoryStream, GetBytesV3(text));
        }

        /// <summary>
        /// 写字节数组
        /// </summary>
        /// <param name="memoryStream">流</param>
        /// <param name="bytes">数据</param>
        public static void WriteByteArray(this Stream memoryStream, byte[] bytes)
        {
            // A null or empty array writes just the 4-byte length 0, which ReadByteArray(ref
            // position) reads back as an empty array; otherwise the length is followed by the
            // bytes, so three bytes cost seven.
            int nLength = 0;
            if (bytes != null)
            {
                nLength = bytes.Length;
            }

            WriteObject(memoryStream, nLength);
            if (nLength > 0)
            {
                WriteObject(memoryStream, bytes);
            }
        }

        /// <summary>
        /// 写字节数组(不写长度)
        /// </summary>
        /// <param name="memoryStream">流</param>
        /// <param name="bytes">数据</param>
        public static void WriteByteArrayV2(this Stream memoryStream, byte[] bytes)
        {
            // Same as WriteByteArray but without the length, so null or empty input writes nothing
            // and the reader must know the size.
            int nLength = 0;
            if (bytes != null)
            {
                nLength = bytes.Length;
            }

            if (nLength > 0)
            {
                WriteObject(memoryStream, bytes);
            }
        }

        /// <summary>
        /// 结构数组写入形式  |数组长度(4字节)|结构|....|结构|
        /// </summary>
        /// <typeparam name="TCollection">实现ICollection接口类型</typeparam>
        /// <typeparam name="T">结构类型</typeparam>
        /// <param name="memoryStream">流</param>
        /// <param name="iCollection">数据</param>
        public static void WriteObject<TCollection, T>(this Stream memoryStream, TCollection iCollection) where TCollection : ICollection<T> where T : struct
        {
            // Layout is a 4-byte count, then each struct marshalled by WriteObject<T>; a null
            // collection writes count 0, which ReadObject<TCollection, T> reads back as an empty
            // collection.
            if (iCollection != null)
            {
                WriteObject(memoryStream, iCollection.Count);
                foreach (var obj in iCollection)
                {
                    WriteObject(memoryStream, obj);
                }
            }
            else
            {
                WriteObject(memoryStream, 0);
            }
        }

        /// <summary>
        /// 结构字典写入 | 个数 | key value |
        /// </summary>
        /// <typeparam name="TDictionary">实现IDictionary 接口</typeparam>
        /// <typeparam name="TKey">结构类型</typeparam>
        /// <typeparam name="TValue">结构类型</typeparam>
        /// <param name="memoryStream">流</param>
        /// <param name="iDictionary">数据</param>
        public static void WriteObject<TDictionary, TKey, TValue>(this Stream memoryStream, TDictionary iDictionary) where TDictionary : IDictionary<TKey, TValue> where TKey : struct where TValue : struct
        {
            if (iDictionary != null)
            {
                // Keys and values alternate after the count, in the dictionary's own enumeration
                // order, each marshalled through WriteObject<T>; ReadObject<TDictionary, TKey,
                // TValue> reads them back.
                WriteObject(memoryStream, iDictionary.Count);
                foreach (var obj in iDictionary)
                {
                    WriteObject(memoryStream, obj.Key);
                    WriteObject(memoryStream, obj.Value);
                }
            }
            else
            {
                WriteObject(memoryStream, 0);
            }

        }

        /// <summary>
        /// 写结构体
        /// </summary>
        /// <typeparam name="T">结构体类型</typeparam>
        /// <param name="memoryStream">流</param>
        /// <param name="data">结构体对象</param>
        public static unsafe void WriteObject<T>(this Stream memoryStream, T data) where T : struct
        {
            // GetType boxes the struct; generic struct types are refused with a plain Exception
            // before any bytes are written.
            Type type = data.GetType();
            if (type.IsGenericType)
            {
                throw new Exception("不支持泛型结构");
            }
            object temp;//定义临时结构
            // An enum is written as its underlying integer, so an enum based on byte takes one
            // byte and one based on int takes four; ReadObject<T> reads enums the same way.
            if (type.IsEnum)//取出枚举对应的基础类型
            {
                Type enumType = type.GetEnumUnderlyingType();
                temp = Convert.ChangeType(data, enumType);
            }
            else
            {
                temp = data;
            }
            // Marshal.SizeOf gives the unmanaged size, which follows StructLayout, packing and
            // MarshalAs rather than the managed layout; a bool field, for example, marshals as
            // four bytes by default. ReadObject<T> uses the same size, so both sides must agree on
            // the struct declaration.
            int size = Marshal.SizeOf(temp.GetType());
            byte[] buffer = new byte[size];
            
            // The fixed block pins the buffer so the pointer stays valid while StructureToPtr
            // copies the fields into it.
            fixed (byte* pTempBuffer = buffer)
            {
                Marshal.StructureToPtr(temp, new IntPtr(pTempBuffer), true);
                Write(memoryStream, buffer);
            }
        }

        /// <summary>
        /// 写IStructSerializable集合对象
        /// </summary>
        /// <typeparam name="TCollection">ICollection类型</typeparam>
        /// <typeparam name="T">实现IStructSerializable的类型</typeparam>
        /// <param name="memoryStream">流</param>
        /// <param name="iCollection">数据</param>
        public static void WriteIMsgSerializableCollection<TCollection, T>(this Stream memoryStream, TCollection iCollection) where TCollection : ICollection<T>, new() where T : IStructSerializable, new()
        {
            // Count, then each object's own Write() bytes back to back with no per-item length,
            // read by ReadIMsgSerializableCollection; a null collection writes count 0.
            if (iCollection != null)
            {
                WriteObject(memoryStream, iCollection.Count);
                foreach (var obj in iCollection)
                {
                    WriteIMsgSerializable(memoryStream, obj);
                }
            }
            else
            {
                WriteObject(memoryStream, 0);
            }
        }

        /// <summary>
        /// 结构字典写入 | 个数 | key value |
        /// </summary>
        /// <typeparam name="TDictionary">实现IDictionary ICollection类型</typeparam>
        /// <typeparam name="TKey">Key结构类型</typeparam>
        /// <typeparam name="TValue">Value实现IStructSerializable的类型</typeparam>
        /// <param name="memoryStream">流</param>
        /// <param name="iDictionary">数据</param>
        public static void WriteIMsgSerializableDic<TDictionary, TKey, TValue>(this Stream memoryStream, TDictionary iDictionary) where TDictionary : IDictionary<TKey, TValue>, new() where TKey : struct where TValue : IStructSerializable, new()
        {
            // Count, then per entry the key marshalled as a struct followed by the value's raw
            // Write() bytes; ReadIMsgSerializableDic reads that layout.
            if (iDictionary != null)
            {
                WriteObject(memoryStream, iDictionary.Count);
                foreach (var obj in iDictionary)
                {
                    WriteObject(memoryStream, obj.Key);
                    WriteIMsgSerializable(memoryStream, obj.Value);
                }
            }
            else
            {
                WriteObject(memoryStream, 0);
            }

        }

        /// <summary>
        /// 写IStructSerializable对象
        /// </summary>
        /// <typeparam name="T">实现IStructSerializable的类型</typeparam>
        /// <param name="memoryStream">流</param>
        /// <param name="data">数据</param>
        public static void WriteIMsgSerializable<T>(this Stream memoryStream, T data) where T : IStructSerializable
        {
            // No length or type prefix is written, so the reader must rely on T.Read consuming
            // exactly the bytes this Write produced.
            if (data != null)
            {
                byte[] bytes = data.Write();
                if (bytes != null)
                    Write(memoryStream, bytes);
            }
        }

        /// <summary>
        /// 写继承IMsgSerializableEX对象集合
        /// </summary>
        /// <typeparam name="TCollection">TCollection ICollection</typeparam>
        /// <typeparam name="T">继承IMsgSerializableEX类型</typeparam>
        /// <param name="memoryStream">流</param>
        /// <param name="iCollection">数据</param>
        public static void WriteIMsgSerializableExCollection<TCollection, T>(this Stream memoryStream, TCollection iCollection) where TCollection : ICollection<T>, new() where T : IStructSerializableEX, new()
        {
            // Count, then each object as TypeID plus raw payload through WriteIMsgSerializableEx;
            // ReadIMsgSerializableExCollection reads it.
            if (iCollection != null)
            {
                WriteObject(memoryStream, iCollection.Count);
                foreach (var obj in iCollection)
                {
                    WriteIMsgSerializableEx(memoryStream, obj);
                }
            }
            else
            {
                WriteObject(memoryStream, 0);
            }
        }

        /// <summary>
        /// 结构字典写入 | 个数 | key value |
        /// </summary>
        /// <typeparam name="TDictionary">实现IDictionary的ICollection类型</typeparam>
        /// <typeparam name="TKey">Key结构类型</typeparam>
        /// <typeparam name="TValue">Value继承IMsgSerializableEX类型</typeparam>
        /// <param name="memoryStream">流</param>
        /// <param name="iDictionary">数据</param>
        public static void WriteIMsgSerializableExDic<TDictionary, TKey, TValue>(this Stream memoryStream, TDictionary iDictionary) where TDictionary : IDictionary<TKey, TValue>, new() where TKey : struct where TValue : IStructSerializableEX, new()
        {
            if (iDictionary != null)
            {
                WriteObject(memoryStream, iDictionary.Count);
                foreach (var obj in iDictionary)
                {
                    WriteObject(memoryStream, obj.Key);
                    WriteIMsgSerializableEx(memoryStream, obj.Value);
                }
            }
            else
            {
                WriteObject(memoryStream, 0);
            }

        }

        /// <summary>
        /// 写继承IMsgSerializableEX对象
        /// 继承IMsgSerializableEX写入形式  |继承IMsgSerializableEX类型值(4字节)|继承IMsgSerializableEX数据|
        /// </summary>
        /// <typeparam name="T">继承IMsgSerializableEX类型</typeparam>
        /// <param name="memoryStream">流</param>
        /// <param name="data">数据</param>
        public static void WriteIMsgSerializableEx<T>(this Stream memoryStream, T data) where T : IStructSerializableEX
        {
            if (data != null)
            {

                // Write is called before the TypeID goes out, so nothing at all is written when it
                // returns null. Layout is TypeID (4 bytes) then the payload with no length;
                // ReadIMsgSerializableEx reads the TypeID, asks a factory for the object and lets
                // it read itself.
                byte[] bytes = data.Write();
                if (bytes != null)
                {
                    WriteObject(memoryStream, data.TypeID);
                    Write(memoryStream, bytes);
                }
            }
        }

        /// <summary>
        /// 写继承IMsgSerializable对象集合
        /// </summary>
        /// <typeparam name="TCollection">TCollection ICollection类型</typeparam>
        /// <typeparam name="T">继承IMsgSerializable类型</typeparam>
        /// <param name="memoryStream">流</param>
        /// <param name="iCollection">数据</param>
        public static void WriteClassList<TCollection, T>(this Stream memoryStream, TCollection iCollection) where TCollection : ICollection<T>, new() where T : IStructSerializable, new()
        {
            // Count, then each object length-prefixed through WriteClass; ReadClassList reads it.
            if (iCollection != null)
            {
                WriteObject(memoryStream, iCollection.Count);
                foreach (var obj in iCollection)
                {
                    WriteClass(memoryStream, obj);
                }
            }
            else
            {
                WriteObject(memoryStream, 0);
            }
        }

        /// <summary>
        /// 结构字典写入 | 个数 | key value |
        /// </summary>
        /// <typeparam name="TDictionary">实习IDictionary的ICollection类型</typeparam>
        /// <typeparam name="TKey">Key结构类型</typeparam>
        /// <typeparam name="TValue">Value继承IMsgSerializable类型</typeparam>
        /// <param name="memoryStream">流</param>
        /// <param name="iDictionary">数据</param>
        public static void WriteDictionary<TDictionary, TKey, TValue>(this Stream memoryStream, TDictionary iDictionary) where TDictionary : IDictionary<TKey, TValue>, new() where TKey : struct where TValue : IStructSerializable, new()
        {
            // Count, then the key struct and the length-prefixed value per entry; ReadDictionary
            // is the matching reader.
            if (iDictionary != null)
            {
                WriteObject(memoryStream, iDictionary.Count);
                foreach (var obj in iDictionary)
                {
                    WriteObject(memoryStream, obj.Key);
                    WriteClass(memoryStream, obj.Value);
                }
            }
            else
            {
                WriteObject(memoryStream, 0);
            }

        }

        /// <summary>
        /// 写继承IMsgSerializable对象
        /// </summary>
        /// <typeparam name="T">继承IMsgSerializable类型</typeparam>
        /// <param name="memoryStream">流</param>
        /// <param name="data">数据</param>
        public static void WriteClass<T>(this Stream memoryStream, T data, bool isWriteLength = true) where T : IStructSerializable
        {
            // With isWriteLength true the object becomes | length | payload | and a null object
            // becomes a bare length 0, which ReadClass turns into default(T). With it false the
            // payload goes out raw and a null object writes nothing; ReadClass with isReadLength
            // false reads that form.
            if (data != null)
            {
                byte[] bytes = data.Write();
                if (isWriteLength)
                {
                    if (bytes != null)
                        WriteByteArray(memoryStream, bytes);
                }
                else
                {
                    WriteObject(memoryStream, bytes);
                }
            }
            else
            {
                if (isWriteLength)
                {
                    WriteObject(memoryStream, 0);
                }
            }
        }

        /// <summary>
        /// 写继承IMsgSerializable对象(整个是个数据包，不需要写长度)
        /// </summary>
        /// <typeparam name="T">继承IMsgSerializable类型</typeparam>
        /// <param name="memoryStream">流</param>
        /// <param name="data">数据</param>
        public static void WriteClassV2<T>(this Stream memoryStream, T data) where T : IStructSerializable
        {
            if (data != null)
            {
                // Raw payload with no length, for the case where the object fills the whole
                // packet; ReadClassV2 reads it in place.
                byte[] bytes = data.Write();
                WriteObject(memoryStream, bytes);
            }
        }

        #region 写继承IMsgSerializableEX对象
        /// <summary>
        /// 写继承IMsgSerializableEX对象集合
        /// </summary>
        /// <typeparam name="TCollection">TCollection ICollection</typeparam>
        /// <typeparam name="T">继承IMsgSerializableEX类型</typeparam>
        /// <param name="memoryStream">流</param>
        /// <param name="iCollection">数据</param>
        public static void WriteClassListEx<TCollection, T>(this Stream memoryStream, TCollection iCollection) where TCollection : ICollection<T>, new() where T : IStructSerializableEX, new()
        {
            // Count, then each object through WriteClassEx; ReadClassListEx reads it.
            if (iCollection != null)
            {
                WriteObject(memoryStream, iCollection.Count);
                foreach (var obj in iCollection)
                {
                    WriteClassEx(memoryStream, obj);
                }
            }
            else
            {
                WriteObject(memoryStream, 0);
            }
        }

        /// <summary>
        /// 结构字典写入 | 个数 | key value |
        /// </summary>
        /// <typeparam name="TDictionary">实现IDictionary的ICollection类型类型</typeparam>
        /// <typeparam name="TKey">Key结构类型</typeparam>
        /// <typeparam name="TValue">Value继承IMsgSerializableEX类型</typeparam>
        /// <param name="memoryStream">流</param>
        /// <param name="iDictionary">数据</param>
        public static void WriteDictionaryEx<TDictionary, TKey, TValue>(this Stream memoryStream, TDictionary iDictionary) where TDictionary : IDictionary<TKey, TValue>, new() where TKey : struct where TValue : IStructSerializableEX, new()
        {
            // Count, then the key struct and the WriteClassEx output per entry; ReadDictionaryEx
            // reads it.
            if (iDictionary != null)
            {
                WriteObject(memoryStream, iDictionary.Count);
                foreach (var obj in iDictionary)
                {
                    WriteObject(memoryStream, obj.Key);
                    WriteClassEx(memoryStream, obj.Value);
                }
            }
            else
            {
                WriteObject(memoryStream, 0);
            }

        }

        /// <summary>
        /// 写继承IMsgSerializableEX对象
        /// 继承IMsgSerializableEX写入形式  |继承IMsgSerializableEX类型值(4字节)|继承IMsgSerializableEX所占字节长度(4字节)|继承IMsgSerializableEX数据|
        /// </summary>
        /// <typeparam name="T">继承IMsgSerializableEX类型</typeparam>
        /// <param name="memoryStream">流</param>
        /// <param name="data">数据</param>
        public static void WriteClassEx<T>(this Stream memoryStream, T data) where T : IStructSerializableEX
        {
            if (data != null)
            {

                // TypeID first, then a length-prefixed payload: TypeID 7 with a 3-byte payload
                // becomes 07 00 00 00 03 00 00 00 plus the three bytes, 11 in all on a
                // little-endian machine. ReadClassEx reads the TypeID, builds the object via its
                // factory and parses the payload on its own.
                byte[] bytes = data.Write();
                if (bytes != null)
                {
                    WriteObject(memoryStream, data.TypeID);
                    WriteByteArray(memoryStream, bytes);
                }
            }
        }
        #endregion

        /// <summary>
        /// 写IDataSerializable集合对象
        /// </summary>
        /// <typeparam name="TCollection">ICollection类型</typeparam>
        /// <typeparam name="T">实现IDataSerializable的类型</typeparam>
        /// <param name="memoryStream">流</param>
        /// <param name="iCollection">数据值</param>
        public static void WriteIDataSerializableCollection<TCollection, T>(this Stream memoryStream, TCollection iCollection) where TCollection : ICollection<T>, new() where T : IDataSerializable, new()
        {
            // Count, then each object length-prefixed by WriteIDataSerializable;
            // ReadIDataSerializableCollection reads it.
            if (iCollection != null)
            {
                WriteObject(memoryStream, iCollection.Count);
                foreach (var obj in iCollection)
                {
                    WriteIDataSerializable(memoryStream, obj);
                }
            }
            else
            {
                WriteObject(memoryStream, 0);
            }
        }

        /// <summary>
        /// 结构字典写入 | 个数 | key value |
        /// </summary>
        /// <typeparam name="TDictionary">实现IDictionary接口的类型</typeparam>
        /// <typeparam name="TKey">Key结构类型</typeparam>
        /// <typeparam name="TValue">Value实现IDataSerializable的类型</typeparam>
        /// <param name="memoryStream">流</param>
        /// <param name="iDictionary">ICollection 数据</param>
        public static void WriteIDataSerializableDic<TDictionary, TKey, TValue>(this Stream memoryStream, TDictionary iDictionary) where TDictionary : IDictionary<TKey, TValue>, new() where TKey : struct where TValue : IDataSerializable, new()
        {
            // Count, then the key struct and the length-prefixed Fill() bytes per entry;
            // ReadIDataSerializableDic reads it.
            if (iDictionary != null)
            {
                WriteObject(memoryStream, iDictionary.Count);
                foreach (var obj in iDictionary)
                {
                    WriteObject(memoryStream, obj.Key);
                    WriteIDataSerializable(memoryStream, obj.Value);
                }
            }
            else
            {
                WriteObject(memoryStream, 0);
            }

        }

        /// <summary>
        /// write IDataSerializable
        /// 写IDataSerializable对象
        /// IDataSerializable写入形式 |IDataSerializable所占字节长度(4字节)|IDataSerializable数据|
        /// </summary>
        /// <typeparam name="T">实现IDataSerializable的类型</typeparam>
        /// <param name="memoryStream">流</param>
        /// <param name="data">数据</param>
        public static void WriteIDataSerializable<T>(this Stream memoryStream, T data) where T : IDataSerializable
        {
            if (data != null)
            {
                // Fill supplies the bytes, which go out with a 4-byte length so
                // ReadIDataSerializable can hand Parse exactly that slice.
                byte[] bytes = data.Fill();
                if (bytes != null)
                {
                    WriteByteArray(memoryStream, bytes);
                }
            }
        }
        /// <summary>
        /// 写数据
        /// </summary>
        /// <param name="stream">流</param>
        /// <param name="buffer">数据</param>
        public static void Write(this Stream stream, byte[] buffer)
        {
            // The writers above funnel their bytes into the stream here, writing the whole array
            // from offset 0.
            stream.Write(buffer, 0, buffer.Length);
        }
        #endregion

        #region 3.2 解析数据函数（字节流解析）

        /// <summary>
        /// 解析字节数组
        /// </summary>
        /// <param name="buffer">字节流</param>
        /// <param name="position">偏移（偏移会叠加）</param>
        /// <param name="arrayLength">字节数组长度</param>
        /// <returns>返回字节数组</returns>
        public static byte[] ReadByteArray(this byte[] buffer, ref int position, int arrayLength)
        {
            // Comparing against buffer.Length - position, rather than adding position and
            // arrayLength, keeps a huge length from overflowing past the check. A zero length
            // skips the copy and leaves position alone; a negative one passes the check and makes
            // the array allocation throw OverflowException.
            if (arrayLength > 0 && (position < 0 || arrayLength > buffer.Length - position))
            {
                throw new ArgumentOutOfRangeException("arrayLength", "字节数组长度超出剩余数据长度");
            }
            var bytes = new byte[arrayLength];
            if (arrayLength > 0)
            {
                Buffer.BlockCopy(buffer, position, bytes, 0, arrayLength);

                // The caller's position moves past the copied bytes, so the next read starts right
                // after them.
                position += arrayLength;
            }

            return bytes;
        }

        /// <summary>
        /// 解析字节数组
        /// </summary>
        /// <param name="buffer">字节流</param>
        /// <param name="position">偏移（偏移会叠加）</param>
        /// <returns>返回字节数组</returns>
        public static byte[] ReadByteArray(this byte[] buffer, ref int position)
        {
            // Length-prefixed form written by WriteByteArray: 03 00 00 00 AA BB CC at position 0
            // returns three bytes and leaves position at 7.
            int nLength = ReadInt32(buffer, ref position);
            return ReadByteArray(buffer, ref position, nLength);
        }

        /// <summary>
        /// 检查元素个数不超过剩余数据长度
        /// </summary>
        /// <param name="buffer">字节流</param>
        /// <param name="position">偏移</param>
        /// <param name="count">元素个数</param>
        private static void CheckElementCount(byte[] buffer, int position, int count)
        {
            // A sanity bound rather than an exact size: it treats each element as taking at least
            // one byte, so a count above the bytes left is rejected before any loop runs. With 10
            // bytes left, 11 throws ArgumentOutOfRangeException and 10 passes.
            if (count > 0 && (position < 0 || count > buffer.Length - position))
            {
                throw new ArgumentOutOfRangeException("count", "元素个数超出剩余数据长度");
            }
        }
        /// <summary>
        /// 解析byte数据
        /// </summary>
        /// <param name="buffer">字节流</param>
        /// <param name="position">偏移（偏移会叠加）</param>
        /// <returns>返回byte数据</returns>
        public static byte ReadByte(this byte[] buffer, ref int position)
        {
            // No range check beyond the array's own indexing, which throws
            // IndexOutOfRangeException past the end; position moves one byte.
            return buffer[position++];
        }
        /// <summary>
        /// 解析Dictionary<T, T1>数据
        /// </summary>
        /// <typeparam name="T">结构</typeparam>
        /// <typeparam name="T1">结构</typeparam>
        /// <param name="buffer">字节流</param>
        /// <param name="position">偏移（偏移会叠加）</param>
        /// <returns>返回Dictionary<T, T1>数据</returns>
        public static Dictionary<T, T1> ReadDic<T, T1>(this byte[] buffer, ref int position) where T : struct where T1 : struct
        {
            // Unlike ReadObject<TDictionary, TKey, TValue>, a repeated key here reaches
            // Dictionary.Add and throws ArgumentException. Keys and values are decoded by
            // getValue, so only the types it lists are accepted.
            int count = ReadInt32(buffer, ref position);
            CheckElementCount(buffer, position, count);
            var dic = new Dictionary<T, T1>();
            for (int i = 0; i < count; i++)
            {
                T key = new T();
                T1 value = new T1();
                // key and value are created so that GetType can name the type for getValue; the
                // decoded boxed value then replaces them.
                key = (T)getValue(buffer, key.GetType(), ref position);
                value = (T1)getValue(buffer, value.GetType(), ref position);
                dic.Add(key, value);
            }

            return dic;
        }
        /// <summary>
        /// Maps a type to its reader. bool goes through ReadBoolean and so takes four bytes, and
        /// DateTime is an 8-byte OA date; other types, such as ushort, decimal or an enum, throw.
        /// </summary>
        private static object getValue(byte[] buffer, Type type, ref int index)
        {
            if (type == typeof(int))
            {
                return ReadInt32(buffer, ref index);
            }
            if (type == typeof(Int16))
            {
                return ReadInt16(buffer, ref index);
            }
            if (type == typeof(double))
            {
                return ReadDouble(buffer, ref index);
            }
            if (type == typeof(string))
            {
                return ReadString(buffer, ref index);
            }
            if (type == typeof(float))
            {
                return ReadSingle(buffer, ref index);
            }
            if (type == typeof(Int64))
            {
                return ReadInt64(buffer, ref index);
            }
            if (type == typeof(uint))
            {
                return ReadUInt32(buffer, ref index);
            }
            if (type == typeof(UInt64))
            {
                return ReadUInt64(buffer, ref index);
            }
            if (type == typeof(byte))
            {
                return ReadByte(buffer, ref index);
            }
            if (type == typeof(bool))
            {
                return ReadBoolean(buffer, ref index);

            }
            if (type == typeof(DateTime))
            {
                return ReadDateTime(buffer, ref index);

            }

            throw new Exception("暂时不支持此类型转换:" + type.ToString());
        }
        /// <summary>
        /// 解析Single数据
        /// </summary>
        /// <param name="buffer">字节流</param>
        /// <param name="position">偏移（偏移会叠加）</param>
        /// <returns>返回单精度浮点型数据</returns>
        public static float ReadSingle(this byte[] buffer, ref int position)
        {
            // No bounds check here: BitConverter throws when fewer than four bytes remain, and
            // position is advanced only after a successful read, so it stays unchanged on failure.
            float retValue = BitConverter.ToSingle(buffer, position);
            position += 4;
            return retValue;
        }

        /// <summary>
        /// 解析Double数据
        /// </summary>
        /// <param name="buffer">字节流</param>
        /// <param name="position">偏移（偏移会叠加）</param>
        /// <returns>返回Ddouble数据</returns>
        public static double ReadDouble(this byte[] buffer, ref int position)
        {
            double retValue = BitConverter.ToDouble(buffer, position);
            position += 8;
            return retValue;
        }

        /// <summary>
        /// 解析Variant数据
        /// </summary>
        /// <param name="bodyBytes">字节流</param>
        /// <param name="varenum">Variant类型</param>
        /// <param name="position">偏移（偏移会叠加）</param>
        /// <returns>返回Variant数据</returns>
        public static object ReadVar(this byte[] bodyBytes, VARENUM varenum, ref int position)
        {
            // Unhandled kinds fall through to null and leave position where it was, so a caller
            // cannot skip an unknown field without knowing its size.
            object colum = null;
            switch (varenum)
            {
                case VARENUM.VT_I2:
                    colum = ReadInt16(bodyBytes, ref position);
                    break;
                case VARENUM.VT_I4:
                    colum = ReadInt32(bodyBytes, ref position);
                    break;
                case VARENUM.VT_R4:
                    colum = ReadSingle(bodyBytes, ref position);
                    break;
                case VARENUM.VT_R8:
                     colum = ReadDouble(bodyBytes, ref position);
                    break;
                case VARENUM.VT_DATE:
                     colum = ReadDateTime(bodyBytes, ref position);
                    break;
                case VARENUM.VT_BSTR:
                    colum = ReadString(bodyBytes, ref position);
                    break;
                case VARENUM.VT_BOOL:
                    // A two-byte value where 0 is false and anything else is true, so FF FF (-1)
                    // reads as true.
                    var b = ReadInt16(bodyBytes, ref position);
                    colum = b == 0 ? false : true;
                    break;
                case VARENUM.VT_DECIMAL:
                    // Sixteen bytes in the layout WriteObject(decimal) produces.
                    colum = ReadDecimal(bodyBytes, ref position);
                    break;
                case VARENUM.VT_I8:
                        colum = ReadInt64(bodyBytes, ref position);
                        break;
                case VARENUM.VT_UI8:
                        colum = ReadUInt64(bodyBytes, ref position);
                        break;
                case VARENUM.VT_INT:
                        colum = ReadInt32(bodyBytes, ref position);
                        break;
                case VARENUM.VT_UINT:
                        colum = ReadInt32(bodyBytes, ref position);
                        break;
                case VARENUM.VT_BYREF:
                case VARENUM.VT_RESERVED:
                case VARENUM.VT_ILLEGAL:
                case VARENUM.VT_EMPTY:
                case VARENUM.VT_NULL:
                case VARENUM.VT_CY:
                case VARENUM.VT_DISPATCH:
                case VARENUM.VT_ERROR:
                case VARENUM.VT_VARIANT:
                case VARENUM.VT_UNKNOWN:
                case VARENUM.VT_I1:
                case VARENUM.VT_UI1:
                case VARENUM.VT_UI2:
                case VARENUM.VT_UI4:
                case VARENUM.VT_VOID:
                case VARENUM.VT_HRESULT:
                case VARENUM.VT_PTR:
                case VARENUM.VT_SAFEARRAY:
                case VARENUM.VT_CARRAY:
                case VARENUM.VT_USERDEFINED:
                case VARENUM.VT_LPSTR:
                case VARENUM.VT_LPWSTR:
                case VARENUM.VT_RECORD:
                case VARENUM.VT_INT_PTR:
                case VARENUM.VT_UINT_PTR:
                case VARENUM.VT_FILETIME:
                case VARENUM.VT_BLOB:
                case VARENUM.VT_STREAM:
                case VARENUM.VT_STORAGE:
                case VARENUM.VT_STREAMED_OBJECT:
                case VARENUM.VT_STORED_OBJECT:
                case VARENUM.VT_BLOB_OBJECT:
                case VARENUM.VT_CF:
                case VARENUM.VT_CLSID:
                case VARENUM.VT_VERSIONED_STREAM:
                case VARENUM.VT_BSTR_BLOB:
                case VARENUM.VT_VECTOR:
                case VARENUM.VT_ARRAY:
                default:
                    break;
            }
            return colum;
        }

        /// <summary>
        /// 解析Variant数据
        /// </summary>
        /// <param name="bodyBytes">字节流</param>
        /// <param name="varenum">Variant类型</param>
        /// <param name="dataLength">字节数组长度</param>
        /// <param name="position">偏移（偏移会叠加）</param>
        /// <returns>返回Variant数据</returns>
        public static object ReadVar(this byte[] bodyBytes, VARENUM varenum, int dataLength, ref int position)
        {
            // The scalar read runs first; for VT_ARRAY itself it falls through to null without
            // moving position. The byte-array branch is taken only when varenum is a declared
            // VARENUM member with the VT_ARRAY bit set; a combined value the enum does not declare
            // fails Enum.IsDefined, and the first read's result is returned.
            object colum = ReadVar(bodyBytes, varenum, ref position);
            if (Enum.IsDefined(typeof(VARENUM), varenum) && (varenum & VARENUM.VT_ARRAY) != 0)
            {
                byte[] buffer = ReadByteArray(bodyBytes, ref position, dataLength);
                colum = buffer;
            }
            return colum;
        }
        /// <summary>
        /// 解析Int32数据
        /// </summary>
        /// <param name="buffer">字节流</param>
        /// <param name="position">偏移（偏移会叠加）</param>
        /// <returns>返回Int数据</returns>
        public static int ReadInt32(this byte[] buffer, ref int position)
        {
            // -1 doubles as the not-enough-bytes result, with position left alone, so a stored -1
            // and a short buffer look the same to the caller.
            int returnValue = -1;
            if (buffer.Length - position >= 4)
            {
                returnValue = BitConverter.ToInt32(buffer, position);
                position += 4;
            }
            return returnValue;
        }
        /// <summary>
        /// 解析Int16数据
        /// </summary>
        /// <param name="buffer">字节流</param>
        /// <param name="position">偏移（偏移会叠加）</param>
        /// <returns>返回Int数据</returns>
        public static short ReadInt16(this byte[] buffer, ref int position)
        {
            // No bounds check: BitConverter throws if fewer than two bytes remain.
            short returnValue = BitConverter.ToInt16(buffer, position);
            position += 2;
            return returnValue;
        }
        /// <summary>
        /// 解析Uint16数据
        /// </summary>
        /// <param name="buffer">字节流</param>
        /// <param name="position">偏移（偏移会叠加）</param>
        /// <returns>返回Int数据</returns>
        public static UInt16 ReadUInt16(this byte[] buffer, ref int position)
        {
            UInt16 returnValue = BitConverter.ToUInt16(buffer, position);
            position += 2;
            return returnValue;
        }

        /// <summary>
        /// 解析uint32数据
        /// </summary>
        /// <param name="buffer">字节流</param>
        /// <param name="position">偏移（偏移会叠加）</param>
        /// <returns>返回uint数据</returns>
        public static uint ReadUInt32(this byte[] buffer, ref int position)
        {
            uint retValue = BitConverter.ToUInt32(buffer, position);
            position += 4;
            return retValue;
        }
        /// <summary>
        /// 解析ulong数据
        /// </summary>
        /// <param name="buffer">字节流</param>
        /// <param name="position">偏移（偏移会叠加）</param>
        /// <returns>返回ulong数据</returns>
        public static UInt64 ReadUInt64(this byte[] buffer, ref int position)
        {
            UInt64 retValue = BitConverter.ToUInt64(buffer, position);
            position += 8;
            return retValue;
        }
        /// <summary>
        /// 解析Int64数据
        /// </summary>
        /// <param name="buffer">字节流</param>
        /// <param name="position">偏移（偏移会叠加）</param>
        /// <returns>返回long数据</returns>
        public static Int64 ReadInt64(this byte[] buffer, ref int position)
        {
            Int64 retValue = BitConverter.ToInt64(buffer, position);
            position += 8;
            return retValue;
        }

        /// <summary>
        /// 解析Decimal数据
        /// </summary>
        /// <param name="buffer">字节流</param>
        /// <param name="position">偏移（偏移会叠加）</param>
        /// <returns>返回decimal数据</returns>
        public static decimal ReadDecimal(this byte[] buffer, ref int position)
        {
            // Mirrors WriteObject(decimal): skip the two reserved bytes, then read scale and sign.
            // For 1.23m the words come back as hi 0, lo 123, mid 0 with scale 2 and sign 0, giving
            // new decimal(123, 0, 0, false, 2). A scale above 28 makes the decimal constructor
            // throw.
            position += 2;
            decimal retValue;
            int a, b, c;
            byte scale = buffer[position++];
            byte sigh = buffer[position++];
            bool sign = sigh == 0 ? false : true;
            // c takes the hi word, and a and b take the lo and mid words, matching the write order
            // hi, lo, mid.
            c = ReadInt32(buffer, ref position);
            a = ReadInt32(buffer, ref position);
            b = ReadInt32(buffer, ref position);
            retValue = new decimal(a, b, c, sign, scale);
            return retValue;
        }

        /// <summary>
        /// 按照 大端序（最低有效字节位于最高字节地址）解析Int数据
        /// </summary>
        /// <param name="buffer">字节流</param>
        /// <param name="position">偏移（偏移会叠加）</param>
        /// <returns>返回大端格式的数据</returns>
        public static int ReadInt32Rev(this byte[] buffer, ref int position)
        {
            // Copies four bytes and reverses them before BitConverter, so 00 00 01 00 reads as 256
            // on a little-endian machine. Like ReadInt32, it returns -1 without moving position
            // when fewer than four bytes remain.
            int returnValue = -1;
            if (buffer.Length - position >= 4)
            {
                var tempBuffer = new byte[] { buffer[position], buffer[position + 1], buffer[position + 2], buffer[position + 3] };
                Array.Reverse(tempBuffer);
                returnValue = BitConverter.ToInt32(tempBuffer, 0);
                position += 4;
            }
            return returnValue;
        }
        /// <summary>
        /// 按照 大端序（最低有效字节位于最高字节地址）解析Int16数据
        /// </summary>
        /// <param name="buffer">字节流</param>
        /// <param name="position">偏移（偏移会叠加）</param>
        /// <returns>返回大端格式的数据</returns>
        public static short ReadInt16Rev(this byte[] buffer, ref int position)
        {
            // No length check: a short buffer throws IndexOutOfRangeException while the copy is
            // built.
            var tempBuffer = new byte[] { buffer[position], buffer[position + 1] };
            Array.Reverse(tempBuffer);
            short returnValue = BitConverter.ToInt16(tempBuffer, 0);
            position += 2;
            return returnValue;
        }
        /// <summary>
        /// 按照 大端序（最低有效字节位于最高字节地址）解析Uint16数据
        /// </summary>
        /// <param name="buffer">字节流</param>
        /// <param name="position">偏移（偏移会叠加）</param>
        /// <returns>返回大端格式的数据</returns>
        public static ushort ReadUInt16Rev(this byte[] buffer, ref int position)
        {
            var tempBuffer = new byte[] { buffer[position], buffer[position + 1] };
            Array.Reverse(tempBuffer);
            UInt16 returnValue = BitConverter.ToUInt16(tempBuffer, 0);
            position += 2;
            return returnValue;
        }

        /// <summary>
        /// 按照 大端序（最低有效字节位于最高字节地址）解析uint32数据
        /// </summary>
        /// <param name="buffer">字节流</param>
        /// <param name="position">偏移（偏移会叠加）</param>
        /// <returns>返回大端格式的数据</returns>
        public static uint ReadUInt32Rev(this byte[] buffer, ref int position)
        {
            var tempBuffer = new byte[] { buffer[position], buffer[position + 1], buffer[position + 2], buffer[position + 3] };
            Array.Reverse(tempBuffer);
            uint retValue = BitConverter.ToUInt32(tempBuffer, 0);
            position += 4;
            return retValue;
        }
        /// <summary>
        /// 按照 大端序（最低有效字节位于最高字节地址）解析ulong数据
        /// </summary>
        /// <param name="buffer">字节流</param>
        /// <param name="position">偏移（偏移会叠加）</param>
        /// <returns>返回大端格式的数据</returns>
        public static UInt64 ReadUInt64Rev(this byte[] buffer, ref int position)
        {
            // Eight bytes reversed: 00 00 00 00 00 00 01 00 reads as 256 on a little-endian
            // machine.
            var tempBuffer = new byte[] { buffer[position], buffer[position + 1], buffer[position + 2], buffer[position + 3]
                , buffer[position + 4], buffer[position + 5], buffer[position + 6], buffer[position + 7]};
            Array.Reverse(tempBuffer);
            UInt64 retValue = BitConverter.ToUInt64(tempBuffer, 0);
            position += 8;
            return retValue;
        }
        /// <summary>
        /// 按照 大端序（最低有效字节位于最高字节地址）解析Int64数据
        /// </summary>
        /// <param name="buffer">字节流</param>
        /// <param name="position">偏移（偏移会叠加）</param>
        /// <returns>返回大端格式的数据</returns>
        public static Int64 ReadInt64Rev(this byte[] buffer, ref int position)
        {
            var tempBuffer = new byte[] { buffer[position], buffer[position + 1], buffer[position + 2], buffer[position + 3]
                , buffer[position + 4], buffer[position + 5], buffer[position + 6], buffer[position + 7]};
            Array.Reverse(tempBuffer);
            Int64 retValue = BitConverter.ToInt64(tempBuffer, 0);
            position += 8;
            return retValue;
        }

        /// <summary>
        /// 解析DateTime数据
        /// </summary>
        /// <param name="buffer">字节流</param>
        /// <param name="position">偏移（偏移会叠加）</param>
        /// <returns>返回DateTime数据</returns>
        public static DateTime ReadDateTime(this byte[] buffer, ref int position)
        {
            // Fewer than eight bytes left gives DateTime.MinValue with position unchanged;
            // otherwise the OA double is converted, and FromOADate throws ArgumentException for
            // values outside its range. The result's Kind is Unspecified.
            DateTime dt = DateTime.MinValue;
            if (buffer.Length - position >= 8)
            {
                dt = DateTime.FromOADate(ReadDouble(buffer, ref position));
            }
            return dt;
        }

        /// <summary>
        /// 解析时间字符串数据 yyyy-MM-dd HH:mm:ss
        /// </summary>
        /// <param name="buffer">字节流</param>
        /// <param name="position">偏移（偏移会叠加）</param>
        /// <returns>返回DateTime数据</returns>
        public static DateTime ReadStrDataTime(this byte[] buffer, ref int position)
        {
            string str = ReadString(buffer, ref position);
            DateTime tempDateTime;
            // Empty text, or text that DateTime.TryParse rejects, becomes FromOADate(0), the OA
            // epoch, rather than an exception; TryParse follows the current culture.
            if (!string.IsNullOrEmpty(str))
            {
                if (DateTime.TryParse(str, out tempDateTime))
                {
                    // Round-tripping a parsed value through the OA double gives it the same
                    // precision as the value WriteStrDateTime formatted.
                    double data = tempDateTime.ToOADate();
                    tempDateTime = DateTime.FromOADate(data);
                }
                else
                {
                    tempDateTime = DateTime.FromOADate(0);
                }
            }
            else
            {
                tempDateTime = DateTime.FromOADate(0);
            }

            return tempDateTime;
        }

        /// <summary>
        /// 解析Boolean数据
        /// </summary>
        /// <param name="buffer">字节流</param>
        /// <param name="position">偏移（偏移会叠加）</param>
        /// <returns>返回Boolean数据</returns>
        public static bool ReadByteBoolean(this byte[] buffer, ref int position)
        {
            // One byte, 00 for false and anything else for true, matching WriteBoolean.
            bool aRetValue = BitConverter.ToBoolean(buffer, position);
            position += 1;
            return aRetValue;
        }

        /// <summary>
        /// 解析DataTable
        /// </summary>
        /// <param name="buffer">字节流</param>
        /// <param name="position">偏移（偏移会叠加）</param>
        /// <returns>返回DataTable对象</returns>
        public static DataTable ReadDataTable(this byte[] buffer, ref int position)
        {
            DataTable dt;
            // Reads the length-prefixed XML that WriteObject(DataTable) writes; the schema inside
            // it defines the table.
            byte[] xmlBuffer = ReadByteArray(buffer, ref position);
            var ms = new MemoryStream(xmlBuffer);
            dt = new DataTable();
            // DTD processing is prohibited and no resolver is set, so a document with a DTD throws
            // and no external resources are fetched while reading.
            var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
            dt.ReadXml(XmlReader.Create(ms, settings));
            return dt;
        }

        /// <summary>
        /// 解析DataSet
        /// </summary>
        /// <param name="buffer">字节流</param>
        /// <param name="position">偏移（偏移会叠加）</param>
        /// <returns>返回DataSet对象</returns>
        public static DataSet ReadDataSet(this byte[] buffer, ref int position)
        {
            // Same length-prefixed XML format as ReadDataTable, loaded into a new DataSet.
            DataSet dt;
            byte[] xmlBuffer = ReadByteArray(buffer, ref position);
            var ms = new MemoryStream(xmlBuffer);
            dt = new DataSet();
            var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
            dt.ReadXml(XmlReader.Create(ms, settings));
            return dt;
        }

        /// <summary>
        /// 解析字符串
        /// </summary>
        /// <param name="buffer">字节流</param>
        /// <param name="position">偏移（偏移会叠加）</param>
        /// <param name="count">字符串长度</param>
        /// <returns>返回字符串</returns>
        public static string ReadASCII(this byte[] buffer, ref int position, int count)
        {
            string str = string.Empty;
            // Fixed-width field: too few bytes left gives an empty string and position stays put;
            // bytes above 0x7F decode as '?'.
            if (buffer.Length - position >= count)
            {
                str = Encoding.ASCII.GetString(buffer, position, count);
                position += count;
            }
            return str;
        }

        /// <summary>
        /// 解析字符串
        /// </summary>
        /// <param name="buffer">字节流</param>
        /// <param name="position">偏移（偏移会叠加）</param>
        /// <param name="count">字符串长度</param>
        /// <returns>返回字符串</returns>
        public static string ReadASCIIV2(this byte[] buffer, ref int position, int count)
        {
            string str = string.Empty;
            if (buffer.Length - position >= count)
            {
                // Must match the Encoding.Default of the writer, which varies by platform.
                str = Encoding.Default.GetString(buffer, position, count);
                position += count;
            }
            return str;
        }

        /// <summary>
        /// 解析字符串
        /// </summary>
        /// <param name="buffer">字节流</param>
        /// <returns>返回字符串</returns>
        public static string ReadJson(this byte[] buffer)
        {
            string str = string.Empty;

            // Decodes the whole array from index 0 and takes no position, so the caller slices the
            // JSON bytes out first.
            str = Encoding.UTF8.GetString(buffer, 0, buffer.Length);
            return str;
        }
        /// <summary>
        /// 固定1字节长度，解析byte数据
        /// </summary>
        /// <param name="buffer">字节流</param>
        /// <param name="position">偏移（偏移会叠加）</param>
        /// <returns>返回byte数据</returns>
        public static byte ReadByteASCII(this byte[] buffer, ref int position)
        {
            byte num = 0;
            if (buffer.Length - position >= 1)
            {
                byte tempNum;
                // Reads one ASCII digit, so '7' gives 7; a byte that is not a digit gives 0, and
                // position still moves one byte either way.
                string str = Encoding.ASCII.GetString(buffer, position, 1);
                if (byte.TryParse(str, out tempNum))
                {
                    num = tempNum;
                }
                position += 1;
            }
            return num;
        }
        /// <summary>
        /// 固定2字节长度，解析UInt16数据
        /// </summary>
        /// <param name="buffer">字节流</param>
        /// <param name="position">偏移（偏移会叠加）</param>
        /// <returns>返回UInt16数据</returns>
        public static UInt16 ReadUInt16ASCII(this byte[] buffer, ref int position)
        {
            UInt16 num = 0;
            if (buffer.Length - position >= 2)
            {
                UInt16 tempNum;
                // Two characters such as "05" give 5; text that does not parse, such as "-1" or
                // "ab", gives 0 while position still advances two.
                string str = Encoding.ASCII.GetString(buffer, position, 2);
                if (UInt16.TryParse(str, out tempNum))
                {
                    num = tempNum;
                }
                position += 2;
            }
            return num;
        }
        /// <summary>
        /// 固定4字节长度，解析UInt32数据
        /// </summary>
        /// <param name="buffer">字节流</param>
        /// <param name="position">偏移（偏移会叠加）</param>
        /// <returns>返回UInt32数据</returns>
        public static uint ReadUInt32ASCII(this byte[] buffer, ref int position)
        {
            uint num = 0;
            if (buffer.Length - position >= 4)
            {
                uint tempNum;
                // Four characters, so "0042" gives 42; failures give 0 and still advance four.
                string str = Encoding.ASCII.GetString(buffer, position, 4);
                if (uint.TryParse(str, out tempNum))
                {
                    num = tempNum;
                }
                position += 4;
            }
            return num;
        }
        /// <summary>
        /// 固定8字节长度，解析UInt64数据
        /// </summary>
        /// <param name="buffer">字节流</param>
        /// <param name="position">偏移（偏移会叠加）</param>
        /// <returns>返回UInt64数据</returns>
        public static ulong ReadUInt64ASCII(this byte[] buffer, ref int position)
        {
            ulong num = 0;
            if (buffer.Length - position >= 8)
            {
                UInt64 tempNum;
                // Eight characters, so "00000123" gives 123; failures give 0 and still advance
                // eight.
                string str = Encoding.ASCII.GetString(buffer, position, 8);
                if (UInt64.TryParse(str, out tempNum))
                {
                    num = tempNum;
                }
                position += 8;
            }
            return num;
        }

        /// <summary>
        /// 读取结构数据，不改变调用方的偏移
        /// </summary>
        /// <typeparam name="T">结构类型</typeparam>
        /// <param name="buffer">字节流</param>
        /// <param name="oldOffset">偏移</param>
        /// <param name="newOffset">读取后的偏移值</param>
        /// <returns>结构数据</returns>
        public static T PeekObject<T>(this byte[] buffer, int oldOffset, out int newOffset) where T : struct
        {
            // oldOffset is a copy, so the caller's offset is untouched, and newOffset reports
            // where the next field starts: reading an int at offset 10 returns newOffset 14. A
            // null buffer gives default(T) and newOffset 0.
            T returnObj = new T();
            newOffset = 0;
            if (buffer != null)
            {
                returnObj = ReadObject<T>(buffer, ref oldOffset);
                newOffset = oldOffset;
            }
            return returnObj;
        }

        /// <summary>
        /// 将UTC时间转为本地时间
        /// </summary>
        /// <param name="buffer">字节流</param>
        /// <param name="position">偏移（偏移会叠加）</param>
        /// <returns>返回DateTime数据</returns>
        public static DateTime ReadUtcDateTime(this byte[] buffer, ref int position)
        {
            // FromOADate yields Kind Unspecified, which ToLocalTime treats as UTC, so a value
            // written by WriteUtcDateTime comes back in local time.
            DateTime tempDatetime = ReadDateTime(buffer, ref position);
            tempDatetime = tempDatetime.ToLocalTime();
            return tempDatetime;
        }
        /// <summary>
        /// 解析bool
        /// </summary>
        /// <param name="buffer">字节流</param>
        /// <param name="position">偏移（偏移会叠加）</param>
        /// <returns>返回Boolean数据</returns>
        public static bool ReadBoolean(this byte[] buffer, ref int position)
        {
            // Only the first byte decides the value, but four bytes are consumed to match the
            // padding WriteObject(bool) adds.
            bool aRetValue = BitConverter.ToBoolean(buffer, position);
            position += 4;
            return aRetValue;
        }

        /// <summary>
        /// 解析String数据
        /// </summary>
        /// <param name="buffer">字节流</param>
        /// <param name="position">偏移（偏移会叠加）</param>
        /// <returns>返回字符串</returns>
        public static string ReadString(this byte[] buffer, ref int position)
        {
            // nLength counts UTF-16 units including the terminator, as GetBytesV3 wrote it. For 03
            // 00 00 00 41 00 42 00 00 00 it decodes 3*2-2 = 4 bytes into "AB" and moves position
            // past all six text bytes. A length of 0 or less, including the -1 ReadInt32 returns
            // on a short buffer, gives "".
            int nLength = ReadInt32(buffer, ref position);
            var str = "";
            if (nLength > 0)
            {
                str = s_encoding.GetString(buffer, position, nLength * 2 - 2);
                position += nLength * 2;
            }
            return str;

        }

        /// <summary>
        /// 版本2解析字符串
        /// </summary>
        /// <param name="buffer">字节流</param>
        /// <param name="position">偏移（偏移会叠加）</param>
        /// <returns>返回字符串</returns>
        public static string ReadStringV2(this byte[] buffer, ref int position)
        {
            // Scans two bytes at a time from position for a 00 00 unit; for 41 00 00 00 it stops
            // at i = 2, decodes "A" and moves position four bytes. With no terminator found it
            // returns "" and position stays put.
            var str = "";
            for (int i = 0; i < buffer.Length - position; i += 2)
            {
                if (buffer[i + position] == 0 && buffer[i + position + 1] == 0)
                {
                    str = s_encoding.GetString(buffer, position, i);
                    position += i + 2;
                    break;
                }
            }
            return str;

        }
        #region 固定结构体数组/字典
        /// <summary>
        /// 解析结构体集合
        /// </summary>
        /// <typeparam name="TCollection">ICollection类型</typeparam>
        /// <typeparam name="T">结构类型</typeparam>
        /// <param name="buffer">字节流</param>
        /// <param name="position">偏移（偏移会叠加）</param>
        /// <returns>结构体集合</returns>
        public static TCollection ReadObject<TCollection, T>(this byte[] buffer, ref int position) where TCollection : ICollection<T>, new() where T : struct
        {
            TCollection iCollection = new TCollection();
            // The count is read through ReadObject<Int32>, so a missing count throws from
            // ReadByteArray instead of returning -1 as ReadInt32 would. A negative count passes
            // CheckElementCount and yields an empty collection.
            var len = ReadObject<Int32>(buffer, ref position);
            CheckElementCount(buffer, position, len);
            if (len > 0)
            {
                for (int i = 0; i < len; i++)
                {
                    iCollection.Add(ReadObject<T>(buffer, ref position));
                }
            }
            return iCollection;
        }

        /// <summary>
        /// 解析结构体字典
        /// </summary>
        /// <typeparam name="TDictionary">TDictionary  IDictionary类型</typeparam>
        /// <typeparam name="TKey">结构体类型</typeparam>
        /// <typeparam name="TValue">结构体类型</typeparam>
        /// <param name="buffer">字节流</param>
        /// <param name="position">偏移（偏移会叠加）</param>
        /// <returns>字典</returns>
        public static TDictionary ReadObject<TDictionary, TKey, TValue>(this byte[] buffer, ref int position) where TDictionary : IDictionary<TKey, TValue>, new() where TKey : struct where TValue : struct
        {
            TDictionary iDictionary = new TDictionary();
            var len = ReadObject<Int32>(buffer, ref position);
            CheckElementCount(buffer, position, len);

            if (len > 0)
            {
                for (int i = 0; i < len; i++)
                {
                    TKey key = ReadObject<TKey>(buffer, ref position);
                    TValue value = ReadObject<TValue>(buffer, ref position);
                    // A repeated key keeps its first value; the later entry's bytes are still
                    // consumed, so position stays in step with the data.
                    if (!iDictionary.ContainsKey(key))
                    {
                        iDictionary.Add(key, value);
                    }
                }
            }
            return iDictionary;
        }

        /// <summary>
        ///  读结构体
        /// </summary>
        /// <typeparam name="T">结构类型</typeparam>
        /// <param name="buffer">字节流</param>
        /// <param name="position">偏移（偏移会叠加）</param>
        /// <returns>结构体对象</returns>
        public static unsafe T ReadObject<T>(this byte[] buffer, ref int position) where T : struct
        {
            T structObj = new T();
            Type type = typeof(T);
            // Enums are read as their underlying type, mirroring WriteObject<T>; the boxed integer
            // can be unboxed to the enum T because the runtime allows unboxing between an enum and
            // its underlying type.
            if (type.IsEnum)//取出枚举对应的基础类型
            {
                type = type.GetEnumUnderlyingType();
            }
            // The marshalled size decides how many bytes are taken, so for a struct the layout
            // must match the writer's declaration exactly.
            int size = Marshal.SizeOf(type);
            var tempBuffer = ReadByteArray(buffer, ref position, size);
            if (tempBuffer != null)
            {
                fixed (byte* pTempBuffer = tempBuffer)
                {
                    // The pinned copy gives PtrToStructure a stable pointer to read the fields
                    // from.
                    structObj = (T)Marshal.PtrToStructure(new IntPtr(pTempBuffer), type);
                }
            }
            return structObj;
        }
        #endregion

        #region 解析实现IStructSerializable接口的对象
        /// <summary>
        /// 读继承IStructSerializable类型对象
        /// </summary>
        /// <typeparam name="T">继承IStructSerializable类型</typeparam>
        /// <param name="buffer">字节流</param>
        /// <param name="position">偏移（偏移会叠加）</param>
        /// <returns>继承IStructSerializable类型对象</returns>
        public static T ReadIMsgSerializable<T>(this byte[] buffer, ref int position) where T : IStructSerializable, new()
        {
            T structObj = new T();
            // T.Read works on the shared buffer and moves position itself, so how many bytes it
            // takes is up to T.
            structObj.Read(buffer, ref position);
            return structObj;
        }

        /// <summary>
        ///  解析继承IStructSerializable类型对象集合
        /// </summary>
        /// <typeparam name="TCollection">TCollection ICollection类型</typeparam>
        /// <typeparam name="T">继承IStructSerializable类型</typeparam>
        /// <param name="buffer">字节流</param>
        /// <param name="position">偏移（偏移会叠加）</param>
        /// <returns>继承IStructSerializable类型对象集合</returns>
        public static TCollection ReadIMsgSerializableCollection<TCollection, T>(this byte[] buffer, ref int position) where TCollection : ICollection<T>, new() where T : IStructSerializable, new()
        {
            TCollection iCollection = new TCollection();
            // Items are read back to back by T.Read with no per-item length; a count of -1 from a
            // short buffer makes the loop run zero times.
            var len = ReadInt32(buffer, ref position);
            for (int i = 0; i < len; i++)
            {
                T temp = new T();
                temp.Read(buffer, ref position);
                iCollection.Add(temp);
            }
            return iCollection;
        }

        /// <summary>
        /// 解析继承IStructSerializable类型  结构体字典
        /// </summary>
        /// <typeparam name="TDictionary">TDictionary  IDictionary类型</typeparam>
        /// <typeparam name="TKey">结构体类型</typeparam>
        /// <typeparam name="TValue">继承IStructSerializable类型</typeparam>
        /// <param name="buffer">字节流</param>
        /// <param name="position">偏移（偏移会叠加）</param>
        /// <returns>结构体</returns>
        public static TDictionary ReadIMsgSerializableDic<TDictionary, TKey, TValue>(this byte[] buffer, ref int position) where TDictionary : IDictionary<TKey, TValue>, new() where TKey : struct where TValue : IStructSerializable, new()
        {
            TDictionary iDictionary = new TDictionary();
            var len = ReadInt32(buffer, ref position);
            CheckElementCount(buffer, position, len);
            for (int i = 0; i < len; i++)
            {
                // Keys are marshalled structs and values read themselves in place; a duplicate key
                // keeps the first value.
                var key = ReadObject<TKey>(buffer, ref position);
                TValue value = new TValue();
                value.Read(buffer, ref position);
                if (!iDictionary.ContainsKey(key))
                {
                    iDictionary.Add(key, value);
                }
            }
            return iDictionary;
        }
        #endregion

        #region 解析实现IStructSerializableEX接口对象
        /// <summary>
        /// 读继承IStructSerializableEX类型对象
        /// </summary>
        /// <typeparam name="T">实现IStructSerializableEX类型</typeparam>
        /// <param name="buffer">字节流</param>
        /// <param name="position">偏移（偏移会叠加）</param>
        /// <param name="createTFunc">委托【通过对象ID创建对象】</param>
        /// <returns>继承IStructSerializableEX类型对象</returns>
        public static T ReadIMsgSerializableEx<T>(this byte[] buffer, ref int position, Func<int, T> createTFunc) where T : IStructSerializableEX, new()
        {
            if (createTFunc == null)
            {
                // A missing factory fails before any bytes are read, so position is unchanged.
                throw new ArgumentNullException("createTFunc 不能为空");
            }

            T structObj;

            var nTypeID = ReadInt32(buffer, ref position);

            // The factory maps the TypeID written by WriteIMsgSerializableEx to a concrete object,
            // which then reads its payload in place; a null result throws, naming the ID and T.
            structObj = createTFunc(nTypeID);

            if (structObj == null)
            {
                throw new ArgumentNullException(string.Format("通过对象ID({0})无法创建出类型为{1}的子对象", nTypeID, typeof(T)));
            }
            structObj.Read(buffer, ref position);
            return structObj;
        }

        /// <summary>
        ///  解析继承IStructSerializableEX对象集合
        /// </summary>
        /// <typeparam name="TCollection">TCollection ICollection类型</typeparam>
        /// <typeparam name="T">实现IStructSerializableEX类型</typeparam>
        /// <param name="buffer">字节流</param>
        /// <param name="position">偏移（偏移会叠加）</param>
        /// <param name="createTFunc">委托【通过对象ID创建对象】</param>
        /// <returns>继承IStructSerializableEX类型对象集合</returns>
        public static TCollection ReadIMsgSerializableExCollection<TCollection, T>(this byte[] buffer, ref int position, Func<int, T> createTFunc) where TCollection : ICollection<T>, new() where T : IStructSerializableEX, new()
        {
            // Count, then TypeID and payload per item through ReadIMsgSerializableEx, with the
            // factory called once per item.
            TCollection iCollection = new TCollection();
            var len = ReadInt32(buffer, ref position);
            CheckElementCount(buffer, position, len);
            for (int i = 0; i < len; i++)
            {
                var item = ReadIMsgSerializableEx<T>(buffer, ref position, createTFunc);
                iCollection.Add(item);
            }
            return iCollection;
        }

        /// <summary>
        /// 解析继承IStructSerializableEX类型 结构体字典
        /// </summary>
        /// <typeparam name="TDictionary">TDictionary  IDictionary类型</typeparam>
        /// <typeparam name="TKey">结构体类型</typeparam>
        /// <typeparam name="TValue">继承IStructSerializableEX类型</typeparam>
        /// <param name="buffer">字节流</param>
        /// <param name="position">偏移（偏移会叠加）</param>
        /// <param name="createTFunc">委托【通过对象ID创建对象】</param>
        /// <returns>结构体字典</returns>
        public static TDictionary ReadIMsgSerializableExDic<TDictionary, TKey, TValue>(this byte[] buffer, ref int position, Func<int, TValue> createTFunc) where TDictionary : IDictionary<TKey, TValue>, new() where TKey : struct where TValue : IStructSerializableEX, new()
        {
            TDictionary iDictionary = new TDictionary();
            var len = ReadInt32(buffer, ref position);
            CheckElementCount(buffer, position, len);
            for (int i = 0; i < len; i++)
            {
                var key = ReadObject<TKey>(buffer, ref position);
                // A duplicate key keeps its first value, but its TypeID and payload are still
                // read.
                var value = ReadIMsgSerializableEx(buffer, ref position, createTFunc);
                if (!iDictionary.ContainsKey(key))
                {
                    iDictionary.Add(key, value);
                }
            }
            return iDictionary;
        }
        #endregion

        #region 解析实现IStructSerializable接口类型对象
        /// <summary>
        /// 读继承IStructSerializable类型对象
        /// </summary>
        /// <typeparam name="T">继承IStructSerializable类型</typeparam>
        /// <param name="buffer">字节流</param>
        /// <param name="position">偏移（偏移会叠加）</param>
        /// <param name="isReadLength">标识读取长度（当false表示整个字节作为读取长度）</param>
        /// <returns>继承IStructSerializable类型对象</returns>
        public static T ReadClass<T>(this byte[] buffer, ref int position, bool isReadLength = true) where T : IStructSerializable, new()
        {
            T structObj;
            if (isReadLength)
            {
                // Peeks the length: when it is positive, position steps back four so ReadByteArray
                // can read the prefix and the payload together.
                int len = ReadInt32(buffer, ref position);
                if (len > 0)
                {
                    position -= 4;
                    var tempBuffer = ReadByteArray(buffer, ref position);
                    int tempPosition = 0;
                    structObj = new T();
                    // T.Read parses the payload in its own array starting at 0, so the outer
                    // position moves by 4 + length however much Read takes: at position 20 with
                    // length 12 it ends at 36.
                    structObj.Read(tempBuffer, ref tempPosition);
                }
                else
                {
                    // A length of 0, as WriteClass writes for a null object, gives default(T),
                    // which is null for a class, after the four length bytes are consumed. A -1
                    // from a short buffer also lands here, with position unchanged.
                    structObj = default(T);
                }
            }
            else
            {
                structObj = new T();
                // Without a length the object reads in place from the shared buffer, matching
                // WriteClass with isWriteLength false.
                structObj.Read(buffer, ref position);
            }

            return structObj;
        }


        /// <summary>
        /// 读继承IStructSerializable类型对象
        /// </summary>
        /// <typeparam name="T">继承IStructSerializable类型</typeparam>
        /// <param name="buffer">字节流</param>
        /// <param name="position">偏移（偏移会叠加）</param>
        /// <returns>继承IStructSerializable类型对象</returns>
        public static T ReadClassV2<T>(this byte[] buffer, ref int position) where T : IStructSerializable, new()
        {
            // Same as ReadClass with isReadLength false; pairs with WriteClassV2.
            T structObj = new T();
            structObj.Read(buffer, ref position);
            return structObj;
        }
        /// <summary>
        /// 解析继承IStructSerializable类型对象集合
        /// </summary>
        /// <typeparam name="TList">TList ICollection类型</typeparam>
        /// <typeparam name="T">继承IStructSerializable类型</typeparam>
        /// <param name="buffer">字节流</param>
        /// <param name="position">偏移（偏移会叠加）</param>
        /// <returns>继承IStructSerializable类型对象集合</returns>
        public static TList ReadClassList<TList, T>(this byte[] buffer, ref int position) where TList : ICollection<T>, new() where T : IStructSerializable, new()
        {
            TList iCollection = new TList();
            var len = ReadInt32(buffer, ref position);
            CheckElementCount(buffer, position, len);
            for (int i = 0; i < len; i++)
            {
                // Each item is length-prefixed, so a zero-length entry adds default(T) to the
                // collection.
                var item = ReadClass<T>(buffer, ref position, true);
                iCollection.Add(item);
            }
            return iCollection;
        }

        /// <summary>
        /// 解析继承IStructSerializable类型 结构体字典
        /// </summary>
        /// <typeparam name="TDictionary">TDictionary  IDictionary类型</typeparam>
        /// <typeparam name="TKey">结构体类型</typeparam>
        /// <typeparam name="TValue">继承IStructSerializable类型</typeparam>
        /// <param name="buffer">字节流</param>
        /// <param name="position">偏移（偏移会叠加）</param>
        /// <returns>结构体字典</returns>
        public static TDictionary ReadDictionary<TDictionary, TKey, TValue>(this byte[] buffer, ref int position) where TDictionary : IDictionary<TKey, TValue>, new() where TKey : struct where TValue : IStructSerializable, new()
        {
            TDictionary iDictionary = new TDictionary();
            var len = ReadInt32(buffer, ref position);
            CheckElementCount(buffer, position, len);
            for (int i = 0; i < len; i++)
            {
                var key = ReadObject<TKey>(buffer, ref position);
                // Values come through ReadClass with its length prefix; duplicate keys keep the
                // first value.
                var value = ReadClass<TValue>(buffer, ref position);
                if (!iDictionary.ContainsKey(key))
                {
                    iDictionary.Add(key, value);
                }
            }
            return iDictionary;
        }
        #endregion

        #region 解析实现IStructSerializableEX接口类型对象
        /// <summary>
        ///  读继承IStructSerializableEX类型对象 
        /// </summary>
        /// <typeparam name="T">实现IStructSerializableEX类型</typeparam>
        /// <param name="buffer">字节流</param>
        /// <param name="position">偏移（偏移会叠加）</param>
        /// <param name="createTFunc">委托【通过对象ID创建对象】</param>
        /// <returns>继承IStructSerializableEX类型对象</returns>
        public static T ReadClassEx<T>(this byte[] buffer, ref int position, Func<int, T> createTFunc) where T : IStructSerializableEX, new()
        {
            if (createTFunc == null)
            {
                throw new ArgumentNullException("createTFunc 不能为空");
            }

            T structObj;

            // Layout from WriteClassEx: TypeID, then the length-prefixed payload.
            var nTypeID = ReadInt32(buffer, ref position);

            structObj = createTFunc(nTypeID);

            if (structObj == null)
            {
                throw new ArgumentNullException(string.Format("通过对象ID({0})无法创建出类型为{1}的子对象", nTypeID, typeof(T)));
            }

            int nLenth = 0;
            // The payload is copied out and parsed from index 0 with nLenth as its cursor, so the
            // outer position advances by exactly 4 + length whatever Read consumes.
            var tempBuffer = ReadByteArray(buffer, ref position);
            structObj.Read(tempBuffer, ref nLenth);
            return structObj;
        }

        /// <summary>
        /// 解析继承IStructSerializableEX类型对象集合
        /// </summary>
        /// <typeparam name="TCollection">TCollection ICollection类型</typeparam>
        /// <typeparam name="T">实现IStructSerializableEX类型</typeparam>
        /// <param name="buffer">字节流</param>
        /// <param name="position">偏移（偏移会叠加）</param>
        /// <param name="createTFunc">委托【通过对象ID创建对象】</param>
        /// <returns>继承IStructSerializableEX类型对象集合</returns>
        public static TCollection ReadClassListEx<TCollection, T>(this byte[] buffer, ref int position, Func<int, T> createTFunc) where TCollection : ICollection<T>, new() where T : IStructSerializableEX, new()
        {
            TCollection iCollection = new TCollection();
            var len = ReadInt32(buffer, ref position);
            CheckElementCount(buffer, position, len);
            for (int i = 0; i < len; i++)
            {
                // Each item carries its own TypeID, so a collection can hold different concrete
                // types chosen by the factory.
                var item = ReadClassEx<T>(buffer, ref position, createTFunc);
                iCollection.Add(item);
            }
            return iCollection;
        }

        /// <summary>
        /// 解析结构体字典 继承IStructSerializableEX类型
        /// </summary>
        /// <typeparam name="TDictionary">TDictionary  IDictionary类型</typeparam>
        /// <typeparam name="TKey">结构体类型</typeparam>
        /// <typeparam name="TValue">继承IStructSerializableEX类型</typeparam>
        /// <param name="buffer">字节流</param>
        /// <param name="position">偏移（偏移会叠加）</param>
        /// <param name="createTFunc">委托【通过对象ID创建对象】</param>
        /// <returns>结构体字典</returns>
        public static TDictionary ReadDictionaryEx<TDictionary, TKey, TValue>(this byte[] buffer, ref int position, Func<int, TValue> createTFunc) where TDictionary : IDictionary<TKey, TValue>, new() where TKey : struct where TValue : IStructSerializableEX, new()
        {
            TDictionary iDictionary = new TDictionary();
            var len = ReadInt32(buffer, ref position);
            CheckElementCount(buffer, position, len);
            for (int i = 0; i < len; i++)
            {
                var key = ReadObject<TKey>(buffer, ref position);
                // Duplicate keys keep the first value while the second's TypeID and payload are
                // still consumed.
                var value = ReadClassEx(buffer, ref position, createTFunc);
                if (!iDictionary.ContainsKey(key))
                {
                    iDictionary.Add(key, value);
                }
            }
            return iDictionary;
        }
        #endregion

        #region 解析实现IDataSerializable接口类型对象
        /// <summary>
        /// 解析继承IDataSerializable类型对象
        /// IDataSerializable写入形式 |IDataSerializable所占字节长度(4字节)|IDataSerializable数据|
        /// </summary>
        /// <typeparam name="T">实现IDataSerializable类型</typeparam>
        /// <param name="buffer">字节流</param>
        /// <param name="position">偏移（偏移会叠加）</param>
        /// <returns>继承IDataSerializable类型对象</returns>
        public static T ReadIDataSerializable<T>(this byte[] buffer, ref int position) where T : IDataSerializable, new()
        {
            T structObj = default(T);
            // ReadByteArray returns an empty array rather than null for a zero length, so a new T
            // is still created and Parse receives zero bytes.
            var tempBuffer = ReadByteArray(buffer, ref position);

            if (tempBuffer != null)
            {
                structObj = new T();
                structObj.Parse(tempBuffer);
            }
            return structObj;
        }

        /// <summary>
        /// 解析继承IDataSerializable类型对象集合
        /// </summary>
        /// <typeparam name="TCollection">结构体集合 TCollection ICollection类型</typeparam>
        /// <typeparam name="T">实现IDataSerializable类型</typeparam>
        /// <param name="buffer">字节流</param>
        /// <param name="position">偏移（偏移会叠加）</param>
        /// <returns>继承IDataSerializable类型对象集合</returns>
        public static TCollection ReadIDataSerializableCollection<TCollection, T>(this byte[] buffer, ref int position) where TCollection : ICollection<T>, new() where T : IDataSerializable, new()
        {
            TCollection iCollection = new TCollection();
            var len = ReadInt32(buffer, ref position);
            CheckElementCount(buffer, position, len);
            for (int i = 0; i < len; i++)
            {
                // Each item is its own length-prefixed slice handed to Parse.
                var tempBuffer = ReadByteArray(buffer, ref position);
                if (tempBuffer != null)
                {
                    T temp = new T();
                    temp.Parse(tempBuffer);
                    iCollection.Add(temp);
                }
            }
            return iCollection;
        }

        /// <summary>
        ///  解析继承IDataSerializable类型 结构体字典
        /// </summary>
        /// <typeparam name="TDictionary">TDictionary  IDictionary类型</typeparam>
        /// <typeparam name="TKey">结构体类型</typeparam>
        /// <typeparam name="TValue">继承IDataSerializable类型</typeparam>
        /// <param name="buffer">字节流</param>
        /// <param name="position">偏移（偏移会叠加）</param>
        /// <returns>结构体字典</returns>
        public static TDictionary ReadIDataSerializableDic<TDictionary, TKey, TValue>(this byte[] buffer, ref int position) where TDictionary : IDictionary<TKey, TValue>, new() where TKey : struct where TValue : IDataSerializable, new()
        {
            TDictionary iDictionary = new TDictionary();
            var len = ReadInt32(buffer, ref position);
            CheckElementCount(buffer, position, len);
            for (int i = 0; i < len; i++)
            {
                var key = ReadObject<TKey>(buffer, ref position);

                // Key then length-prefixed value; a repeated key keeps the first value while the
                // second's bytes are still consumed.
                var tempBuffer = ReadByteArray(buffer, ref position);

                if (tempBuffer != null)
                {
                    TValue value = new TValue();
                    value.Parse(tempBuffer);
                    if (!iDictionary.ContainsKey(key))
                    {
                        iDictionary.Add(key, value);
                    }
                }
            }
            return iDictionary;
        }
        #endregion
        #endregion

        #region  大小端转换方法


        /// <summary>
        /// 把bytes转为BCD码
        /// </summary>
        /// <param name="buffer">字节流</param>
        /// <returns>BCD码byte数组</returns>
        public static byte[] ByteToBCDArray(this byte[] buffer)
        {
            if (buffer != null && buffer.Length > 0)
            {
                var tempBuffer = new byte[buffer.Length];
                for (int i = 0; i < buffer.Length; i++)
                {
                    // Formats the byte as hex and parses that text as decimal, turning a packed
                    // BCD byte into its value: 0x25 gives "25", which is 25. A byte with a nibble
                    // above 9, such as 0x1A, gives "1A" and byte.Parse throws FormatException.
                    tempBuffer[i] = byte.Parse(string.Format("{0:X}", buffer[i]));
                }
                return tempBuffer;
            }
            // Null or empty input is returned as given.
            return buffer;

        }
        /// <summary>
        /// 把BCD转为bytes
        /// </summary>
        /// <param name="buffer">字节流</param>
        /// <returns>bytes</returns>
        public static byte[] BCDToByteArray(this byte[] buffer)
        {
            if (buffer != null && buffer.Length > 0)
            {
                var tempBuffer = new byte[buffer.Length];
                for (int i = 0; i < buffer.Length; i++)
                {
                    // The reverse: the decimal text of the byte is parsed as hex, so 25 gives
                    // 0x25. From 100 up the text has three digits, and 100 parses as 0x100 = 256,
                    // so byte.Parse throws OverflowException; inputs must stay within 0 to 99.
                    tempBuffer[i] = byte.Parse(buffer[i].ToString(), System.Globalization.NumberStyles.HexNumber);
                }
                return tempBuffer;
            }
            return buffer;

        }

        /// <summary>
        /// 字符串转换为字节数组形式 | STR长度(4字节)|STR数据|
        /// </summary>
        /// <param name="str">字符串</param>
        /// <returns>返回还接数组</returns>
        public static byte[] GetBytesV3(string str)
        {
            // Null becomes "", which still produces a length of 1 and the two-byte terminator.
            if (string.IsNullOrEmpty(str))
            {
                str = "";
            }
            byte[] byteBuffer = s_encoding.GetBytes(str);
            // The prefix is str.Length + 1 UTF-16 units, counting the terminator; "AB" gives 3,
            // and the whole result is 03 00 00 00 41 00 42 00 00 00, ten bytes, which is the
            // capacity given to the MemoryStream.
            byte[] iLength = BitConverter.GetBytes(str.Length + 1);
            var ms = new MemoryStream(byteBuffer.Length + 4 + 2);
            ms.Write(iLength, 0, iLength.Length);
            ms.Write(byteBuffer, 0, byteBuffer.Length);
            ms.WriteByte(0);
            ms.WriteByte(0);
            return ms.ToArray();
        }

        /// <summary>
        /// 放据 LowOrder大小端标准值 转换
        /// </summary>
        /// <param name="n">int型数据</param>
        /// <returns>转换后的byte数组</returns>
        public static byte[] GetBytes(int n)
        {
            // With LowOrder true the bytes come back exactly as BitConverter.GetBytes gives them.
            byte[] buf = BitConverter.GetBytes(n);

            if (!LowOrder)
                Array.Reverse(buf);

            return buf;
        }

        /// <summary>
        /// 放据 LowOrder大小端标准值 转换
        /// </summary>
        /// <param name="n">uint型数据</param>
        /// <returns>转换后的byte数组</returns>
        public static byte[] GetBytes(uint n)
        {
            byte[] buf = BitConverter.GetBytes(n);

            if (!LowOrder)
                Array.Reverse(buf);

            return buf;
        }
        /// <summary>
        /// 放据 LowOrder大小端标准值 转换
        /// </summary>
        /// <param name="n">short型数据</param>
        /// <returns>转换后的byte数组</returns>
        public static byte[] GetBytes(short n)
        {
            byte[] buf = BitConverter.GetBytes(n);

            if (!LowOrder)
                Array.Reverse(buf);

            return buf;
        }
        /// <summary>
        /// 放据 LowOrder大小端标准值 转换
        /// </summary>
        /// <param name="n">ushort型数据</param>
        /// <returns>转换后的byte数组</returns>
        public static byte[] GetBytes(ushort n)
        {
            byte[] buf = BitConverter.GetBytes(n);

            if (!LowOrder)
                Array.Reverse(buf);

            return buf;
        }

        /// <summary>
        /// 将string转换为byte[]
        /// </summary>
        /// <param name="str">字符串</param>
        /// <returns>返回字节数组</returns>
        public static byte[] GetBytes(string str)
        {
            // Raw UTF-16 bytes with no length or terminator, so "AB" gives 41 00 42 00.
            return s_encoding.GetBytes(str);
        }

        /// <summary>
        /// 格式【 setting { "point_name" 4 } 】,just for device point,ascii code
        /// </summary>
        /// <param name="str">字符串</param>
        /// <returns>返回字节数组</returns>
        public static byte[] GetStringDevicePointBytes(string str)
        {
            // One byte per character plus a single zero terminator: "ab" gives 61 62 00.
            var stream = new MemoryStream();
            stream.Write(Encoding.ASCII.GetBytes(str));
            stream.WriteByte(0);
            return stream.ToArray();
        }


        /// <summary>
        /// 将数据转换为字符串
        /// </summary>
        /// <param name="buffer">字节流</param>
        /// <param name="index">索引</param>
        /// <param name="length">字节长度</param>
        /// <returns>字符串</returns>
        public static string ToString(byte[] buffer, int index, int length)
        {
            return ToString(buffer, index, length, false);
        }

        /// <summary>
        /// 将数据转换为字符串
        /// </summary>
        /// <param name="buffer">字节流</param>
        /// <param name="index">索引</param>
        /// <param name="length">字节长度</param>
        /// <param name="checkZero">0标志位</param>
        /// <returns>返回字符串</returns>
        public static string ToString(byte[] buffer, int index, int length, bool checkZero)
        {
            if (checkZero)
            {
                // The scan walks two-byte units from index and stops at the first 00 00 unit
                // within length, shortening length to the bytes before it; 41 00 00 00 with length
                // 4 decodes only "A".
                for (int i = index; i + 1 < index + length; i += 2)
                {
                    if (buffer[i] == 0 && buffer[i + 1] == 0)
                    {
                        length = i - index;
                        break;
                    }
                }
            }
            return s_encoding.GetString(buffer, index, length);

        }

        /// <summary>
        /// 解析字符串
        /// </summary>
        /// <param name="buffer">字节流</param>
        /// <param name="index">偏移</param>
        /// <returns>返回字符串</returns>
        public static string ToString(byte[] buffer, int index)
        {
            // index is passed by value, so the position advanced by the ref overload is discarded.
            return ToString(buffer, ref index);
        }

        /// <summary>
        /// 解析字符串
        /// </summary>
        /// <param name="buffer">字节流</param>
        /// <param name="position">偏移（偏移会叠加）</param>
        /// <returns>返回字符串</returns>
        public static string ToString(byte[] buffer, ref int position)
        {
            var length = GetLengthForStringEnd(buffer, position);
            try
            {
                // The finally block moves position past the text and its two-byte terminator even
                // if decoding throws; for 41 00 00 00 at position 0 it ends at 4.
                return s_encoding.GetString(buffer, position, length);
            }
            finally
            {
                position += length + 2;
            }
        }

        /// <summary>
        /// 得到以0结尾的字符串的字节个数
        /// </summary>
        /// <param name="buffer">字节流</param>
        /// <param name="position">偏移</param>
        /// <returns>返回字符串字节个数</returns>
        public static int GetLengthForStringEnd(byte[] buffer, int position)
        {
            // Defaults to the rest of the buffer when no terminator is found, then scans two-byte
            // units from position for 00 00; for 41 00 42 00 00 00 at position 0 it returns 4.
            int length = buffer.Length - position;
            for (int i = position; i + 1 < buffer.Length; i += 2)
            {
                if (buffer[i] == 0 && buffer[i + 1] == 0)
                {
                    length = i - position;
                    break;
                }
            }
            return length;
        }

        /// <summary>
        /// 放据 LowOrder大小端标准值 进行Int的数据解析
        /// </summary>
        /// <param name="buffer">字节流</param>
        /// <param name="index">偏移值</param>
        /// <returns>返回Int型数据</returns>
        public static int ToInt32(byte[] buffer, int index)
        {
            // With LowOrder true the reversal branch is skipped and BitConverter reads in host
            // order.
            if (!LowOrder)
            {
                var tempBuffer = new byte[4];
                Array.Copy(buffer, index, tempBuffer, 0, tempBuffer.Length);
                Array.Reverse(tempBuffer);
                return BitConverter.ToInt32(tempBuffer, 0);
            }
            return BitConverter.ToInt32(buffer, index);
        }

        /// <summary>
        /// 放据 LowOrder大小端标准值 进行uInt的数据解析
        /// </summary>
        /// <param name="buffer">字节流</param>
        /// <param name="index">偏移值</param>
        /// <returns>返回uint型数据</returns>
        public static uint ToUInt32(byte[] buffer, int index)
        {
            if (!LowOrder)
            {
                var tempBuffer = new byte[4];
                Array.Copy(buffer, index, tempBuffer, 0, tempBuffer.Length);
                Array.Reverse(tempBuffer);
                return BitConverter.ToUInt32(tempBuffer, 0);
            }
            return BitConverter.ToUInt32(buffer, index);
        }

        /// <summary>
        /// 放据 LowOrder大小端标准值 进行Int16的数据解析
        /// </summary>
        /// <param name="buffer">字节流</param>
        /// <param name="index">偏移值</param>
        /// <returns>返回short型数据</returns>
        public static short ToInt16(byte[] buffer, int index)
        {
            if (!LowOrder)
            {
                var tempBuffer = new byte[2];
                Array.Copy(buffer, index, tempBuffer, 0, tempBuffer.Length);
                Array.Reverse(tempBuffer);
                return BitConverter.ToInt16(tempBuffer, 0);
            }
            return BitConverter.ToInt16(buffer, index);
        }

        /// <summary>
        /// 放据 LowOrder大小端标准值 进行UInt16的数据解析
        /// </summary>
        /// <param name="buffer">字节流</param>
        /// <param name="index">偏移值</param>
        /// <returns>返回uShort型的数据</returns>
        public static ushort ToUInt16(byte[] buffer, int index)
        {
            if (!LowOrder)
            {
                var tempBuffer = new byte[2];
                Array.Copy(buffer, index, tempBuffer, 0, tempBuffer.Length);
                Array.Reverse(tempBuffer);
                return BitConverter.ToUInt16(tempBuffer, 0);
            }
            return BitConverter.ToUInt16(buffer, index);
        }

        /// <summary>
        /// 放据 LowOrder大小端标准值 进行Int64的数据解析
        /// </summary>
        /// <param name="buffer">字节流</param>
        /// <param name="index">偏移值</param>
        /// <returns>返回long型数据</returns>
        public static long ToInt64(byte[] buffer, int index)
        {
            if (!LowOrder)
            {
                var tempBuffer = new byte[8];
                Array.Copy(buffer, index, tempBuffer, 0, tempBuffer.Length);
                Array.Reverse(tempBuffer);
                return BitConverter.ToInt64(tempBuffer, 0);
            }
            return BitConverter.ToInt64(buffer, index);
        }

        /// <summary>
        /// 放据 LowOrder大小端标准值 进行UInt64的数据解析
        /// </summary>
        /// <param name="buffer">字节流</param>
        /// <param name="index">偏移值</param>
        /// <returns>返回ulong型的数据</returns>
        public static ulong ToUInt64(byte[] buffer, int index)
        {
            if (!LowOrder)
            {
                var tempBuffer = new byte[8];
                Array.Copy(buffer, index, tempBuffer, 0, tempBuffer.Length);
                Array.Reverse(tempBuffer);
                return BitConverter.ToUInt64(tempBuffer, 0);
            }
            return BitConverter.ToUInt64(buffer, index);
        }

        /// <summary>
        /// 将时间转换成字节数组
        /// </summary>
        /// <param name="dt">DateTime数据</param>
        /// <param name="useDouble">是否开启浮点数转换</param>
        /// <returns>返回字节数组</returns>
        public static byte[] GetBytesFromDateTime(DateTime dt, bool useDouble)
        {
            if (useDouble)
            {
                // useDouble gives the 8-byte OA date, the same encoding as WriteObject(DateTime).
                double datatime = dt.ToOADate();
                return BitConverter.GetBytes(datatime);
            }
            // Otherwise an 8-byte field: the year as a 2-byte host-order short, then one byte each
            // for month, day, hour, minute and second, with the last byte left zero; milliseconds
            // are dropped.
            var bytes = new byte[8];
            var ary = BitConverter.GetBytes((short)dt.Year);
            ary.CopyTo(bytes, 0);
            bytes[2] = (byte)dt.Month;
            bytes[3] = (byte)dt.Day;
            bytes[4] = (byte)dt.Hour;
            bytes[5] = (byte)dt.Minute;
            bytes[6] = (byte)dt.Second;
            return bytes;
        }

        /// <summary>
        /// 将byte数据转换为时间
        /// </summary>
        /// <param name="buffer">字节流</param>
        /// <param name="index">偏移</param>
        /// <returns>返回DateTime</returns>
        public static DateTime ToDateTime(byte[] buffer, int index)
        {
            return ToDateTime(buffer, index, false);
        }

        /// <summary>
        /// 将byte数据转换为时间
        /// </summary>
        /// <param name="buffer">字节流</param>
        /// <param name="index">偏移</param>
        /// <param name="useDouble">是否开启浮点数转换</param>
        /// <returns>返回DateTime</returns>
        public static DateTime ToDateTime(byte[] buffer, int index, bool useDouble)
        {
            try
            {
                if (!useDouble)
                {
                    // Reads the compact layout of GetBytesFromDateTime; the eighth byte is
                    // ignored.
                    var year = ToInt16(buffer, index);
                    var month = buffer[index + 2];
                    var day = buffer[index + 2 + 1];
                    var hour = buffer[index + 2 + 1 + 1];
                    var minute = buffer[index + 2 + 1 + 1 + 1];
                    var second = buffer[index + 2 + 1 + 1 + 1 + 1];
                    return new DateTime(year, month, day, hour, minute, second);
                }
                double time = BitConverter.ToDouble(buffer, index);
                return DateTime.FromOADate(time);
            }
            catch
            {
                // Any failure, such as a month of 0 or a buffer too short, returns new DateTime(),
                // which equals DateTime.MinValue.
                return new DateTime();
            }
        }

        #endregion

        #region 辅助日志打印函数
        /// <summary>
        /// 获取字节数组byte form
        /// </summary>
        /// <param name="bytes">字节数组</param>
        /// <returns>返回byte字符串</returns>
        public static string GetBytesNew(byte[] bytes)
        {
            // Renders the bytes as C#-style source text in decimal: {1, 255} gives "new
            // byte[]{1,255}", and an empty array gives "new byte[]{}".
            return string.Format("new byte[]{{{0}}}", string.Join(",", bytes.Select(m => m.ToString()).ToArray()));
        }

        /// <summary>
        /// 将int值按字节顺序转换成IP字符串
        /// </summary>
        /// <param name="value">IP数值</param>
        /// <returns>IP字符串</returns>
        public static string GetOverturnAddress(int value)
        {
            byte[] tmp = BitConverter.GetBytes(value);

            string strtmp = "";

            for (int i = 0; i < tmp.Length; ++i)
            {
                strtmp += (int)tmp[i] + ".";
            }

            // Drops the trailing dot the loop adds after the last byte.
            return strtmp.Remove(strtmp.Length - 1);
        }

        /// <summary>
        /// 根据 LowOrder大小端标准值 转换int值
        /// </summary>
        /// <param name="value">需要转换的数据</param>
        /// <returns>转换后的数据</returns>
        public static int GetOverturnValue(int value)
        {
            // Round-trips the value through ToInt32, so with LowOrder true the same int comes
            // back.
            byte[] tmp = BitConverter.GetBytes(value);
            return ToInt32(tmp, 0);
        }


        /// <summary>
        /// 计算校验码
        /// </summary>
        /// <param name="buffers">待计算的字节数组</param>
        /// <returns>返回计算后的校验码</returns>
        public static uint CalcCheckCode(params byte[][] buffers)
        {
            // A plain byte sum, so {1, 2} and {255} give 258. Under C#'s default unchecked
            // arithmetic it wraps modulo 2^32 rather than throwing.
            uint iCheckCode = 0;
            foreach (byte[] buffer in buffers)
            {
                foreach (byte ab in buffer)
                {
                    iCheckCode += ab;
                }
            }

            return iCheckCode;
        }

        /// <summary>
        /// 从流中获取校验码
        /// </summary>
        /// <param name="stream">流</param>
        /// <param name="offset">偏移</param>
        /// <param name="size">大小</param>
        /// <returns>返回获取到的校验码</returns>
        public static uint CalcCheckCode(Stream stream, int offset, int size)
        {
            // Needs a seekable stream: it jumps to offset, adds up size bytes, then puts the
            // position back so the caller's reading or writing continues where it was.
            int iCheckCode = 0;
            var oldPos = stream.Position;
            stream.Position = offset;
            for (int i = 0; i < size; i++)
            {
                iCheckCode += stream.ReadByte();
            }
            stream.Position = oldPos;//现复原流
            return (uint)iCheckCode;
        }

        /// <summary>
        /// 把机器码字符数组转化成string
        /// </summary>
        /// <param name="machineCode">机器码字符数组</param>
        /// <returns>机器码字符串</returns>
        public static string ConvertMachineCodeToString(this byte[] machineCode)
        {
            string returnString = "";
            if (machineCode != null)
            {
                // BitConverter.ToString gives uppercase hex pairs joined by dashes, which are
                // removed: {0x0A, 0xFF} gives "0AFF", and null gives "".
                returnString = BitConverter.ToString(machineCode).Replace("-", "");
            }
            return returnString;

        }

        /// <summary>
        /// 把byte数组按16进制格式逐行拼接
        /// </summary>
        /// <param name="byteArray">字节数组</param>
        /// <param name="bytesInEachRow">每行显示的字节数</param>
        public static void PrintByteArray(this byte[] byteArray, int bytesInEachRow = 8)
        {
            if (byteArray != null)
            {
                StringBuilder strBuilder = new StringBuilder(2 * bytesInEachRow + bytesInEachRow - 1);
                int i = 0;
                while (i < byteArray.Length)
                {
                    bytesInEachRow = i + 8;
                    strBuilder.Clear();
                    for (int j = i; j < bytesInEachRow && j < byteArray.Length; j++)
                    {
                        // {0:X} drops the leading zero for values under 16, so PadLeft adds it
                        // back: 0x0A becomes "0A".
                        strBuilder.Append(string.Format("{0:X}", byteArray[j]).PadLeft(2, '0'));
                        if (j < bytesInEachRow - 1 && j < byteArray.Length - 1)
                        {
                            strBuilder.Append(":");
                        }
                        i++;
                    }

                }
            }
        }

        /// <summary>
        /// 判断两个字节数组的值是否相等
        /// </summary>
        /// <param name="b1">字节数组1</param>
        /// <param name="b2">字节数组2</param>
        /// <returns>比较结果</returns>
        public static bool ByteArrayEquals(this byte[] b1, byte[] b2)
        {
            // A null input gives false, even when both are null; otherwise the arrays match only
            // with equal length and equal bytes at every index.
            if (b1 == null || b2 == null)
            {
                return false;
            }

            if (b1.Length != b2.Length)
            {
                return false;
            }
            for (int i = 0; i < b1.Length; i++)
            {
                if (b1[i] != b2[i])
                {
                    return false;
                }
            }

            return true;
        }
        #endregion
    }
}
