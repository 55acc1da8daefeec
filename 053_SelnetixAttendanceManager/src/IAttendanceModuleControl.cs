using System;
using System.Collections.Generic;
using Selnetix.CustomControl;

namespace Selnetix.AttendanceManager
{
    /// <summary>
    /// 考勤模块类型 (one per tab of AttendanceManagerControl, in the tabs' order)
    /// </summary>
    public enum AttendanceModuleType
    {
        /// <summary>
        /// 未知
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// 考勤设备
        /// </summary>
        Device = 1,
        /// <summary>
        /// 考勤规则
        /// </summary>
        Rule = 2,
        /// <summary>
        /// 班次
        /// </summary>
        Classes = 3,
        /// <summary>
        /// 排班
        /// </summary>
        ArrangeTheClasses = 4,
        /// <summary>
        /// 请假、出差、签卡
        /// </summary>
        SignCard = 5,
        /// <summary>
        /// 公共假日
        /// </summary>
        CommHoliday = 6,
        /// <summary>
        /// 考勤统计
        /// </summary>
        Statistics = 7,
    }

    /// <summary>
    /// Contract for each attendance tab; AttendanceManagerControl calls Init when the tab is
    /// switched to and Dispose on the tab it leaves.
    /// </summary>
    public interface IAttendanceModuleControl
    {
        /// <summary>
        /// 当前模块类型
        /// </summary>
        AttendanceModuleType CurrentModuleType { get; }

        void Init();

        void Dispose();
    }

    /// <summary>
    /// A tab of AttendanceSignTheCardControl (leave, trip, sign card): queries its records for a
    /// time span and filters them to a staff tree node.
    /// </summary>
    public interface IAskForLeave
    {
        void Query(Action callBack, DateTime beginTime, DateTime endTime);

        void Filter(BaseViewNode node);
    }

    /// <summary>
    /// A view of ArrangeTheClassesControl (by container or by person) that shows the schedule
    /// between two dates.
    /// </summary>
    public interface ISwitchControl
    {
        void Init(DateTime startTime, DateTime endTime, Action callback);

        void Filter(List<int> personnelIDList);

        List<BaseViewNode> GetCheckedNodes();
    }
}
