/*
 * Drives a fingerprint reader through the native pis* calls to enroll one finger from three
 * captures. Open creates a context, opens the device, reads image and feature sizes, and adds
 * three empty feature slots to FingerDic. Gather then starts a background loop that polls frames,
 * reports live and accepted images through callbacks, and walks a press/lift state machine until
 * all slots hold features, which it merges into FingerBuff. ResetFinger empties one slot so the
 * running loop refills it, and Close stops the loop; a session counter guarded by m_SessionLock
 * lets a loop from an earlier Open exit without destroying the newer context. The static
 * converters turn a 1680-byte record into another data version through FpDataConv.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Media;
using Selnetix.Comm;
using System.Drawing;
using Selnetix.Comm.Helper;
using Selnetix.Language;

namespace Selnetix.F370_390.SDK.Gather
{
    /// <summary>
    /// 指纹采集处理类
    /// </summary>
    public class FingerGatherHelper
    {
        /// <summary>
        /// Number of enumeration indices GetDeviceInfo probes, 0 through 3.
        /// </summary>
        public const int PISFP_MAX_DEVICE_COUNTS = 4;
        /// <summary>
        /// Captures per enrollment; Gather sets its slot counter to this value once every slot is
        /// filled.
        /// </summary>
        public const int FINGER_MAX_COUNT = 3;

        private static FingerGatherHelper m_Single;
        /// <summary>
        /// Native context handle; 0 means none is held. Open destroys any leftover handle under the
        /// session lock before creating a new one.
        /// </summary>
        private int ContextID;
        private string CurrentDevID;
        private bool IsOpen;
        /// <summary>
        /// Image size and resolution reported by pisGetInfo during Open, together with the feature
        /// and template sizes below. Every buffer sized from these needs a successful Open first.
        /// </summary>
        private int m_nImaWidth;
        private int m_nImaHeight;
        private int m_nImaRes;
        private int m_nFeatureSize;
        private int m_nTemplateSize;
        /// <summary>
        /// Vendor value read from the device. Values 2 and 5 trigger extra LED calls, and a failed
        /// read falls back to 1.
        /// </summary>
        private int m_nDeviceCompany;
        private byte[] m_pTemplate;
        private byte[] m_pUpdatedTemplate;
        private int m_nUpdatedFlag;
        /// <summary>
        /// Index of the FingerDic slot that the next accepted capture fills.
        /// </summary>
        private int vnFpExtractCount;
        private CaptureFpStatus vCapFpStatus;
        /// <summary>
        /// Milliseconds the capture loop sleeps per frame. Close raises it to 500 and InitDefault
        /// restores 5.
        /// </summary>
        private int Sleep = 5;
        private byte[] vstrTmp = new byte[256];
        private readonly object m_SessionLock = new object();
        /// <summary>
        /// Incremented by each Open. A Gather loop records the value when it starts and quits once
        /// the value differs; volatile so the loop's reads see the change.
        /// </summary>
        private volatile int m_nSession;

        /// <summary>
        /// Creates the shared instance on first access; the public constructor still allows
        /// separate instances.
        /// </summary>
        public static FingerGatherHelper Single
        {
            get
            {
                if (m_Single == null)
                {
                    m_Single = new FingerGatherHelper();
                }
                return m_Single;
            }
        }

        /// <summary>
        /// After Open this holds slots 0, 1 and 2. A slot whose bytes are all zero counts as empty.
        /// </summary>
        public Dictionary<int, byte[]> FingerDic { get; set; }
        /// <summary>
        /// Final template from a successful enrollment; null until then, and reset by each Open.
        /// </summary>
        public byte[] FingerBuff { get; set; }

        /// <summary>
        /// 初始化
        /// </summary>
        public FingerGatherHelper()
        {
            this.FingerDic = new Dictionary<int, byte[]>();
        }

        /// <summary>
        /// Clears what an earlier session left behind. Open calls this before adding slots 0–2,
        /// because Dictionary.Add throws on a key that is still present.
        /// </summary>
        private void InitDefault()
        {
            this.CurrentDevID = string.Empty;
            this.FingerDic.Clear();
            this.FingerBuff = null;
            this.Sleep = 5;
        }
        /// <summary>
        /// 获取指纹设备列表
        /// </summary>
        /// <returns></returns>
        public static List<GatherDeviceInfo> GetDeviceInfo()
        {
            List<GatherDeviceInfo> gatherDeviceList = new List<GatherDeviceInfo>();
            try
            {
                for (int i = 0; i < PISFP_MAX_DEVICE_COUNTS; i++)
                {
                    Byte[] devName = new Byte[256];
                    // ID buffer is DEV_ID_LEN + 4 = 36 bytes.
                    Byte[] devId = new Byte[FingerGatherSDK.DEV_ID_LEN + 4];
                    if (FingerGatherSDK.pisEnumerateDevice(i, devId, devName) == 0)
                    {
                        GatherDeviceInfo deviceInfo = GatherDeviceInfo.Create(devName, devId);
                        gatherDeviceList.Add(deviceInfo);
                    }
                }
                return gatherDeviceList;
            }
            catch (Exception e)
            {
                Log.WriteLog("获取指纹采集设备信息列表异常 原因：" + e.Message);
                return gatherDeviceList;
            }
        }
       
        /// <summary>
        /// Returns true only after the device is opened, engine info is read and match parameters
        /// are set; a nonzero result at any of those steps destroys the context and returns false.
        /// Gather and ResetFinger rely on the sizes and slots set here.
        /// </summary>
        public bool Open(string devID)
        {
            try
            {
                InitDefault();
                CurrentDevID = devID;
                lock (m_SessionLock)
                {
                    // Incrementing the session makes a running Gather loop exit on its next frame.
                    // Destroying the old context inside the same lock keeps that loop's cleanup
                    // from running against it at the same time.
                    m_nSession++;
                    if (ContextID > 0)
                    {
                        FingerGatherSDK.pisDestroyContext(ContextID);
                        ContextID = 0;
                    }
                }
                //创建上下文
                int nReturn = FingerGatherSDK.pisCreateContext(ref ContextID);

                //打开指纹设备
                nReturn = FingerGatherSDK.pisOpenDevice(ContextID, CurrentDevID);
                if (nReturn != 0)
                {
                    nReturn = FingerGatherSDK.pisDestroyContext(ContextID);
                    return false;
                }

                // Parameter 1000 is the same value as PISFP_PARAM_KIND_COMPANY.
                nReturn = FingerGatherSDK.pisGetDeviceInfo(ContextID, 1000, ref m_nDeviceCompany);
                if (nReturn != 0)
                {
                    m_nDeviceCompany = 1;
                }
                if (m_nDeviceCompany == 5 || m_nDeviceCompany == 2)
                {
                    FingerGatherSDK.pisLedControl(ContextID, 3, 0);
                }

                //获得引擎信息
                nReturn = FingerGatherSDK.pisGetInfo(ContextID, vstrTmp, ref m_nImaWidth, ref m_nImaHeight, ref m_nImaRes, ref m_nFeatureSize, ref m_nTemplateSize);

                // This LED call comes before the pisGetInfo result is checked, so it also runs
                // when that call fails.
                FingerGatherSDK.pisLedControl(ContextID, 3, 1);
                if (nReturn != 0)
                {
                    nReturn = FingerGatherSDK.pisDestroyContext(ContextID);
                    return false;
                }

                // Template buffers are sized from pisGetInfo. Feature slots are sized from the
                // feature size and start all zero, which means empty.
                m_pTemplate = new byte[m_nTemplateSize];
                m_pUpdatedTemplate = new byte[m_nTemplateSize];
                FingerDic.Add(0, new byte[m_nFeatureSize]);
                FingerDic.Add(1, new byte[m_nFeatureSize]);
                FingerDic.Add(2, new byte[m_nFeatureSize]);

                /*设置识别参数*/
                nReturn = FingerGatherSDK.pisSetMatchParameter(ContextID, FingerGatherSDK.PISFP_MIN_ROTATION_RANGE, FingerGatherSDK.PISFP_DEFAULT_THRESHOLD);
                if (nReturn != 0)
                {
                    nReturn = FingerGatherSDK.pisDestroyContext(ContextID);
                    return false;
                }
                this.IsOpen = true;

                return true;
            }
            catch (Exception e)
            {
                Log.WriteLog("获取指纹采集设备信息列表异常 原因：" + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Only marks the session closed and closes the device. The context is destroyed by the
        /// Gather loop once it sees IsOpen is false, or else by the next Open. The 500 ms sleep
        /// slows any loop still polling.
        /// </summary>
        public void Close()
        {
            try
            {
                if (ContextID > 0)
                {
                    IsOpen = false;
                    Sleep = 500;
                    if (m_nDeviceCompany == 5 || m_nDeviceCompany == 2)
                        FingerGatherSDK.pisLedControl(ContextID, 0, 1);
                    FingerGatherSDK.pisCloseDevice(ContextID);
                }
                else
                {
                    Log.WriteLog("关闭指纹采集设备失败 原因：设备上下文ID为0");
                }
            }
            catch (Exception e)
            {
                Log.WriteLog("关闭指纹采集设备异常 原因：" + e.Message);
            }
        }
        /// <summary>
        /// index is 1-based. This empties slot index-1, points the counter at the lowest empty slot
        /// and returns the loop to waiting for a press. For example, with slots 0–2 filled,
        /// ResetFinger(2) empties slot 1 and the next accepted capture goes there.
        /// </summary>
        public void ResetFinger(int index)
        {
            vnFpExtractCount = index - 1;
            FingerDic[vnFpExtractCount] = new byte[m_nFeatureSize];
            for (int i = 0; i < FingerDic.Count; i++)
            {
                if (FingerDic[i].ToList().Max(c => c) == 0)
                {
                    vnFpExtractCount = i;
                    break;
                }
            }
            vCapFpStatus = CaptureFpStatus.CapFp_WaitPressFinger;
        }
        /// <summary>
        /// Returns at once; capture runs on a background task, and the frame callbacks are raised
        /// from it. The real-time callback gets every frame, and the qualified callback gets the
        /// count of slots passed plus the accepted image. finishAction fires on a built template,
        /// or synchronously when the device is not open or setup throws.
        /// </summary>
        public void Gather(string devID, Action<string> resultTipAction, Action<System.Drawing.Bitmap> resultRealTimeBitmapAction, Action<int, System.Drawing.Bitmap> resultQualifiedBitmapAction, Action<bool, string> finishAction)
        {
            try
            {
                if (IsOpen)
                {
                    int vnIsFpImg = 0;
                    int vnFpArea = 0;
                    bool vDoubleCheckFlag = true;
                    // Restarts the counter at slot 0 without clearing the slots, so features kept
                    // from an earlier Gather in the same Open are skipped by the empty-slot
                    // search.
                    vnFpExtractCount = 0;
                    int vnContinuosFpPressCount = 0;
                    // Starting in Init makes the user lift a finger already on the sensor before
                    // any press counts.
                    vCapFpStatus = CaptureFpStatus.CapFp_Init;
                    int session = m_nSession;

                    Task.Factory.StartNew(() =>
                    {
                        int nReturn;
                        // One byte per pixel: width × height from pisGetInfo.
                        byte[] rawImageBuffer = new byte[m_nImaWidth * m_nImaHeight];
                        if (m_nDeviceCompany == 5)
                        {
                            FingerGatherSDK.pisLedControl(ContextID, 0, 1);
                            FingerGatherSDK.pisLedControl(ContextID, 3, 0);

                        }
                        else if (m_nDeviceCompany == 2)
                        {
                            FingerGatherSDK.pisLedControl(ContextID, 3, 0);
                        }

                        while (true)
                        {
                            Thread.Sleep(Sleep);
                            // The context is destroyed only if the session still matches, meaning
                            // Close ended the loop. After a new Open the session differs and that
                            // Open has already replaced the context, so destroying here would tear
                            // down the new one.
                            if (IsOpen == false || session != m_nSession)
                            {
                                lock (m_SessionLock)
                                {
                                    if (session == m_nSession && ContextID > 0)
                                    {
                                        nReturn = FingerGatherSDK.pisDestroyContext(ContextID);
                                        ContextID = 0;
                                    }
                                }
                                break;
                            }
                            //采集指纹
                            nReturn = FingerGatherSDK.pisCapture(ContextID, rawImageBuffer);
                            // A -102 result closes and reopens the device on the same context and
                            // skips this frame.
                            if (nReturn == -102)
                            {
                                FingerGatherSDK.pisCloseDevice(ContextID);
                                nReturn = FingerGatherSDK.pisOpenDevice(ContextID, devID);

                                Thread.Sleep(1);
                                continue;
                            }

                            System.Drawing.Bitmap bitmap = ImageHelper.ToGray8Bitmap(rawImageBuffer, m_nImaWidth, m_nImaHeight);
                            resultRealTimeBitmapAction(bitmap);

                            //检测输入是否是指纹
                            nReturn = FingerGatherSDK.pisCheckFp(ContextID, rawImageBuffer, m_nImaWidth, m_nImaHeight, m_nImaRes, ref vnIsFpImg, ref vnFpArea);

                            if (vCapFpStatus == CaptureFpStatus.CapFp_Init)
                            {
                                // A positive vnIsFpImg is treated as a finger on the sensor.
                                if (vnIsFpImg > 0)
                                {
                                    resultTipAction("请抬起手指");
                                }
                                else
                                {
                                    vCapFpStatus = CaptureFpStatus.CapFp_WaitPressFinger;
                                    vnContinuosFpPressCount = 0;
                                }
                            }

                            // Press counting: on a frame with no finger, the counter resets only
                            // if it is below 2; otherwise the frame falls through and still
                            // increments it. A capture is accepted once the counter exceeds 5 with
                            // vnFpArea > 1, for example on the sixth pressed frame, and that same
                            // frame is processed below.
                            if (vCapFpStatus == CaptureFpStatus.CapFp_WaitPressFinger)
                            {
                                if (vnIsFpImg <= 0)
                                {
                                    // Skips filled slots so the prompt shows the number of the
                                    // slot that will be filled next.
                                    while (true)
                                    {
                                        if (this.FingerDic[vnFpExtractCount].ToList().Max(c => c) == 0)
                                        {
                                            break;
                                        }
                                        vnFpExtractCount++;
                                    }
                                    resultTipAction(string.Format("请按手指采集指纹 第{0}次",  vnFpExtractCount + 1));

                                    if (vnContinuosFpPressCount < 2)
                                    {
                                        vnContinuosFpPressCount = 0;
                                        continue;
                                    }
                                }

                                vnContinuosFpPressCount++;

                                if (vnFpArea > 1 && vnContinuosFpPressCount > 5)
                                {
                                    vCapFpStatus = CaptureFpStatus.CapFp_GoodFpCaptured;
                                }
                            }


                            //内文件转换为模板，并判断是否存在
                            if (vCapFpStatus == CaptureFpStatus.CapFp_GoodFpCaptured)
                            {
                                // Extracts features from the accepted frame directly into the
                                // current slot. A nonzero result leaves the loop and ends the
                                // task.
                                if (this.FingerDic.ContainsKey(vnFpExtractCount))
                                {
                                    nReturn = FingerGatherSDK.pisProcess(ContextID, rawImageBuffer, m_nImaWidth, m_nImaHeight, m_nImaRes, this.FingerDic[vnFpExtractCount]);
                                    //检测指纹文件是否错误
                                    if (nReturn != 0)
                                    {
                                        break;
                                    }
                                }

                                if (vDoubleCheckFlag)
                                {
                                    if (this.FingerDic.ContainsKey(vnFpExtractCount))
                                    {
                                        int vnResult = 0;
                                        // A zero return is treated as a match with an already
                                        // enrolled fingerprint; the loop then ends without calling
                                        // finishAction.
                                        nReturn = FingerGatherSDK.pisIdentify(ContextID, this.FingerDic[vnFpExtractCount], ref vnResult, m_pUpdatedTemplate, ref m_nUpdatedFlag);
                                        if (nReturn == 0)
                                        {
                                            resultTipAction("该指纹已经存在");
                                            break;
                                        }
                                    }
                                }
                                

                                // After the increment the counter equals the number of slots
                                // passed, and that is the value the qualified-image callback
                                // receives.
                                vnFpExtractCount++;
                                vnContinuosFpPressCount = 0;
                                resultQualifiedBitmapAction(this.vnFpExtractCount, bitmap);
                                // vTmp stays true only if every slot has at least one nonzero
                                // byte.
                                bool vTmp = true;
                                foreach (var item in this.FingerDic)
                                {
                                    if (item.Value.ToList().Max(c => c)==0)
                                        vTmp = false;
                                }

                                if (vTmp)
                                {
                                    vnFpExtractCount = FingerGatherHelper.FINGER_MAX_COUNT;
                                }

                                // With all slots filled, the three features are merged once into
                                // m_pTemplate. Finish is set whatever the result, and because no
                                // branch handles Finish, the loop keeps streaming live frames
                                // until Close or a new Open. Otherwise the user is asked to lift
                                // the finger.
                                if (vnFpExtractCount == FingerGatherHelper.FINGER_MAX_COUNT && vTmp == true)
                                {
                                    if (vCapFpStatus != CaptureFpStatus.CapFp_Finish)
                                    {
                                        nReturn = FingerGatherSDK.pisCreateTemplate(ContextID, this.FingerDic[0], this.FingerDic[1], this.FingerDic[2], m_pTemplate);
                                        switch ((PisErrorCode)nReturn)
                                        {
                                            case PisErrorCode.PISFP_OK:
                                                // Copies the template into a 1680-byte buffer, so a
                                                // template larger than 1680 bytes makes Array.Copy
                                                // throw; a smaller one is padded with zeros.
                                                var tpl = new byte[FingerGatherSDK.FP_DATA_SIZE];
                                                Array.Copy(m_pTemplate, tpl, m_pTemplate.Length);
                                                if (nReturn == 0)
                                                {
                                                    this.FingerBuff = tpl;
                                                }
                                                resultTipAction(LanguageManager.GetString(CommKey.Comm_Key1259));
                                                finishAction(this.FingerBuff == null ? false : true, string.Empty);
                                                break;

                                            case PisErrorCode.PISFP_FAIL:
                                                resultTipAction("错误：请使用同1个手指采集！");
                                                break;
                                            default:
                                                resultTipAction("采集失败 错误码：" + nReturn);
                                                break;

                                        }
                                        vCapFpStatus = CaptureFpStatus.CapFp_Finish;
                                    }
                                }
                                else
                                {
                                    vCapFpStatus = CaptureFpStatus.CapFp_PromptTakeoffFinger;
                                }
                            }
                            // Waits for the finger to leave the sensor before the next press can
                            // count.
                            if (vCapFpStatus == CaptureFpStatus.CapFp_PromptTakeoffFinger)
                            {
                                if (vnIsFpImg > 0)
                                {
                                    resultTipAction("请抬起手指");
                                }
                                else
                                {
                                    vCapFpStatus = CaptureFpStatus.CapFp_WaitPressFinger;
                                }
                            }
                        }
                    });
                }
                else
                {
                    finishAction(false, "未打开采集设备！");
                }
            }
            catch (Exception e)
            {
                Log.WriteLog("指纹采集时异常 原因：" + e.Message);
                finishAction(false, e.Message);
            }
        }
        
        /// <summary>
        /// XORs each byte with 0x5B and with the low byte of its index, writing the result to dest;
        /// applying it twice returns the input. For example, at i = 1 the byte 0x00 becomes 0x5B ^
        /// 0x01 = 0x5A. Both arrays need at least size bytes.
        /// </summary>
        public static void ConvEnrollData(byte[] src, ref byte[] dest, long size)
        {
            long i;
            Byte SrcData;
            Byte EnrolKey = (byte)0x5B;
            Byte NewData;
            Byte DestData;

            SrcData = src[0];
            DestData = dest[0];

            for (i = 0; i < size; i++)
            {
                SrcData = src[i];
                NewData = (byte)i;
                DestData = (byte)((SrcData ^ EnrolKey) ^ NewData);
                dest[i] = DestData;
            }
        }

        /// <summary>
        /// Builds a 1680-byte record: a 10-byte fixed prefix, zeros up to offset 80, then src, so
        /// src may be at most 1600 bytes. ConvEnrollData is applied twice, which restores that
        /// record. Its 1600 bytes from offset 80 go to FpDataConv, which reads their version, sizes
        /// the output for version 128 and converts the data into buffConvNew.
        /// </summary>
        public static void ConvertFingerBuffer(byte[] src, out byte[] buffConvNew)
        {
            var buff1680 = new byte[FingerGatherSDK.FP_DATA_SIZE];
            var buffTmp1680 = new byte[FingerGatherSDK.FP_DATA_SIZE];
            byte[] idBuff = new byte[10] { 0x45, 0x4E, 0x52, 0x4F, 0x4C, 0x4C, 0x46, 0x50, 0x01, 0x28 };

            Array.Copy(idBuff, 0, buffTmp1680, 0, idBuff.Length);
            Array.Copy(src, 0, buffTmp1680, 80, src.Length);

            ConvEnrollData(buffTmp1680, ref buff1680, FingerGatherSDK.FP_DATA_SIZE);

            var tplData = new byte[FingerGatherSDK.FP_DATA_SIZE];
            Array.Copy(buff1680, 0, tplData, 0, tplData.Length);

            var tplData1680 = new byte[FingerGatherSDK.FP_DATA_SIZE];
            ConvEnrollData(buff1680, ref tplData1680, FingerGatherSDK.FP_DATA_SIZE);

            // Initial values that the FPCONV size and version queries are given to fill.
            long pnVersion = 128; long pnSize = FingerGatherSDK.FP_DATA_SIZE; int conNewSize = FingerGatherSDK.FP_DATA_SIZE;


            var dataForSDK = new byte[1600];
            Array.Copy(tplData1680, 80, dataForSDK, 0, 1600);

            FingerGatherSDK.FPCONV_Init();
            FingerGatherSDK.FPCONV_GetFpDataVersionAndSize(dataForSDK, ref pnVersion, ref pnSize);

            FingerGatherSDK.FPCONV_GetFpDataSize(128, ref conNewSize);

            buffConvNew = new byte[conNewSize];
            FingerGatherSDK.FPCONV_Convert((int)pnVersion, dataForSDK, 128, buffConvNew);

        }

        /// <summary>
        /// Same FpDataConv step as ConvertFingerBuffer, but src is treated as an already encoded
        /// record: it is decoded once, and its 1600 bytes from offset 80 are converted. src must
        /// hold at least 1680 bytes or the copy and decode throw.
        /// </summary>
        public static void ConvertFingerBufferV2(byte[] src, out byte[] buffConvNew)
        {
            var tplData = new byte[FingerGatherSDK.FP_DATA_SIZE];
            Array.Copy(src, 0, tplData, 0, tplData.Length);

            var tplData1680 = new byte[FingerGatherSDK.FP_DATA_SIZE];
            ConvEnrollData(src, ref tplData1680, FingerGatherSDK.FP_DATA_SIZE);
            long pnVersion = 128; long pnSize = FingerGatherSDK.FP_DATA_SIZE; int conNewSize = FingerGatherSDK.FP_DATA_SIZE;


            var dataForSDK = new byte[1600];
            Array.Copy(tplData1680, 80, dataForSDK, 0, 1600);

            FingerGatherSDK.FPCONV_Init();
            FingerGatherSDK.FPCONV_GetFpDataVersionAndSize(dataForSDK, ref pnVersion, ref pnSize);

            FingerGatherSDK.FPCONV_GetFpDataSize(128, ref conNewSize);

            buffConvNew = new byte[conNewSize];
            FingerGatherSDK.FPCONV_Convert((int)pnVersion, dataForSDK, 128, buffConvNew);

        }
    }
}
