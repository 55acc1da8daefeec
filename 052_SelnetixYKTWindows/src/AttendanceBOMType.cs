/*
 * Attendance report kinds numbered 0 to 3, so Day is the default value.
 */
namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// 考勤报表类型
    /// </summary>
    public enum AttendanceBOMType
    {
        Day = 0,
        DayV2 = 1,
        Statistics = 2,
        StatisticsDep = 3,
    }
}
