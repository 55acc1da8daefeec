/*
 * Defines the shared data layout and status codes for the native face recognition library, with
 * every struct laid out sequentially and marshalled as ANSI so that its memory matches what the
 * native calls read and write. A face ID travels as a fixed-length character buffer. Detection
 * settings are a flat block of floats. Each match result pairs a face ID with a similarity score.
 */
using System.Runtime.InteropServices;

namespace Selnetix.Face.SDK
{
    /// <summary>
    /// Buffer sizes used as marshalling constants; they are cast to int where an attribute needs a
    /// constant.
    /// </summary>
    internal enum DataLength
    {
        FACEID_LENGTH                   = 48,        //人脸ID长度
        FEATURE_LENGTH                  = 2008,     //人脸特征长度
    };
    
    //错误码
    public enum ErrorCode
    {
        /// <summary>
        /// Zero means success. Failures are negative and grouped by value: -1 to -4 for general
        /// faults, -257 to -265 for license-file problems, and -513 to -519 for handle, input and
        /// face-store problems.
        /// </summary>
        Successed                       = 0,       //执行成功
        InteriorError                   = -1,      //内部错误
        IllegalCmd                      = -2,      //非法参数
        InvalidModel                    = -3,      //非法模型
		LoadDllError                    = -4,      //非法Dll
        NoFindAuthorize                 = -257,    //没有找到授权文件
        CreateAuthorizeErr              = -258,    //创建授权文件出错
        OpenAuthorizeErr                = -259,    //打开授权文件出错
        ReadAuthorizeErr                = -260,    //读授权文件信息出错
        WriteAuthorizeErr               = -261,    //写授权文件信息出错
        AuthorizeDamage                 = -262,    //授权文件信息被破坏
        AuthorizeExpire                 = -263,    //授权过期
        AuthorizeTimeErr                = -264,    //系统时间被修改
        IllegalMachine                  = -265,    //非法机器码
        InvalidHandler                  = -513,    //该函数无效SDK
        InvalidParam                    = -514,    //无效的参数
        InvalidImage                    = -515,    //无效的图片
        NoCheckedFace                   = -516,    //未检测到人脸
        SaveFaceErr                     = -517,    //保存人脸信息出错
        GetFaceErr                      = -518,    //获取人脸信息出错
        FaceToplimit                    = -519,    //超出系统人脸上限
    };

    //人脸ID定义
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct AmFaceId
    {
        /// <summary>
        /// ByValArray with SizeConst embeds 48 elements inline instead of a pointer; under
        /// CharSet.Ansi each char becomes one byte, so the native side sees 48 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray,SizeConst=(int)DataLength.FACEID_LENGTH)]
        public char[] data;
    }

    //人脸检测参数
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct AmFaceParam
    {
        /// <summary>
        /// Sequential layout makes field order part of the native contract, so reordering these
        /// floats changes what the library reads.
        /// </summary>
        public float minFaceSizeThreshold;
        public float rollThreshold;
        public float yawThreshold;
        public float pitchThreshold;
        public float confidenceScoreThreshold;
        public float landmarkScoreThreshold;
        public float scaleFactorThreshold;
    }

    //识别结果
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct AmIdentifyResult
    {
        /// <summary>
        /// The ID is embedded inline, so each result holds the 48-byte ID followed by a 4-byte
        /// float.
        /// </summary>
        public AmFaceId faceId;
        public float similarity;
    }
}
