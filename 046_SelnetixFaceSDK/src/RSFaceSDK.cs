/*
 * Exposes the native face recognition library as static P/Invoke declarations, all using stdcall
 * and all loaded from the relative path Face\AmFaceRecognize.dll. Every entry point except the
 * version query returns an Int32 status, which callers compare with the ErrorCode values, where
 * zero means success. Data comes back through out parameters instead of return values. These
 * declarations add no checks and keep no state of their own, so any required call order, such as
 * initializing the library before other calls and releasing it at the end, must be kept by the
 * callers.
 */
using System;
using System.Runtime.InteropServices;

namespace Selnetix.Face.SDK
{
    /// <summary>
    /// Structs passed by ref go to the library as pointers to their marshalled copies. Image
    /// buffers go as a pointer to the first byte, with width, height and pitch describing their
    /// layout. For the two recognize calls, the caller allocates the results array, and count gives
    /// its length to the library. Because the array is marked Out, entries are copied back after
    /// the call, and resultsCount reports how many are filled. For example, a five-slot array with
    /// two matches yields resultsCount 2. AmGetVersion returns a raw pointer that the caller must
    /// convert.
    /// </summary>
    public static class RSFaceSDK
    {
        //初始化
        [DllImport(@"Face\AmFaceRecognize.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, EntryPoint = "AmInitializeFaceRecognizeSDK")]
        public static extern Int32 AmInitializeFaceRecognizeSDK();
        
        //反初始化
        [DllImport(@"Face\AmFaceRecognize.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, EntryPoint = "AmReleaseFaceRecognizeSDK")]
        public static extern Int32 AmReleaseFaceRecognizeSDK();



        /// <summary>
        /// 获取SDK版本信息
        /// </summary>
        [DllImport(@"Face\AmFaceRecognize.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, EntryPoint = "AmGetVersion")]
        public static extern IntPtr AmGetVersion();


        /// <summary>
        /// 设置人脸检测参数
        /// </summary>
        [DllImport(@"Face\AmFaceRecognize.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, EntryPoint = "AmSetDetectParam")]
        public static extern Int32 AmSetDetectParam(ref AmFaceParam param);


        /// <summary>
        /// 从图像注册人脸（读取人脸特征并保存）。
        /// </summary>
        [DllImport(@"Face\AmFaceRecognize.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, EntryPoint = "AmRegisterFaceImage")]
        public static extern Int32 AmRegisterFaceImage([In, MarshalAs(UnmanagedType.LPArray)] Byte[] image, Int32 width, Int32 height, Int32 pitch, out AmFaceId faceId);


        /// <summary>
        /// 从人脸特征注册人脸（保存人脸特征）
        /// </summary>
        [DllImport(@"Face\AmFaceRecognize.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, EntryPoint = "AmRegisterFaceFeature")]
        public static extern Int32 AmRegisterFaceFeature(ref AmFaceFeature faceFeature, out AmFaceId faceId);


        /// <summary>
        /// 删除已经注册的人脸。
        /// </summary>
        [DllImport(@"Face\AmFaceRecognize.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, EntryPoint = "AmDeleteFace")]
        public static extern Int32 AmDeleteFace(ref AmFaceId faceId);


        /// <summary>
        /// 图像识别人脸
        /// </summary>
        [DllImport(@"Face\AmFaceRecognize.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, EntryPoint = "AmRecognizeFaceFromImage")]
        public static extern Int32 AmRecognizeFaceFromImage([In, MarshalAs(UnmanagedType.LPArray)] Byte[] image, Int32 width, Int32 height, Int32 pitch, Single threshold, Int32 count, [Out, MarshalAs(UnmanagedType.LPArray)] AmIdentifyResult[] results, out Int32 resultsCount);


        /// <summary>
        /// 特征识别人脸
        /// </summary>
        [DllImport(@"Face\AmFaceRecognize.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, EntryPoint = "AmRecognizeFaceFromFeature")]
        public static extern Int32 AmRecognizeFaceFromFeature(ref AmFaceFeature faceFeature, Single threshold, Int32 count, [Out, MarshalAs(UnmanagedType.LPArray)] AmIdentifyResult[] results, out Int32 resultsCount);



        /// <summary>
        /// 清空人脸库
        /// </summary>
        [DllImport(@"Face\AmFaceRecognize.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, EntryPoint = "AmClearFaceDatabase")]
        public static extern Int32 AmClearFaceDatabase();


        /// <summary>
        /// 获取人脸库容量
        /// </summary>
        [DllImport(@"Face\AmFaceRecognize.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, EntryPoint = "AmGetFaceDatabaseSize")]
        public static extern Int32 AmGetFaceDatabaseSize(out Int32 faceDatabaseSize);


        /// <summary>
        /// 获取已经注册的人脸数量
        /// </summary>
        [DllImport(@"Face\AmFaceRecognize.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, EntryPoint = "AmGetFacesCount")]
        public static extern Int32 AmGetFacesCount(out Int32 facesCount);
    }
}
