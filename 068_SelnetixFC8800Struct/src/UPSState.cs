namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// UPS电源供电状态
    /// </summary>
    public enum UPSState
    {
        /// <summary>
        /// 电池电源供电
        /// </summary>
        ElectricSource,
        /// <summary>
        ///  UPS供电
        /// </summary>
        UPS
    }
}
