/*
 * Shared enumerations and one plain struct for the Comm library: log levels, date-to-byte layouts,
 * the encryption algorithm choice, address levels, the exception-dump type and its data, and the
 * OLE VARIANT type tags. None of them has behaviour. AddressType is the only [Flags] enum here,
 * and VARENUM keeps the standard numeric VT_ values, so its members can be cast straight to and
 * from the numbers used by COM.
 */
namespace Selnetix.Comm
{
    using System;

    /// <summary> 日志级别 </summary>
    public enum LogLevel
    {
        Debug,
        Info,
        Warn,
        Error
    }

    /// <summary> 时间转字节数组的格式 </summary>
    public enum DateTimeType
    {
        H,
        Y,
        YM,
        YMD,
        MD,
        YMDH,
        YMDHM,
        HM,
        HMS,
        YMDHMS
    }

    /// <summary> 加密算法 </summary>
    public enum EncryptionMode
    {
        None,
        AES,
        DES,
        TripleDES
    }

    /// <summary> 地址级别 </summary>
    [Flags]
    public enum AddressType
    {
        /// <summary>
        /// Each level is its own power of two, so levels can be combined and tested bitwise; for
        /// example City | County is 6, and (6 &amp; Town) is 0.
        /// </summary>
        Province = 1,
        City = 2,
        County = 4,
        Town = 8,
        Village = 16
    }

    /// <summary> 异常转储类型 </summary>
    public enum ExceptionType
    {
        Normal = 0
    }

    /// <summary> 异常转储的异常信息 </summary>
    public struct ExceptionInfo
    {
        public int ThreadId;
        public IntPtr ExceptionPointers;
        public bool ClientPointers;
    }
}

namespace Selnetix.Comm
{
    /// <summary> OLE VARIANT 类型标记(VARENUM) </summary>
    public enum VARENUM
    {
        /// <summary>
        /// VT_VECTOR, VT_ARRAY and VT_BYREF are modifier bits OR'ed onto a base tag, so VT_ARRAY |
        /// VT_I4 is 0x2003.
        /// </summary>
        VT_EMPTY = 0, VT_NULL = 1, VT_I2 = 2, VT_I4 = 3, VT_R4 = 4, VT_R8 = 5, VT_CY = 6, VT_DATE = 7,
        VT_BSTR = 8, VT_DISPATCH = 9, VT_ERROR = 10, VT_BOOL = 11, VT_VARIANT = 12, VT_UNKNOWN = 13,
        VT_DECIMAL = 14, VT_I1 = 16, VT_UI1 = 17, VT_UI2 = 18, VT_UI4 = 19, VT_I8 = 20, VT_UI8 = 21,
        VT_INT = 22, VT_UINT = 23, VT_VOID = 24, VT_HRESULT = 25, VT_PTR = 26, VT_SAFEARRAY = 27,
        VT_CARRAY = 28, VT_USERDEFINED = 29, VT_LPSTR = 30, VT_LPWSTR = 31, VT_RECORD = 36,
        VT_INT_PTR = 37, VT_UINT_PTR = 38, VT_FILETIME = 64, VT_BLOB = 65, VT_STREAM = 66,
        VT_STORAGE = 67, VT_STREAMED_OBJECT = 68, VT_STORED_OBJECT = 69, VT_BLOB_OBJECT = 70,
        VT_CF = 71, VT_CLSID = 72, VT_VERSIONED_STREAM = 73, VT_BSTR_BLOB = 0xfff,
        VT_VECTOR = 0x1000, VT_ARRAY = 0x2000, VT_BYREF = 0x4000, VT_RESERVED = 0x8000, VT_ILLEGAL = 0xffff
    }
}
