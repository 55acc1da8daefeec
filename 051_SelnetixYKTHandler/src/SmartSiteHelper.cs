/*
 * Connects this access-control software to an HTTP labour platform. It obtains and caches an
 * access token, pulls the platform's personnel list into the local personnel tree, and uploads
 * card-swipe records. AppIP, AppPort, AppKey and AppSecret are read from configuration once, when
 * the singleton is created. TokenItem is set by GetToken or InitToken and read by GetPersonnel and
 * UploadBrushCardRecord. Each request signs its sorted parameters with GetSign and turns them into
 * a query string with GetParameters. A timer drives the sync: each tick stops the timer, runs
 * InitToken, then GetPersonnel, and restarts the timer from the last callback.
 */
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.Config;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Http;
using Selnetix.Language;
using Selnetix.SmartSite.Struct;
using Selnetix.YKT.Comm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Timers;

namespace Selnetix.YKT.Handler
{
    /// <summary>
    /// 智慧工地帮助类
    /// </summary>
    public class SmartSiteHelper
    {
        /// <summary>
        /// 单例
        /// </summary>
        private static SmartSiteHelper m_Single;
        public static SmartSiteHelper Single
        {
            get
            {
                // The first access builds the instance, reads the platform settings through
                // InitSmartSite, then creates the object and HTTP handlers. Settings are read only
                // here, so later configuration edits never reach the existing instance's AppIP,
                // AppPort, AppKey or AppSecret.
                if (m_Single == null)
                {
                    m_Single = new SmartSiteHelper();
                    m_Single.InitSmartSite();
                    m_Single.ObjectHandler = new YKTClientHandler();
                    m_Single.HttpHandler = new SmartSiteHttpHelper();
                }
                return m_Single;
            }
        }
        /// <summary>
        /// 智慧平台IP
        /// </summary>
        public string AppIP
        {
            get;
            private set;
        }
        /// <summary>
        /// 智慧平台端口
        /// </summary>
        public int AppPort
        {
            get;
            private set;
        }
        /// <summary>
        /// 智慧平台key
        /// </summary>
        public string AppKey
        {
            get;
            private set;
        }
        /// <summary>
        /// 智慧平台 secet
        /// </summary>
        public string AppSecret
        {
            get;
            private set;
        }
        /// <summary>
        /// 访问令牌
        /// </summary>
        public OpenAccessTokenResponseItemEx TokenItem
        {
            get;
            set;
        }
        /// <summary>
        /// Http链接
        /// </summary>
        public SmartSiteHttpHelper HttpHandler
        {
            get;
            private set;
        }
        /// <summary>
        /// 服务端对象操作
        /// </summary>
        public YKTClientHandler ObjectHandler
        {
            get;
            set;
        }
        /// <summary>
        /// 初始化智慧工地
        /// </summary>
        private void InitSmartSite()
        {
            // Validation stops at the first bad setting. The four properties are assigned together
            // only after every check passes, so on any failure all of them stay unset: AppIP null,
            // AppPort 0.
            if (!NetHelper.CheckIP(SystemSettingHelper.Single.Config.AppIP))
            {
                Log.WriteLog("智慧工地：平台IP不正确！", LogLevel.Info);
                return;
            }
            int port;
            if (!(int.TryParse(SystemSettingHelper.Single.Config.AppPort, out port)))
            {
                Log.WriteLog("智慧工地：平台端口不正确！", LogLevel.Info);
                return;
            }
            if (string.IsNullOrWhiteSpace(SystemSettingHelper.Single.Config.AppKey) || string.IsNullOrWhiteSpace(SystemSettingHelper.Single.Config.AppSecret))
            {
                Log.WriteLog("智慧工地：AppKey或AppSecret为空！", LogLevel.Info);
                return;
            }
            this.AppPort = port;
            this.AppIP = SystemSettingHelper.Single.Config.AppIP;
            this.AppKey = SystemSettingHelper.Single.Config.AppKey;
            this.AppSecret = SystemSettingHelper.Single.Config.AppSecret;
        }
        /// <summary>
        /// 转平台上传对象
        /// </summary>
        /// <param name="swingCardInfo"></param>
        /// <param name="idPhoto">base64</param>
        /// <param name="capturePhoto"></param>
        private LabourSaveGateRequest ConvertToLabourSaveGateRequest(SwingCardInfo swingCardInfo, string idPhoto, string capturePhoto)
        {
            LabourSaveGateRequest result = null;
            // Only Device records that have a name and an ID number are uploaded. If the
            // device or person cannot be found, or the device has no serial number, null is
            // returned and the upload does nothing.
            if (swingCardInfo != null && !string.IsNullOrWhiteSpace(swingCardInfo.Name) && !string.IsNullOrWhiteSpace(swingCardInfo.CredentialsNum)
                    && swingCardInfo.MonitorType == MonitorType.Device)
            {
                BaseViewNode deviceNode = DeviceTree.Single.GetNode(swingCardInfo.DeviceGuid);
                BaseViewNode personnel = PersonnelTree.Single.GetNode(swingCardInfo.PersonnelID);
                if (deviceNode != null && personnel != null)
                {
                    MJNetDevice dev = deviceNode.ObjectInfo as MJNetDevice;
                    Personnel obj = personnel.ObjectInfo as Personnel;
                    if (dev != null && !string.IsNullOrWhiteSpace(dev.SerialNumber))
                    {
                        result = new LabourSaveGateRequest();
                        result.CardNo = swingCardInfo.CardNo;
                        result.FName = swingCardInfo.Name;
                        result.IDCard = swingCardInfo.CredentialsNum;
                        result.IDPhoto = idPhoto;
                        // LT is a 14-digit year-to-second stamp taken from the record's
                        // CreateDateTime as stored, with no time-zone conversion.
                        result.LT = swingCardInfo.CreateDateTime.ToString("yyyyMMddHHmmss");
                        result.MARK = obj.Job;
                        result.PE = obj.PersonnelType;
                        result.Photo = capturePhoto;
                        result.STN = dev.SerialNumber;
                        // An AccessSign of exactly 1 maps to "1". Every other value, including 0,
                        // maps to "-1".
                        result.Status = swingCardInfo.AccessSign == 1 ? "1" : "-1";
                    }
                }
            }

            return result;
        }
        /// <summary>
        /// 平台人员转换成
        /// </summary>
        /// <param name="item"></param>
        private Personnel ConvertToPersonnel(LabourPersonListResponseItem item)
        {
            Personnel result = null;
            // Entries with a blank ID card number or name yield null and are dropped by
            // ConvertToPersonnelList. The trimmed ID card number set below is what GetPersonnel
            // later matches against the personnel tree.
            if (item != null && !string.IsNullOrWhiteSpace(item.idCard) && !string.IsNullOrWhiteSpace(item.name))
            {
                result = BaseObject.Create(ObjectType.Personnel) as Personnel;
                result.CredentialsNum = item.idCard.Trim();
                result.HeadPortraitBuff = ImageHelper.UrlImageToByteArray(item.idPhoto);
                // A null platform type stays null instead of becoming an empty string, so
                // IsSameByPersonnel compares it as null.
                result.PersonnelType = item.psnType == null ? null : item.psnType.Trim();
                // Sex is Man only when the text equals the localized Man string; any other value,
                // including empty, becomes Woman.
                result.Sex = item.sex == LanguageManager.GetString(SexType.Man) ? SexType.Man : SexType.Woman;
                result.Name = item.name.Trim();
                // A fresh FaceID is made on every conversion. Only newly created personnel keep
                // it, because IsSameByPersonnel never copies FaceID onto an existing record.
                result.FaceID = Guid.NewGuid().ToString();
                result.UseFaceRecognition = true;
            }
            return result;
        }
        /// <summary>
        /// 判断是否相同
        /// </summary>
        /// <param name="personnel1"></param>
        /// <param name="personnel2"></param>
        private bool IsSameByPersonnel(Personnel personnel1, Personnel personnel2)
        {
            // A null on either side counts as "same", so nothing is modified. When any compared
            // field differs, personnel1, the local record, is overwritten in place with the
            // platform values and false is returned. The caller must then save personnel1 through
            // ModifyObject, or the edit exists only in memory.
            if (personnel2 != null && personnel1 != null)
            {
                // The face photos are compared by byte length only. Two different photos of the
                // same size therefore count as unchanged. A platform photo that did not come down
                // (null) leaves the local one as it is.
                if (personnel1.CredentialsNum == personnel2.CredentialsNum
                        && (personnel2.HeadPortraitBuff == null || (personnel1.HeadPortraitBuff != null && personnel1.HeadPortraitBuff.Length == personnel2.HeadPortraitBuff.Length))
                       && personnel1.PersonnelType == personnel2.PersonnelType
                       && personnel1.Sex == personnel2.Sex
                       && personnel1.Name == personnel2.Name)
                {
                    return true;
                }
                else
                {
                    // Every compared field is copied, not only the ones that differ. The photo is
                    // copied only when the platform supplied one.
                    personnel1.CredentialsNum = personnel2.CredentialsNum;
                    personnel1.HeadPortraitBuff = personnel2.HeadPortraitBuff ?? personnel1.HeadPortraitBuff;
                    personnel1.PersonnelType = personnel2.PersonnelType;
                    personnel1.Sex = personnel2.Sex;
                    personnel1.Name = personnel2.Name;
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// 转平台人员转换本地人员列表
        /// </summary>
        /// <param name="m_LabourPersonListResponse"></param>
        private List<Personnel> ConvertToPersonnelList(LabourPersonListResponse m_LabourPersonListResponse)
        {
            // A null response or a null result list gives an empty list, which GetPersonnel treats
            // as zero platform personnel.
            Log.WriteLog("准备转换平台人员为软件人员", LogLevel.Info);
            List<Personnel> result = new List<Personnel>();
            if (m_LabourPersonListResponse != null && m_LabourPersonListResponse.result != null)
            {
                Personnel personnel;
                foreach (var item in m_LabourPersonListResponse.result)
                {
                    personnel = ConvertToPersonnel(item);
                    if (personnel != null)
                    {
                        result.Add(personnel);
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// 设置人员考勤
        /// </summary>
        /// <param name="personnel"></param>
        /// <param name="resultAction"></param>
        private void SetAttendanceArrange(Personnel personnel, Action<bool, string> resultAction)
        {
            // The new arrangement carries only the personnel ID. The lookup result picks the
            // write: no existing arrangement means Insert, a found one means Update. A failed
            // lookup reports false with an empty message, so the caller still moves on to the next
            // person.
            AttendanceArrange m_AttendanceClasses = new AttendanceArrange();
            m_AttendanceClasses.PersonnelID = personnel.ID;
            AttendanceArrange.GetAttendanceArrange(m_AttendanceClasses.PersonnelID, delegate (bool result, AttendanceArrange attendanceArrange)
            {
                if (result)
                {
                    if (attendanceArrange == null)
                    {
                        m_AttendanceClasses.Insert(delegate (bool resultInset, string errorStr)
                        {
                            resultAction(resultInset, errorStr);
                        });
                    }
                    else
                    {
                        m_AttendanceClasses.Update(delegate (bool resultInset, string errorStr)
                        {
                            resultAction(resultInset, errorStr);
                        });
                    }
                }
                else
                {
                    resultAction(false, string.Empty);
                }
            });
        }
        /// <summary>
        /// 获取随机字符串
        /// </summary>
        /// <returns></returns>
        private string GetNoncestr()
        {
            // A 32-character hex string: a new GUID with its dashes removed, different for every
            // request.
            return System.Guid.NewGuid().ToString().Replace("-", "");
        }
        /// <summary>
        /// 获取时间戳
        /// </summary>
        /// <returns></returns>
        private string GetTimestamp()
        {
            // The current local time passed through ConvertDateTimeZone, truncated to a whole
            // number and written as decimal digits.
            return ((long)FormatConvertHelper.ConvertDateTimeZone(DateTime.Now)).ToString();
        }
        /// <summary>
        /// 生成签名
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        private string GetSign(SortedDictionary<string, string> parameters)
        {
            // The signing string is built from the non-blank parameters in the dictionary's key
            // order, skipping "sign". Each entry is written as key=escaped value followed by "&",
            // then "key=" plus AppSecret is appended. The whole string is hashed with 32-character
            // MD5 and uppercased. Example for GetToken: "body=<escaped
            // JSON>&noncestr=<n>&timestamp=<t>&key=<secret>".
            StringBuilder stringBuilder = new StringBuilder();
            string value;
            foreach (KeyValuePair<string, string> keyValuePair in parameters)
            {
                if (!string.IsNullOrWhiteSpace(keyValuePair.Value)) //过滤空
                {
                    if (keyValuePair.Key != "sign")
                    {
                        value = keyValuePair.Value;
                        // Values of 30000 characters or more are split by GetStrList into
                        // 30000-character pieces. Each piece is escaped and the escaped pieces are
                        // joined in order.
                        if (value.Length < 30000)
                        {
                            stringBuilder.Append(keyValuePair.Key + "=" + Uri.EscapeDataString(keyValuePair.Value) + "&");
                        }
                        else//url编码
                        {
                            string allValue = string.Empty;
                            string[] strsList = GetStrList(value, 30000);
                            strsList.ToList().ForEach(c => allValue += Uri.EscapeDataString(c));
                            stringBuilder.Append(keyValuePair.Key + "=" + allValue + "&");
                        }
                    }
                }
            }
            // The secret is appended last and unescaped. It enters only the hash and is never
            // placed on the request URL.
            stringBuilder.Append("key=" + AppSecret);

            return EncryptDecryptHelper.MD5Encrypt32(stringBuilder.ToString()).ToUpper();

        }
        /// <summary>
        /// 切分str
        /// </summary>
        /// <param name="strs"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        private static string[] GetStrList(string strs, int len)
        {

            // The piece count is ceiling(length / len). Example: 65000 characters with len 30000
            // gives 3 pieces, and the loop takes 30000, 30000, then 5000. An empty string gives an
            // array of zero pieces.
            double len1 = (double)strs.Length;


            string[] listStr = new string[int.Parse(Math.Ceiling(len1 / len).ToString())];

            for (int i = 0; i < listStr.Length; i++)
            {
                // When the remaining text is shorter than len, len is cut to that remainder so
                // Substring stays in range. This happens only on the last piece, since every
                // earlier piece is full length.
                len = len <= strs.Length ? len : strs.Length;
                listStr[i] = strs.Substring(0, len);
                strs = strs.Substring(len, strs.Length - len);
            }

            return listStr;

        }
        /// <summary>
        /// 拼接URl
        /// </summary>
        /// <param name="method"></param>
        /// <returns></returns>
        private string JoinUrl(string method)
        {
            try
            {
                // The method paths passed in end with "?", so GetParameters' output can be
                // appended directly to form the query string.
                return string.Format("http://{0}:{1}/{2}", AppIP, AppPort, method);
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("F395~398拼接Url地址异常 原因：{0}", ex.Message), LogLevel.Info);
            }
            return string.Empty;
        }
        /// <summary>
        /// 获取入参字符串
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        private string GetParameters(SortedDictionary<string, string> parameters)
        {
            // Unlike GetSign, this keeps blank strings and the "sign" entry, because the signature
            // itself must travel on the URL.
            StringBuilder stringBuilder = new StringBuilder();
            string value;
            foreach (KeyValuePair<string, string> keyValuePair in parameters)
            {
                value = keyValuePair.Value;
                if (value.Length < 30000)
                {
                    stringBuilder.Append(keyValuePair.Key + "=" + Uri.EscapeDataString(keyValuePair.Value) + "&");
                }
                else//url编码
                {
                    string allValue = string.Empty;
                    string[] strsList = GetStrList(value, 30000);
                    strsList.ToList().ForEach(c => allValue += Uri.EscapeDataString(c));
                    stringBuilder.Append(keyValuePair.Key + "=" + allValue + "&");
                }
            }
            // Drops the trailing "&". Example after GetToken removes body:
            // "noncestr=<n>&sign=<S>&timestamp=<t>".
            return stringBuilder.ToString().Substring(0, stringBuilder.ToString().Length - 1);

        }
        /// <summary>
        /// 初始化令牌--缓存
        /// </summary>
        /// <param name="resultAction"></param>
        private void SaveToken(Action<YKTResultCode> resultAction)
        {
            // Stores TokenItem as JSON in the system table under KEY. A null TokenItem reports
            // TokenError without touching the table.
            if (TokenItem != null)
            {
                string json = JsonHelper.ToJson(TokenItem);
                SystemTable.InsertOrUpdate(KEY, json, delegate (bool isOK)
                {
                     resultAction(isOK ? YKTResultCode.OK : YKTResultCode.DBError);
                });

            }
            else
            {
                resultAction(YKTResultCode.TokenError);
            }
        }
        /// <summary>
        /// Row name in SystemTable, shared by SaveToken for writing and InitToken for reading the
        /// cached token.
        /// </summary>
        private const string KEY = "Token";
        /// <summary>
        /// 初始化令牌
        /// </summary>
        /// <param name="resultAction"></param>
        public void InitToken(Action resultAction)
        {
            // The cached token is used while DTime plus expireTime (seconds) lies ahead. A new one is
            // fetched when nothing is cached or it has expired. resultAction runs on every path, so
            // the timer cycle always goes on.
            SystemTable.GetValueByKey(KEY, delegate (bool isOK, string m_Value)
            {
                if (isOK)
                {
                    // A blank stored value counts as no cache. Example: DTime 08:00 with
                    // expireTime 7200 means the cached token is reused until 10:00, and a fresh
                    // one is fetched after that.
                    OpenAccessTokenResponseItemEx cached = string.IsNullOrWhiteSpace(m_Value) ? null : JsonHelper.ToObject(m_Value, typeof(OpenAccessTokenResponseItemEx)) as OpenAccessTokenResponseItemEx;
                    if (cached != null && cached.DTime.AddSeconds(cached.expireTime) > DateTime.Now)
                    {
                        TokenItem = cached;
                        Log.WriteLog("获取本地缓存智慧工地平台令牌成功！", LogLevel.Info);
                        resultAction();
                    }
                    else
                    {
                        // GetToken has already set TokenItem in memory by the time SaveToken runs,
                        // so a failed save costs only the cache. resultAction runs after the save
                        // whatever its outcome.
                        GetToken(delegate (ResultCodeSmartSite resultCode)
                        {
                            if (SmartResultCodeHelper.IsOK(resultCode))
                            {
                                SaveToken(delegate (YKTResultCode resultCode2)
                                {
                                    if (YKTResultCodeHelper.IsOK(resultCode2))
                                    {
                                        Log.WriteLog("保存智慧工地平台令牌成功！", LogLevel.Info);
                                    }
                                    else
                                    {
                                        Log.WriteLog(string.Format("保存智慧工地平台令牌失败 原因：{0}", LanguageManager.GetString(resultCode2)), LogLevel.Info);
                                    }
                                    resultAction();
                                });
                            }
                            else
                            {
                                Log.WriteLog(string.Format("获取智慧工地平台令牌失败 原因：{0}", LanguageManager.GetString(resultCode)), LogLevel.Info);
                                resultAction();
                            }
                        });
                    }
                }
                else
                {
                    Log.WriteLog("获取本地缓存智慧工地平台令牌失败！", LogLevel.Info);
                    resultAction();
                }
            });
        }
        /// <summary>
        /// 获取令牌
        /// </summary>
        /// <param name="resultAction"></param>
        public void GetToken(Action<ResultCodeSmartSite> resultAction)
        {
            // The request body is JSON carrying appKey. No token parameter is added, since this
            // call obtains the token.
            string url = JoinUrl("api/open/token/get?");
            SortedDictionary<string, string> orderParams = new SortedDictionary<string, string>();
            orderParams.Add("noncestr", GetNoncestr());
            orderParams.Add("timestamp", GetTimestamp());
            OpenAccessTokenRequest request = new OpenAccessTokenRequest();
            request.appKey = AppKey;
            string content = JsonHelper.ToJson(request);
            orderParams.Add("body", content);
            string sign = GetSign(orderParams);
            orderParams.Add("sign", sign);
            // The body is included in the signature but removed from the query. The same JSON is
            // sent as the POST content, so the URL carries only noncestr, sign and timestamp.
            orderParams.Remove("body");
            string paramsA = GetParameters(orderParams);
            string paramsUrl = url + paramsA;
            HttpHandler.Post(paramsUrl, content, delegate (string resultJson)
            {
                ResultJsonSmartSite obj = JsonHelper.ToObject<ResultJsonSmartSite>(resultJson, typeof(ResultJsonSmartSite));
                if (obj != null)
                {
                    ResultCodeSmartSite resultCode = obj.status;
                    if (SmartResultCodeHelper.IsOK(resultCode))
                    {
                        if (obj.result != null)
                        {
                            // DTime is stamped with the local time the reply arrived, which
                            // InitToken uses for its expiry check. An OK status with a null result
                            // leaves the previous TokenItem in place and still reports OK.
                            OpenAccessTokenResponseItem item = JsonHelper.ToObject(obj.result.ToString(), typeof(OpenAccessTokenResponseItem)) as OpenAccessTokenResponseItem;
                            TokenItem = new OpenAccessTokenResponseItemEx() { accessToken = item.accessToken, expireTime = item.expireTime, DTime = DateTime.Now };
                        }
                    }
                    else
                    {
                        if (!string.IsNullOrWhiteSpace(obj.msg))
                        {
                            Log.WriteLog(string.Format("智慧工地平台：获取人员失败 原因：{0}", obj.msg), LogLevel.Info);
                        }
                    }
                    // The status code is passed on even when it is not OK, so the caller decides
                    // what to do. A reply that does not parse is reported as Exception.
                    resultAction(resultCode);
                }
                else
                {
                    resultAction(ResultCodeSmartSite.Exception);
                }
            });
        }

        /// <summary>
        /// 获取人员
        /// </summary>
        /// <param name="resultAction"></param>
        public void GetPersonnel(Action<ResultCodeSmartSite> resultAction)
        {
            Log.WriteLog(string.Format("准备开始获取智慧工地平台上的劳务人员"), LogLevel.Info);
            // Without a token, TokenError is reported and no request is sent. The timer path
            // normally runs InitToken first so a token exists.
            if (TokenItem != null)
            {
                string url = JoinUrl("api/open/labour/person?");
                SortedDictionary<string, string> orderParams = new SortedDictionary<string, string>();
                orderParams.Add("noncestr", GetNoncestr());
                orderParams.Add("timestamp", GetTimestamp());
                orderParams.Add("token", TokenItem.accessToken);
                const string content = "{}";
                orderParams.Add("body", content);
                string sign = GetSign(orderParams);
                orderParams.Add("sign", sign);
                string paramsA = GetParameters(orderParams);
                string paramsUrl = url + paramsA;
                HttpHandler.Post(paramsUrl, content, delegate (string resultJson)
                {
                    ResultJsonSmartSite obj = JsonHelper.ToObject<ResultJsonSmartSite>(resultJson, typeof(ResultJsonSmartSite));
                    if (obj != null)
                    {
                        ResultCodeSmartSite resultCode = obj.status;
                        if (SmartResultCodeHelper.IsOK(resultCode))
                        {
                            if (obj.result != null)
                            {
                                LabourPersonListResponse m_LabourPersonListResponse = JsonHelper.ToObject(obj.result.ToString(), typeof(LabourPersonListResponse)) as LabourPersonListResponse;
                                List<Personnel> personnels = ConvertToPersonnelList(m_LabourPersonListResponse);
                                // AsynForeachList handles one person at a time. Each branch below
                                // calls nextAction exactly once, and the final delegate reports
                                // the platform status after the last person. A branch that skipped
                                // nextAction would stall the loop, resultAction would never fire,
                                // and the stopped timer would not restart.
                                if (personnels.Count > 0)
                                {
                                    Log.WriteLog(string.Format("获取智慧工地平台上的劳务人员数量：{0}，实际数量：{1}", m_LabourPersonListResponse.result.Count, personnels.Count), LogLevel.Info);
                                    CommFunction.AsynForeachList(personnels, delegate (Personnel personnelItem, Action nextAction)
                                    {
                                        // Matching is by the trimmed ID card number. With no
                                        // match, the person is created under
                                        // IdentityGUID(ObjectType.Organize, 1), and an attendance
                                        // arrangement is written for the new record.
                                        BaseViewNode newPersonnelNode = PersonnelTree.Single.GetNodeByIDCard(personnelItem.CredentialsNum);
                                        if (newPersonnelNode == null)
                                        {
                                            ObjectHandler.CreateObject(new IdentityGUID(ObjectType.Organize, 1), personnelItem, delegate (YKTResultCode resultCode2, BaseObject newObject)
                                            {
                                                if (YKTResultCodeHelper.IsOK(resultCode2))
                                                {
                                                    Log.WriteLog(string.Format("新增智慧工地平台上的劳务人员 ：{0}，人员ID：{1}", newObject.Name, newObject.ID), LogLevel.Info);
                                                    SetAttendanceArrange(newObject as Personnel, delegate (bool isOK, string errorStr)
                                                    {
                                                        if (!isOK)
                                                        {
                                                            Log.WriteLog(string.Format("设置智慧工地平台上的劳务人员考勤排班失败 原因 ：{0}", errorStr), LogLevel.Info);
                                                        }
                                                        nextAction();
                                                    });
                                                }
                                                else
                                                {
                                                    Log.WriteLog(string.Format("新增智慧工地平台上的劳务失败 人员 ：{0}，原因：{1} ", personnelItem.Name, LanguageManager.GetString(resultCode2)), LogLevel.Info);
                                                    nextAction();
                                                }
                                            });
                                        }
                                        else
                                        {
                                            Personnel tmpPersonnel = newPersonnelNode.ObjectInfo as Personnel;
                                            // When this returns false, IsSameByPersonnel has
                                            // already copied the platform values onto
                                            // tmpPersonnel. ModifyObject therefore saves that
                                            // edited node object.
                                            if (!IsSameByPersonnel(tmpPersonnel, personnelItem))
                                            {
                                                Log.WriteLog(string.Format("修改智慧工地平台上的劳务人员 ：{0}，人员ID：{1}", tmpPersonnel.Name, tmpPersonnel.ID), LogLevel.Info);
                                                ObjectHandler.ModifyObject(newPersonnelNode.ObjectInfo as Personnel, delegate (YKTResultCode resultCode3, BaseObject newObj, BaseObject oldObj)
                                                {
                                                    if (!YKTResultCodeHelper.IsOK(resultCode3))
                                                    {
                                                        Log.WriteLog(string.Format("修改智慧工地平台上的劳务失败 原因：{2}，人员 ：{0}，人员ID：{1}", tmpPersonnel.Name, tmpPersonnel.ID, LanguageManager.GetString(resultCode3)), LogLevel.Info);
                                                    }
                                                    nextAction();
                                                });
                                            }
                                            else
                                            {
                                                nextAction();
                                            }
                                        }
                                    }, delegate ()
                                    {
                                        Log.WriteLog(string.Format("执行新增、修改智慧工地平台上的劳务人员完成"), LogLevel.Info);
                                        resultAction(resultCode);
                                    });
                                    // The return keeps the trailing resultAction below from also
                                    // firing, so the caller is notified only once, from the loop's
                                    // completion delegate.
                                    return;
                                }
                                else
                                {
                                    Log.WriteLog(string.Format("获取智慧工地平台上的劳务人员数量：0"), LogLevel.Info);
                                    resultAction(resultCode);
                                    return;
                                }
                            }
                            // Reached only on an OK status with a null result, which counts as
                            // success with no personnel changed.
                            resultAction(resultCode);
                        }
                        else
                        {
                            if (!string.IsNullOrWhiteSpace(obj.msg))
                            {
                                Log.WriteLog(string.Format("获取令牌失败 原因：{0}", obj.msg), LogLevel.Info);
                            }
                            resultAction(resultCode);
                        }
                    }
                    else
                    {
                        resultAction(ResultCodeSmartSite.Exception);
                    }
                });
            }
            else
            {
                resultAction(ResultCodeSmartSite.TokenError);
            }
        }
        /// <summary>
        /// 上传刷卡记录
        /// </summary>
        /// <param name="swingCardInfo"></param>
        /// <param name="idPhoto"></param>
        /// <param name="photo"></param>
        /// <param name="resultAction"></param>
        public void UploadBrushCardRecord(SwingCardInfo swingCardInfo, string idPhoto, string photo, Action<ResultCodeSmartSite> resultAction)
        {
            // Uses the same signing layout as GetToken, with the token added. The body is signed,
            // then removed from the query and sent as the POST content.
            if (TokenItem != null)
            {
                LabourSaveGateRequest request = ConvertToLabourSaveGateRequest(swingCardInfo, idPhoto, photo);
                if (request != null)
                {
                    string url = JoinUrl("api/open/labour/save?");
                    SortedDictionary<string, string> orderParams = new SortedDictionary<string, string>();
                    orderParams.Add("noncestr", GetNoncestr());
                    orderParams.Add("timestamp", GetTimestamp());
                    orderParams.Add("token", TokenItem.accessToken);
                    string content = JsonHelper.ToJson(request);
                    orderParams.Add("body", content);
                    string sign = GetSign(orderParams);
                    orderParams.Add("sign", sign);
                    orderParams.Remove("body");
                    string paramsA = GetParameters(orderParams);
                    string paramsUrl = url + paramsA;
                    HttpHandler.Post(paramsUrl, content, delegate (string resultJson)
                    {
                        ResultJsonSmartSite obj = JsonHelper.ToObject<ResultJsonSmartSite>(resultJson, typeof(ResultJsonSmartSite));
                        if (obj != null)
                        {
                            ResultCodeSmartSite resultCode = obj.status;
                            // A non-OK status is logged only when the platform gave a non-blank
                            // message. The status is passed on either way.
                            if (!SmartResultCodeHelper.IsOK(resultCode))
                            {
                                if (!string.IsNullOrWhiteSpace(obj.msg))
                                {
                                    Log.WriteLog(string.Format("上传实时数据失败 原因：{0}", obj.msg), LogLevel.Info);
                                }
                            }
                            resultAction(resultCode);
                        }
                        else
                        {
                            resultAction(ResultCodeSmartSite.Exception);
                        }
                    });
                }
            }
            else
            {
                resultAction(ResultCodeSmartSite.TokenError);
            }
        }
        /// <summary>
        /// 计时器
        /// </summary>
        private System.Timers.Timer m_CheckTimer;
        /// <summary>
        /// 启动计时器
        /// </summary>
        public void StartCheckTime()
        {
            Log.WriteLog("准备启动延迟获取智慧工地平台劳务人员定时器", LogLevel.Info);
            // The first call creates the timer with a 10-second delay before the first sync. Later
            // calls, made after each sync, switch the interval to SmartSiteMinute minutes when
            // that is above zero; for example, 5 becomes 300000 ms. A value of zero or less keeps
            // the current interval, so syncing repeats every 10 seconds.
            if (m_CheckTimer == null)
            {
                this.m_CheckTimer = new System.Timers.Timer();
                this.m_CheckTimer.Elapsed += new ElapsedEventHandler(m_Timer_Elapsed);
                this.m_CheckTimer.Interval = 10 * 1000;
            }
            else
            {
                if (SystemSettingConfig.Single.SmartSiteMinute > 0
                   && this.m_CheckTimer.Interval != SystemSettingConfig.Single.SmartSiteMinute * 60 * 1000)
                {
                    this.m_CheckTimer.Interval = SystemSettingConfig.Single.SmartSiteMinute * 60 * 1000;
                }
            }
            // Restarts the timer after every sync, because the Elapsed handler stops it at the
            // start of each tick.
            this.m_CheckTimer.Start();
        }
        /// <summary>
        /// 定时器执行方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                Log.WriteLog("正在执行获取智慧工地平台 获取Token", LogLevel.Info);
                // Stopping first keeps the next tick from starting a second sync while this one is
                // still waiting on callbacks. InitToken must come before GetPersonnel because
                // GetPersonnel needs TokenItem.
                StopCheckTimer();
                InitToken(delegate ()
                {
                    Log.WriteLog("正在执行获取智慧工地平台 获取人员 ", LogLevel.Info);
                    GetPersonnel(delegate (ResultCodeSmartSite resultCode)
                    {
                        if (SmartResultCodeHelper.IsOK(resultCode))
                        {
                            Log.WriteLog("执行获取智慧工地平台劳务人员完成！", LogLevel.Info);
                        }
                        else
                        {
                            Log.WriteLog("执行获取智慧工地平台劳务人员失败 原因：" + LanguageManager.GetString(resultCode), LogLevel.Info);
                        }
                        StartCheckTime();
                    });
                });
            }
            catch (Exception ex)
            {
                // An exception thrown while starting the chain also restarts the timer, so one
                // failure does not end periodic syncing.
                Log.WriteLog(string.Format("执行获取智慧工地平台劳务人员定时器异常 原因：{0}", ex.Message), LogLevel.Info);
                this.StartCheckTime();
            }
        }
        /// <summary>
        /// 停止计时器
        /// </summary>
        private void StopCheckTimer()
        {
            // Called only from the Elapsed handler. That handler can fire only after
            // StartCheckTime has created the timer, so m_CheckTimer is set here.
            this.m_CheckTimer.Stop();
        }
    }
}
