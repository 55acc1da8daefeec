/*
 * Manages the face-recognition SDK and the per-camera handlers for the process. Init must succeed
 * before StartFaceRecognition does anything. That method builds a brand handler on a background
 * thread, opens its stream, forwards its FaceRecognitionNotify to this helper's own event and
 * caches it in CaptureDic by camera identity under CaptureLock. StartFaceRecognitionForClient does
 * the same for on-screen tracking with a picture box and a start callback. ModifyVideo starts,
 * updates or stops a cached handler when camera settings change. The remaining methods add, delete
 * or clear faces in the SDK face database from personnel records.
 */
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.Config;
using Selnetix.DataStructure;
using Selnetix.Face.SDK.OpenCV;
using Emgu.CV;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Selnetix.Face.SDK
{
    /// <summary>
    /// 人脸识别辅助类
    /// </summary>
    internal class RSFaceHelper
    {
        #region 变量
        /// <summary>
        /// 单例
        /// </summary>
        private static RSFaceHelper m_Single;

        /// <summary>
        /// 人脸识别委托
        /// </summary>
        /// <param name="e"></param>
        public delegate void FaceRecognitionDelegate(BaseFaceHandler.FaceRecognitionArgs e);
        #endregion

        #region 属性
        /// <summary>
        /// 单例
        /// </summary>
        public static RSFaceHelper Single
        {
            get
            {
                // The cache dictionary is created together with the singleton, so CaptureDic is
                // only null if reassigned through its setter.
                if (m_Single == null)
                {
                    m_Single = new RSFaceHelper();
                    m_Single.CaptureDic = new Dictionary<IdentityGUID, BaseFaceHandler>();
                }
                return m_Single;
            }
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
        /// 摄像头进程任务
        /// </summary>
        public Dictionary<IdentityGUID, BaseFaceHandler> CaptureDic
        {
            get;
            set;
        }

        /// <summary>
        /// 易康通服务是否启动
        /// </summary>
        public bool IsYKTServiceExist
        {
            // Recorded during Init only. It is true when a process with that name is running at
            // that moment.
            get;
            private set;
        }
        #endregion

        #region 方法
        /// <summary>
        /// 初始化
        /// </summary>
        public void Init()
        {
            // Without the UseFace setting nothing is initialised and IsInit stays false, which
            // makes StartFaceRecognition refuse every camera.
            if (SystemSettingConfig.Single.UseFace)
            {
                try
                {
                    Process[] ps = Process.GetProcessesByName("Selnetix.YKT.Service");
                    IsYKTServiceExist = (ps != null && ps.Length > 0);

                    // IsInit is set only when the SDK returns 0. Any other code is logged, and
                    // later starts are refused with a log entry.
                    int ret = RSFaceSDK.AmInitializeFaceRecognizeSDK();
                    if (ret != 0)
                    {
                        Log.WriteLog("初始化人脸识别授权失败 错误码：" + ret, LogLevel.Error);
                    }
                    else
                    {
                        Log.WriteLog("初始化人脸识别授权完成", LogLevel.Error);
                        IsInit = true;
                    }
                }
                catch (Exception ex)
                {
                    Log.WriteLog(string.Format("初始化人脸识别辅助类异常 原因：{0}", ex.Message), LogLevel.Error);
                }
            }
        }

        /// <summary>
        /// 释放
        /// </summary>
        public void Release()
        {
            // The SDK is released only after a successful Init. IsInit is not cleared, so a second
            // Release calls the SDK again.
            if (IsInit)
            {
                int ret = RSFaceSDK.AmReleaseFaceRecognizeSDK();
                if (ret != 0)
                {
                    Log.WriteLog("释放人脸识别失败 错误码：" + ret, LogLevel.Error);
                }
            }
        }

        /// <summary>
        /// 开始摄像头进程
        /// </summary>
        /// <param name="video"></param>
        public void StartFaceRecognition(Video video)
        {
            if (SystemSettingConfig.Single.UseFace)
            {
                if (video == null)
                {
                    return;
                }
                if (!IsInit)
                {
                    Log.WriteLog(string.Format("启用人脸识别失败 摄像头名称：{0}，原因：授权文件过期", video.Name), LogLevel.Error);
                    return;
                }

                // The lock guards starting the thread; the CaptureDic.Add inside runs later
                // on that thread and takes the lock again.
                lock (CaptureLock)
                {
                    // Handler creation and stream opening run on a background thread so the caller
                    // is not blocked, and that thread does not keep the process alive at exit.
                    new Thread(new ThreadStart(() =>
                    {
                        BaseFaceHandler captureObj = null;
                        // Brands other than these two leave captureObj null, so nothing is started
                        // or cached.
                        switch (video.Brand)
                        {
                            //hk
                            case VideoBrand.HIK_VISON:
                                {
                                    captureObj = new HIKFaceHandler(video);
                                    break;
                                }
                            //dh
                            case VideoBrand.MELNONEX:
                                {
                                    captureObj = new MelnoNexFaceHandler(video);
                                    break;
                                }
                        }
                        if (captureObj != null)
                        {
                            //启动摄像头拉取实时图像并分析
                            captureObj.CreateFaceRecognition();
                            //事件绑定
                            captureObj.FaceRecognitionNotify += OnFaceRecognitionNotify;
                            //缓存加入
                            lock (CaptureLock)
                            {
                                // If the identity is already cached, the existing handler stays
                                // and the new one is disposed, which stops its just-opened capture
                                // and detaches its frame handlers.
                                if (!CaptureDic.ContainsKey(video.Identity))
                                    CaptureDic.Add(video.Identity, captureObj);
                                else
                                    captureObj.Dispose();
                            }
                        }
                    }))
                    { IsBackground = true }.Start();
                }
            }
        }

        /// <summary>
        /// 启动实时人脸追踪
        /// </summary>
        /// <param name="video"></param>
        /// <param name="pictureBox"></param>
        /// <param name="callback"></param>
        public void StartFaceRecognitionForClient(Video video, PictureBox pictureBox, Action callback)
        {
            // Unlike StartFaceRecognition, this path checks neither UseFace nor IsInit, because
            // tracking uses OpenCV detection rather than the SDK.
            if (video == null)
            {
                return;
            }

            lock (CaptureLock)
            {
                Task.Factory.StartNew(() =>
                {
                    BaseFaceHandler captureObj = null;
                    switch (video.Brand)
                    {
                        //hk
                        case VideoBrand.HIK_VISON:
                            {
                                captureObj = new HIKFaceHandler(video, pictureBox);
                                break;
                            }
                        //dh
                        case VideoBrand.MELNONEX:
                            {
                                captureObj = new MelnoNexFaceHandler(video, pictureBox);
                                break;
                            }
                    }

                    ///启动摄像头拉取实时图像并分析
                    if (captureObj != null)
                    {
                        // The callback becomes the handler's StartAction, so it runs once, on the
                        // task that handles the first grabbed frame.
                        captureObj.StartAction = callback;
                        captureObj.StartFaceTracking();

                        //缓存加入
                        lock (CaptureLock)
                        {
                            // Only the first handler for an identity is stored; a later one for
                            // the same identity is not added to CaptureDic.
                            if (!CaptureDic.ContainsKey(video.Identity))
                                CaptureDic.Add(video.Identity, captureObj);
                        }
                    }
                });
            }
        }

        /// <summary>
        /// 停止实时人脸识别
        /// </summary>
        /// <param name="video"></param>
        public void StopFaceRecognitionForClient(Video video)
        {
            if (video == null)
            {
                return;
            }

            BaseFaceHandler captureObj;
            lock (CaptureLock)
            {
                // Removal and StopFaceTracking both happen under the lock, and StopFaceTracking
                // waits for in-flight frame tasks, so other cache operations block until it
                // returns.
                if (CaptureDic.TryGetValue(video.Identity, out captureObj))
                {
                    CaptureDic.Remove(video.Identity);
                    captureObj.StopFaceTracking();
                    captureObj = null;
                }
            }
        }

        /// <summary>
        /// 停止摄像头进程
        /// </summary>
        /// <param name="video"></param>
        public void StopFaceRecognition(Video video)
        {
            // Only removes the cache entry and does not stop the handler, which is why ModifyVideo
            // calls Stop on it first.
            if (CaptureDic != null)
            {
                if (CaptureDic.ContainsKey(video.Identity))
                {
                    lock (CaptureLock)
                    {
                        CaptureDic.Remove(video.Identity);
                    }
                }
            }
        }

        /// <summary>
        /// 修改人脸识别结果
        /// </summary>
        /// <param name="video"></param>
        public void ModifyVideo(Video video)
        {
            if (SystemSettingConfig.Single.UseFace)
            {
                if (video != null)
                {
                    // There are four outcomes. A cached camera switched from off to on is
                    // restarted, and a cached camera that stays on only gets the new Video. A
                    // cached camera turned off is stopped and removed from the cache, and an
                    // uncached camera that is on gets a new handler. An uncached camera that is
                    // off is left alone.
                    if (CaptureDic.ContainsKey(video.Identity))
                    {
                        // When recognition is switched back on, the cached entry is stopped and
                        // removed first, so StartFaceRecognition can cache the new handler.
                        if (!CaptureDic[video.Identity].CurrentVideo.UseFaceRecognition && video.UseFaceRecognition)
                        {
                            CaptureDic[video.Identity].Stop();
                            StopFaceRecognition(video);
                            // StartFaceRecognition caches from its own thread, so the entry
                            // reappears only after the new stream has been opened.
                            StartFaceRecognition(video);
                        }
                        else
                        {
                            // Running tasks read CurrentVideo on every frame, so new settings such
                            // as FaceRecognitionInterval apply from the next frame.
                            CaptureDic[video.Identity].CurrentVideo = video;
                            if (!video.UseFaceRecognition)
                            {
                                CaptureDic[video.Identity].Stop();
                                StopFaceRecognition(video);
                            }
                        }
                    }
                    else if (video.UseFaceRecognition)
                    {
                        StartFaceRecognition(video);
                    }
                }
            }
        }
        #endregion

        #region 引擎操作（人脸信息库）

        /// <summary>
        /// 添加人脸信息
        /// </summary>
        /// <param name="newPersonnel"></param>
        public ErrorCode AddFaceData(Personnel newPersonnel)
        {
            if (SystemSettingConfig.Single.UseFace)
            {
                try
                {
                    // Registration needs recognition enabled and a portrait buffer longer than one
                    // byte. Otherwise InvalidParam is returned without calling the SDK.
                    if (newPersonnel.UseFaceRecognition && newPersonnel.HeadPortraitBuff != null && newPersonnel.HeadPortraitBuff.Length > 1)
                    {
                        int nWidth = 0, nHeight = 0, nFormat = 0;
                        Bitmap bitmap = ImageHelper.ConvertByteArrayToBitmap(newPersonnel.HeadPortraitBuff);
                        byte[] bgrData = ImageHelper.GetBGRFromBitmap(bitmap, ref nWidth, ref nHeight, ref nFormat);
                        AmFaceId faceID = new AmFaceId();
                        // The SDK gets the portrait as BGR bytes with the width, height and format
                        // filled in by the conversion, and it writes the new ID into faceID.
                        int ret = RSFaceSDK.AmRegisterFaceImage(bgrData, nWidth, nHeight, nFormat, out faceID);
                        if (ret != 0)
                        {
                            Log.WriteLog(string.Format("新增人员：{0} 的人脸识别数据失败 错误码：{1}", newPersonnel.Name, ret), LogLevel.Error);
                        }
                        else
                        {
                            Log.WriteLog(string.Format("新增人员：{0} 的人脸识别数据成功 FaceID：{1}", newPersonnel.Name, new string(faceID.data)), LogLevel.Error);
                            // FaceID is stored on the record only on success. The SDK code is
                            // returned as ErrorCode either way, so 0 means success.
                            newPersonnel.FaceID = new string(faceID.data);
                        }
                        return (ErrorCode)ret;
                    }
                    else
                    {
                        return ErrorCode.InvalidParam;
                    }
                }
                catch (Exception ex)
                {
                    Log.WriteLog(string.Format("删除人员：{0} 的人脸识别数据异常 原因：{1}", newPersonnel.Name, ex.Message), LogLevel.Error);
                    return ErrorCode.InvalidParam;
                }
            }
            else
            {
                return ErrorCode.InvalidParam;
            }
        }

        /// <summary>
        /// 删除人脸信息
        /// </summary>
        /// <param name="oldPersonnel"></param>
        /// <param name="newPersonnel"></param>
        public ErrorCode DeleteFaceData(Personnel oldPersonnel, Personnel newPersonnel)
        {
            if (SystemSettingConfig.Single.UseFace)
            {
                try
                {
                    ////①启用人脸识别且换了人脸图片、②不启用人脸识别且原来有人脸标识时需要执行删除操作
                    if ((!string.IsNullOrWhiteSpace(oldPersonnel.FaceID) && (!newPersonnel.UseFaceRecognition)) || 
                        (!ImageHelper.ImageCompareString(oldPersonnel.HeadPortraitBuff, newPersonnel.HeadPortraitBuff)))
                    {
                        // If the old FaceID is set and the new record has recognition off, the
                        // face is deleted even when the portrait is unchanged. A changed portrait
                        // leads to deletion whatever the recognition flag is. A null old FaceID
                        // makes ToArray throw, and the catch turns that into InvalidParam.
                        AmFaceId faceID = new AmFaceId();
                        string id = oldPersonnel.FaceID;
                        faceID.data = id.ToArray();
                        int ret = RSFaceSDK.AmDeleteFace(ref faceID);
                        if (ret != 0)
                        {
                            Log.WriteLog(string.Format("删除人员：{0} 的人脸识别数据失败 错误码：{1}", oldPersonnel.Name, ret), LogLevel.Error);
                        }
                        else
                        {
                            Log.WriteLog(string.Format("删除人员：{0} 的人脸识别数据成功", oldPersonnel.Name), LogLevel.Error);
                            // Clearing the new record's FaceID keeps no stale ID on it, and a
                            // following AddFaceData assigns a fresh one.
                            newPersonnel.FaceID = string.Empty;
                        }
                        return (ErrorCode)ret;
                    }
                    else
                    {
                        return ErrorCode.InvalidParam;
                    }
                }
                catch (Exception ex)
                {
                    Log.WriteLog(string.Format("删除人员：{0} 的人脸识别数据异常 原因：{1}", oldPersonnel.Name, ex.Message), LogLevel.Error);
                    return ErrorCode.InvalidParam;
                }
            }
            else
            {
                return ErrorCode.InvalidParam;
            }
        }

        /// <summary>
        /// 清空人脸数据库
        /// </summary>
        /// <returns></returns>
        public ErrorCode ClearFaceDB()
        {
            // Unlike the other database operations, this does not check UseFace and passes the SDK
            // code straight through.
            int ret = RSFaceSDK.AmClearFaceDatabase();
            return (ErrorCode)ret;
        }

        /// <summary>
        /// 人脸识别事件
        /// </summary>
        public event FaceRecognitionDelegate FaceRecognitionNotify;

        /// <summary>
        /// 触发人脸识别事件
        /// </summary>
        /// <param name="e"></param>
        public void OnFaceRecognitionNotify(BaseFaceHandler.FaceRecognitionArgs faceArgs)
        {
            // The event of every handler started by StartFaceRecognition is routed here, so
            // subscribers get matches from all those cameras on the raising worker thread.
            if (FaceRecognitionNotify != null)
            {
                FaceRecognitionNotify(faceArgs);
            }
        }
        #endregion

        #region 私有字段
        /// <summary>
        /// Guards CaptureDic between the start threads and tasks and the stop calls.
        /// </summary>
        object CaptureLock = new object();
        #endregion
    }
}
