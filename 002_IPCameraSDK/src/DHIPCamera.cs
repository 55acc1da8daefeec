/*
 * Drives a camera through the DHClient wrapper, where a handle above zero counts as valid. Init
 * registers a disconnect callback that clears LoginID, so a later Dispose skips logging out a
 * session the device has already dropped.
 */
using Selnetix.DataStructure;
using DHNetSDK;
using System;
using System.Text;

namespace IPCameraSDK
{
    public class DHIPCamera:BaseIPCamera
    {
        /// <summary>
        /// Kept in a field so the delegate stays reachable for the camera's lifetime and not only
        /// during Init, since DHClient may still invoke it.
        /// </summary>
        private fDisConnect disConnectCallback;

        public DHIPCamera(Video video, IntPtr ctrHandle) : base(video, ctrHandle) { }

        public override VideoBrand Brand => VideoBrand.MELNONEX;

        public override bool Init()
        {
            fDisConnect callback = (int lLoginID, StringBuilder pchDVRIP, int nDVRPort, IntPtr dwUser) =>
            {
                // Only a disconnect reported for this camera's own LoginID resets it, to 0.
                if (lLoginID == LoginID)
                {
                    LoginID = 0;
                }
            };
            disConnectCallback = callback;
            IsInit = DHClient.DHInit(callback, IntPtr.Zero);
            return IsInit;
        }

        public override int Login()
        {
            int error;
            NET_DEVICEINFO dhDeviceInfo;
            LoginID = DHClient.DHLogin(CurrentVideo.IP, (ushort)CurrentVideo.Port, CurrentVideo.UserName, CurrentVideo.Password, out dhDeviceInfo, out error);
            return LoginID;
        }

        public override int Play()
        {
            RealPlayHandle = DHClient.DHRealPlay(LoginID, 0, ControlHandle);
            return RealPlayHandle;
        }

        public override bool Stop()
        {
            if (RealPlayHandle > 0)
            { 
                return DHClient.DHStopRealPlay(RealPlayHandle);
            }
            return false;
        }

        public override bool Capture(string fileName)
        {
            return false;
        }

        public override void Dispose()
        {
            // The preview is stopped before the login session it was opened on is logged out.
            if (RealPlayHandle > 0)
            {
                DHClient.DHStopRealPlay(RealPlayHandle);
            }
            if (LoginID > 0)
            {
                DHClient.DHLogout(LoginID);
            }
        }
    }
}
