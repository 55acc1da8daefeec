using System;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using Selnetix.DataStructure;
using Selnetix.YKT.Windows;
using Xunit;

namespace Selnetix.Tests
{
    /// <summary>
    /// 052: a day's worked hours (AttendanceStatisticsDayRecord.TotalDuration). AttendanceRule()
    /// and ClassesTimeInterval() name their lists through GetString (WPF here), so the rule and
    /// the time slot are made without their constructors and only the fields the sum reads are set.
    /// </summary>
    public class AttendanceTests
    {
        [Fact]
        public void OnDutyOnlySlot_EarlyArrivalOvertime_CountsFromTheEarlyPunch()
        {
            var day = new DateTime(2024, 3, 4); // a Monday
            var rule = (AttendanceRule)FormatterServices.GetUninitializedObject(typeof(AttendanceRule));
            rule.RecessMode = RecessDayMode.DayOfWeek;
            rule.RecessDayToWeek = new ObservableCollection<RuleRecessDay>();
            rule.UseEarlyArrivalWorkOvertime = true;
            rule.UseStayLateWorkOvertime = false;

            var slot = (ClassesTimeInterval)FormatterServices.GetUninitializedObject(typeof(ClassesTimeInterval));
            slot.Mode = AttendanceBrushCardMode.OnDuty;
            slot.OnDutyTime = day.AddHours(9);
            slot.OffDutyTime = day.AddHours(18);
            var classes = new AttendanceClasses();
            classes.TimeList.Add(slot);

            var record = new AttendanceStatisticsDayRecord
            {
                CreateTime = day,
                RuleObj = rule,
                ClassesObj = classes,
                OnDuty1 = day.AddHours(8),
                OnDutyException1 = AttendanceExceptionType.WorkOvertime,
                OffDutyException1 = AttendanceExceptionType.Normal,
            };

            // On at 08:00 (an hour early, marked overtime) on a 09:00 to 18:00 on-punch-only slot.
            Assert.Equal(10.0, record.TotalDuration);
        }

        [Fact]
        public void OneDayHoliday_StartEqualsEnd_CountsOneDay()
        {
            var holiday = new HolidayRecordV2
            {
                StartHolidayTime = new DateTime(2024, 5, 1),
                EndHolidayTime = new DateTime(2024, 5, 1),
            };

            // BH804control sends DayCount days to the device, so a one-day holiday must give 1.
            Assert.Equal(1, holiday.DayCount);
        }
    }
}
