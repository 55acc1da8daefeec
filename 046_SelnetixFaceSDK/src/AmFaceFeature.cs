/*
 * Holds face feature bytes, marshalled inline as a fixed 2008-byte array.
 */
using System.Runtime.InteropServices;

namespace Selnetix.Face.SDK
{
    ///--人脸特征数据
    public struct AmFaceFeature
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2008)]
        public byte[] data;
    }
}
