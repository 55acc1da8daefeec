namespace Selnetix.U20C.Struct
{
    /// <summary>
    /// 创建用户卡类型
    /// </summary>
    public enum CreateUserCardMode
    {
        /// <summary>
        /// 只创建卡，人员为空
        /// </summary>
        OnlyCard,

        /// <summary>
        /// 创建卡及人员
        /// </summary>
        CardAndPersonnel,
    }

    /// <summary>
    /// 韦根类型
    /// </summary>
    public enum WiegandType
    {
        /// <summary>
        /// 韦根26，Byte为3
        /// </summary>
        Wiegand26Byte3,

        /// <summary>
        /// 韦根34，Byte为4
        /// </summary>
        Wiegand34Byte4,
    }

    /// <summary>
    /// 韦根输出方向
    /// </summary>
    public enum OutputType
    {
        /// <summary>
        /// 正向
        /// </summary>
        ASC,

        /// <summary>
        /// 反向
        /// </summary>
        DESC
    }

    /// <summary>
    /// 卡格式
    /// </summary>
    public enum CardFormat
    {
        /// <summary>
        /// 卡
        /// </summary>
        Card,

        /// <summary>
        /// SN
        /// </summary>
        SN
    }

    /// <summary>
    /// Order gives IN as 0 and Out as 1, matching the door signal direction note.
    /// </summary>
    public enum AccessSignType
    {
        IN,
        Out
    }

    /// <summary>
    /// 开关
    /// </summary>
    public enum SwitchType
    {
        /// <summary>
        /// 关
        /// </summary>
        Close,

        /// <summary>
        /// 开
        /// </summary>
        Open
    }
}
