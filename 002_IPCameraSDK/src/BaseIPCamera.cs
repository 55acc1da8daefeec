/*
 * Defines the contract every camera type fulfils: initialise the SDK, log in, start a live preview
 * drawn into a window handle, stop, capture and release. Subclasses keep their login and preview
 * handles in the shared properties, and Create picks the subclass from the Video record's brand.
 */
using Selnetix.DataStructure;
using System;

namespace IPCameraSDK
{
    public abstract class BaseIPCamera
    {
        public int LoginID { get; set; }
        public int RealPlayHandle { get; set; }
        public bool IsInit { get; set; }
        public Video CurrentVideo { get; set; }
        public IntPtr ControlHandle { get; set; }
        public abstract VideoBrand Brand { get; }
        public abstract bool Init();
        public abstract int Login();
        public abstract int Play();
        public abstract bool Stop();
        public abstract bool Capture(string fileName = "");
        public abstract void Dispose();
        /// <summary>
        /// The order matters because Play uses the LoginID that Login stores. None of the three
        /// return values are checked here.
        /// </summary>
        public void PlayV2()
        {
            Init();
            Login();
            Play();
        }
        public BaseIPCamera(Video video,IntPtr ctrHandle)
        {
            this.CurrentVideo = video;
            this.ControlHandle = ctrHandle;           
        }
        /// <summary>
        /// Any brand other than the two handled gives null, so callers must check the result.
        /// </summary>
        public static BaseIPCamera Create(Video video, IntPtr ctrHandle)
        {
            switch (video.Brand)
            {
                case VideoBrand.MELNONEX:
                    return new DHIPCamera(video, ctrHandle);
                case VideoBrand.HIK_VISON:
                    return new HIKIPCamera(video, ctrHandle);
                default:
                    return null;
            }
        }
    }
}
