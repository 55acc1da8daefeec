// Stand-in for Emgu.CV, the .NET wrapper over the native OpenCV library. Neither Emgu.CV nor
// OpenCV's native library is served by a registry this build reaches, so this holds only what
// the callers (046_SelnetixFaceSDK) use. It has no image engine and opens no camera stream:
// a Capture never delivers a frame (Retrieve gives false, ImageGrabbed is never raised), a Mat is
// empty (Bitmap is null), and every operation that needs OpenCV's pixel code throws
// PlatformNotSupportedException, so the callers' own error paths run.
using System;
using System.Drawing;
using System.IO;
using Emgu.CV.CvEnum;

namespace Emgu.CV
{
    /// <summary>可作输入的数组</summary>
    public interface IInputArray
    {
    }

    /// <summary>可作输出的数组</summary>
    public interface IOutputArray
    {
    }

    /// <summary>可作输入输出的数组</summary>
    public interface IInputOutputArray : IInputArray, IOutputArray
    {
    }

    internal static class NoEngine
    {
        internal static PlatformNotSupportedException Error()
        {
            return new PlatformNotSupportedException("Emgu.CV stand-in: the native OpenCV library is not available here.");
        }
    }

    /// <summary>
    /// 图像矩阵（替身）：总是空的，没有像素数据
    /// </summary>
    public class Mat : IInputOutputArray, IDisposable
    {
        /// <summary>
        /// 位图；空矩阵没有图像，为 null
        /// </summary>
        public Bitmap Bitmap
        {
            get { return null; }
        }

        /// <summary>
        /// 转成 Image；需要 OpenCV
        /// </summary>
        public Image<TColor, TDepth> ToImage<TColor, TDepth>() where TColor : struct
        {
            throw NoEngine.Error();
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// 图像矩阵（OpenCL）（替身）：总是空的
    /// </summary>
    public class UMat : IInputOutputArray, IDisposable
    {
        public void Dispose()
        {
        }
    }

    /// <summary>
    /// 带颜色与深度类型的图像（替身）：像素运算需要 OpenCV
    /// </summary>
    public class Image<TColor, TDepth> : IInputOutputArray, IDisposable where TColor : struct
    {
        /// <summary>截取区域</summary>
        public Image<TColor, TDepth> Copy(Rectangle roi)
        {
            throw NoEngine.Error();
        }

        /// <summary>缩放</summary>
        public Image<TColor, TDepth> Resize(int width, int height, Inter interpolationType)
        {
            throw NoEngine.Error();
        }

        /// <summary>直方图均衡（就地）</summary>
        public void _EqualizeHist()
        {
            throw NoEngine.Error();
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// OpenCV 函数入口（替身）
    /// </summary>
    public static class CvInvoke
    {
        /// <summary>颜色空间转换</summary>
        public static void CvtColor(IInputArray src, IOutputArray dst, ColorConversion code, int dstCn = 0)
        {
            throw NoEngine.Error();
        }

        /// <summary>直方图均衡</summary>
        public static void EqualizeHist(IInputArray src, IOutputArray dst)
        {
            throw NoEngine.Error();
        }
    }

    /// <summary>
    /// 级联分类器（替身）：与真库一样，模型文件不存在时构造即抛出；检测需要 OpenCV
    /// </summary>
    public class CascadeClassifier : IDisposable
    {
        public CascadeClassifier(string fileName)
        {
            if (!File.Exists(fileName))
            {
                throw new FileNotFoundException("File '" + fileName + "' not found", fileName);
            }
        }

        /// <summary>多尺度检测</summary>
        public Rectangle[] DetectMultiScale(IInputArray image, double scaleFactor = 1.1, int minNeighbors = 3, Size minSize = default(Size), Size maxSize = default(Size))
        {
            throw NoEngine.Error();
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// 视频采集（替身）：不打开任何流，永远取不到帧
    /// </summary>
    public class Capture : IDisposable
    {
        public Capture(string fileName)
        {
        }

        /// <summary>抓到一帧时触发；这里永远不会触发</summary>
        public event EventHandler ImageGrabbed;

        /// <summary>开始抓帧</summary>
        public void Start()
        {
        }

        /// <summary>停止抓帧</summary>
        public void Stop()
        {
        }

        /// <summary>取出当前帧；没有帧，返回 false</summary>
        public bool Retrieve(IOutputArray image, int flag = 0)
        {
            return false;
        }

        public void Dispose()
        {
        }
    }
}

namespace Emgu.CV.CvEnum
{
    /// <summary>颜色空间转换类型</summary>
    public enum ColorConversion
    {
        Bgr2Gray = 6,
    }

    /// <summary>插值方式</summary>
    public enum Inter
    {
        Cubic = 2,
    }
}

namespace Emgu.CV.Structure
{
    /// <summary>灰度颜色</summary>
    public struct Gray
    {
    }
}
