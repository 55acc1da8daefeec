/*
 * Keeps the system service settings in one shared instance, created on first use, and moves them
 * between three forms: public properties, an XML file and a flat byte buffer. ReadConfig fills the
 * properties from a root element that is split into ten named child sections. WriteConfig clears
 * that root, rebuilds every section from the properties and saves it to ConfigPath. Read and Write
 * encode the same properties as a sequence of values whose order must match exactly, with the
 * reserve addresses stored as a count followed by that many strings. ReserveIPAddressList is
 * replaced by both load paths and enumerated by both save paths, so it must be non-null before
 * either save.
 */
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Selnetix.Config
{
    /// <summary>
    /// The settings object is both an XML-backed config, through the ReadConfig and WriteConfig
    /// overrides, and a binary-serializable record, through Read and Write. The two forms carry
    /// mostly the same values but are handled separately, so loading one does not touch the other.
    /// </summary>
    public class SystemSettingConfig : BaseXmlConfig, IStructSerializable
    {
        /// <summary>
        /// Full file path, built from the service folder reported by PathHelper plus a "Service"
        /// subfolder. For a base folder B it gives B\Service\SystemSettingConfig.xml. It is
        /// computed once for the process and is where WriteConfig saves.
        /// </summary>
        private static string ConfigPath = System.IO.Path.Combine(PathHelper.GetPath(PathType.Service), "Service", "SystemSettingConfig.xml");

        /// <summary>
        /// Backing field for Single; it stays null until Single is first read, and nothing else in
        /// this file assigns it.
        /// </summary>
        private static SystemSettingConfig m_Single;

        /// <summary>
        /// Shared instance. The first access builds it, gives it an empty reserve address list and
        /// calls Init; every later access returns that same object.
        /// </summary>
        public static SystemSettingConfig Single
        {
            get
            {
                if (m_Single == null)
                {
                    m_Single = new SystemSettingConfig();
                    // The list is created before Init so that it is non-null even when the file
                    // has no IPAddressList section. ReadConfig leaves the list alone in that case,
                    // and WriteConfig and Write both enumerate it.
                    m_Single.ReserveIPAddressList = new List<string>();
                    // Init runs only after m_Single is assigned, because Init calls through
                    // m_Single rather than this.
                    m_Single.Init();
                }
                return m_Single;
            }
        }

        /// <summary>
        /// 端口号
        /// </summary>
        public Int32 ListenPort { get; set; }

        /// <summary>
        /// BH端口号
        /// </summary>
        public Int32 BHListenPort { get; set; }

        /// <summary>
        /// G7端口号
        /// </summary>
        public Int32 G7ListenPort { get; set; }

        /// <summary>
        /// 指纹端口号
        /// </summary>
        public Int32 FingerListenPort { get; set; }

        /// <summary>
        /// 自动更新
        /// </summary>
        public Boolean UseAutoUpdate { get; set; }

        /// <summary>
        /// 是否启用人脸识别
        /// </summary>
        public Boolean UseFace { get; set; }

        /// <summary>
        /// 启用人脸服务 1：N
        /// </summary>
        public Boolean UseFaceFWS { get; set; }

        /// <summary>
        /// 人脸识别阈值
        /// </summary>
        public Int32 FaceThreshold { get; set; }

        /// <summary>
        /// 是否启用系统日志记录
        /// </summary>
        public Boolean UseLogRecord { get; set; }

        /// <summary>
        /// 系统日志记录时间
        /// </summary>
        public Int32 SelectedSysLogTime { get; set; }

        /// <summary>
        /// 是否启用数据库备份
        /// </summary>
        public Boolean UseDBBackup { get; set; }

        /// <summary>
        /// 数据库备份路径
        /// </summary>
        public String DBSavePath { get; set; }

        /// <summary>
        /// 是否启用微服务心跳包
        /// </summary>
        public Boolean UseWatchDog { get; set; }

        /// <summary>
        /// 开机自启动
        /// </summary>
        public Boolean UseAutoRun { get; set; }

        /// <summary>
        /// 设备功能类型
        /// </summary>
        public String FuncType { get; set; }

        /// <summary>
        /// 是否启用刷卡记录
        /// </summary>
        public Boolean UseCardRecord { get; set; }

        /// <summary>
        /// 刷卡记录时间
        /// </summary>
        public Int32 SelectedCardRecordTime { get; set; }

        /// <summary>
        /// 是否启用设备抓拍记录
        /// </summary>
        public Boolean UseCaptureRecord { get; set; }

        /// <summary>
        /// 设备抓拍记录保存时间
        /// </summary>
        public Int32 SelectedCaptureRecordTime { get; set; }

        /// <summary>
        /// 是否启用SDK接口
        /// </summary>
        public Boolean UseSDK { get; set; }

        /// <summary>
        /// 是否启用全局表对接
        /// </summary>
        public Boolean UseTable { get; set; }

        /// <summary>
        /// 表对接延时
        /// </summary>
        public Int32 TableDelaySecond { get; set; }

        /// <summary>
        /// 是否启用目标表
        /// </summary>
        public Boolean UseTargetTable { get; set; }

        /// <summary>
        /// 目标表延时
        /// </summary>
        public Int32 TargetTableDelaySecond { get; set; }

        /// <summary>
        /// 数据库连接IP
        /// </summary>
        public String IP { get; set; }

        /// <summary>
        /// 数据库连接账户
        /// </summary>
        public String DBUser { get; set; }

        /// <summary>
        /// 数据库连接密码
        /// </summary>
        public String Password { get; set; }

        /// <summary>
        /// 数据库名称
        /// </summary>
        public String DBName { get; set; }

        /// <summary>
        /// 数据库表名
        /// </summary>
        public String TableName { get; set; }

        /// <summary>
        /// 服务器IP
        /// </summary>
        public String ServiceIP { get; set; }

        /// <summary>
        /// 计算机登录账户
        /// </summary>
        public String UserName { get; set; }

        /// <summary>
        /// 计算机登录密码
        /// </summary>
        public String ComputerPwd { get; set; }

        /// <summary>
        /// 是否启用校时
        /// </summary>
        public Boolean UseDeviceTime
        {
            get
            {
                // True when FuncType contains the character 1 anywhere: "1" or "12" gives true and
                // "2" gives false. Null, empty or whitespace-only text gives false without calling
                // Contains. The value is computed on every read and has no setter, so it changes
                // only through FuncType.
                return string.IsNullOrWhiteSpace(FuncType) ? false : FuncType.Contains("1");
            }
        }

        /// <summary>
        /// 是否启用信息下发
        /// </summary>
        public Boolean UseRecord
        {
            get
            {
                // Same test as UseDeviceTime but for the character 2: "12" and "2" give true, and
                // "1" gives false. Both flags can be true at once because they read one shared
                // string.
                return string.IsNullOrWhiteSpace(FuncType) ? false : FuncType.Contains("2");
            }
        }

        /// <summary>
        /// 启用自动结算
        /// </summary>
        public Boolean UseAutoGatherRecord { get; set; }

        /// <summary>
        /// 结算计算方式
        /// </summary>
        public Int32 SelectedAutoGatherType { get; set; }

        /// <summary>
        /// 自动结算设定值
        /// </summary>
        public String AutoGatherValue { get; set; }

        /// <summary>
        /// 是否使用注册手机号作为卡号
        /// </summary>
        public Boolean UsePhoneNumberToCardNo { get; set; }

        /// <summary>
        /// 是否使用备用服务
        /// </summary>
        public Boolean UseReserveService { get; set; }

        /// <summary>
        /// 备用服务IP地址
        /// </summary>
        public List<string> ReserveIPAddressList { get; set; }

        /// <summary>
        /// 是否启用智慧工地
        /// </summary>
        public Boolean UseSmartSite { get; set; }

        /// <summary>
        /// 授权码
        /// </summary>
        public string AppKey { get; set; }

        /// <summary>
        /// 秘钥
        /// </summary>
        public string AppSecret { get; set; }

        /// <summary>
        /// 服务器IP
        /// </summary>
        public string AppIP { get; set; }

        /// <summary>
        /// 服务器端口
        /// </summary>
        public string AppPort { get; set; }

        /// <summary>
        /// 智慧工地轮询间隔时间
        /// </summary>
        public int SmartSiteMinute { get; set; }

        /// <summary>
        /// 启用劳务系统对接
        /// </summary>
        public bool UseHCC { get; set; }

        /// <summary>
        /// 劳务系统登录账户
        /// </summary>
        public string HCCUserName { get; set; }

        /// <summary>
        /// 劳务系统登录密码
        /// </summary>
        public string HCCPwd { get; set; }

        /// <summary>
        /// 劳务系统服务器ID
        /// </summary>
        public string HCCServiceID { get; set; }

        /// <summary>
        /// 劳务系统服务器名称
        /// </summary>
        public string HCCServiceName { get; set; }

        /// <summary>
        /// 劳务系统地址
        /// </summary>
        public string HCCServiceAddr { get; set; }

        /// <summary>
        /// 项目编码
        /// </summary>
        public string HCCProjectCode { get; set; }

        /// <summary>
        /// 启用软件过期
        /// </summary>
        public bool UseValidTime { get; set; }

        /// <summary>
        /// 软件过期时间
        /// </summary>
        public DateTime ValidTime { get; set; }

        /// <summary>
        /// 是否启用抓拍大图
        /// </summary>
        public bool UseCaptureHead { get; set; }

        /// <summary>
        /// 启用语音报警
        /// </summary>
        public bool UseTTSAlarm { get; set; }

        /// <summary>
        /// 加载配置
        /// </summary>
        /// <param name="xRoot"></param>
        protected override void ReadConfig(XElement xRoot)
        {
            // Any exception while reading is logged and swallowed. Properties assigned before the
            // failure keep their new values, and the rest keep their old ones.
            try
            {
                // Each lookup matches an exact, case-sensitive name among the root's direct
                // children only; a missing section yields null rather than throwing.
                XElement xService = xRoot.Element("Service"),
                        xDevice = xRoot.Element("Device"),
                        xInterface = xRoot.Element("Interface"),
                        xRemote = xRoot.Element("Remote"),
                        xAutoGather = xRoot.Element("AutoGather"),
                        xPhoneNumberToCardNo = xRoot.Element("PhoneNumberToCardNo"),
                        xIPAddressList = xRoot.Element("IPAddressList"),
                        xSmartSite = xRoot.Element("SmartSite"),
                        xHCC = xRoot.Element("HCC"),
                        xValidTime = xRoot.Element("Valid");
                // If any of these six sections is missing, the method returns before assigning
                // anything, so the instance keeps the values it already had. SmartSite, HCC, Valid
                // and IPAddressList are optional and have their own null checks further down. A
                // file saved by WriteConfig always contains all six.
                if (xService == null || xDevice == null || xInterface == null || xRemote == null || xAutoGather == null || xPhoneNumberToCardNo == null)
                    return;
                // Shared out-parameter for every integer parse. Each assignment runs only when
                // TryParse succeeds, so a missing attribute or text such as "abc" or "99999999999"
                // leaves that property unchanged.
                Int32 nValue;

                #region 服务配置
                // Int32.TryParse accepts surrounding whitespace and a leading sign, so " 8080 "
                // gives 8080 and "-1" gives -1. No range check is made, so a port outside 0 to
                // 65535 is stored as it is.
                if (xService.Attribute("ListenPort") != null && xService.Attribute("ListenPort").Value != null && Int32.TryParse(xService.Attribute("ListenPort").Value, out nValue))
                    ListenPort = nValue;
                if (xService.Attribute("BHListenPort") != null && xService.Attribute("BHListenPort").Value != null && Int32.TryParse(xService.Attribute("BHListenPort").Value, out nValue))
                    BHListenPort = nValue;
                if (xService.Attribute("G7ListenPort") != null && xService.Attribute("G7ListenPort").Value != null && Int32.TryParse(xService.Attribute("G7ListenPort").Value, out nValue))
                    G7ListenPort = nValue;
                if (xService.Attribute("FingerListenPort") != null && xService.Attribute("FingerListenPort").Value != null && Int32.TryParse(xService.Attribute("FingerListenPort").Value, out nValue))
                    FingerListenPort = nValue;
                // Boolean.TryParse accepts "true" or "false" in any letter case, with surrounding
                // whitespace, which covers the text WriteConfig writes. Values such as "1", "0" or
                // "yes" fail and leave the property unchanged.
                Boolean boolValue;
                if (xService.Attribute("UseAutoUpdate") != null && xService.Attribute("UseAutoUpdate").Value != null && Boolean.TryParse(xService.Attribute("UseAutoUpdate").Value, out boolValue))
                    UseAutoUpdate = boolValue;
                if (xService.Attribute("UseFace") != null && xService.Attribute("UseFace").Value != null && Boolean.TryParse(xService.Attribute("UseFace").Value, out boolValue))
                    UseFace = boolValue;
                if (xService.Attribute("UseFaceFWS") != null && xService.Attribute("UseFaceFWS").Value != null && Boolean.TryParse(xService.Attribute("UseFaceFWS").Value, out boolValue))
                    UseFaceFWS = boolValue;
                if (xService.Attribute("FaceThreshold") != null && xService.Attribute("FaceThreshold").Value != null && Int32.TryParse(xService.Attribute("FaceThreshold").Value, out nValue))
                    FaceThreshold = nValue;
                if (xService.Attribute("UseLogRecord") != null && xService.Attribute("UseLogRecord").Value != null && Boolean.TryParse(xService.Attribute("UseLogRecord").Value, out boolValue))
                    UseLogRecord = boolValue;
                if (xService.Attribute("SelectedSysLogTime") != null && xService.Attribute("SelectedSysLogTime").Value != null && Int32.TryParse(xService.Attribute("SelectedSysLogTime").Value, out nValue))
                    SelectedSysLogTime = nValue;
                if (xService.Attribute("UseDBBackup") != null && xService.Attribute("UseDBBackup").Value != null && Boolean.TryParse(xService.Attribute("UseDBBackup").Value, out boolValue))
                    UseDBBackup = boolValue;
                // String attributes are copied without parsing, so an empty attribute sets the
                // property to an empty string rather than leaving it unchanged.
                if (xService.Attribute("DBSavePath") != null && xService.Attribute("DBSavePath").Value != null)
                    DBSavePath = xService.Attribute("DBSavePath").Value;
                if (xService.Attribute("UseWatchDog") != null && xService.Attribute("UseWatchDog").Value != null && Boolean.TryParse(xService.Attribute("UseWatchDog").Value, out boolValue))
                    UseWatchDog = boolValue;
                if (xService.Attribute("UseAutoRun") != null && xService.Attribute("UseAutoRun").Value != null && Boolean.TryParse(xService.Attribute("UseAutoRun").Value, out boolValue))
                    UseAutoRun = boolValue;
                if (xService.Attribute("UseTTSAlarm") != null && xService.Attribute("UseTTSAlarm").Value != null && Boolean.TryParse(xService.Attribute("UseTTSAlarm").Value, out boolValue))
                    UseTTSAlarm = boolValue;
                #endregion

                #region 设备配置
                // FuncType is kept as raw text; UseDeviceTime and UseRecord derive from it each
                // time they are read.
                if (xDevice.Attribute("FuncType") != null && xDevice.Attribute("FuncType").Value != null)
                    FuncType = xDevice.Attribute("FuncType").Value;
                if (xDevice.Attribute("UseCardRecord") != null && xDevice.Attribute("UseCardRecord").Value != null && Boolean.TryParse(xDevice.Attribute("UseCardRecord").Value, out boolValue))
                    UseCardRecord = boolValue;
                if (xDevice.Attribute("SelectedCardRecordTime") != null && xDevice.Attribute("SelectedCardRecordTime").Value != null && Int32.TryParse(xDevice.Attribute("SelectedCardRecordTime").Value, out nValue))
                    SelectedCardRecordTime = nValue;
                if (xDevice.Attribute("UseCaptureRecord") != null && xDevice.Attribute("UseCaptureRecord").Value != null && Boolean.TryParse(xDevice.Attribute("UseCaptureRecord").Value, out boolValue))
                    UseCaptureRecord = boolValue;
                if (xDevice.Attribute("SelectedCaptureRecordTime") != null && xDevice.Attribute("SelectedCaptureRecordTime").Value != null && Int32.TryParse(xDevice.Attribute("SelectedCaptureRecordTime").Value, out nValue))
                    SelectedCaptureRecordTime = nValue;
                #endregion

                #region 数据库配置
                if (xInterface.Attribute("UseSDK") != null && xInterface.Attribute("UseSDK").Value != null && Boolean.TryParse(xInterface.Attribute("UseSDK").Value, out boolValue))
                    UseSDK = boolValue;
                if (xInterface.Attribute("UseTable") != null && xInterface.Attribute("UseTable").Value != null && Boolean.TryParse(xInterface.Attribute("UseTable").Value, out boolValue))
                    UseTable = boolValue;
                if (xInterface.Attribute("UseTargetTable") != null && xInterface.Attribute("UseTargetTable").Value != null && Boolean.TryParse(xInterface.Attribute("UseTargetTable").Value, out boolValue))
                    UseTargetTable = boolValue;
                if (xInterface.Attribute("TableDelaySecond") != null && xInterface.Attribute("TableDelaySecond").Value != null && Int32.TryParse(xInterface.Attribute("TableDelaySecond").Value, out nValue))
                    TableDelaySecond = nValue;
                if (xInterface.Attribute("TargetTableDelaySecond") != null && xInterface.Attribute("TargetTableDelaySecond").Value != null && Int32.TryParse(xInterface.Attribute("TargetTableDelaySecond").Value, out nValue))
                    TargetTableDelaySecond = nValue;
                // IP, DBUser, DBName and TableName are taken verbatim, with no transformation of
                // their text.
                if (xInterface.Attribute("IP") != null && xInterface.Attribute("IP").Value != null)
                    IP = xInterface.Attribute("IP").Value;
                if (xInterface.Attribute("DBUser") != null && xInterface.Attribute("DBUser").Value != null)
                    DBUser = xInterface.Attribute("DBUser").Value;
                // The stored password is passed through Decrypt on load; WriteConfig encrypts it.
                if (xInterface.Attribute("Password") != null && xInterface.Attribute("Password").Value != null)
                    Password = Selnetix.Comm.Helper.EncryptDecryptHelper.Decrypt(xInterface.Attribute("Password").Value);
                if (xInterface.Attribute("DBName") != null && xInterface.Attribute("DBName").Value != null)
                    DBName = xInterface.Attribute("DBName").Value;
                if (xInterface.Attribute("TableName") != null && xInterface.Attribute("TableName").Value != null)
                    TableName = xInterface.Attribute("TableName").Value;
                #endregion

                #region 远程控制配置
                // The attribute's presence only decides whether the property is set. Its stored
                // text is ignored, and ServiceIP becomes whatever NetHelper.GetIP returns on this
                // machine.
                if (xRemote.Attribute("ServiceIP") != null && xRemote.Attribute("ServiceIP").Value != null)
                    ServiceIP = NetHelper.GetIP();
                // In the same way, UserName is filled from the account running the process, not
                // from the file, whenever the attribute exists.
                if (xRemote.Attribute("UserName") != null && xRemote.Attribute("UserName").Value != null)
                    UserName = Environment.UserName;
                // Decrypted on load in the same way as the database password.
                if (xRemote.Attribute("ComputerPwd") != null && xRemote.Attribute("ComputerPwd").Value != null)
                    ComputerPwd = Selnetix.Comm.Helper.EncryptDecryptHelper.Decrypt(xRemote.Attribute("ComputerPwd").Value);
                #endregion

                #region 自动结算配置
                // SelectedAutoGatherType is parsed as an integer, but AutoGatherValue stays
                // unparsed text, so any number format in it is not checked here.
                if (xAutoGather.Attribute("UseAutoGatherRecord") != null && xAutoGather.Attribute("UseAutoGatherRecord").Value != null && Boolean.TryParse(xAutoGather.Attribute("UseAutoGatherRecord").Value, out boolValue))
                    UseAutoGatherRecord = boolValue;
                if (xAutoGather.Attribute("SelectedAutoGatherType") != null && xAutoGather.Attribute("SelectedAutoGatherType").Value != null && Int32.TryParse(xAutoGather.Attribute("SelectedAutoGatherType").Value, out nValue))
                    SelectedAutoGatherType = nValue;
                if (xAutoGather.Attribute("AutoGatherValue") != null && xAutoGather.Attribute("AutoGatherValue").Value != null)
                    AutoGatherValue = xAutoGather.Attribute("AutoGatherValue").Value;
                #endregion

                #region 手机号作为卡号
                if (xPhoneNumberToCardNo != null)
                {
                    if (xPhoneNumberToCardNo.Attribute("UsePhoneNumberToCardNo") != null && xPhoneNumberToCardNo.Attribute("UsePhoneNumberToCardNo").Value != null && Boolean.TryParse(xPhoneNumberToCardNo.Attribute("UsePhoneNumberToCardNo").Value, out boolValue))
                        UsePhoneNumberToCardNo = boolValue;
                }
                #endregion

                #region 智慧工地
                // The SmartSite section is optional; when it is absent, all six smart-site
                // properties keep their previous values.
                if (xSmartSite != null)
                {
                    if (xSmartSite.Attribute("UseSmartSite") != null && xSmartSite.Attribute("UseSmartSite").Value != null && Boolean.TryParse(xSmartSite.Attribute("UseSmartSite").Value, out boolValue))
                        UseSmartSite = boolValue;
                    // AppKey, AppSecret, AppIP and AppPort are all stored as strings; AppPort is
                    // not parsed to a number here.
                    if (xSmartSite.Attribute("AppKey") != null && xSmartSite.Attribute("AppKey").Value != null)
                        AppKey = xSmartSite.Attribute("AppKey").Value;
                    if (xSmartSite.Attribute("AppSecret") != null && xSmartSite.Attribute("AppSecret").Value != null)
                        AppSecret = xSmartSite.Attribute("AppSecret").Value;
                    if (xSmartSite.Attribute("AppIP") != null && xSmartSite.Attribute("AppIP").Value != null)
                        AppIP = xSmartSite.Attribute("AppIP").Value;
                    if (xSmartSite.Attribute("AppPort") != null && xSmartSite.Attribute("AppPort").Value != null)
                        AppPort = xSmartSite.Attribute("AppPort").Value;
                    // SmartSiteMinute is the only numeric smart-site field; non-numeric text
                    // leaves its previous value.
                    if (xSmartSite.Attribute("SmartSiteMinute") != null && xSmartSite.Attribute("SmartSiteMinute").Value != null && Int32.TryParse(xSmartSite.Attribute("SmartSiteMinute").Value, out nValue))
                        SmartSiteMinute = nValue;
                }
                #endregion
                #region 劳务系统
                // The HCC section is optional. HCCPwd passes through neither Decrypt here nor
                // Encrypt in WriteConfig, so the file and the property hold the same text.
                if (xHCC != null)
                {
                    if (xHCC.Attribute("UseHCC") != null && xHCC.Attribute("UseHCC").Value != null && Boolean.TryParse(xHCC.Attribute("UseHCC").Value, out boolValue))
                        UseHCC = boolValue;
                    if (xHCC.Attribute("HCCUserName") != null && xHCC.Attribute("HCCUserName").Value != null)
                        HCCUserName = xHCC.Attribute("HCCUserName").Value;
                    if (xHCC.Attribute("HCCPwd") != null && xHCC.Attribute("HCCPwd").Value != null)
                        HCCPwd = xHCC.Attribute("HCCPwd").Value;
                    if (xHCC.Attribute("HCCServiceID") != null && xHCC.Attribute("HCCServiceID").Value != null)
                        HCCServiceID = xHCC.Attribute("HCCServiceID").Value;
                    if (xHCC.Attribute("HCCServiceName") != null && xHCC.Attribute("HCCServiceName").Value != null)
                        HCCServiceName = xHCC.Attribute("HCCServiceName").Value;
                    if (xHCC.Attribute("HCCServiceAddr") != null && xHCC.Attribute("HCCServiceAddr").Value != null)
                        HCCServiceAddr = xHCC.Attribute("HCCServiceAddr").Value;
                    if (xHCC.Attribute("HCCProjectCode") != null && xHCC.Attribute("HCCProjectCode").Value != null)
                        HCCProjectCode = xHCC.Attribute("HCCProjectCode").Value;
                }
                #endregion
                #region 软件过期
                // Optional Valid section. The XML attribute is named UseValid, while the property
                // is UseValidTime.
                if (xValidTime != null)
                {
                    if (xValidTime.Attribute("UseValid") != null && xValidTime.Attribute("UseValid").Value != null && Boolean.TryParse(xValidTime.Attribute("UseValid").Value, out boolValue))
                        UseValidTime = boolValue;
                    DateTime dateTimeValue;
                    // DateTime.TryParse reads the yyyy-MM-dd HH:mm:ss text that WriteConfig writes
                    // back to the same second. Unparsable text leaves ValidTime unchanged, which
                    // on a fresh instance is DateTime.MinValue.
                    if (xValidTime.Attribute("ValidTime") != null && xValidTime.Attribute("ValidTime").Value != null && DateTime.TryParse(xValidTime.Attribute("ValidTime").Value, out dateTimeValue))
                        ValidTime = dateTimeValue;
                }
                #endregion

                #region 服务器IP地址组
                // When this section is missing, the existing list object is kept untouched. When
                // it is present, the list is replaced even if the section has no IP children.
                if (xIPAddressList != null)
                {
                    if (xIPAddressList.Attribute("UseReserveService") != null && xIPAddressList.Attribute("UseReserveService").Value != null && Boolean.TryParse(xIPAddressList.Attribute("UseReserveService").Value, out boolValue))
                        UseReserveService = boolValue;
                    // A new list is assigned rather than the old one cleared, so a list reference
                    // a caller took earlier keeps its old entries.
                    ReserveIPAddressList = new List<string>();
                    // Only direct IP child elements are taken, in document order.
                    var ipRecords = xIPAddressList.Elements("IP").Select(ipRecord => ipRecord);
                    // An empty section skips the loop and leaves the newly assigned list empty.
                    if (ipRecords != null && ipRecords.ToList().Count > 0)
                    {
                        foreach (var ipRecord in ipRecords)
                        {
                            // Blank entries are skipped, but kept entries are neither trimmed nor
                            // validated. For example, IP children "a", "  " and " b" give a list
                            // of "a" and " b". Duplicates are kept.
                            if (string.IsNullOrWhiteSpace(ipRecord.Value))
                                continue;
                            ReserveIPAddressList.Add(ipRecord.Value);
                        }
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Only the exception message is logged, at error level. The method returns
                // normally, so a caller cannot tell a failed read from a successful one.
                Log.WriteLog(string.Format("读取系统配置失败 原因：{0}", ex.Message),LogLevel.Error);
            }
        }

        /// <summary>
        /// 保存配置
        /// </summary>
        /// <param name="xRoot"></param>
        protected override void WriteConfig(XElement xRoot)
        {
            // As in ReadConfig, exceptions are logged and swallowed. A failure after RemoveAll
            // leaves the in-memory root emptied or partly rebuilt, and the file is not saved.
            try
            {
                // RemoveAll drops every attribute and child of the root, so any section or
                // attribute not produced below does not survive a save.
                xRoot.RemoveAll();
                // A null string is written as empty text (LINQ to XML throws on a null value, after
                // the root was cleared). The two passwords are stored encrypted, as ReadConfig
                // decrypts them.
                XElement xService = new XElement("Service", new XAttribute("ListenPort", ListenPort),
                            new XAttribute("BHListenPort", BHListenPort),
                            new XAttribute("G7ListenPort", G7ListenPort),
                            new XAttribute("FingerListenPort", FingerListenPort),
                            new XAttribute("UseAutoUpdate", UseAutoUpdate),
                            new XAttribute("UseFace", UseFace),
                            new XAttribute("UseFaceFWS", UseFaceFWS),
                            new XAttribute("FaceThreshold", FaceThreshold),
                            new XAttribute("UseLogRecord", UseLogRecord),
                            new XAttribute("SelectedSysLogTime", SelectedSysLogTime),
                            new XAttribute("UseDBBackup", UseDBBackup),
                            new XAttribute("DBSavePath", DBSavePath ?? string.Empty),
                            new XAttribute("UseWatchDog", UseWatchDog),
                            new XAttribute("UseAutoRun", UseAutoRun),
                            new XAttribute("UseTTSAlarm", UseTTSAlarm));
                // Only FuncType and the record settings are stored here; UseDeviceTime and
                // UseRecord have no attributes because they derive from FuncType.
                XElement xDevice = new XElement("Device", new XAttribute("FuncType", FuncType ?? string.Empty),
                            new XAttribute("UseCardRecord", UseCardRecord),
                            new XAttribute("SelectedCardRecordTime", SelectedCardRecordTime),
                            new XAttribute("UseCaptureRecord", UseCaptureRecord),
                            new XAttribute("SelectedCaptureRecordTime", SelectedCaptureRecordTime));
                // Boolean and integer values go through XAttribute, which formats them as
                // "true"/"false" and plain invariant digits; both forms parse back in ReadConfig.
                XElement xInterface = new XElement("Interface", new XAttribute("UseSDK", UseSDK),
                            new XAttribute("UseTable", UseTable),
                            new XAttribute("TableDelaySecond", TableDelaySecond),
                            new XAttribute("UseTargetTable", UseTargetTable),
                            new XAttribute("TargetTableDelaySecond", TargetTableDelaySecond),
                            new XAttribute("IP", IP ?? string.Empty),
                            new XAttribute("DBUser", DBUser ?? string.Empty),
                            new XAttribute("Password", EncryptDecryptHelper.Encrypt(Password) ?? string.Empty),
                            new XAttribute("DBName", DBName ?? string.Empty),
                            new XAttribute("TableName", TableName ?? string.Empty));
                // ServiceIP and UserName are written from the current machine and process account,
                // not from the properties. ReadConfig likewise ignores the stored text and fills
                // both from the machine.
                XElement xRemote = new XElement("Remote", new XAttribute("ServiceIP", NetHelper.GetIP()),
                            new XAttribute("UserName", Environment.UserName),
                            new XAttribute("ComputerPwd", EncryptDecryptHelper.Encrypt(ComputerPwd) ?? string.Empty));
                XElement xAutoGather = new XElement("AutoGather", new XAttribute("UseAutoGatherRecord", UseAutoGatherRecord),
                            new XAttribute("SelectedAutoGatherType", SelectedAutoGatherType),
                            new XAttribute("AutoGatherValue", AutoGatherValue ?? string.Empty));
                XElement xPhoneNumberToCardNo = new XElement("PhoneNumberToCardNo",
                            new XAttribute("UsePhoneNumberToCardNo", UsePhoneNumberToCardNo));
                // The section starts with just its flag; one IP child per list entry is appended
                // in the loop below.
                XElement xIPAddressList = new XElement("IPAddressList",
                            new XAttribute("UseReserveService", UseReserveService));
                XElement xSmartSite = new XElement("SmartSite", new XAttribute("UseSmartSite", UseSmartSite),
                            new XAttribute("AppKey", AppKey ?? string.Empty),
                            new XAttribute("AppSecret", AppSecret ?? string.Empty),
                            new XAttribute("AppIP", AppIP ?? string.Empty),
                            new XAttribute("AppPort", AppPort ?? string.Empty),
                            new XAttribute("SmartSiteMinute", SmartSiteMinute));
                XElement xHCC = new XElement("HCC", new XAttribute("UseHCC", UseHCC),
                            new XAttribute("HCCUserName", HCCUserName ?? string.Empty),
                            new XAttribute("HCCPwd", HCCPwd ?? string.Empty),
                            new XAttribute("HCCServiceID", HCCServiceID ?? string.Empty),
                            new XAttribute("HCCServiceName", HCCServiceName ?? string.Empty),
                            new XAttribute("HCCServiceAddr", HCCServiceAddr ?? string.Empty),
                            new XAttribute("HCCProjectCode", HCCProjectCode ?? string.Empty));
                // The value is written to the second on a 24-hour clock. Fractional seconds are
                // lost, so a save and reload can shift ValidTime by less than one second.
                XElement xValidTime = new XElement("Valid", new XAttribute("UseValid", UseValidTime),
                    new XAttribute("ValidTime", ValidTime.ToString("yyyy-MM-dd HH:mm:ss")));
                // Enumerates ReserveIPAddressList directly, so the list must not be null. Entries
                // are written in list order, including any blank ones set through the property;
                // ReadConfig drops those on the next load.
                foreach (var ipAddress in ReserveIPAddressList)
                {
                    var ipElement = new XElement("IP", ipAddress);
                    xIPAddressList.Add(ipElement);
                }
                // Section order in the file follows these Add calls. ReadConfig looks sections up
                // by name, so the order does not affect loading.
                xRoot.Add(xService);
                xRoot.Add(xDevice);
                xRoot.Add(xInterface);
                xRoot.Add(xRemote);
                xRoot.Add(xAutoGather);
                xRoot.Add(xPhoneNumberToCardNo);
                xRoot.Add(xIPAddressList);
                xRoot.Add(xSmartSite);
                xRoot.Add(xHCC);
                xRoot.Add(xValidTime);
                // The root element is written straight to ConfigPath, so after a successful save
                // the file holds all ten sections.
                xRoot.Save(ConfigPath);
            }
            catch (System.Exception ex)
            {
                // As in ReadConfig, only the message is logged and no error reaches the caller.
                Log.WriteLog(string.Format("写入系统配置异常 原因:{0}", ex.Message), LogLevel.Error);
            }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void Init()
        {
            // Passes the file path and the root element name "Config" to the base-class overload.
            // It is called on m_Single, so calling Init on any instance acts on the shared one.
            m_Single.Init(ConfigPath, "Config");
        }

        /// <summary>
        /// 读取数据
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offSet"></param>
        public void Read(byte[] buffer, ref int offSet)
        {
            // Consumes values in exactly the order Write produced them, each at the running offSet
            // passed by reference. On return, offSet sits after the last value read, so a caller
            // can continue parsing from there. The reserve list is replaced first, so its old
            // entries are dropped even when the buffer holds no addresses.
            ReserveIPAddressList = new List<string>();
            // G7ListenPort is not read among these ports, even though it sits beside them in the
            // XML; in the binary form it is the final value.
            ListenPort = BaseParseUtility.ReadInt32(buffer, ref offSet);
            BHListenPort = BaseParseUtility.ReadInt32(buffer, ref offSet);
            FingerListenPort = BaseParseUtility.ReadInt32(buffer, ref offSet);
            UseAutoUpdate = BaseParseUtility.ReadBoolean(buffer, ref offSet);
            UseFace = BaseParseUtility.ReadBoolean(buffer, ref offSet);
            UseFaceFWS = BaseParseUtility.ReadBoolean(buffer, ref offSet);
            FaceThreshold = BaseParseUtility.ReadInt32(buffer, ref offSet);
            UseLogRecord = BaseParseUtility.ReadBoolean(buffer, ref offSet);
            SelectedSysLogTime = BaseParseUtility.ReadInt32(buffer, ref offSet);
            UseDBBackup = BaseParseUtility.ReadBoolean(buffer, ref offSet);
            DBSavePath = BaseParseUtility.ReadString(buffer, ref offSet);
            UseWatchDog = BaseParseUtility.ReadBoolean(buffer, ref offSet);
            UseAutoRun = BaseParseUtility.ReadBoolean(buffer, ref offSet);
            FuncType = BaseParseUtility.ReadString(buffer, ref offSet);
            UseCardRecord = BaseParseUtility.ReadBoolean(buffer, ref offSet);
            SelectedCardRecordTime = BaseParseUtility.ReadInt32(buffer, ref offSet);
            UseCaptureRecord = BaseParseUtility.ReadBoolean(buffer, ref offSet);
            SelectedCaptureRecordTime = BaseParseUtility.ReadInt32(buffer, ref offSet);
            UseSDK = BaseParseUtility.ReadBoolean(buffer, ref offSet);
            UseTable = BaseParseUtility.ReadBoolean(buffer, ref offSet);
            TableDelaySecond = BaseParseUtility.ReadInt32(buffer, ref offSet);
            UseTargetTable = BaseParseUtility.ReadBoolean(buffer, ref offSet);
            TargetTableDelaySecond = BaseParseUtility.ReadInt32(buffer, ref offSet);
            IP = BaseParseUtility.ReadString(buffer, ref offSet);
            DBUser = BaseParseUtility.ReadString(buffer, ref offSet);
            // Password and ComputerPwd are taken as they appear in the buffer, with no Decrypt
            // call, unlike in ReadConfig.
            Password = BaseParseUtility.ReadString(buffer, ref offSet);
            DBName = BaseParseUtility.ReadString(buffer, ref offSet);
            TableName = BaseParseUtility.ReadString(buffer, ref offSet);
            // ServiceIP and UserName come from the buffer here, not from the local machine as in
            // ReadConfig.
            ServiceIP = BaseParseUtility.ReadString(buffer, ref offSet);
            UserName = BaseParseUtility.ReadString(buffer, ref offSet);
            ComputerPwd = BaseParseUtility.ReadString(buffer, ref offSet);
            UseAutoGatherRecord = BaseParseUtility.ReadBoolean(buffer, ref offSet);
            SelectedAutoGatherType = BaseParseUtility.ReadInt32(buffer, ref offSet);
            AutoGatherValue = BaseParseUtility.ReadString(buffer, ref offSet);
            UsePhoneNumberToCardNo = BaseParseUtility.ReadBoolean(buffer, ref offSet);
            // Count prefix for the reserve list. For example, a value of 2 is followed by two
            // strings, added in order; a count of 0 or less adds nothing.
            Int32 ipAddressCount = BaseParseUtility.ReadInt32(buffer, ref offSet);
            for (int index = 0; index < ipAddressCount; index++)
            {
                String ipAddress = BaseParseUtility.ReadString(buffer, ref offSet);
                ReserveIPAddressList.Add(ipAddress);
            }
            UseSmartSite = BaseParseUtility.ReadBoolean(buffer, ref offSet);
            AppKey = BaseParseUtility.ReadString(buffer, ref offSet);
            AppSecret = BaseParseUtility.ReadString(buffer, ref offSet);
            AppIP = BaseParseUtility.ReadString(buffer, ref offSet);
            AppPort = BaseParseUtility.ReadString(buffer, ref offSet);
            SmartSiteMinute = BaseParseUtility.ReadInt32(buffer, ref offSet);
            // UseReserveService is read only while bytes remain after SmartSiteMinute.
            if (buffer.Length > offSet)
                UseReserveService = BaseParseUtility.ReadBoolean(buffer, ref offSet);

            UseHCC = BaseParseUtility.ReadBoolean(buffer, ref offSet);
            HCCUserName = BaseParseUtility.ReadString(buffer, ref offSet);
            HCCPwd = BaseParseUtility.ReadString(buffer, ref offSet);
            HCCServiceID = BaseParseUtility.ReadString(buffer, ref offSet);
            HCCServiceName = BaseParseUtility.ReadString(buffer, ref offSet);
            HCCServiceAddr = BaseParseUtility.ReadString(buffer, ref offSet);
            HCCProjectCode = BaseParseUtility.ReadString(buffer, ref offSet);

            UseValidTime = BaseParseUtility.ReadBoolean(buffer, ref offSet);
            ValidTime = BaseParseUtility.ReadDateTime(buffer, ref offSet);

            // These trailing values are read only if the buffer extends past the current offset. A
            // buffer that ends right after ValidTime leaves UseTTSAlarm and G7ListenPort at their
            // current values.
            if (buffer.Length > offSet)
                UseTTSAlarm = BaseParseUtility.ReadBoolean(buffer, ref offSet);
            // Checked again because the previous read advanced offSet; a buffer that holds
            // UseTTSAlarm but nothing after it stops here.
            if (buffer.Length > offSet)
                G7ListenPort = BaseParseUtility.ReadInt32(buffer, ref offSet);
        }

        /// <summary>
        /// 写出数据
        /// </summary>        
        public byte[] Write()
        {
            // Writes the same values in the same order that Read consumes them, so a field added
            // to one must be added at the same position in the other. The stream exists only
            // inside this method.
            MemoryStream stream = new MemoryStream();
            BaseParseUtility.WriteObject(stream, ListenPort);
            BaseParseUtility.WriteObject(stream, BHListenPort);
            BaseParseUtility.WriteObject(stream, FingerListenPort);
            BaseParseUtility.WriteObject(stream, UseAutoUpdate);
            BaseParseUtility.WriteObject(stream, UseFace);
            BaseParseUtility.WriteObject(stream, UseFaceFWS);
            BaseParseUtility.WriteObject(stream, FaceThreshold);
            BaseParseUtility.WriteObject(stream, UseLogRecord);
            BaseParseUtility.WriteObject(stream, SelectedSysLogTime);
            BaseParseUtility.WriteObject(stream, UseDBBackup);
            BaseParseUtility.WriteObject(stream, DBSavePath);
            BaseParseUtility.WriteObject(stream, UseWatchDog);
            BaseParseUtility.WriteObject(stream, UseAutoRun);
            BaseParseUtility.WriteObject(stream, FuncType);
            BaseParseUtility.WriteObject(stream, UseCardRecord);
            BaseParseUtility.WriteObject(stream, SelectedCardRecordTime);
            BaseParseUtility.WriteObject(stream, UseCaptureRecord);
            BaseParseUtility.WriteObject(stream, SelectedCaptureRecordTime);
            BaseParseUtility.WriteObject(stream, UseSDK);
            BaseParseUtility.WriteObject(stream, UseTable);
            BaseParseUtility.WriteObject(stream, TableDelaySecond);
            BaseParseUtility.WriteObject(stream, UseTargetTable);
            BaseParseUtility.WriteObject(stream, TargetTableDelaySecond);
            BaseParseUtility.WriteObject(stream, IP);
            BaseParseUtility.WriteObject(stream, DBUser);
            BaseParseUtility.WriteObject(stream, Password);
            BaseParseUtility.WriteObject(stream, DBName);
            BaseParseUtility.WriteObject(stream, TableName);
            BaseParseUtility.WriteObject(stream, ServiceIP);
            BaseParseUtility.WriteObject(stream, UserName);
            BaseParseUtility.WriteObject(stream, ComputerPwd);
            BaseParseUtility.WriteObject(stream, UseAutoGatherRecord);
            BaseParseUtility.WriteObject(stream, SelectedAutoGatherType);
            BaseParseUtility.WriteObject(stream, AutoGatherValue);
            BaseParseUtility.WriteObject(stream, UsePhoneNumberToCardNo);
            // Writes the count first, then each string, matching the loop in Read. A list of "a"
            // and "b" writes 2, then "a", then "b". The list must be non-null.
            BaseParseUtility.WriteObject(stream, ReserveIPAddressList.Count);
            foreach (var ipAddress in ReserveIPAddressList)
            {
                BaseParseUtility.WriteObject(stream, ipAddress);
            }
            BaseParseUtility.WriteObject(stream, UseSmartSite);
            BaseParseUtility.WriteObject(stream, AppKey);
            BaseParseUtility.WriteObject(stream, AppSecret);
            BaseParseUtility.WriteObject(stream, AppIP);
            BaseParseUtility.WriteObject(stream, AppPort);
            BaseParseUtility.WriteObject(stream, SmartSiteMinute);
            // UseReserveService is always written, right after the smart-site values, at the
            // position where Read checks for it.
            BaseParseUtility.WriteObject(stream, UseReserveService);
            BaseParseUtility.WriteObject(stream, UseHCC);
            BaseParseUtility.WriteObject(stream, HCCUserName);
            BaseParseUtility.WriteObject(stream, HCCPwd);
            BaseParseUtility.WriteObject(stream, HCCServiceID);
            BaseParseUtility.WriteObject(stream, HCCServiceName);
            BaseParseUtility.WriteObject(stream, HCCServiceAddr);
            BaseParseUtility.WriteObject(stream, HCCProjectCode);
            BaseParseUtility.WriteObject(stream, UseValidTime);
            BaseParseUtility.WriteObject(stream, ValidTime);
            // UseTTSAlarm and then G7ListenPort close the stream; these are the two values Read
            // treats as optional at the end.
            BaseParseUtility.WriteObject(stream, UseTTSAlarm);
            BaseParseUtility.WriteObject(stream, G7ListenPort);
            // ToArray returns all bytes written, regardless of the stream's current position.
            return stream.ToArray();
        }
    }
}
