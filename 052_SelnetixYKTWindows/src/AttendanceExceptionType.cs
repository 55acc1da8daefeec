/*
 * Attendance exception flags, each a distinct power of two so values combine with bitwise OR; None
 * is 0 and means no flag is set.
 */
using System;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// 考勤异常类型
    /// </summary>
    [Flags]
    public enum AttendanceExceptionType
    {
        None = 0,
        Normal = 1,
        NeglectWork = 2,
        WorkOvertime = 4,
        BeLate = 8,
        LeaveEarly = 16,
        AskForLeave = 32,
        Trip = 64,
        SignCard = 128,
        NoBrushCard = 256,
        Recess = 512,
        CommHoliday = 1024,
    }
}
