/*
 * Contract for attendance grids: Type gives the report kind, and Query takes view nodes, a begin
 * and end time, text, exception flags and two switches.
 */
using Selnetix.CustomControl;
using System;
using System.Collections.Generic;

namespace Selnetix.YKT.Windows
{
    internal interface IAttendanceDataGrid
    {
        AttendanceBOMType Type { get; }

        void Query(List<BaseViewNode> nodeList, DateTime beginTime, DateTime endTime, string text, AttendanceExceptionType type, bool isSub, bool useRuleClasses);
    }
}
