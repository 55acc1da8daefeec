/*
 * Drives a camera through the CHCNetSDK wrapper. Connect initialises the SDK, logs in and starts
 * the heartbeat. Each heartbeat tick checks the camera's address and pings it, and logs out when
 * either check fails. Capture saves a JPEG straight to the capture cache in one synchronous SDK
 * call. LoginID is -1 while not logged in, so an ID of 0 or more means connected.
 */
using Selnetix.DataStructure;
using HIKNetSDKCS;
using System;
using System.Runtime.InteropServices;
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using System.IO;
namespace Selnetix.YKT.Devices
{
    public class HIKIPCameraHandler:BaseIPCameraHandler
    {
        public HIKIPCameraHandler(Video video):base(video)
        {
            CurrentVideo = video;
            // The SDK's first valid login ID is 0, so -1 marks no login.
            LoginID = -1;
            base.StateInfo = new VideoStateInfo();

        }
        public override VideoBrand Brand
        {
            get { return VideoBrand.HIK_VISON; }
        }

        public override bool IsConnect
        {
            get { return LoginID >= 0; }
        }

        public override DeviceState State
        {
            get
            {
                return (LoginID >= 0) ? DeviceState.Online : DeviceState.Offline;
            }
        }

        public override void Connect(Action<bool> resultAction=null)
        {
            try
            {
                CHCNetSDK.NET_DVR_DEVICEINFO_V30 m_struDeviceInfo = new CHCNetSDK.NET_DVR_DEVICEINFO_V30();
                // NET_DVR_Init runs on every Connect, before each login.
                CHCNetSDK.NET_DVR_Init();
                // A result below zero means the login failed; 0 is the first valid ID.
                LoginID = CHCNetSDK.NET_DVR_Login_V30(CurrentVideo.IP, CurrentVideo.Port, CurrentVideo.UserName, CurrentVideo.Password, ref m_struDeviceInfo);
                StateInfo.LoginID = LoginID;
                StateInfo.State = State;
                if (resultAction != null)
                {
                    resultAction.Invoke(LoginID>=0);
                }
                // Started even after a failed login; OnKeepAlive then just restarts it until
                // LoginID is 0 or more.
                StartKeepAliveTime();
            }
            catch(Exception ex)
            {
                // An exception is only logged; resultAction is not called.
                Log.WriteLog(string.Format("摄像头连接异常 原因：{0}",ex.Message),LogLevel.Error);
            }
        }

        public override void DisConnect(Action<bool> resultAction=null)
        {
            bool result = CHCNetSDK.NET_DVR_Logout(LoginID);
            // Reset to -1 whatever the logout result, so IsConnect turns false at once.
            LoginID = -1;
            if (resultAction != null)
            {
                resultAction.Invoke(result);
            }
        }

        #region 扩展
        public override void Capture(IdentityGUID devGuid, IdentityGUID doorGuid, int doorNum, DateTime dTime,Action<bool,string,string> resultAction)
        {
            try
            {
                if (this.LoginID >= 0)
                {
                    CHCNetSDK.NET_DVR_JPEGPARA lpJpegPara = new CHCNetSDK.NET_DVR_JPEGPARA();

                    lpJpegPara.wPicQuality = 0;
                    lpJpegPara.wPicSize = 0xff;
                    bool success = false;
                    string path = Path.Combine(PathHelper.AppPath, "Cache","Capture",dTime.ToString("yyyyMMdd"));
                    // Built from device type and ID, door type and ID, door number and capture
                    // time, as in the DH handler, for example 3_12_5_7_1_083015.jpg, in a folder
                    // named after the capture day.
                    string fileName = string.Format("{0}_{1}_{2}_{3}_{4}_{5}", (int)devGuid.TypeID, devGuid.ID, (int)doorGuid.TypeID, doorGuid.ID,doorNum, dTime.ToString("HHmmss"))+ ".jpg";
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }
                    string filePath = Path.Combine(path,fileName);
                    // If that file already exists, no capture is taken, success stays false, and
                    // the existing name is still passed back.
                    if (!File.Exists(filePath))
                    {
                        // The SDK writes the JPEG to filePath itself, and success is its return
                        // value.
                        success = CHCNetSDK.NET_DVR_CaptureJPEGPicture(this.LoginID, 1, ref lpJpegPara, filePath);
                        int width, height;
                        // Same path in and out, so the file at filePath is replaced with
                        // ImageHelper's result for 640 and 480.
                        ImageHelper.GetCompressImage(filePath, filePath, 640, 480,out width,out height);
                    }
                  
                    // Unlike the DH handler, the result is reported before Capture returns.
                    resultAction(success, fileName, dTime.ToString("yyyyMMdd"));
                }
                else
                {
                    resultAction(false, string.Empty, string.Empty);
                }
            }
            catch
            {
                resultAction(false, string.Empty, string.Empty);
            }
         
           
        }
        #endregion
        protected override void OnKeepAlive()
        {
            // Stopped first so ticks cannot overlap; the reachable branch, the not-connected
            // branch and the catch start it again.
            StopKeepAliveTime();
            try
            {
                if (IsConnect)
                {
                    // CheckIP is tried before Ping; failing either one logs out, raises
                    // VideoDisConnect and leaves the heartbeat stopped until the next Connect.
                    if (NetHelper.CheckIP(CurrentVideo.IP))
                    {
                        if (NetHelper.Ping(CurrentVideo.IP))
                        {
                            StateInfo.LoginID = LoginID;
                            StateInfo.State = State;
                            OnVideoState(new VideoEventArgs(this));
                            StartKeepAliveTime();
                        }
                        else
                        {
                            DisConnect((result2) =>
                            {
                                OnVideoDisConnect(new VideoEventArgs(this));
                            });
                            return;
                        }
                    }
                    else
                    {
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
    }
}
