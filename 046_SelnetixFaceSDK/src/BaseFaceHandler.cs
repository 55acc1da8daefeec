/*
 * Pulls frames from a camera capture and, for each grabbed frame, runs either SDK face recognition
 * or OpenCV face tracking on a worker task. A brand subclass creates CaptureObj and subscribes
 * either CaptureObj_ImageGrabbed for recognition or CaptureObj_ImageGrabbed2 for tracking. Each
 * handler first runs StartAction once and then reads the current frame. Recognition matches are
 * raised through FaceRecognitionNotify as FaceRecognitionArgs, while tracking pushes the annotated
 * frame into BindPictureBox on the UI thread. The isRun and isTracking flags drop frames that
 * arrive while an earlier one is still being processed, and Dispose sets IsHMStop and waits for
 * both flags to clear before stopping the capture.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading.Tasks;
using Selnetix.Comm;
using Selnetix.DataStructure;
using Emgu.CV;
using Emgu.CV.Structure;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using Selnetix.Config;
using Selnetix.Comm.Helper;
using Selnetix.Face.SDK.OpenCV;
using Emgu.CV.CvEnum;

namespace Selnetix.Face.SDK
{
    /// <summary>
    /// 人脸处理基类
    /// </summary>
    public class BaseFaceHandler
    {
        #region 人脸识别
        /// <summary>
        /// Carries one recognition event. FaceInfo holds the detection time, the camera and the
        /// matched face IDs with their similarity.
        /// </summary>
        public class FaceRecognitionArgs : EventArgs
        {
            /// <summary>
            /// 带人脸ID的人脸检测信息
            /// </summary>
            public FaceDetectionInfo FaceInfo
            {
                get;
                set;
            }

            /// <summary>
            /// 构造
            /// </summary>
            /// <param name="m_FaceInfo">人脸识别实例</param>
            public FaceRecognitionArgs(FaceDetectionInfo m_FaceInfo)
            {
                FaceInfo = m_FaceInfo;
            }

            /// <summary>
            /// 构造
            /// </summary>
            /// <param name="faceID">人脸识别结果</param>
            /// <param name="video">识别到的摄像头</param>
            public FaceRecognitionArgs(AmIdentifyResult[] faceID, Video video)
            {
                // Builds FaceInfo from raw SDK results, turning each faceId character buffer into
                // a string key mapped to its similarity. A repeated ID keeps the first similarity
                // seen, so results A/0.8 then A/0.9 leave A mapped to 0.8. DTime is the moment the
                // args are built, not the frame's capture time.
                FaceInfo = new FaceDetectionInfo();
                FaceInfo.DTime = DateTime.Now;
                FaceInfo.FaceIDList = new System.Collections.Generic.Dictionary<string, double>();
                foreach (AmIdentifyResult f in faceID)
                {
                    string fStr = new string(f.faceId.data);
                    if (!FaceInfo.FaceIDList.ContainsKey(fStr))
                        FaceInfo.FaceIDList.Add(fStr, f.similarity);
                }
                FaceInfo.Video = video;
            }
        }

        /// <summary>
        /// 人脸识别委托
        /// </summary>
        /// <param name="e"></param>
        public delegate void FaceRecognitionDelegate(FaceRecognitionArgs e);

        /// <summary>
        /// 人脸识别可用
        /// </summary>
        bool isRun = false;

        /// <summary>
        /// 人脸位置追踪可用
        /// </summary>
        bool isTracking = false;

        /// <summary>
        /// 开始时执行
        /// </summary>
        public Action StartAction
        {
            get;
            set;
        }

        /// <summary>
        /// 取图像任务
        /// </summary>
        public Capture CaptureObj
        {
            get;
            set;
        }

        /// <summary>
        /// 当前选中的摄像头
        /// </summary>
        public Video CurrentVideo
        {
            get;
            set;
        }

        /// <summary>
        /// 摄像头来源
        /// </summary>
        public virtual VideoBrand Brand
        {
            // The base handler reports Unknown; brand subclasses override this.
            get { return VideoBrand.Unknown; }
        }

        /// <summary>
        /// 是否初始化
        /// </summary>
        public bool IsInit
        {
            get;
            private set;
        }

        /// <summary>
        /// 是否已停止
        /// </summary>
        public bool IsHMStop
        {
            get;
            set;
        }

        /// <summary>
        /// 绑定的图片框
        /// </summary>
        public PictureBox BindPictureBox
        {
            get;
            set;
        }

        /// <summary>
        /// Only stores the camera. No capture is opened until a subclass's CreateFaceRecognition or
        /// StartFaceTracking runs.
        /// </summary>
        public BaseFaceHandler(Video video)
        {
            CurrentVideo = video;
        }

        /// <summary>
        /// 人脸识别事件
        /// </summary>
        public event FaceRecognitionDelegate FaceRecognitionNotify;

        /// <summary>
        /// 触发人脸识别事件
        /// </summary>
        /// <param name="e"></param>
        public void OnFaceRecognitionNotify(FaceRecognitionArgs faceArgs)
        {
            // When raised from FaceRecognitionTask, subscribers run on that worker task's thread,
            // not on the UI thread.
            if (FaceRecognitionNotify != null)
            {
                FaceRecognitionNotify(faceArgs);
            }
        }

        /// <summary>
        /// 人脸识别时间
        /// </summary>
        DateTime dtime = DateTime.Now;

        DateTime dtime2 = DateTime.Now;

        /// <summary>
        /// 首次识别不受间隔限制
        /// </summary>
        bool first = true;

        /// <summary>
        /// 计算实时人脸分析结果图片的帧率
        /// </summary>
        Stopwatch watch = new Stopwatch();

        /// <summary>
        /// 人脸识别摄像头任务
        /// </summary>
        private void FaceRecognitionTask()
        {
            // Runs once per grabbed frame. The isRun check makes a frame that arrives while
            // another is being recognised return at once rather than queue, and IsHMStop makes
            // every call exit after Dispose has begun.
            try
            {
                if (isRun || IsHMStop)
                {
                    return;
                }

                isRun = true;
                if (StartAction != null)
                {
                    // StartAction is a one-shot hook that runs on the first frame handled and is
                    // then cleared. It is the same property the tracking path reads, so whichever
                    // path handles a frame first runs it.
                    StartAction.Invoke();
                    StartAction = null;
                }
                if (CaptureObj != null)
                {
                    // first is true only until the first recognition attempt, so later frames
                    // follow the interval test below.
                    if (SystemSettingConfig.Single.UseFace && CurrentVideo.UseFaceRecognition)
                    {
                        Mat frame = new Mat();
                        // Retrieve reads the frame the capture has just grabbed. A false result or
                        // a missing bitmap is logged and that frame is skipped.
                        bool readRes = CaptureObj.Retrieve(frame, 0);
                        if (readRes && frame.Bitmap != null)
                        {
                            // Example with FaceRecognitionInterval 5: a match at t=0 sets dtime,
                            // frames up to t=5 are skipped, and from just past 5 s frames are
                            // tried again. dtime moves only on a match, so while nobody is
                            // recognised every frame is sent to the SDK.
                            if ((DateTime.Now - dtime).TotalSeconds > CurrentVideo.FaceRecognitionInterval || first)////只有当今间大于配置中的时候才检测
                            {
                                first = false;
                                int width = 0, height = 0, format = 0, count = 0;
                                AmIdentifyResult[] faceID = new AmIdentifyResult[1];
                                // FaceThreshold is divided by 100 into a 0 to 1 score rounded to
                                // one decimal, so 72 becomes 0.72 and then 0.7.
                                double threshold = Math.Round((double)(SystemSettingConfig.Single.FaceThreshold / 100f), 1);
                                // The conversion fills in width, height and format, which must
                                // reach the SDK unchanged together with the BGR bytes.
                                byte[] bgrData = ImageHelper.GetBGRFromBitmap(frame.Bitmap, ref width, ref height, ref format);

                                int ret = RSFaceSDK.AmRecognizeFaceFromImage(bgrData, width, height, format, (float)threshold, 7, faceID, out count);
                                // faceID.Length is always 1 because of the allocation above, so
                                // count decides whether a match was returned.
                                if (ret == 0 && count > 0 && faceID.Length > 0)
                                {
                                    Log.WriteLog("检测到人脸 标识：" + new string(faceID[0].faceId.data), LogLevel.Error);
                                    OnFaceRecognitionNotify(new FaceRecognitionArgs(faceID, CurrentVideo));
                                    dtime = DateTime.Now;
                                }
                            }
                        }
                        else
                        {
                            Log.WriteLog(string.Format("未抓到帧图 摄像头：{0}", CurrentVideo.IP), LogLevel.Error);
                        }
                        // The Mat is created per frame, so it is disposed here on both the matched
                        // path and the failed-read path.
                        frame.Dispose();
                    }
                    else
                    {
                        // Reached when face use is off globally or for this camera, including
                        // after Stop has cleared UseFaceRecognition. Each grabbed frame then
                        // writes one log line.
                        Log.WriteLog(string.Format("摄像头 名称：{0} 、标识：{1}、退出人脸识别", CurrentVideo.Name, CurrentVideo.Identity), LogLevel.Error);
                    }
                    // The sleep runs while isRun is still set, so frames grabbed during these 10
                    // ms are dropped as well.
                    Thread.Sleep(10);
                }
                isRun = false;
            }
            catch (Exception ex)
            {
                // Clearing isRun on failure lets the next grabbed frame run. Without it,
                // recognition would stop and Dispose would wait forever.
                isRun = false;
                Log.WriteLog(string.Format("人脸识别图像时异常 摄像头标识：{0} 原因：{1}", CurrentVideo.Identity, ex.Message), LogLevel.Error);
            }
        }

        /// <summary>
        /// 释放摄像头资源
        /// </summary>
        public void Dispose()
        {
            // Without a capture nothing happens and IsHMStop stays false.
            if (CaptureObj != null)
            {
                // IsHMStop is set first so tasks already queued return at once. Both frame
                // handlers are then detached so no new tasks start.
                IsHMStop = true;
                CaptureObj.ImageGrabbed -= CaptureObj_ImageGrabbed;
                CaptureObj.ImageGrabbed -= CaptureObj_ImageGrabbed2;
                // Polls every 20 ms until any in-flight recognition or tracking task has cleared
                // its flag, blocking the calling thread in the meantime; only then is the capture
                // stopped.
                do
                {
                    //等待线程终止
                    Thread.Sleep(20);
                } while (isRun || isTracking || !IsHMStop);
                CaptureObj.Stop();
            }
        }

        /// <summary>
        /// 重置人脸识别
        /// </summary>
        /// <param name="oldPersonnel"></param>
        /// <param name="newPersonnel"></param>
        public void ResetFaceRecognitionHandler(Personnel oldPersonnel, Personnel newPersonnel)
        {

        }

        /// <summary>
        /// 创建人员识别
        /// </summary>
        public virtual void CreateFaceRecognition()
        {

        }

        /// <summary>
        /// 开始人员追踪
        /// </summary>
        public virtual void StartFaceTracking()
        {

        }

        /// <summary>
        /// 结束人脸追踪
        /// </summary>
        public virtual void StopFaceTracking()
        {
            // Tracking ends by full disposal, so this handler receives no more frames afterwards.
            Dispose();
        }

        /// <summary>
        /// 停止摄像头
        /// </summary>
        public virtual void Stop()
        {
            // Clearing UseFaceRecognition sends tasks still running down their exit branch. The
            // flag is written on the Video object this handler holds, so any other holder of that
            // same object sees it change.
            if (CaptureObj != null)
            {
                CurrentVideo.UseFaceRecognition = false;
                CaptureObj.Dispose();
            }
        }
        #endregion

        #region 人脸位置展示
        /// <summary>
        /// Each frame starts a new task, and throttling is left to the isRun guard in
        /// FaceRecognitionTask.
        /// </summary>
        protected virtual void CaptureObj_ImageGrabbed(System.Object sender, EventArgs arg)
        {
            Task.Factory.StartNew(() =>
            {
                FaceRecognitionTask();
            });
        }

        protected virtual void CaptureObj_ImageGrabbed2(System.Object sender, EventArgs arg)
        {
            Task.Factory.StartNew(() =>
            {
                try
                {
                    // Uses the same guard pattern as recognition but on isTracking, so tracking
                    // and recognition never block each other.
                    if (isTracking || IsHMStop)
                    {
                        return;
                    }

                    isTracking = true;
                    if (StartAction != null)
                    {
                        StartAction.Invoke();
                        StartAction = null;
                    }
                    if (CaptureObj != null)
                    {
                        if (SystemSettingConfig.Single.UseFace && CurrentVideo.UseFaceRecognition)
                        {
                            Mat frame = new Mat();
                            bool readRes = CaptureObj.Retrieve(frame, 0);
                            // Frames are only analysed while a picture box is bound; without one
                            // they are read and discarded.
                            if (readRes && frame.Bitmap != null && BindPictureBox != null)
                            {
                                // The previous image is disposed on the UI thread after the new
                                // one is set so each frame does not leak a GDI bitmap.

                                ///处理图片
                                FaceDetectedObj detectedObj = OpenCVHelper.Single.FaceRecognize(frame);
                                // FaceRecognize returns null while another frame is being
                                // processed, so the picture box keeps its current image until the
                                // next frame that gets through.
                                Bitmap newImg = detectedObj != null ? detectedObj.originalImg.Bitmap : null;
                                if (newImg != null)
                                {
                                    // Copying the box into a local makes the UI callback update
                                    // the box bound at this moment, even if BindPictureBox changes
                                    // before it runs.
                                    PictureBox box = BindPictureBox;
                                    // BeginInvoke queues the image swap on the UI thread without
                                    // waiting for it to finish.
                                    box.BeginInvoke(new Action(() =>
                                    {
                                        Image oldImg = box.Image;
                                        box.Image = newImg;
                                        if (oldImg != null)
                                        {
                                            oldImg.Dispose();
                                        }
                                    }));
                                }
                            }
                            frame.Dispose();
                        }
                        Thread.Sleep(10);
                    }
                    isTracking = false;
                }
                catch (Exception ex)
                {
                    // As in recognition, clearing the flag on failure keeps later frames and
                    // Dispose from stalling.
                    isTracking = false;
                    Log.WriteLog(string.Format("检测人脸框异常 摄像头：{0} 原因：{1}", CurrentVideo.Identity, ex.Message), LogLevel.Error);
                }
            });
        }
        #endregion
    }

    #region 帧率计算
    /// <summary>
    /// Averages frame times over a window of up to 20 calls and returns frames per second. After
    /// the 20th call the sums are reset, so the next call starts a fresh window.
    /// </summary>
    public class FPS
    {
        int cnt;

        double tot_ms;

        public FPS()
        {
            cnt = 0;
            tot_ms = 0.0;
        }

        public int GetFPS(int ms)
        {
            cnt++;
            tot_ms += ms;

            int FPS;
            // An average of essentially 0 ms reports 1000 instead of dividing by zero. Otherwise,
            // calls with 30 ms and 50 ms average 40 ms, which gives 1000 / 40 = 25 FPS.
            if (tot_ms / cnt < 0.00000001)
                FPS = 1000;
            else
                FPS = Convert.ToInt32(1000 / (tot_ms / cnt));

            if (cnt == 20)
            {
                cnt = 0;
                tot_ms = 0.0;
            }
            return FPS;
        }
    }
    #endregion
}
