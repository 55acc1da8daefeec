/*
 * Numeric codes for device settings, where each enum member fixes the integer value used for that
 * option.
 */
namespace Selnetix.F396.Struct
{
    /// <summary>
    /// Values run from 0 to 3 in declaration order, so inserting a member before Timing would
    /// renumber it.
    /// </summary>
    public enum BrightLedType
    {
        ON = 0,
        Off,
        Auto,
        Timing
    }
    // 门磁状态
    public enum DoorStatus
    {
        Close = 0,
        Open,
        OpenClose
    }
    // 注册模式
    public enum EnterEnrollType
    {
        // 面部照片
        Face = 0,
        Finger
    }
    // 语言
    public enum LanguageType
    {
        /// <summary>
        /// Members take consecutive values from 0, so the order here is the numeric code, and
        /// adding a language in the middle shifts every later code.
        /// </summary>
        EN = 0,
        CHS,
        CHT,
        KR,
        TH,
        JA,
        TR,
        ES,
        ES_AR,
        PT,
        PT_BR,
        ID,
        DE,
        FA,
        AR,
        VI,

    }
    // 日志模式
    public enum LogType
    {
        No = 0,
        New
    }
    // XML更新模式
    public enum UpdateType
    {
        // 删除添加
        DeleteAdd = 0,
        // 覆盖
        Cover,

    }
    // 用户级别
    public enum UserType
    {
        User = 0,
        Admin
    }
    // 验证模式
    public enum VerifyMode396
    {
        // 单卡模式
        SingleCard = 1,
        // 脸部+指纹+卡片+密码
        Face_Finger_Card_Password = 2,
        // 密码+(人脸或指纹)
        PwdAndFaceOrFP = 3,
        // 卡片+(人脸或指纹)
        CardAndFaceOrFP = 4,
        // 人脸或指纹
        FaceAndFinger = 5,
        // 远程开门
        Remote = 99,
        // 入侵报警器(Tamper Alarm)模式
        TamperAlarm = 100,
    }
    // 韦根协议
    public enum WGType
    {
        /// <summary>
        /// Each value equals the number in its own name rather than its position.
        /// </summary>
        WG26 = 26,
        WG34 = 34
    }
    // 是或否
    public enum YesNo
    {
        /// <summary>
        /// Yes is 0 and No is 1, the reverse of casting a bool to an int, so a value of 1 means No.
        /// </summary>
        Yes = 0,
        No = 1
    }
}
