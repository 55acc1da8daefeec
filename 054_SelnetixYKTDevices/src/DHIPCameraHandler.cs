/*
 * Drives a camera through the DHNetSDK client. Connect initialises the SDK, logs in and starts the
 * heartbeat. OnKeepAlive reads a time setting from the device on each tick and logs out when that
 * read fails. Capture requests a snapshot that arrives later through a callback and is written to
 * the capture cache. The SDK holds one static disconnect callback and one static snapshot
 * callback, shared by all instances; each forwards to a static event, and each instance keeps its
 * own subscriber in a field so it can remove it before adding a new one.
 */
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.DataStructure;
using DHNetSDK;
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Selnetix.YKT.Devices
{
    public class DHIPCameraHandler : BaseIPCameraHandler
    {
        #region 成员
        public DHIPCameraHandler(Video video) : base(video)
        {
            CurrentVideo = video;
            base.StateInfo = new VideoStateInfo();
        }

        /// <summary>
        /// Static, so every DH camera shares one snapshot callback, which passes each image to the
        /// handlers in SnapReceived. The field keeps the delegate reachable while native code still holds it.
        /// </summary>
        private static fSnapRev m_SnapRecv = (lLoginID, pBuf, RevLen, EncodeType, CmdSerial, dwUser) =>
        {
            fSnapRev h = SnapReceived;
            if (h != null)
            {
                h(lLoginID, pBuf, RevLen, EncodeType, CmdSerial, dwUser);
            }
        };
        private static event fSnapRev SnapReceived;
        /// <summary>
        /// This instance's current subscriber to SnapReceived, replaced on each Capture.
        /// </summary>
        private fSnapRev m_OwnSnapRecv;

        private static fDisConnect m_DisConnect = (lLoginID, pchDVRIP, nDVRPort, dwUser) =>
        {
            fDisConnect h = DisConnected;
            if (h != null)
            {
                h(lLoginID, pchDVRIP, nDVRPort, dwUser);
            }
        };
        private static event fDisConnect DisConnected;
        /// <summary>
        /// This instance's current subscriber to DisConnected, replaced on each Connect.
        /// </summary>
        private fDisConnect m_OwnDisConnect;

        public override VideoBrand Brand
        {
            get { return VideoBrand.MELNONEX; }
        }

        public override bool IsConnect
        {
            // LoginID starts at 0 and is set back to 0 on logout or on an SDK disconnect for this
            // login, so only a positive ID counts as connected.
            get { return LoginID > 0; }

        }

        public override DeviceState State
        {
            get
            {
                return (LoginID > 0) ? DeviceState.Online : DeviceState.Offline;
            }
        }

        public object ImgLock = new object();

        #endregion

        public override void Connect(Action<bool> resultAction = null)
        {
            try
            {
                int err = 0;
                NET_DEVICEINFO deviceInfo;
                fDisConnect disConnect = (lLoginID, pchDVRIP, nDVRPort, dwUser) =>
                {
                    // Every instance's lambda sees every drop, so it compares login IDs and clears
                    // only its own; the next heartbeat then finds IsConnect false and skips the
                    // probe.
                    if (lLoginID == this.LoginID)
                    {
                        this.LoginID = 0;
                    }
                };
                // Init is passed the shared static dispatcher, which forwards every drop to each
                // connected handler's lambda.
                DisConnected -= m_OwnDisConnect;
                m_OwnDisConnect = disConnect;
                DisConnected += m_OwnDisConnect;
                this.IsInit = DHClient.DHInit(m_DisConnect, IntPtr.Zero);
                // A returned ID of 0 or less leaves IsConnect false and State Offline; err is not
                // read.
                LoginID = DHClient.DHLogin(CurrentVideo.IP, (UInt16)CurrentVideo.Port, CurrentVideo.UserName, CurrentVideo.Password, out deviceInfo, out err);
                StateInfo.LoginID = LoginID;
                StateInfo.State = State;
                if (resultAction != null)
                {
                    resultAction.Invoke(LoginID > 0);
                }
                // The heartbeat starts even after a failed login; OnKeepAlive then restarts it on
                // each tick without probing until LoginID is positive.
                StartKeepAliveTime();
            }
            catch (Exception ex)
            {
                // An exception is only logged: resultAction is not called, and this call does not
                // start the heartbeat.
                Log.WriteLog(string.Format("摄像头连接异常 原因：{0}", ex.Message), LogLevel.Error);
            }
        }

        public override void DisConnect(Action<bool> resultAction = null)
        {
            // LoginID is cleared whatever the logout result; only resultAction learns whether the
            // logout succeeded.
            bool result = DHClient.DHLogout(LoginID);
            LoginID = 0;
            if (resultAction != null)
            {
                resultAction.Invoke(result);
            }
        }

        public override void Capture(IdentityGUID devGuid, IdentityGUID doorGuid,int doorNum, DateTime dTime,Action<bool,string,string> resultAction)
        {
            try
            {
                // Runs later, when the SDK delivers an image for this handler's login. It captures
                // this call's device, door and time, so a snapshot from this camera is saved under
                // the names from its latest Capture.
                SnapReceived -= m_OwnSnapRecv;
                m_OwnSnapRecv = (lLoginID, pBuf, RevLen, EncodeType, CmdSerial, dwUser) =>
                {
                    // Snapshots for other instances' logins reach this lambda too, through the
                    // shared event, and are ignored here.
                    if (lLoginID != this.LoginID)
                    {
                        return;
                    }
                    string path = Path.Combine(PathHelper.AppPath, "Cache", "Capture", dTime.ToString("yyyyMMdd"));
                    // With device type 3 and ID 12, door type 5 and ID 7, door 1 and a capture
                    // time of 08:30:15, the name is 3_12_5_7_1_083015.jpg, in a folder named after
                    // the capture day.
                    string fileName = string.Format("{0}_{1}_{2}_{3}_{4}_{5}", (int)devGuid.TypeID, devGuid.ID, (int)doorGuid.TypeID, doorGuid.ID,doorNum, dTime.ToString("HHmmss")+ ".jpg");
                    try
                    {
                        if (!Directory.Exists(path))
                        {
                            Directory.CreateDirectory(path);
                        }
                        string filePath = Path.Combine(path,fileName);
                        // If a file with these names and this second already exists, nothing is
                        // written, but success is still reported below with that name.
                        if (!File.Exists(filePath))
                        {
                            byte[] ImgData = new byte[RevLen];
                            // The SDK hands over an unmanaged buffer, so RevLen bytes are copied
                            // into a managed array before they are written.
                            Marshal.Copy(pBuf, ImgData, 0, (int)RevLen);

                            using (FileStream fs = File.Create(filePath))
                            {
                                fs.Write(ImgData, 0, (int)RevLen);
                            }
                            int width, height;
                            // Source and target are the same path, so the saved file is
                            // overwritten with ImageHelper's result for 640 and 480.
                            ImageHelper.GetCompressImage(filePath, filePath, 640, 480, out width, out height);
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.WriteLog(string.Format("摄像头抓拍保存异常 原因：{0}", ex.Message), LogLevel.Error);
                        // A save failure reports false once and returns before the success call
                        // below.
                        resultAction(false, string.Empty, string.Empty);
                        return;
                    }
                    resultAction(true, fileName, dTime.ToString("yyyyMMdd"));

                };
                SnapReceived += m_OwnSnapRecv;
                //设置回调，以便在设置抓拍时回调
                DHClient.DHSetSnapRevCallBack(m_SnapRecv, 0);
                SNAP_PARAMS stuSnapParams = new SNAP_PARAMS();
                stuSnapParams.Channel = (uint)0;    // 通道号
                stuSnapParams.mode = 0;                     // 请求抓图
                stuSnapParams.CmdSerial = (uint)1;  // 流水号
                stuSnapParams.Quality = 1;
                stuSnapParams.ImageSize = 2;
                //请求抓拍
                bool result = DHClient.DHSnapPicture(LoginID, stuSnapParams);
                if (!result)
                {
                    resultAction.Invoke(false, string.Empty, string.Empty);
                }
            }
            catch
            {
                resultAction.Invoke(false, string.Empty, string.Empty);
            }

        }

        #region 扩展
        protected override void OnKeepAlive()
        {
            // The timer is stopped first so no tick overlaps this check; each branch below decides
            // whether to start it again.
            StopKeepAliveTime();
            try
            {
                if (IsConnect)
                {
                    NET_TIME timeInfo = new NET_TIME();
                    // Reading the device's time setting serves as the probe: success keeps the
                    // link, failure logs out.
                    bool success = DHClient.DHGetDevConfig(LoginID, ref timeInfo);
                    if (success)
                    {
                        StateInfo.LoginID = LoginID;
                        StateInfo.State = State;
                        OnVideoState(new VideoEventArgs(this));
                        StartKeepAliveTime();
                    }
                    else
                    {
                        // VideoDisConnect fires whatever the logout result, and the return leaves
                        // the heartbeat stopped until the next Connect starts it.
                        DisConnect((result2) =>
                        {
                            OnVideoDisConnect(new VideoEventArgs(this));
                        });
                        return;
                    }
                }
                else
                {
                    StartKeepAliveTime();
                }

            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("摄像头：{0} 心跳包接收异常 原因:{1}", CurrentVideo.Name.ToString(), ex.Message), LogLevel.Error);
                StartKeepAliveTime();
            }
        }
        #endregion
    }
}
