/*
 * Runs a repeating three-second timer that works through pending capture requests in CaptureDic.
 * For each request it asks the IP camera registered under the request's video IP to take a
 * snapshot, then raises CaptureNotify with the resulting image and folder paths. Init must be
 * called first: it creates CaptureDic and starts the timer, and the elapsed handler reads
 * CaptureDic without a null check. Each tick copies the pending entries and passes them to
 * CommFunction.AsynForeachList, whose per-item delegate calls nextAction once the camera callback
 * or an error finishes that item. CaptureLock guards every read and removal of CaptureDic.
 */
using Selnetix.Comm;
using Selnetix.Config;
using Selnetix.DataStructure;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selnetix.YKT.Devices
{
    public class CaptureManager
    {
        public static CaptureManager Single
        {
            get
            {
                if (m_Single == null)
                {
                    m_Single = new CaptureManager();
                }
                return m_Single;
            }
        }

        /// <summary>
        /// Calling Init again replaces CaptureDic, which drops any pending requests, and restarts
        /// the timer.
        /// </summary>
        public void Init()
        {
            this.CaptureDic = new Dictionary<DateTime, Tuple<Video, SwingCardInfo>>();
            this.StartCaptureTime();
        }
        #region 摄像头相关

        /// <summary>
        /// Keyed by time. In each value, Item1's IP selects the camera handler and Item2 supplies
        /// the card-swipe details passed to Capture.
        /// </summary>
        public Dictionary<DateTime, Tuple<Video, SwingCardInfo>> CaptureDic
        {
            get;
            set;
        }
      
        public void AddCaptureTask(Device device, SwingCardInfo swingCardInfo)
        {
        }

        /// <summary>
        /// 查询子对象的方法
        /// </summary>
        private void FindSubObject(Container container,ObjectType findType, Action<List<BaseObject>> resiltAction)
        {
            List<BaseObject> findList = new List<BaseObject>();

            List<IdentityGUID> find_List = container.Childs.ToList().FindAll(c => BaseObject.IsSubclassOf(c.TypeID, findType));
            CommFunction.AsynForeachList(find_List, delegate(IdentityGUID doorIdentity, Action nextAction)
            {
                BaseObjectManager doorObjec_Manager;
                if (BaseObjectManager.TryGetInstanceManager(doorIdentity.TypeID, out doorObjec_Manager))
                {
                    doorObjec_Manager.TryGetCacheItem(doorIdentity.TypeID, doorIdentity.ID, delegate(bool result, BaseObject resultObj)
                    {
                        if (result)
                        {
                            findList.Add(resultObj);
                        }
                        nextAction();
                    });
                }
                else
                {
                    nextAction();
                }
            }, delegate
            {
                resiltAction(findList);
            });
        }

        /// <summary>
        /// 查询对象的方法
        /// </summary>
        private void FindObject(IdentityGUID findIdentity, Action<BaseObject> resultAction)
        {
            BaseObjectManager find_Manager;
            if (BaseObjectManager.TryGetInstanceManager(findIdentity.TypeID, out find_Manager))
            {
                find_Manager.TryGetCacheItem(findIdentity.TypeID, findIdentity.ID, delegate(bool result, BaseObject resultObj)
                {
                    resultAction(resultObj);
                });
            }
        }

        /// <summary>
        /// 截图完成事件
        /// </summary>
        public event CaptureHandler CaptureNotify;

        /// <summary>
        /// Invokes subscribers synchronously on the calling thread, here inside the camera's
        /// completion callback; with no subscribers the notification is dropped.
        /// </summary>
        public void OnCaptureNotify(string fileName, string dirName)
        {
            if (this.CaptureNotify != null)
            {
                this.CaptureNotify(new CaptureEventArgs(fileName, dirName));
            }
        }
        #endregion
        #region 延迟抓拍
        //延迟抓拍时间
        protected void StartCaptureTime()
        {

            // Stopping first lets this restart a timer that is already running. The timer is
            // created only once, so the Elapsed handler is attached only once.
            this.StopCaptureTime();

            if (this.m_CaptureTime == null)
            {
                this.m_CaptureTime = new System.Timers.Timer();
                this.m_CaptureTime.Elapsed += m_Capture_Elapsed;
                // 3000 ms between ticks. System.Timers.Timer raises Elapsed on a thread-pool
                // thread, and the tick's finally block restarts it.
                this.m_CaptureTime.Interval = 3000;
            }
            this.m_CaptureTime.Start();
        }
        protected void StopCaptureTime()
        {
            if (this.m_CaptureTime != null)
            {
                this.m_CaptureTime.Stop();
            }
        }

        /// <summary>
        /// The nested lock in the per-entry delegate succeeds on the same thread because C# locks
        /// are reentrant. The same lock also guards entries handled later from camera callbacks on
        /// other threads.
        /// </summary>
        private object CaptureLock = new object();
        private void m_Capture_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                lock (CaptureLock)
                {
                    // An empty queue ends the tick early; the finally block still restarts the
                    // timer.
                    if (this.CaptureDic.Count == 0)
                    {
                        return;
                    }

                    // Works from a copied list so the loop does not enumerate CaptureDic while
                    // entries are being removed from it.
                    Dictionary<DateTime, SwingCardInfo> now_DicCapture = this.CaptureDic.ToDictionary(c => c.Key, c => c.Value.Item2);
                    List<KeyValuePair<DateTime, SwingCardInfo>> find_List = now_DicCapture.ToList();
                    CommFunction.AsynForeachList(find_List, delegate(KeyValuePair<DateTime, SwingCardInfo> keyPair, Action nextAction)
                    {
                        try
                        {
                            Tuple<Video, SwingCardInfo> captureItem;
                            BaseIPCameraHandler cameraHandler = null;
                            // Re-checks under the lock because the entry may have been removed
                            // since the copy was made. An entry whose video IP has no registered
                            // camera handler stays in CaptureDic and is tried again on later
                            // ticks.
                            lock (CaptureLock)
                            {
                                if (this.CaptureDic.TryGetValue(keyPair.Key, out captureItem) && IPCameraManager.Single.IPCameraManagerDic.ContainsKey(captureItem.Item1.IP))
                                {
                                    cameraHandler = IPCameraManager.Single.IPCameraManagerDic[captureItem.Item1.IP];
                                    // The entry is removed when the capture is requested, before
                                    // it finishes, so a failed capture is not retried.
                                    this.CaptureDic.Remove(keyPair.Key);
                                }
                            }
                            if (cameraHandler != null)
                            {
                                // Passes the swipe's device, door, SDID and creation time to the
                                // camera. The callback notifies subscribers without looking at
                                // isOK, then moves on to the next entry.
                                cameraHandler.Capture(captureItem.Item2.DeviceGuid, captureItem.Item2.DoorGuid, captureItem.Item2.SDID, captureItem.Item2.CreateDateTime, delegate(bool isOK, string imgPath, string dirPath)
                                {
                                    OnCaptureNotify(imgPath, dirPath);
                                    nextAction();
                                });
                            }
                            else
                            {
                                nextAction();
                            }
                        }
                        catch (System.Exception e_1)
                        {
                            // An exception for one entry is logged, and the loop continues with
                            // the next entry.
                            Log.WriteLog("抓拍异常 原因：" + e_1.Message, LogLevel.Error);

                            nextAction();
                        }
                    }, () => { });
                }
            }
            catch (System.Exception ex)
            {
                Log.WriteLog(string.Format("延迟抓拍时异常 原因：{0}", ex.Message), LogLevel.Error);
            }
            finally
            {
                // Restarting in finally keeps ticks coming after an exception; Stop followed by
                // Start also resets the 3000 ms countdown.
                StartCaptureTime();
            }

        }
        #endregion

        #region 成员变量

        private static CaptureManager m_Single = null;

        private System.Timers.Timer m_CaptureTime;

        #endregion
    }
}
