using System;

namespace Selnetix.F370_390.SDK
{
    #region 结构体

    /// <summary>
    /// 数据索引枚举
    /// </summary>
    public enum ProductIndex:int
    {
        /// <summary>
        /// 产品序列号
        /// </summary>
        PRODUCT_SERIALNUMBER = 1,
        /// <summary>
        /// 厂方备份用的号数
        /// </summary>
        PRODUCT_BACKUPNUMBER =2,
        /// <summary>
        /// 产品型号
        /// </summary>
        PRODUCT_CODE = 3,
        /// <summary>
        /// 设备名称
        /// </summary>
        PRODUCT_NAME = 4,
        /// <summary>
        /// 厂商网址
        /// </summary>
        PRODUCT_WEB = 5,
        /// <summary>
        /// 设备出厂日期
        /// </summary>
        PRODUCT_DATE = 6,
        /// <summary>
        /// 出厂设置默认的语言
        /// </summary>
        PRODUCT_SENDTO =7
    };

    /// <summary>
    /// 验证方式枚举
    /// </summary>
    public enum VerifyKind
    {
        /// <summary>
        /// 无记录
        /// </summary>
        VK_NONE = 0,
        /// <summary>
        /// 指纹
        /// </summary>
        VK_FP = 1,
        /// <summary>
        /// 密码
        /// </summary>
        VK_PASS =2,
        /// <summary>
        /// 刷卡
        /// </summary>
        VK_CARD = 3,
        /// <summary>
        /// 面部
        /// </summary>
        VK_FACE = 4,
        /// <summary>
        /// 指静脉
        /// </summary>
        VK_FINGERVEIN = 5,
        /// <summary>
        /// 虹膜
        /// </summary>
        VK_IRIS =6,
        /// <summary>
        /// 手掌静脉
        /// </summary>
        VK_PALMVEIN = 7,
        /// <summary>
        /// 声音
        /// </summary>
        VK_VOICE =8
    };

    /// <summary>
    /// 出勤状态枚举
    /// </summary>
    public enum InOutMode
    {
        /// <summary>
        /// 0自动判断
        /// </summary>
        LOG_IOMODE_IO = 0,
        /// <summary>
        /// 上班
        /// </summary>
        LOG_IOMODE_IN1 = 1,
        /// <summary>
        /// 下班
        /// </summary>
        LOG_IOMODE_OUT1 = 2,
        /// <summary>
        /// 加班上
        /// </summary>
        LOG_IOMODE_IN2 = 3,
        /// <summary>
        /// 加班下
        /// </summary>
        LOG_IOMODE_OUT2 = 4,
        /// <summary>
        /// 工作上
        /// </summary>
        LOG_IOMODE_IN3 = 5,
        /// <summary>
        /// 工作下
        /// </summary>
        LOG_IOMODE_OUT3 = 6,
        /// <summary>
        /// 4级上班
        /// </summary>
        LOG_IOMODE_IN4 = 7,
        /// <summary>
        /// 4级下班
        /// </summary>
        LOG_IOMODE_OUT4 = 8,
    };

    /// <summary>
    /// 数据操作类型 枚举
    /// </summary>
    public enum StatusIndex
    {
        /// <summary>
        /// 管理人
        /// </summary>
        GET_MANAGERS = 1,
        /// <summary>
        /// 登记指纹用户
        /// </summary>
        GET_USERS = 2,
        /// <summary>
        /// 指纹
        /// </summary>
        GET_FPS = 3,
        /// <summary>
        /// 密码
        /// </summary>
        GET_PSWS  = 4,
        /// <summary>
        /// 超级考勤记录
        /// </summary>
        GET_SLOGS = 5,
        /// <summary>
        /// 考勤记录
        /// </summary>
        GET_GLOGS = 6,
        /// <summary>
        /// 超级已读记录
        /// </summary>
        GET_ASLOGS = 7,
        /// <summary>
        /// 已读考勤记录
        /// </summary>
        GET_AGLOGS =8,
        /// <summary>
        /// 感应器数
        /// </summary>
        GET_CARDS =9,
        /// <summary>
        /// 面部特征数
        /// </summary>
        GET_FACE =10
    };

    /// <summary>
    /// 读取设备数据 枚举
    /// </summary>
    public enum ReadMark
    {
        /// <summary>
        /// 读取所有记录
        /// </summary>
        All = 0,
        /// <summary>
        /// 仅读取新记录
        /// </summary>
        New =1,
    };

    /// <summary>
    /// 管理人权限 枚举
    /// </summary>
    public enum MachinePrivilege
    {
        /// <summary>
        /// 普通用户
        /// </summary>
        MP_NONE =0,
        /// <summary>
        /// 管理员
        /// </summary>
        MP_ALL =1,
    };

    /// <summary>
    ///  特征类型
    /// </summary>
    [Flags]
    public enum FeatureType
    {
        /// <summary>
        /// 无特征值
        /// </summary>
        None=0,
        /// <summary>
        /// 密码
        /// </summary>
        Pwd=1,
        /// <summary>
        /// 身份证
        /// </summary>
        IDCard=2,
        /// <summary>
        /// 面部
        /// </summary>
        Face=4,
        /// <summary>
        /// 指纹
        /// </summary>
        Fingerprint=8,
        /// <summary>
        /// 手掌静脉
        /// </summary>
        Palmvein=16
    };

    /// <summary>
    /// 门禁状态枚举
    /// </summary>
    public enum GLogDoorMode
    {
        /// <summary>
        /// No member has the value 0, so default(GLogDoorMode) and a zeroed field match no name.
        /// Casting any int, including 0 or a value above 12, succeeds without an exception. Check
        /// such a value with Enum.IsDefined before relying on its name, because ToString on an
        /// unnamed value returns the digits, for example "0".
        /// </summary>
        LOG_CLOSE_DOOR = 1,
        LOG_OPEN_HAND = 2,
        LOG_PROG_OPEN = 3,
        LOG_PROG_CLOSE = 4,
        LOG_OPEN_IREGAL = 5,
        LOG_CLOSE_IREGAL = 6,
        LOG_OPEN_COVER  = 7,
        LOG_CLOSE_COVER = 8,
        LOG_OPEN_DOOR = 9,
        LOG_OPEN_DOOR_THREAT = 10,
        LOG_FORCE_OPEN_DOOR = 11,
        /// <summary>
        /// 12 is the highest member, and the values 1 to 12 run without gaps.
        /// </summary>
        LOG_FORCE_CLOSE_DOOR_ = 12
    };

    /// <summary>
    /// 设备管理类型  枚举
    /// </summary>
    public enum LogIndex
    {
        /// <summary>
        /// 用户登记
        /// </summary>
        LOG_ENROLL_USER = 3,
        /// <summary>
        /// 管理登记
        /// </summary>
        LOG_ENROLL_MANAGER = 4,
        /// <summary>
        /// 删除注册用户
        /// </summary>
        LOG_ENROLL_DELFP = 5,
        /// <summary>
        /// 删除
        /// </summary>
        LOG_ENROLL_DELPASS = 6,
        /// <summary>
        /// 删除卡
        /// </summary>
        LOG_ENROLL_DELCARD = 7,
        /// <summary>
        /// 全部删除
        /// </summary>
        LOG_LOG_ALLDEL = 8,
        /// <summary>
        /// 系统信息
        /// </summary>
        LOG_SETUP_SYS =9,
        /// <summary>
        /// 时间设置
        /// </summary>
        LOG_SETUP_TIME =10,
        /// <summary>
        /// 登陆设置
        /// </summary>
        LOG_SETUP_LOG =11,
        /// <summary>
        /// 通讯节点
        /// </summary>
        LOG_SETUP_COMM = 12,
        /// <summary>
        /// 通行时间
        /// </summary>
        LOG_PASSTIME = 13,
        /// <summary>
        /// 门锁设置
        /// </summary>
        LOG_SETUP_DOOR = 14
    };

    /// <summary>
    /// 设备类型枚举
    /// </summary>
    public enum Model
    {
        /// <summary>
        /// These numbers cross the native boundary as plain ints, since FK_SetUSBModel takes
        /// anModel as int and refers to this enum for its values. Renaming a member is harmless,
        /// but changing a number changes what the native library receives. The thousands digit
        /// marks the series and the low digits count its variants. For example, FK725_ID5000 = 5003
        /// is series 5, variant 3.
        /// </summary>
        FK625_FP1000    =  2001,
        FK625_FP2000   =   2002,
        FK625_FP3000    =  2003,
        FK625_FP5000    =  2004,
        FK625_FP10000   =  2005,
        FK625_FP30000   =  2006,
        FK625_ID30000   =  2007,
        /// <summary>
        /// The FK635 series restarts its variant count at 3001, so the low digits are only unique
        /// within one series. Compare with 2002 for FK625_FP2000.
        /// </summary>
        FK635_FP700     =  3001,
        FK635_FP3000    =  3002,
        FK635_FP10000   =  3003,
        FK635_ID30000   =  3004,
        /// <summary>
        /// The 4xxx block holds a single member, so FK723 has only variant 4001.
        /// </summary>
        FK723_FP1000    =  4001,
        /// <summary>
        /// The 5xxx block holds four FK725 variants, 5001 to 5004.
        /// </summary>
        FK725_FP1000    =  5001,
        FK725_FP1500    =  5002,
        FK725_ID5000    =  5003,
        FK725_ID30000   =  5004,
        FK735_FP500     =  6001,
        FK735_FP3000    =  6002,
        FK735_ID30000   =  6003,
        /// <summary>
        /// The 7xxx and 8xxx blocks each hold one member, 7001 and 8001.
        /// </summary>
        FK925_FP3000    =  7001,
        FK935_FP3000    =  8001
    }

    /// <summary>
    /// 波特率枚举
    /// </summary>
    public enum F390BaudRate
    {
        /// <summary>
        /// 波特率9600
        /// </summary>
        BPS_9600 = 3,
        /// <summary>
        /// 波特率 19200
        /// </summary>
        BPS_19200 = 4,
        /// <summary>
        /// 波特率38400（默认波特率）
        /// </summary>
        BPS_38400 = 5,
        /// <summary>
        /// 波特率57600
        /// </summary>
        BPS_57600 = 6,
        /// <summary>
        /// 波特率115200
        /// </summary>
        BPS_115200 = 7
    };

    /// <summary>
    /// 语言类型枚举
    /// </summary>
    public enum F390LanguageType
    {
        /// <summary>
        /// The members carry no description, so only their integer value has meaning once converted
        /// to int. Keep the numbers 0 to 4 fixed; renumbering changes the int produced for each
        /// name.
        /// </summary>
        Mode0=0 ,
        Mode1 =1,
        Mode2 =2,
        Mode3 =3,
        /// <summary>
        /// 4 is the highest member, so a cast from 5 or more yields a value with no name.
        /// </summary>
        Mode4 =4
    };

    /// <summary>
    /// 网络协议类型枚举
    /// </summary>
    public enum F390ProtocolType
    {
        /// <summary>
        /// TCP协议
        /// </summary>
        Tcp = 0,
        /// <summary>
        /// UDP协议
        /// </summary>
        Udp = 1,
        /// <summary>
        /// GPRS协议
        /// </summary>
        Gprs =2
    };

    /// <summary>
    /// 消息提示代理 定义
    /// </summary>
    /// <param name="e">事件</param>
    public delegate void MonitoringNotifyHandler(MonitoringNotifyEventArgs e);

    /// <summary>
    /// 获取数量 类型
    /// </summary>
    [Flags]
    public enum GetAmountType
    {
        /// <summary>
        /// 管理人员总数 get managments amount
        /// </summary>
        Admin=1,
        /// <summary>
        /// 人员总数 get users amount
        /// </summary>
        Personnel=2,
        /// <summary>
        /// 指纹总数 get fingerprint amount
        /// </summary>
        Finger=4,
        /// <summary>
        /// 密码总数 get password amount
        /// </summary>
        Password =8,
        /// <summary>
        /// 未读管理日志数量 get unread admin logs
        /// </summary>
        UnreadAdminRecord =16,
        /// <summary>
        /// 管理日志总数 get all admin logs
        /// </summary>
        AllAdminRecord =32,
        /// <summary>
        /// 未读考勤日志数量 get unread normal logs
        /// </summary>
        UnreadNormalRecord=64,
        /// <summary>
        ///  考勤记录总数 get all normal logs
        /// </summary>
        AllNormalRecord=128,
        /// <summary>
        /// 提卡数 get registercard amount
        /// </summary>
        RegisterCard=256,
        /// <summary>
        /// 面部特征 get face amount
        /// </summary>
        Face=512,
    }
    #endregion
}
