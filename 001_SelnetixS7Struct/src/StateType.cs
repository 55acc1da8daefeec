/*
 * Lists the single-byte codes the device reports: ErrorCode for failed commands, ReadInfoType for
 * which identity value to read, and StateType for door and alarm events. Codes here must be
 * matched exactly. Gaps leave some byte values without a named member; a cast of such a byte still
 * succeeds, but Enum.IsDefined returns false for it.
 */
using System.ComponentModel;
namespace Selnetix.S7.Struct
{
    /// <summary>
    /// 异常状态类型
    /// </summary>
    public enum ErrorCode
    {
        /// <summary>
        /// 通信密码错误，操作无效，回复表示通迅正常
        /// </summary>
        [Description("通信密码错误，操作无效，回复表示通迅正常")]
        PwdError = 0x31,
        /// <summary>
        /// 十次通信密码错误回复：十分钟不接受命令，只回复此指令
        /// </summary>
        [Description("十次通信密码错误回复：十分钟不接受命令，只回复此指令")]
        TenPwdError = 0x32,
        /// <summary>
        /// 在增加用户卡等操作时，贮存已满或内存芯片损坏
        /// </summary>
        [Description("在增加用户卡等操作时，贮存已满或内存芯片损坏")]
        UseNowFull = 0x33,
        /// <summary>
        /// 命令中有数据非法
        /// </summary>
        [Description("命令中有数据非法")]
        ParamsError = 0x34,
        /// <summary>
        /// 版本错误
        /// </summary>
        [Description("版本错误")]
        VersionError = 0x35,
        /// <summary>
        /// 无效指令
        /// </summary>
        [Description("无效指令")]
        InvalidCmd = 0x36,
        /// <summary>
        /// 本操作需要系统密码
        /// </summary>
        [Description("本操作需要系统密码")]
        NeetSysPwd = 0x37,
        /// <summary>
        /// 比较序列号错误
        /// </summary>
        [Description("比较序列号错误")]
        EqualsSerialNumberError=0x38

    }

    /// <summary>
    /// 信息类型
    /// </summary>
    public enum ReadInfoType
    {
        /// <summary>
        /// These codes run 0x30–0x32; ErrorCode likewise runs 0x31–0x38 with no gaps.
        /// </summary>
        [Description("序列号")]
        SerialNumber = 0x30,
        [Description("型号")]
        Model = 0x31,
        [Description("版本号")]
        Version = 0x32
    }

    /// <summary>
    /// 开关门状态类型
    /// </summary>
    public enum StateType
    {
        /// <summary>
        /// Entry events use 0x30–0x3F and exit events use 0x40–0x4F, and each exit code is its
        /// entry counterpart plus 0x10. For example, card entry 0x31 pairs with card exit 0x41, and
        /// the refusal codes 0x38–0x3F pair with 0x48–0x4F.
        /// </summary>
        [Description("主用户卡开门")]
        InMainUserToDoor = 0x30,
        [Description("用户读卡开门")]
        InUserWriteCardToDoor = 0x31,
        [Description("次数卡开门")]
        InNumOfTimeCardToDoor = 0x32,
        [Description("管理卡在管理时段内开门")]
        InTheDoorInTimeManagementCardManagement = 0x33,
        [Description("按键开门")]
        InButtonToDoor = 0x34,
        [Description("密码进门")]
        InPasswordToDoor = 0x35,
        /// <summary>
        /// The codes from here up to 0x3F report refused entry; 0x36, 0x37, 0x3B and 0x3E have no
        /// member.
        /// </summary>
        [Description("紧急状态拒绝开门")]
        InUrgentState = 0x38,
        [Description("用户卡已过期")]
        InUserCardIsOutOfDate = 0x39,
        [Description(" 使用次数已满")]
        InNoOfUsage = 0x3A,
        [Description("节假日拒绝进门")]
        InTheDoorToTheHolidays = 0x3C,
        [Description("禁行时段")]
        InNoOutlet = 0x3D,
        [Description("非法卡")]
        InIllegalCard = 0x3F,
        /// <summary>
        /// Exit events start here; each member name swaps the In prefix for Out and keeps the same
        /// suffix.
        /// </summary>
        [Description("主用户卡出门")]
        OutMainUserToDoor = 0x40,
        [Description("用户读卡出门")]
        OutUserWriteCardToDoor = 0x41,
        [Description("次数卡出门")]
        OutNumOfTimeCardToDoor = 0x42,
        [Description("管理卡在管理时段内出门")]
        OutTheDoorInTimeManagementCardManagement = 0x43,
        [Description("按键出门")]
        OutButtonToDoor = 0x44,
        [Description("密码出门")]
        OutPasswordToDoor = 0x45,
        [Description("紧急状态拒绝开门")]
        OutUrgentState = 0x48,
        [Description("用户卡已过期")]
        OutUserCardIsOutOfDate = 0x49,
        [Description(" 使用次数已满")]
        OutNoOfUsage = 0x4A,
        [Description("节假日拒绝出门")]
        OutTheDoorToTheHolidays = 0x4C,
        [Description("禁行时段拒绝出门")]
        OutNoOutlet = 0x4D,
        [Description("非法卡出")]
        OutIllegalCard = 0x4F,
        /// <summary>
        /// Alarm events occupy 0x51–0x54, followed by the power-on reset at 0x58.
        /// </summary>
        [Description("门磁异常报警")]
        DoorSensorException = 0x51,
        [Description("安全模式10次非法卡报警")]
        SafeOfTenAlarm = 0x52,
        [Description("防拆报警")]
        AntiDisassemblyAlarm = 0x53,
        [Description("安全模式5次错误密码报警")]
        SafeFiveAlarm = 0x54,
        [Description("开机复位")]
        Reset = 0x58,
        /// <summary>
        /// 新品无
        /// </summary>
        [Description("防拆报警")]
        TamperAlarm = 0xfc,
        /// <summary>
        /// 新品无
        /// </summary>
        [Description("解除防拆报警")]
        RelieveTamperAlarm = 0xfd,
        /// <summary>
        /// 新品无
        /// </summary>
        [Description("人脸识别（未绑定）")]
        NoFaceRecognition = 0xfe,
        /// <summary>
        /// 新品无
        /// </summary>
        [Description("人脸识别开门")]
        FaceRecognition = 0xff,
    }
}
