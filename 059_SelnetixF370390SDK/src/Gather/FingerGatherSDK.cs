/*
 * Declares the constants and native entry points the gather code uses. The pis* functions in
 * Ast2600.dll work on an integer context: create it, open a device by ID, read sizes, capture
 * frames, check them and turn them into features, build or match templates, then close and
 * destroy. Every buffer is allocated by the caller and sized from pisGetInfo. The FPCONV_*
 * functions in FpDataConv.dll use the cdecl convention and convert fingerprint data between
 * versions; the two AST2500 functions each take one data buffer.
 */
using System;
using System.Runtime.InteropServices;


namespace Selnetix.F370_390.SDK.Gather 
{
    /// <summary>
    /// 指纹采集封装类
    /// </summary>
    public class FingerGatherSDK
    {
        #region 全局常量
        public const int BI_RGB = 0;         //位图
        public const int BITMAP_SIZE = 391788;

        public const int PROTOCOL_TCPIP = 0;         //通讯协议
        public const int PROTOCOL_UDP = 1;

        /// <summary>
        /// RUN_/RUNERR_ codes form their own set; the helper instead treats 0 as success for every
        /// pis* call it checks.
        /// </summary>
        public const int RUN_SUCCESS = 1;         //返回值列表
        public const int RUNERR_DATAARRAY_END = -7;
        public const int RUNERR_DATAARRAY_NONE = -8;
        public const int RUNERR_DATADOUBLE = -12;
        public const int RUNERR_FPDATAVERSION = -15;
        public const int RUNERR_INVALID_PARAM = -5;
        public const int RUNERR_MANAGEROVER = -14;
        public const int RUNERR_MEMORY = -9;
        public const int RUNERR_MEMORYOVER = -11;
        public const int RUNERR_MIS_PASSWORD = -10;
        public const int RUNERR_NO_OPEN_COMM = -2;
        public const int RUNERR_NON_CARRYOUT = -6;
        public const int RUNERR_NOSUPPORT = 0;
        public const int RUNERR_READ_FAIL = -4;
        public const int RUNERR_UNKNOWNERROR = -1;
        public const int RUNERR_WRITE_FAIL = -3;

        /// <summary>
        /// Both limits are 4; the helper's device enumeration probes the same number of indices.
        /// </summary>
        public const int PISFP_MAX_CONTEXT_COUNTS = 4;  /*该上下文能管理的最大设备数*/
        public const int PISFP_MAX_DEVICE_COUNTS = 4;  /*该设备列表能容纳的最大设备数*/
        /// <summary>
        /// Matches the three feature buffers pisCreateTemplate takes and the three slots the helper
        /// fills.
        /// </summary>
        public const int PISFP_ENROLL_TIMES = 3;  /*注册指纹需要的指纹特征个数*/

        /// <summary>
        /// Valid threshold range is 1–100. The helper passes the default of 44 to
        /// pisSetMatchParameter.
        /// </summary>
        public const int PISFP_MIN_THRESHOLD = 1;
        public const int PISFP_MAX_THRESHOLD = 100;
        public const int PISFP_DEFAULT_THRESHOLD = 44;

        /// <summary>
        /// Valid rotation range is 45–180. The helper passes the minimum of 45.
        /// </summary>
        public const int PISFP_MIN_ROTATION_RANGE = 45;
        public const int PISFP_MAX_ROTATION_RANGE = 180;
        public const int PISFP_DEFAULT_ROTATION_RANGE = 45;

        public const int PISFP_MAX_RAW_IMAGE_RESOLUTION = 1000;
        public const int PISFP_MIN_RAW_IMAGE_RESOLUTION = 125;

        /// <summary>
        /// Same value the helper passes to pisGetDeviceInfo to read the vendor.
        /// </summary>
        public const int PISFP_PARAM_KIND_COMPANY = 1000;

        /// <summary>
        /// The helper's enumeration buffer is this plus 4 bytes.
        /// </summary>
        public const int DEV_ID_LEN = 32;
        public const int FP_WIDTH = 640;
        public const int FP_HEIGHT = 640;

        public const int cnMaxContinuosFpPressCount = 5;//最大指纹连续压下计数
        /// <summary>
        /// Size of the helper's template and conversion records: an 80-byte prefix area plus 1600
        /// data bytes.
        /// </summary>
        public const int FP_DATA_SIZE = 1680;
        #endregion//全局常量

        #region
        [DllImport("AST2500Conv.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, EntryPoint = "AST2500_FromFK")]
        public static extern int AST2500_FromFK(byte[] fpData);
        [DllImport("AST2500Conv.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, EntryPoint = "AST2500_ToFK")]
        public static extern int AST2500_ToFK(byte[] fpData);
        #endregion
        
        //     ----------------------------------ast2600.dll   ------------------------
        [DllImport("Ast2600.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, EntryPoint = "pisAddTptArray")]
        public static extern int pisAddTptArray(int contextID, int templateID, byte[] templateData);

        /// <summary>
        /// Fills imaBuffer with one frame; the buffer must be width × height bytes as reported by
        /// pisGetInfo.
        /// </summary>
        [DllImport("Ast2600.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, EntryPoint = "pisCapture")]
        public static extern int pisCapture(int contextID, byte[] imaBuffer);

        /// <summary>
        /// Results come back through the two ref ints: a finger-present flag and an area value.
        /// </summary>
        [DllImport("Ast2600.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, EntryPoint = "pisCheckFp")]
        public static extern int pisCheckFp(int contextID, byte[] imaBuffer, int imaWidth, int imaHeight, int imaRes, ref int isCheckFp, ref int fpArea);

        [DllImport("Ast2600.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, EntryPoint = "pisClearTptArray")]
        public static extern int pisClearTptArray(int contextID);

        [DllImport("Ast2600.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, EntryPoint = "pisCloseDevice")]
        public static extern int pisCloseDevice(int contextId);

        /// <summary>
        /// Writes the new handle into contextId; the helper treats a handle above 0 as live.
        /// </summary>
        [DllImport("Ast2600.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, EntryPoint = "pisCreateContext")]
        public static extern int pisCreateContext(ref int contextId);

        /// <summary>
        /// Merges three feature buffers into templateData, which is sized by the template size from
        /// pisGetInfo.
        /// </summary>
        [DllImport("Ast2600.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, EntryPoint = "pisCreateTemplate")]
        public static extern int pisCreateTemplate(int contextID, byte[] featureData1, byte[] featureData2, byte[] featureData3, byte[] templateData);

        [DllImport("Ast2600.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, EntryPoint = "pisDeleteAtTptArray")]
        public static extern int pisDeleteAtTptArray(int contextID, int templateID);

        [DllImport("Ast2600.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, EntryPoint = "pisDestroyContext")]
        public static extern int pisDestroyContext(int contextId);

        /// <summary>
        /// The result string is marshaled by ref as an ANSI (LPStr) pointer.
        /// </summary>
        [DllImport("Ast2600.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, EntryPoint = "pisDeviceControl")]
        public static extern int pisDeviceControl(int contextID, string strCmd, [MarshalAs(UnmanagedType.LPStr)] ref string strResult);

        /// <summary>
        /// Fills caller-supplied ID and name buffers for one index; the helper keeps an index only
        /// when this returns 0.
        /// </summary>
        [DllImport("Ast2600.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, EntryPoint = "pisEnumerateDevice")]
        public static extern int pisEnumerateDevice(int devOrderNumber, Byte[] devId, Byte[] devName);

        [DllImport("Ast2600.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, EntryPoint = "pisGetAtTptArray")]
        public static extern int pisGetAtTptArray(int contextID, int templateID, byte[] templateData);

        [DllImport("Ast2600.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, EntryPoint = "pisGetCountTptArray")]
        public static extern int pisGetCountTptArray(int contextID, ref int totalCounts);

        /// <summary>
        /// Writes engine text into engineInfo and reports image width, height, resolution, feature
        /// size and template size.
        /// </summary>
        [DllImport("Ast2600.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, EntryPoint = "pisGetInfo")]
        public static extern int pisGetInfo(int contextId, byte[] engineInfo, ref int imaWidth, ref int imaHeight, ref int imaRes, ref int featureSize, ref int templateSize);

        /// <summary>
        /// The helper passes a feature buffer and treats a zero return as an existing match.
        /// </summary>
        [DllImport("Ast2600.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, EntryPoint = "pisIdentify")]
        public static extern int pisIdentify(int contextID, byte[] queryFeatureData, ref int identifiedTID, byte[] updatedTemplateData, ref int updatedFlag);

        [DllImport("Ast2600.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, EntryPoint = "pisIdentifyTpl")]
        public static extern int pisIdentifyTpl(int contextID, byte[] queryTemplateData, ref int identifiedTID);

        /// <summary>
        /// devId is passed as an ANSI string because of CharSet.Ansi.
        /// </summary>
        [DllImport("Ast2600.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, EntryPoint = "pisOpenDevice")]
        public static extern int pisOpenDevice(int contextId, string devId);

        [DllImport("Ast2600.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, EntryPoint = "pisProcess")]
        public static extern int pisProcess(int contextID, byte[] imaBuffer, int imaWidth, int imaHeight, int imaRes, byte[] featureData);

        [DllImport("Ast2600.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, EntryPoint = "pisProcessImport")]
        public static extern int pisProcessImport(int contextID, byte[] importedImaBuffer, int imaWidth, int imaHeight, int imaRes, byte[] featureData);

        [DllImport("Ast2600.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, EntryPoint = "pisSetAtTptArray")]
        public static extern int pisSetAtTptArray(int contextID, int templateID, byte[] templateData);

        /// <summary>
        /// Valid ranges are given by the PISFP_*_ROTATION_RANGE and *_THRESHOLD constants above.
        /// </summary>
        [DllImport("Ast2600.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, EntryPoint = "pisSetMatchParameter")]
        public static extern int pisSetMatchParameter(int contextID, int rotationRange, int threshold);

        [DllImport("Ast2600.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, EntryPoint = "pisVerify")]
        public static extern int pisVerify(int contextID, byte[] queryFeatureData, byte[] enrollTemplateData, byte[] updatedTemplateData, ref int updatedFlag);

        [DllImport("Ast2600.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, EntryPoint = "pisVerifyTpl")]
        public static extern int pisVerifyTpl(int contextID, byte[] queryTemplateData, byte[] enrollTemplateData);

        [DllImport("Ast2600.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, EntryPoint = "pisGetDeviceInfo")]
        public static extern int pisGetDeviceInfo(int contextID, int param, ref int m_nDeviceCompany);

        /// <summary>
        /// The helper calls this with the values 3/0, 3/1 and 0/1, choosing which by the vendor
        /// value.
        /// </summary>
        [DllImport("Ast2600.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, EntryPoint = "pisLedControl")]
        public static extern int pisLedControl(int contextID, int PISFP_BKLED, int swithType);
        #region FP格式转换SDK
        /// <summary>
        /// Writes into apnFpDataSize the byte size of data for the given version; the helper sizes
        /// its conversion output from it.
        /// </summary>
        [DllImport("FpDataConv.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern int FPCONV_GetFpDataSize(int anFpDataVersion, ref int apnFpDataSize);

        /// <summary>
        /// The helper calls this before every group of FpDataConv calls.
        /// </summary>
        [DllImport("FpDataConv.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern void FPCONV_Init();

        [DllImport("FpDataConv.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern int FPCONV_GetConvDLLModel(Byte[] Model);

        /// <summary>
        /// Converts apSrcFpData from anSrcVer to anDestVer into apDestFpData, which the caller
        /// sizes with FPCONV_GetFpDataSize.
        /// </summary>
        [DllImport("FpDataConv.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern int FPCONV_Convert(int anSrcVer, Byte[] apSrcFpData, int anDestVer, Byte[] apDestFpData);

        /// <summary>
        /// Reads the version and size from a data buffer into two 64-bit ref values.
        /// </summary>
        [DllImport("FpDataConv.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern int FPCONV_GetFpDataVersionAndSize(Byte[] apFpDataBuffer, ref long apnVersion, ref long apnSize);
        #endregion
    }
}
