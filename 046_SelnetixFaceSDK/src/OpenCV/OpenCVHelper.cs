/*
 * Detects faces in a frame with a cascade classifier and paints corner brackets, a translucent
 * fill and a text label over each one. A lazily created singleton holds the classifier loaded from
 * Face/face.xml under the application path. Its IsRun flag makes FaceRecognize return null while
 * another frame is in progress. GetFaceRectangle converts the frame to equalised grey and runs
 * multi-scale detection. FaceRecognize calls it and draws onto the returned frame's bitmap, which
 * the tracking handler then shows.
 */
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.Config;
using Emgu.CV;
using Emgu.CV.CvEnum;
using Emgu.CV.Structure;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Selnetix.Face.SDK.OpenCV
{
    #region 实体类
    /// <summary>
    /// Result of one detection pass. originalImg is the input Mat itself, facesRectangle is set by
    /// GetFaceRectangle even when empty, and names starts out empty.
    /// </summary>
    public class FaceDetectedObj
    {
        /// <summary>
        /// 截取图片
        /// </summary>
        public Mat originalImg;

        /// <summary>
        /// 人脸位置集合
        /// </summary>
        public List<System.Drawing.Rectangle> facesRectangle;

        /// <summary>
        /// 人脸姓名
        /// </summary>
        public List<string> names = new List<string>();
    }
    #endregion

    /// <summary>
    /// 人脸识别辅助类
    /// </summary>
    public class OpenCVHelper
    {
        #region 变量
        /// <summary>
        /// 单例
        /// </summary>
        private static OpenCVHelper m_Single;
        #endregion

        #region 属性
        /// <summary>
        /// 单例
        /// </summary>
        public static OpenCVHelper Single
        {
            get
            {
                // The classifier is created together with the singleton, so the model file is read
                // only on first access.
                if (m_Single == null)
                {
                    m_Single = new OpenCVHelper();
                    m_Single.m_CascadeClassifier = new CascadeClassifier(Path.Combine(PathHelper.AppPath, "Face", "face.xml"));
                }
                return m_Single;
            }
        }

        /// <summary>
        /// 是否正在执行
        /// </summary>
        public bool IsRun
        {
            get;
            private set;
        }

        /// <summary>
        /// 人脸模型引擎
        /// </summary>
        public CascadeClassifier m_CascadeClassifier
        {
            get;
            private set;
        }
        #endregion

        #region 方法

        /// <summary>
        /// 根据emguImage获取所有的人脸框
        /// </summary>
        /// <param name="emguImage">当前帧图像</param>
        /// <returns></returns>
        public FaceDetectedObj GetFaceRectangle(Mat emguImage)
        {
            FaceDetectedObj obj = new FaceDetectedObj();
            // The input Mat is stored by reference, not copied.
            obj.originalImg = emguImage;
            List<Rectangle> faces = new List<Rectangle>();
            try
            {
                using (UMat gray = new UMat())
                {
                    //将彩色图改成灰度图
                    CvInvoke.CvtColor(emguImage, gray, ColorConversion.Bgr2Gray);
                    //将获取的帧全部初始化为相应的平均值
                    CvInvoke.EqualizeHist(gray, gray);
                    // Uses a scale step of 1.1, requires at least 10 neighbouring hits per face,
                    // and sets a 20x20 minimum with no maximum size. A face narrower than 20 px is
                    // not reported, and the high neighbour count trades missed faces for fewer
                    // false boxes.
                    Rectangle[] detected = m_CascadeClassifier.DetectMultiScale(gray, 1.1, 10, new Size(20, 20), Size.Empty);
                    if (detected != null && detected.Length > 0)
                    {
                        faces.AddRange(detected);
                    }
                }
            }
            catch
            {
            }
            // Any detection error leaves the list empty, so callers get a frame with no faces
            // rather than an exception.
            obj.facesRectangle = faces;
            return obj;
        }

        /// <summary>
        /// 判断当前帧是否有人在，如果有的话进行人脸部分切割
        /// </summary>
        /// <param name="emguImage">当前帧图像</param>
        /// <returns></returns>
        public FaceDetectedObj FaceRecognize(Mat emguImage)
        {
            try
            {
                // IsRun is one flag shared by every caller of the singleton, so a concurrent call,
                // even for another camera, gets null instead of waiting.
                if (IsRun)
                {
                    return null;
                }
                IsRun = true;
                //获取人脸框
                FaceDetectedObj detectedObj = GetFaceRectangle(emguImage);
                //截图需要转成灰度图
                Image<Gray, Byte> gray_image = detectedObj.originalImg.ToImage<Gray, Byte>();

                //将截取的图片绘制在原始图片对应的人脸框位置中
                using (Graphics g = Graphics.FromImage(detectedObj.originalImg.Bitmap))
                {
                    // Each face gets four L-shaped corners made of 4 px white lines about 33 to 35
                    // px long, drawn inward from the box's corners.
                    foreach (var face in detectedObj.facesRectangle)
                    {
                        g.DrawLine(new System.Drawing.Pen(Color.White, 4F), face.Left + 2, face.Top, face.Left + 2, face.Top + 33);
                        g.DrawLine(new System.Drawing.Pen(Color.White, 4F), face.Left, face.Top, face.Left + 35, face.Top);

                        g.DrawLine(new System.Drawing.Pen(Color.White, 4F), face.Left + 2, face.Bottom, face.Left + 2, face.Bottom - 33);
                        g.DrawLine(new System.Drawing.Pen(Color.White, 4F), face.Left, face.Bottom, face.Left + 33, face.Bottom);

                        g.DrawLine(new System.Drawing.Pen(Color.White, 4F), face.Right - 2, face.Top, face.Right - 2, face.Top + 33);
                        g.DrawLine(new System.Drawing.Pen(Color.White, 4F), face.Right, face.Top, face.Right - 33, face.Top);

                        g.DrawLine(new System.Drawing.Pen(Color.White, 4F), face.Right - 2, face.Bottom, face.Right - 2, face.Bottom - 33);
                        g.DrawLine(new System.Drawing.Pen(Color.White, 4F), face.Right, face.Bottom, face.Right - 33, face.Bottom);

                        SolidBrush solidBrush = new SolidBrush(Color.FromArgb(60, 255, 255, 255));

                        SolidBrush textBrush = new SolidBrush(Color.FromArgb(180, 255, 255, 255));

                        // The label area is inset from the face box: a face at (100, 50) sized
                        // 80x80 gives (104, 52) sized 74x76. The fill at alpha 60 and the text at
                        // alpha 180 both use this area.
                        Rectangle textRectangle = new Rectangle(face.X + 4, face.Y + 2, face.Width - 6, face.Height - 4);

                        g.FillRectangle(solidBrush, textRectangle);

                        g.DrawRectangle(new System.Drawing.Pen(Color.Transparent), textRectangle);

                        // The text starts at the inset area's top-left corner in an 8-point font.
                        g.DrawString("SELNETIX", new System.Drawing.Font(new System.Drawing.FontFamily("Microsoft Yahei"), 8F), textBrush, textRectangle.X, textRectangle.Y);

                        Image<Gray, byte> faceCrop = gray_image.Copy(face).Resize(100, 100, Inter.Cubic);

                        //灰度处理
                        faceCrop._EqualizeHist();
                        
                        GC.Collect();
                    }
                }

                // IsRun is reset here on success, and in the catch block after an exception.
                IsRun = false;
                // The caller reads originalImg.Bitmap from this object to display the annotated
                // frame.
                return detectedObj;
            }
            catch (Exception ex)
            {
                Log.WriteLog("执行人脸追踪异常 原因：" + ex.Message, LogLevel.Error);
                IsRun = false;
                return null;
            }
        }
        #endregion
    }
}
