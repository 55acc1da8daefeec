/*
 * Defines the device parameter codes and the values some parameters take. ParamTag picks the
 * parameter, and the other enums list its choices. Each enum's values run consecutively from 48,
 * so the n-th member is 47 + n; for example OpenDoorMode.CardOrPassword, the third member, is 50.
 */
using System.ComponentModel;

namespace Selnetix.S7.Struct
{
    public enum ParamTag
    {
        [Description("开门时间")] OpenDoorTime = 48,
        [Description("开门模式")] OpenDoorMode = 49,
        [Description("告警时间")] AlarmTime = 50,
        [Description("安全模式")] SafeMode = 51,
        [Description("门状态监视")] DoorStateMonitor = 52,
        [Description("读卡类型")] ReadCardType = 53,
        [Description("语言")] Language = 54,
        [Description("LCD电压")] LCD = 55
    }

    /// <summary>
    /// 开门模式
    /// </summary>
    public enum OpenDoorMode
    {
        [Description("读卡开门")] ReadCard = 48,
        [Description("卡+密码")] CardAndPassword = 49,
        [Description("卡或密码")] CardOrPassword = 50
    }

    /// <summary>
    /// 安全模式
    /// </summary>
    public enum SafeMode
    {
        /// <summary>
        /// These members carry no Description attribute, unlike the other enums here.
        /// </summary>
        Close = 48,
        Mode1 = 49,
        Mode2 = 50,
        Mode3 = 51,
        Mode4 = 52
    }

    public enum LanguageType
    {
        [Description("中文")] Chinese = 48,
        [Description("英文")] Enbglish = 49
    }

    /// <summary>
    /// 节假日功能
    /// </summary>
    public enum HolidayFuncType
    {
        [Description("关闭节假日功能")] NoUse = 48,
        [Description("节假日禁止开门")] NoOpening = 49,
        [Description("节假日卡加密码开门")] CardAndPwd = 50
    }
}
