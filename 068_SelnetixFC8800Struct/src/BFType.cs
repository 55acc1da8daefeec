namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// -336---撤防区域：0x00
    /// -337---延时布防/0x01
    /// -338---已布防/0x02
    /// -339---延时撤防/0x03
    /// -340---警戒/0x04
    /// -341---警戒（正在报警）/0x05
    /// -342---防盗布警报警/0x06
    /// </summary>
    public enum BFType
    {
        /// <summary>
        /// -337---延时布防/0x01
        /// </summary>
        DelayBF = 0x01,

        /// <summary>
        /// -338---已布防/0x02
        /// </summary>
        Already,

        /// <summary>
        /// -339---延时撤防/0x03
        /// </summary>
        DelayCF =0X03,

        /// <summary>
        /// -340---警戒/0x04
        /// </summary>
        None,

        /// <summary>
        /// -341---警戒（正在报警）/0x05
        /// </summary>
        AlarmDelay,
        /// <summary>
        /// -342---防盗布警报警/0x06
        /// </summary>
        GuardAgainstTheftAlarm
       
    }
}
