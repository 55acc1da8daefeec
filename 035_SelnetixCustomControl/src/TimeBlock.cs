/*
 * Enums for text mode, effect type, time display modes and time units; none sets explicit values,
 * so each starts at zero.
 */
namespace Selnetix.CustomControl
{
    public enum TextMode
    {
        Unknown,
        Text,
        TextIcon
    }

    public enum EffectType
    {
        Fire
    }

    /// <summary>
    /// Has no Unknown member, so the default TimeMode is YMD.
    /// </summary>
    public enum TimeMode
    {
        YMD,
        MD,
        YMDW,
        YMDWHM,
        YMDH,
        YMDHM,
        YMDHMS,
        YMDWHMS,
        HM,
        HMS
    }

    public enum TimeType
    {
        Unknown,
        Year,
        Month,
        Day,
        Week,
        Hour,
        Minute,
        Second
    }

}
