/*
 * Builds one person's attendance record for one day. It picks the shift for the day and turns card
 * swipes into on-duty and off-duty times for each interval of that shift. It then grades each
 * interval as normal, late, early, absent, overtime, leave, trip, re-signed, rest or public
 * holiday. CreateAttendanceStatisticsRecord drives the work and must fill the times before grading
 * them, because grading reads back the OnDutyN/OffDutyN values the time pass wrote. The leave,
 * trip and sign-card helpers run inside grading and may overwrite both grades and stored times.
 * QueryDeclare loads the per-person lists and the public-holiday map that grading consumes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using Selnetix.Comm;
using Selnetix.CustomControl;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// 考勤统计辅助类
    /// </summary>
    public class AttendanceStatisticsHelper
    {
        /// <summary>
        /// Lazily created shared instance. The class keeps no instance fields, so every caller of
        /// Single works through one object that carries no per-call state; all results live in the
        /// record objects passed around.
        /// </summary>
        private static AttendanceStatisticsHelper m_Single;
        /// <summary>
        /// 获取单实例对象
        /// </summary>
        public static AttendanceStatisticsHelper Single
        {
            // The object is created on the first read of Single, not when the type loads.
            get
            {
                // Only the first access finds the field null; every later read returns the object
                // made here.
                if (m_Single == null)
                {
                    m_Single = new AttendanceStatisticsHelper();
                }

                // Every caller after the first gets this same reference.
                return m_Single;
            }
        }


        /// <summary>
        /// 创建考勤统计记录
        /// </summary>
        /// <param name="personnel">人员</param>
        /// <param name="dateTime">日期</param>
        /// <param name="todayBrushCardList">人员当天的刷卡列表</param>
        /// <param name="tomorrowBrushCardList">人员第二天的刷卡列表</param>
        /// <param name="askForLeaveDic">请假记录列表</param>
        /// <param name="tripDic">出差记录列表</param>
        /// <param name="signCardDic">补签卡记录列表</param>
        /// <param name="commHolidayDic">公共节假日集合</param>
        /// <param name="m_AttendanceArrange">人员当前页面的考勤安排</param>
        /// <param name="useRuleClasses">使用规则班次检测开关</param>
        /// <returns></returns>
        public AttendanceStatisticsDayRecord CreateAttendanceStatisticsRecord(Personnel personnel, DateTime dateTime, Dictionary<int, List<AskForLeaveRecord>> askForLeaveDic, Dictionary<int, List<TripRecord>> tripDic, Dictionary<int, List<SignCardRecord>> signCardDic, Dictionary<HolidayTime, CommHoliday> commHolidayDic, AttendanceArrange m_AttendanceArrange, List<SwingCardInfo> todayBrushCardList = null, List<SwingCardInfo> tomorrowBrushCardList = null, bool useRuleClasses = true)
        {
            // Stays null only when personnel is null; that is the single case where the caller
            // receives no record at all.
            AttendanceStatisticsDayRecord record = null;
            //判断人员是否为空
            if (personnel != null)
            {
                // A fresh record is created per call. The leave and trip helpers add to its
                // counters, so reusing a record for a second call would double those totals.
                record = new AttendanceStatisticsDayRecord();
                // Grading uses CurrentPersonnel.ID as the key into the leave, trip and sign-card
                // dictionaries, so it must be set before CalculateAttendanceException runs.
                record.CurrentPersonnel = personnel;
                //记录当天日期
                record.CreateTime = dateTime;
                //记录当天星期
                record.WeekDes = CommHelper.WeekToChinese(dateTime.DayOfWeek);
                // The same flag picks, just below, between the interval-based time pass and the
                // first/last-swipe pass.
                record.UseRuleClasses = useRuleClasses;
                // With no page arrangement the shift always comes from the person's own ClassesID.
                if (m_AttendanceArrange != null)
                {
                    //如果当前页面人员考勤安排字典包含当前时间段的安排，则直接使用，否则使用组织人员上绑定的班次
                    if (m_AttendanceArrange.ArrangeClassesDic.ContainsKey(dateTime))
                    {
                        // ContainsKey needs an exact DateTime match, time part included. For
                        // example, an arrangement stored under a date at midnight is found only
                        // when dateTime is also at midnight; any other time of day falls back to
                        // the person's ClassesID.
                        record.ClassesObj = AttendanceClassesHelper.Single.GetClasses(m_AttendanceArrange.ArrangeClassesDic[dateTime]);
                    }
                    else
                    {
                        // The day is not in the page's arrangement, so the shift bound to the
                        // person is used instead.
                        record.ClassesObj = AttendanceClassesHelper.Single.GetClasses(personnel.ClassesID);
                    }
                }
                else
                {
                    // If GetClasses returns null here, or the shift's bound rule is not found, the
                    // record comes back with only person, date, weekday and flag filled, and with
                    // no times or grades.
                    record.ClassesObj = AttendanceClassesHelper.Single.GetClasses(personnel.ClassesID);
                }
                
                //判断班次对象是否为空
                if (record.ClassesObj != null)
                {
                    //获取规则对象
                    record.RuleObj = AttendanceRuleHelper.Single.GetRule(record.ClassesObj.BindRuleID);
                    //判断规则对象是否为空
                    if (record.RuleObj != null)
                    {
                        //计算人员考勤刷卡时间
                        if (useRuleClasses)
                        {
                            // Interval-based pass. It receives both today's and the next day's
                            // swipes, so intervals flagged as crossing into the next day can take
                            // their off-duty swipes from tomorrow. Grading must follow this pass
                            // because it reads the OnDutyN and OffDutyN values written here.
                            CalculateAttendanceBrushCardTime(record, todayBrushCardList, tomorrowBrushCardList);
                        }
                        else
                        {
                            // First/last pass. It ignores tomorrowBrushCardList and the shift
                            // windows and writes only OnDuty1 and OffDuty1. Grading still walks
                            // every interval of the shift afterwards, so intervals after the first
                            // are graded from whatever their slots already hold.
                            CalculateAttendanceBrushCardTimeV2(record, todayBrushCardList);
                        }

                        //计算该天是否为异常
                        CalculateAttendanceException(record, askForLeaveDic, tripDic, signCardDic, commHolidayDic);
                    }
                }
            }

            // Callers can tell a partly filled record by a null ClassesObj or RuleObj.
            return record;
        }

        /// <summary>
        /// 计算考勤安排的刷卡时间
        /// </summary>
        /// <param name="record">记录</param>
        /// <param name="todayBrushCardList">当天刷卡时间集合</param>
        /// <param name="tomorrowBrushCardList">第二天刷卡时间集合</param>
        private void CalculateAttendanceBrushCardTime(AttendanceStatisticsDayRecord record, List<SwingCardInfo> todayBrushCardList = null, List<SwingCardInfo> tomorrowBrushCardList = null)
        {
            // Walks the shift's intervals in order. For interval i it narrows today's and
            // tomorrow's swipes to that interval's windows, then its Mode decides what goes into
            // slot i+1 (OnDuty1..4/OffDuty1..4). Only i from 0 to 3 has a target slot, so any
            // interval after the fourth is filtered but writes nothing. ClassesObj and RuleObj are
            // read without checks; CreateAttendanceStatisticsRecord calls this only after finding
            // both.
            if (record == null)
            {
                return;
            }

            //循环班次中的多个班次时间
            for (int i = 0; i < record.ClassesObj.TimeList.Count; i++)
            {
                //创建当前时间刷卡集合
                List<SwingCardInfo> filterList = null;
                //创建第二天时间刷卡集合
                List<SwingCardInfo> tomorrowFilterList = null;
                //获取当前班次时间
                ClassesTimeInterval item = record.ClassesObj.TimeList[i];

                //创建上班时间刷卡集合
                List<SwingCardInfo> onDutyFilterList = null;
                //创建下班时间刷卡集合
                List<SwingCardInfo> offDutyFilterList = null;
                // With no swipes today, filterList and the derived lists all stay null. Every mode
                // below then skips writing, except NoBrushCard, which still copies the scheduled
                // times.
                if (todayBrushCardList != null && todayBrushCardList.Count > 0)
                {
                    // When OnDutyInterDay is set, today keeps swipes from BeginOnDutyTime up to
                    // 23:59:59, and tomorrow keeps swipes inside the off-duty window. For example,
                    // with BeginOnDutyTime 22:00, a 22:30 swipe is kept today and an 08:00 swipe
                    // today is dropped.
                    if (item.OnDutyInterDay)
                    {
                        // Without access signs, every swipe whose time of day falls inside the
                        // window counts, whatever its AccessSign.
                        if (!record.RuleObj.UseAccessSign)
                        {
                            // Only TimeOfDay is compared; the date part of the swipe is not
                            // checked, so the caller decides which day's swipes go into each list.
                            filterList = todayBrushCardList.FindAll(c => c.CreateDateTime.TimeOfDay >= item.BeginOnDutyTime.TimeOfDay && c.CreateDateTime.TimeOfDay <= TimeSpan.Parse("23:59:59"));
                            if (tomorrowBrushCardList != null && tomorrowBrushCardList.Count > 0)
                            {
                                // Tomorrow's list is filtered only when it has entries; otherwise
                                // tomorrowFilterList stays null.
                                tomorrowFilterList = tomorrowBrushCardList.FindAll(c => c.CreateDateTime.TimeOfDay >= item.BeginOffDutyTime.TimeOfDay && c.CreateDateTime.TimeOfDay <= item.EndOffDutyTime.TimeOfDay);
                            }
                        }
                        else
                        {
                            // With access signs on, only swipes whose AccessSign is 1 count toward
                            // today's window. Every other value is dropped even if its time fits.
                            filterList = todayBrushCardList.FindAll(c =>
                            {
                                if (c.AccessSign == 1)
                                {
                                    return c.CreateDateTime.TimeOfDay >= item.BeginOnDutyTime.TimeOfDay && c.CreateDateTime.TimeOfDay <= TimeSpan.Parse("23:59:59");
                                }

                                return false;
                            });

                            if (tomorrowBrushCardList != null && tomorrowBrushCardList.Count > 0)
                            {
                                // On the next day, only swipes with AccessSign 2 inside the
                                // off-duty window are kept.
                                tomorrowFilterList = tomorrowBrushCardList.FindAll(c =>
                                {
                                    if (c.AccessSign == 2)
                                    {
                                        return c.CreateDateTime.TimeOfDay >= item.BeginOffDutyTime.TimeOfDay && c.CreateDateTime.TimeOfDay <= item.EndOffDutyTime.TimeOfDay;
                                    }

                                    return false;
                                });
                            }
                        }
                    }
                    else if (item.OffDutyInterDay)
                    {
                        // When only OffDutyInterDay is set, today keeps just the on-duty window,
                        // and tomorrow supplies off-duty swipes from 00:00:00 up to
                        // EndOffDutyTime. For example, with EndOffDutyTime 02:00, a 01:30 swipe on
                        // the next day is kept and a 03:00 one is dropped.
                        if (!record.RuleObj.UseAccessSign)
                        {
                            // Today's list holds only on-duty candidates here, because the
                            // off-duty end is taken from tomorrow further down.
                            filterList = todayBrushCardList.FindAll(c => c.CreateDateTime.TimeOfDay >= item.BeginOnDutyTime.TimeOfDay && c.CreateDateTime.TimeOfDay <= item.EndOnDutyTime.TimeOfDay);
                            if (tomorrowBrushCardList != null && tomorrowBrushCardList.Count > 0)
                            {
                                // The lower bound is midnight, not BeginOffDutyTime, so any
                                // next-day swipe before EndOffDutyTime can close the interval.
                                tomorrowFilterList = tomorrowBrushCardList.FindAll(c => c.CreateDateTime.TimeOfDay >= TimeSpan.Parse("00:00:00") && c.CreateDateTime.TimeOfDay <= item.EndOffDutyTime.TimeOfDay);
                            }
                        }
                        else
                        {
                            // This is the access-sign variant of the same split: sign 1 for
                            // today's on-duty window, and sign 2 (below) for tomorrow's
                            // early-morning off-duty window.
                            filterList = todayBrushCardList.FindAll(c =>
                            {
                                if (c.AccessSign == 1)
                                {
                                    return c.CreateDateTime.TimeOfDay >= item.BeginOnDutyTime.TimeOfDay && c.CreateDateTime.TimeOfDay <= item.EndOnDutyTime.TimeOfDay;
                                }

                                return false;
                            });

                            if (tomorrowBrushCardList != null && tomorrowBrushCardList.Count > 0)
                            {
                                tomorrowFilterList = tomorrowBrushCardList.FindAll(c =>
                                {
                                    if (c.AccessSign == 2)
                                    {
                                        return c.CreateDateTime.TimeOfDay >= TimeSpan.Parse("00:00:00") && c.CreateDateTime.TimeOfDay <= item.EndOffDutyTime.TimeOfDay;
                                    }

                                    return false;
                                });
                            }
                        }
                    }
                    else
                    {
                        // For a same-day interval, one pass keeps swipes in either window. The
                        // on/off split is redone after sorting, so where the two windows overlap,
                        // a swipe ends up in both derived lists.
                        if (!record.RuleObj.UseAccessSign)
                        {
                            //筛选当前班次时间的刷卡集合
                            filterList = todayBrushCardList.FindAll(c =>
                            {
                                // Example: with on window 08:00-09:30 and off window 17:30-19:00,
                                // swipes at 08:50, 12:00 and 18:05 keep 08:50 and 18:05; the
                                // midday swipe is discarded.
                                if (c.CreateDateTime.TimeOfDay >= item.BeginOnDutyTime.TimeOfDay && c.CreateDateTime.TimeOfDay <= item.EndOnDutyTime.TimeOfDay
                                          ||
                                          c.CreateDateTime.TimeOfDay >= item.BeginOffDutyTime.TimeOfDay && c.CreateDateTime.TimeOfDay <= item.EndOffDutyTime.TimeOfDay)
                                    return true;
                                return false;
                            });
                        }
                        else
                        {
                            //筛选当前班次时间的刷卡集合
                            filterList = todayBrushCardList.FindAll(c =>
                            {
                                // With access signs, a swipe signed 1 may only fill the on-duty
                                // window. A 1-signed swipe inside the off-duty window is rejected
                                // here.
                                if (c.AccessSign == 1)
                                {
                                    if (c.CreateDateTime.TimeOfDay >= item.BeginOnDutyTime.TimeOfDay && c.CreateDateTime.TimeOfDay <= item.EndOnDutyTime.TimeOfDay)
                                        return true;
                                    return false;
                                }

                                // A swipe signed 2 may only fill the off-duty window. Any sign
                                // other than 1 or 2 falls through and is rejected.
                                if (c.AccessSign == 2)
                                {
                                    if (c.CreateDateTime.TimeOfDay >= item.BeginOffDutyTime.TimeOfDay && c.CreateDateTime.TimeOfDay <= item.EndOffDutyTime.TimeOfDay)
                                        return true;
                                    return false;
                                }

                                return false;
                            });
                        }  
                    }

                    //创建排序委托
                    Action<List<SwingCardInfo>> sortAction = (cardList) =>
                     {
                         // Sorts ascending by CreateDateTime, so index 0 is the earliest swipe and
                         // the last index the latest. The lists sorted here are new lists returned
                         // by FindAll, so the caller's input lists keep their order.
                         if (cardList != null && cardList.Count > 0)
                         {
                             cardList.Sort((item1, item2) =>
                             {
                                 if (item1.CreateDateTime > item2.CreateDateTime)
                                 {
                                     return 1;
                                 }
                                 else if (item1.CreateDateTime < item2.CreateDateTime)
                                 {
                                     return -1;
                                 }
                                 else
                                 {
                                     return 0;
                                 }
                             });
                         }
                     };

                    //调用排序
                    sortAction.Invoke(filterList);
                    // Sorting happens before the split, so both derived lists stay in time order.
                    // The on-duty list is all of today's list when OnDutyInterDay is set,
                    // otherwise today's swipes inside the on window. The off-duty list is
                    // tomorrow's list when OffDutyInterDay is set, otherwise today's swipes inside
                    // the off window. A null tomorrowFilterList passes through the sort untouched.
                    sortAction.Invoke(tomorrowFilterList);

                    //如果班次为跨天模式
                    if (item.OnDutyInterDay)
                    {
                        //上班刷卡时间集合等于当天筛选集合
                        onDutyFilterList = filterList;
                    }
                    else
                    {
                        //筛选上班时间段内的刷卡集合
                        onDutyFilterList = filterList.FindAll(c => c.CreateDateTime.TimeOfDay >= item.BeginOnDutyTime.TimeOfDay && c.CreateDateTime.TimeOfDay <= item.EndOnDutyTime.AddDays(1).TimeOfDay);
                    }

                    //如果下班跨天
                    if (item.OffDutyInterDay)
                    {
                        //下班打卡集合等于第二天筛选集合
                        offDutyFilterList = tomorrowFilterList;
                    }
                    else
                    {
                        //筛选下班时间段内的刷卡集合
                        offDutyFilterList = filterList.FindAll(c => c.CreateDateTime.TimeOfDay >= item.BeginOffDutyTime.TimeOfDay && c.CreateDateTime.TimeOfDay <= item.EndOffDutyTime.TimeOfDay);
                    }
                }

                //判断刷卡方式
                switch (item.Mode)
                {
                    // This mode needs both ends. If filterList holds two or more swipes,
                    // defaultAction chooses the pair; with exactly one swipe, the single-swipe
                    // path runs; with none, slot i+1 is left as it was.
                    case AttendanceBrushCardMode.All:
                        //创建打卡方式
                        Action<int, Action<DateTime, DateTime>> defaultAction = delegate (int count, Action<DateTime, DateTime> resultTimeAction)
                            {
                                //上班时间
                                DateTime onDutyTime = DateTime.MinValue;
                                //下班时间
                                DateTime offDutyTime = DateTime.MinValue;
                                // Takes the earliest swipe in the on-duty window. new
                                // DateTime(Ticks) yields the same instant with Kind set to
                                // Unspecified.
                                if (onDutyFilterList != null && onDutyFilterList.Count > 0)
                                {
                                    onDutyTime = new DateTime(onDutyFilterList[0].CreateDateTime.Ticks);
                                }

                                // The callers pass count = i+1, so equality means this is the
                                // shift's last interval, which takes the latest off-duty swipe.
                                // For example, with an off window of 17:30-19:00 and swipes at
                                // 17:40 and 18:20, the off time is 18:20.
                                if (record.ClassesObj.TimeList.Count == count)
                                {
                                    if (offDutyFilterList != null && offDutyFilterList.Count > 0)
                                    {
                                        offDutyTime = new DateTime(offDutyFilterList[offDutyFilterList.Count - 1].CreateDateTime.Ticks);
                                    }
                                }
                                else
                                {
                                    //如果下班刷卡集合不为空
                                    if (offDutyFilterList != null && offDutyFilterList.Count > 0)
                                    {
                                        //寻找第一个大于等于班次时间的刷卡时间
                                        var result = offDutyFilterList.FindIndex(c => item.OffDutyTime.TimeOfDay <= c.CreateDateTime.TimeOfDay);
                                        // For earlier intervals, FindIndex gives the first swipe
                                        // at or after the scheduled OffDutyTime, and list holds
                                        // the swipes at or before it. The nearest-after swipe is
                                        // preferred over the latest one in the window.
                                        var list = offDutyFilterList.FindAll(c => item.OffDutyTime.TimeOfDay >= c.CreateDateTime.TimeOfDay);
                                        // Example: with OffDutyTime 12:00 and swipes at 11:50,
                                        // 12:05 and 12:30, index 1 gives 12:05. With only 11:50
                                        // and 11:55, FindIndex returns -1 and the fallback below
                                        // picks 11:55.
                                        if (result != -1)
                                        {
                                            //下班时间为大于等于班次时间的打卡时间
                                            offDutyTime = new DateTime(offDutyFilterList[result].CreateDateTime.Ticks);
                                        }
                                        else if (list.Count > 0)
                                        {
                                            // The list is sorted, so its last element is the
                                            // latest swipe before the scheduled off time.
                                            offDutyTime = new DateTime(list[list.Count - 1].CreateDateTime.Ticks);
                                        }
                                    }
                                }


                                //判断是否为节假日
                                if (record.IsHoliday && !record.RuleObj.UseRecessDayWorkOvertime)
                                {
                                    // On a holiday where the rule does not allow rest-day
                                    // overtime, both ends are cleared to MinValue. Grading treats
                                    // MinValue as a missing swipe.
                                    onDutyTime = DateTime.MinValue;
                                    offDutyTime = DateTime.MinValue;
                                }

                                //回调结果
                                resultTimeAction.Invoke(onDutyTime, offDutyTime);

                            };

                        //默认班次打卡方式
                        Action<int, Action<DateTime, DateTime>> resultAction = defaultAction;
                        //只刷卡一次的打卡方式
                        Action<Action<DateTime, DateTime>> mode = (action) =>
                        {
                            //最终回调时间
                            DateTime onDuty = DateTime.MinValue;
                            // The single-swipe path takes index 0 of each derived list. With one
                            // swipe today, that swipe fills the on end, the off end, or both when
                            // the windows overlap.
                            DateTime offDuty = DateTime.MinValue;
                            if (onDutyFilterList != null && onDutyFilterList.Count > 0)
                            {
                                onDuty = new DateTime(onDutyFilterList[0].CreateDateTime.Ticks);
                            }

                            // When OffDutyInterDay is set, this list comes from tomorrow and may
                            // hold several swipes; here the earliest is taken, not the latest as
                            // in defaultAction.
                            if (offDutyFilterList != null && offDutyFilterList.Count > 0)
                            {
                                // In the single-swipe case the last-interval rule of defaultAction
                                // does not apply.
                                offDuty =new DateTime(offDutyFilterList[0].CreateDateTime.Ticks);
                            }

                            if (record.IsHoliday && !record.RuleObj.UseRecessDayWorkOvertime)
                            {
                                onDuty = DateTime.MinValue;
                                offDuty = DateTime.MinValue;
                            }

                            //回调结果
                            action.Invoke(onDuty, offDuty);
                        };

                        //判断打卡记录集合是否大于1
                        if (filterList != null && filterList.Count > 1)
                        {
                            // i picks which of the four OnDuty/OffDuty pairs receives the result.
                            // The count argument passed along is i+1 and lets defaultAction
                            // recognise the last interval.
                            switch (i)
                            {
                                case 0:
                                    resultAction.Invoke(1, delegate (DateTime onDuty, DateTime offDuty)
                                        {
                                            record.OnDuty1 = onDuty;
                                            record.OffDuty1 = offDuty;
                                        });
                                    break;
                                case 1:
                                    resultAction.Invoke(2, delegate (DateTime onDuty, DateTime offDuty)
                                        {
                                            record.OnDuty2 = onDuty;
                                            record.OffDuty2 = offDuty;
                                        });
                                    break;
                                case 2:
                                    resultAction.Invoke(3, delegate (DateTime onDuty, DateTime offDuty)
                                        {
                                            record.OnDuty3 = onDuty;
                                            record.OffDuty3 = offDuty;
                                        });
                                    break;
                                case 3:
                                    resultAction.Invoke(4, delegate (DateTime onDuty, DateTime offDuty)
                                        {
                                            record.OnDuty4 = onDuty;
                                            record.OffDuty4 = offDuty;
                                        });
                                    break;
                            }
                        }
                        else if (filterList != null && filterList.Count == 1)  //只刷卡一次
                        {
                            // Same slot mapping as above, using the single-swipe rule.
                            switch (i)
                            {
                                case 0:
                                    mode.Invoke(delegate (DateTime onDuty, DateTime offDuty)
                                        {
                                            record.OnDuty1 = onDuty;
                                            record.OffDuty1 = offDuty;
                                        });
                                    break;
                                case 1:
                                    mode.Invoke(delegate (DateTime onDuty, DateTime offDuty)
                                        {
                                            record.OnDuty2 = onDuty;
                                            record.OffDuty2 = offDuty;
                                        });
                                    break;
                                case 2:
                                    mode.Invoke(delegate (DateTime onDuty, DateTime offDuty)
                                        {
                                            record.OnDuty3 = onDuty;
                                            record.OffDuty3 = offDuty;
                                        });
                                    break;
                                case 3:
                                    mode.Invoke(delegate (DateTime onDuty, DateTime offDuty)
                                        {
                                            record.OnDuty4 = onDuty;
                                            record.OffDuty4 = offDuty;
                                        });
                                    break;
                            }
                        }
                        break;
                    // This mode is satisfied by any single swipe in either window.
                    case AttendanceBrushCardMode.Arbitrarily:
                        Action<Action<DateTime, DateTime>> manyUpAction = (action) =>
                         {
                             //最终回调时间
                             DateTime onDuty = DateTime.MinValue;
                             DateTime offDuty = DateTime.MinValue;


                            // Only the earliest on-duty swipe is kept. The off-duty list is looked
                            // at only when no on-duty swipe exists, so at most one of the two ends
                            // is set here. Unlike the other modes, the value is stored without
                            // being copied through Ticks, so its Kind is kept.
                            if (onDutyFilterList != null && onDutyFilterList.Count > 0)
                             {
                                 onDuty = onDutyFilterList[0].CreateDateTime;
                             }
                             else if (offDutyFilterList != null && offDutyFilterList.Count > 0)
                             {
                                 // Example: with swipes only at 18:05 in the off window, OnDuty
                                 // stays MinValue and OffDuty becomes 18:05.
                                 offDuty = offDutyFilterList[0].CreateDateTime;
                             }

                             // The holiday rule clears whichever end was found.
                             if (record.IsHoliday && !record.RuleObj.UseRecessDayWorkOvertime)
                             {
                                 onDuty = DateTime.MinValue;
                                 offDuty = DateTime.MinValue;
                             }

                                //回调结果
                                action.Invoke(onDuty, offDuty);
                         };
                        // The mode runs when today's filtered list has at least one swipe; the
                        // switch on i then writes slot i+1.
                        Action<Action<DateTime, DateTime>> manyAction = manyUpAction;
                        if (filterList != null && filterList.Count > 0)
                        {
                            switch (i)
                            {
                                case 0:
                                    manyAction.Invoke(delegate (DateTime onDuty, DateTime offDuty)
                                        {
                                            record.OnDuty1 = onDuty;
                                            record.OffDuty1 = offDuty;
                                        });
                                    break;
                                case 1:
                                    manyAction.Invoke(delegate (DateTime onDuty, DateTime offDuty)
                                        {
                                            record.OnDuty2 = onDuty;
                                            record.OffDuty2 = offDuty;
                                        });
                                    break;
                                case 2:
                                    manyAction.Invoke(delegate (DateTime onDuty, DateTime offDuty)
                                        {
                                            record.OnDuty3 = onDuty;
                                            record.OffDuty3 = offDuty;
                                        });
                                    break;
                                case 3:
                                    manyAction.Invoke(delegate (DateTime onDuty, DateTime offDuty)
                                        {
                                            record.OnDuty4 = onDuty;
                                            record.OffDuty4 = offDuty;
                                        });
                                    break;
                            }
                        }
                        break;
                    // Only the on-duty end is recorded; the matching OffDuty slot is not touched
                    // by this mode.
                    case AttendanceBrushCardMode.OnDuty:
                        Action<int, Action<DateTime>> freeUpAction = delegate (int count, Action<DateTime> resultTimeAction)
                            {
                                //回调时间
                                DateTime onDuty = DateTime.MinValue;

                                // For the last interval (count = i+1 equals the interval count),
                                // the earliest on-duty swipe is used.
                                if (record.ClassesObj.TimeList.Count == count)
                                {
                                    if (onDutyFilterList != null && onDutyFilterList.Count > 0)
                                    {
                                        onDuty = new DateTime(onDutyFilterList[0].CreateDateTime.Ticks);
                                    }
                                }
                                else
                                {
                                    //如果上班刷卡集合不为空
                                    if (onDutyFilterList != null && onDutyFilterList.Count > 0)
                                    {
                                        //寻找第一个小于等于班次时间的刷卡时间
                                        var result = onDutyFilterList.FindIndex(c => item.OnDutyTime.TimeOfDay >= c.CreateDateTime.TimeOfDay);
                                        // For earlier intervals, FindIndex gives the earliest
                                        // swipe at or before the scheduled OnDutyTime, and list
                                        // holds the swipes at or after it. Example: with
                                        // OnDutyTime 13:30 and swipes at 13:10, 13:25 and 13:40,
                                        // the result is 13:10; with only 13:35 and 13:45, the
                                        // fallback gives 13:45.
                                        var list = onDutyFilterList.FindAll(c => item.OnDutyTime.TimeOfDay <= c.CreateDateTime.TimeOfDay);
                                        if (result != -1)
                                        {
                                            //上班时间为小于等于班次时间的打卡时间
                                            onDuty = new DateTime(onDutyFilterList[result].CreateDateTime.Ticks);
                                        }
                                        else if (list.Count > 0)
                                        {
                                            // The fallback takes the last, i.e. latest, swipe
                                            // after the scheduled start.
                                            onDuty = new DateTime(list[list.Count - 1].CreateDateTime.Ticks);
                                        }
                                    }
                                }



                                //判断是否为节假日
                                if (record.IsHoliday && !record.RuleObj.UseRecessDayWorkOvertime)
                                {
                                    onDuty = DateTime.MinValue;
                                }

                                //回调结果
                                resultTimeAction.Invoke(onDuty);
                            };
                        // This runs only when today's filtered list has swipes; otherwise OnDuty
                        // i+1 keeps its prior value.
                        if (filterList != null && filterList.Count > 0)
                        {
                            switch (i)
                            {
                                case 0:
                                    freeUpAction.Invoke(1, delegate (DateTime onDuty)
                                    {
                                        record.OnDuty1 = onDuty;
                                    });
                                    break;
                                case 1:
                                    freeUpAction.Invoke(2, delegate (DateTime onDuty)
                                    {
                                        record.OnDuty2 = onDuty;
                                    });
                                    break;
                                case 2:
                                    freeUpAction.Invoke(3, delegate (DateTime onDuty)
                                    {
                                        record.OnDuty3 = onDuty;
                                    });
                                    break;
                                case 3:
                                    freeUpAction.Invoke(4, delegate (DateTime onDuty)
                                    {
                                        record.OnDuty4 = onDuty;
                                    });
                                    break;
                            }
                        }
                        break;
                    // This mirrors the off-duty half of the All mode and writes only OffDuty
                    // slots; OnDuty slots stay as they were.
                    case AttendanceBrushCardMode.OffDuty:
                        Action<int, Action<DateTime>> freeDownAction = delegate (int count, Action<DateTime> resultTimeAction)
                           {
                               //回调时间
                               DateTime offDuty = DateTime.MinValue;

                               // The last interval takes the latest swipe in the off-duty list,
                               // which comes from tomorrow when OffDutyInterDay is set.
                               if (record.ClassesObj.TimeList.Count == count)
                               {
                                   if (offDutyFilterList != null && offDutyFilterList.Count > 0)
                                   {
                                       offDuty = new DateTime(offDutyFilterList[offDutyFilterList.Count - 1].CreateDateTime.Ticks);
                                   }
                               }
                               else
                               {
                                   //如果下班刷卡集合不为空
                                   if (offDutyFilterList != null && offDutyFilterList.Count > 0)
                                   {
                                       //寻找第一个大于等于班次时间的刷卡时间
                                       var result = offDutyFilterList.FindIndex(c => item.OffDutyTime.TimeOfDay <= c.CreateDateTime.TimeOfDay);
                                       // Earlier intervals take the first swipe at or after the
                                       // scheduled OffDutyTime, or, if none, the latest one before
                                       // it. This is the same choice as defaultAction.
                                       var list = offDutyFilterList.FindAll(c => item.OffDutyTime.TimeOfDay >= c.CreateDateTime.TimeOfDay);
                                       if (result != -1)
                                       {
                                           //下班时间为大于等于班次时间的打卡时间
                                           offDuty = new DateTime(offDutyFilterList[result].CreateDateTime.Ticks);
                                       }
                                       else if (list.Count > 0)
                                       {
                                           offDuty = new DateTime(list[list.Count - 1].CreateDateTime.Ticks);
                                       }
                                   }
                               }




                               //判断是否为节假日
                               if (record.IsHoliday && !record.RuleObj.UseRecessDayWorkOvertime)
                               {
                                   offDuty = DateTime.MinValue;
                               }

                               //回调结果
                               resultTimeAction.Invoke(offDuty);
                           };
                        // Nothing is written when today's filtered list is empty, even if tomorrow
                        // held off-duty swipes.
                        if (filterList != null && filterList.Count > 0)
                        {
                            switch (i)
                            {
                                case 0:
                                    freeDownAction.Invoke(1, delegate (DateTime offDuty)
                                   {
                                       record.OffDuty1 = offDuty;
                                   });
                                    break;
                                case 1:
                                    freeDownAction.Invoke(2, delegate (DateTime offDuty)
                                   {
                                       record.OffDuty2 = offDuty;
                                   });
                                    break;
                                case 2:
                                    freeDownAction.Invoke(3, delegate (DateTime offDuty)
                                   {
                                       record.OffDuty3 = offDuty;
                                   });
                                    break;
                                case 3:
                                    freeDownAction.Invoke(4, delegate (DateTime offDuty)
                                   {
                                       record.OffDuty4 = offDuty;
                                   });
                                    break;
                            }
                        }
                        break;
                    // Flexible interval: the ends are the first and last swipe of today's combined
                    // list, whatever window each fell in. The derived on/off lists are not used.
                    case AttendanceBrushCardMode.ElasticityWork:
                        Action<Action<DateTime, DateTime>> elasticityAction = delegate (Action<DateTime, DateTime> resultTimeAction)
                            {
                                //回调时间
                                DateTime onDuty = DateTime.MinValue;
                                // filterList is known to be non-null here, because the switch
                                // below runs only after checking it.
                                if (filterList.Count > 0)
                                {
                                    onDuty = filterList[0].CreateDateTime;
                                }
                                //回调时间
                                DateTime offDuty = DateTime.MinValue;
                                // The off end needs at least two swipes, so a single swipe is
                                // never both the start and the end.
                                if (filterList.Count > 1)
                                {
                                    offDuty = filterList[filterList.Count - 1].CreateDateTime;
                                }

                                //判断是否为节假日
                                if (record.IsHoliday && !record.RuleObj.UseRecessDayWorkOvertime)
                                {
                                    onDuty = DateTime.MinValue;
                                    offDuty = DateTime.MinValue;
                                }

                                //回调结果
                                resultTimeAction.Invoke(onDuty, offDuty);
                            };

                        // With today's list empty, this interval's slots are not written.
                        if (filterList != null && filterList.Count > 0)
                        {
                            switch (i)
                            {
                                case 0:
                                    elasticityAction.Invoke(delegate (DateTime onDuty, DateTime offDuty)
                                        {
                                            record.OnDuty1 = onDuty;
                                            record.OffDuty1 = offDuty;
                                        });
                                    break;
                                case 1:
                                    elasticityAction.Invoke(delegate (DateTime onDuty, DateTime offDuty)
                                        {
                                            record.OnDuty2 = onDuty;
                                            record.OffDuty2 = offDuty;
                                        });
                                    break;
                                case 2:
                                    elasticityAction.Invoke(delegate (DateTime onDuty, DateTime offDuty)
                                        {
                                            record.OnDuty3 = onDuty;
                                            record.OffDuty3 = offDuty;
                                        });
                                    break;
                                case 3:
                                    elasticityAction.Invoke(delegate (DateTime onDuty, DateTime offDuty)
                                        {
                                            record.OnDuty4 = onDuty;
                                            record.OffDuty4 = offDuty;
                                        });
                                    break;
                            }
                        }
                        break;
                    // This mode needs no swipe: the scheduled OnDutyTime and OffDutyTime are
                    // copied as-is, even with no swipes today, keeping the date part stored on the
                    // interval.
                    case AttendanceBrushCardMode.NoBrushCard:
                        switch (i)
                        {
                            case 0:
                                record.OnDuty1 = item.OnDutyTime;
                                record.OffDuty1 = item.OffDutyTime;
                                break;
                            case 1:
                                record.OnDuty2 = item.OnDutyTime;
                                record.OffDuty2 = item.OffDutyTime;
                                break;
                            case 2:
                                record.OnDuty3 = item.OnDutyTime;
                                record.OffDuty3 = item.OffDutyTime;
                                break;
                            case 3:
                                record.OnDuty4 = item.OnDutyTime;
                                record.OffDuty4 = item.OffDutyTime;
                                break;
                        }
                        break;
                }
            }

            //判断是否为节假日
            if (record.IsHoliday && !record.RuleObj.UseRecessDayWorkOvertime)
            {
                // A final holiday guard after all intervals. All eight slots are cleared,
                // including NoBrushCard copies and slots beyond the shift's interval count.
                record.OnDuty1 = DateTime.MinValue;
                record.OffDuty1 = DateTime.MinValue;
                record.OnDuty2 = DateTime.MinValue;
                record.OffDuty2 = DateTime.MinValue;
                record.OnDuty3 = DateTime.MinValue;
                record.OffDuty3 = DateTime.MinValue;
                record.OnDuty4 = DateTime.MinValue;
                record.OffDuty4 = DateTime.MinValue;
            }
        }


        /// <summary>
        /// 新规则计算考勤安排的刷卡时间
        /// </summary>
        /// <param name="record">记录</param>
        /// <param name="todayBrushCardList">当天刷卡时间集合</param>
        private void CalculateAttendanceBrushCardTimeV2(AttendanceStatisticsDayRecord record, List<SwingCardInfo> todayBrushCardList = null)
        {
            // This pass ignores shift windows. Today's swipes are sorted, and the earliest becomes
            // OnDuty1 and the latest OffDuty1. Example: swipes at 08:55, 12:01 and 18:10 give
            // 08:55 and 18:10; a lone 08:55 leaves OffDuty1 unwritten.
            if (record == null)
            {
                return;
            }

            // With no swipes, nothing is written. This pass applies no holiday clearing.
            if (todayBrushCardList != null && todayBrushCardList.Count > 0)
            {
                //创建排序委托
                Action<List<SwingCardInfo>> sortAction = (cardList) =>
                {
                    if (cardList != null && cardList.Count > 0)
                    {
                        // Sorts ascending in place. The list sorted is the caller's own
                        // todayBrushCardList, not a filtered copy.
                        cardList.Sort((item1, item2) =>
                        {
                            if (item1.CreateDateTime > item2.CreateDateTime)
                            {
                                return 1;
                            }
                            else if (item1.CreateDateTime < item2.CreateDateTime)
                            {
                                return -1;
                            }
                            else
                            {
                                return 0;
                            }
                        });
                    }
                };

                //调用排序
                sortAction.Invoke(todayBrushCardList);
                // Index 0 is the earliest swipe, because of the in-place sort just before.
                record.OnDuty1 = todayBrushCardList[0].CreateDateTime;
                // OffDuty1 needs a second swipe, so one swipe is never both ends.
                if (todayBrushCardList.Count > 1)
                {
                    record.OffDuty1 = todayBrushCardList[todayBrushCardList.Count - 1].CreateDateTime;
                }
            }
        }

        /// <summary>
        /// 计算考勤异常
        /// </summary>
        /// <param name="record">记录</param>
        /// <param name="askForLeaveDic">请假记录列表</param>
        /// <param name="tripDic">出差记录列表</param>
        /// <param name="signCardDic">补签记录列表</param>
        /// <param name="commHolidayDic">公共节假日集合</param>
        private void CalculateAttendanceException(AttendanceStatisticsDayRecord record, Dictionary<int, List<AskForLeaveRecord>> askForLeaveDic, Dictionary<int, List<TripRecord>> tripDic, Dictionary<int, List<SignCardRecord>> signCardDic, Dictionary<HolidayTime, CommHoliday> commHolidayDic)
        {
            // Grades each interval from the times already stored on the record. Later rules
            // override earlier ones in a fixed order: punctuality, recess-day overtime, overtime
            // interval, leave, trip, sign card, holiday, then public holiday; the last matching
            // rule wins. Grades go to OnDutyExceptionN/OffDutyExceptionN with N = i+1, only for i
            // up to 3. commHolidayDic is read without a null check in every graded mode except
            // NoBrushCard, so callers must pass a dictionary.
            if (record == null)
            {
                return;
            }

            // Shared out-targets for TryGetValue. Each grading lambda looks them up again before
            // use, so a value left over from an earlier interval is never read.
            List<AskForLeaveRecord> outAskList = null;
            List<TripRecord> outTripList = null;
            List<SignCardRecord> outSignCardList = null;
            //判断当天是否为休息日
            var isRecess = record.IsRecessDay();

            //节假日对象
            HolidayTime holidayTime = new HolidayTime(record.CreateTime.Month, record.CreateTime.Day);

            //循环班次时间
            for (int i = 0; i < record.ClassesObj.TimeList.Count; i++)
            {
                //获取当前班次时间
                ClassesTimeInterval item = record.ClassesObj.TimeList[i];

                // Per-interval copies of the scheduled times. The All-mode lambda reassigns them
                // onto the swipe's date. They are declared inside the loop, so each interval
                // starts from the shift's own values.
                var itemOnDutyTime = item.OnDutyTime;
                var itemOffDutyTime = item.OffDutyTime;

                //判断刷卡方式
                switch (item.Mode)
                {
                    // Both ends are graded separately against the schedule, then shared overrides
                    // are applied.
                    case AttendanceBrushCardMode.All:
                        //默认刷卡考勤判断异常
                        Action<DateTime, DateTime, Action<AttendanceExceptionType, AttendanceExceptionType>> freeAction = (time1, time2, excetionAction) =>
                          {
                              //创建考勤考勤对象
                              AttendanceExceptionType onDutyException = AttendanceExceptionType.Normal;
                              AttendanceExceptionType offDutyException = AttendanceExceptionType.Normal;

                              // Moves the scheduled times onto each swipe's own date, so the
                              // comparisons use full DateTime values. For example, OnDutyTime
                              // 09:00 with a swipe at 09:12 gives 09:00 on that swipe's day. A
                              // MinValue swipe gives a schedule on the minimum date, which is not
                              // compared because that branch only grades absence.
                              itemOnDutyTime = new DateTime(time1.Year, time1.Month, time1.Day, itemOnDutyTime.Hour, itemOnDutyTime.Minute, itemOnDutyTime.Second);
                              itemOffDutyTime = new DateTime(time2.Year, time2.Month, time2.Day, itemOffDutyTime.Hour, itemOffDutyTime.Minute, itemOffDutyTime.Second);
                              // When OnDutyInterDay is set, the scheduled start is placed one day
                              // after the on swipe's date.
                              if (item.OnDutyInterDay)
                              {
                                  itemOnDutyTime = itemOnDutyTime.AddDays(1d);
                              }

                              //判断上班时间
                              if (time1 == DateTime.MinValue)
                              {
                                  //判断是否需要处理不打卡
                                  if (record.RuleObj.UseComeLateNeglectWork && record.RuleObj.ComeLateNeglectWorkMode != NeglectWorkType.None)
                                  {
                                      // A missing on swipe counts as NeglectWork only if the rule
                                      // enables late-absence handling and its mode is not None;
                                      // otherwise it is NoBrushCard.
                                      onDutyException = AttendanceExceptionType.NeglectWork;
                                  }
                                  else
                                  {
                                      onDutyException = AttendanceExceptionType.NoBrushCard;
                                  }
                              }
                              else
                              {
                                  //判断是否迟到
                                  if (time1 > itemOnDutyTime)
                                  {
                                      //计算超出的时间
                                      var timeSpan = (time1 - itemOnDutyTime).TotalMinutes;

                                      //判断超出时间是否在规则容忍时间内
                                      if (timeSpan > record.RuleObj.ComeLateIgnore)
                                      {
                                          //异常置为迟到
                                          onDutyException = AttendanceExceptionType.BeLate;
                                      }
                                  }
                                  else
                                  {
                                      // Reached when the swipe is on time or early; the late
                                      // branch above marks BeLate only past ComeLateIgnore
                                      // minutes. For example, with ComeLateIgnore 5 against 09:00,
                                      // a 09:04 swipe stays Normal and 09:07 becomes BeLate.
                                      onDutyException = AttendanceExceptionType.Normal;
                                      //判断是否为提前上班加班
                                      if (time1 < itemOnDutyTime)
                                      {
                                          // Early-arrival overtime needs the rule flag and at
                                          // least EarlyArrivalWorkOvertime minutes. For example,
                                          // with a threshold of 30, an 08:25 swipe against 09:00
                                          // is 35 minutes early and becomes WorkOvertime; 08:45
                                          // stays Normal.
                                          if ((itemOnDutyTime - time1).TotalMinutes >= record.RuleObj.EarlyArrivalWorkOvertime && record.RuleObj.UseEarlyArrivalWorkOvertime)
                                          {
                                              onDutyException = AttendanceExceptionType.WorkOvertime;
                                          }
                                      }
                                  }
                              }


                              //判断下班时间
                              if (time2 == DateTime.MinValue)
                              {
                                  //判断是否需要处理不打卡
                                  if (record.RuleObj.UseLeaveEarlyNeglectWork && record.RuleObj.LeaveEarlyNeglectWorkMode != NeglectWorkType.None)
                                  {
                                      // A missing off swipe is NeglectWork only under the
                                      // early-leave absence settings, otherwise NoBrushCard.
                                      offDutyException = AttendanceExceptionType.NeglectWork;
                                  }
                                  else
                                  {
                                      offDutyException = AttendanceExceptionType.NoBrushCard;
                                  }
                              }
                              else
                              {
                                  //判断是否早退
                                  if (time2 < itemOffDutyTime)
                                  {
                                      //计算超出的时间
                                      var timeSpan = (itemOffDutyTime - time2).TotalMinutes;

                                      //判断超出时间是否在规则容忍时间内
                                      if (timeSpan > record.RuleObj.LeaveEarlyIgnore)
                                      {
                                          //异常置为早退
                                          offDutyException = AttendanceExceptionType.LeaveEarly;
                                      }
                                  }
                                  else
                                  {
                                      // Reached when leaving at or after schedule; the branch
                                      // above marks LeaveEarly only beyond LeaveEarlyIgnore. For
                                      // example, with LeaveEarlyIgnore 10 against 18:00, 17:55
                                      // stays Normal and 17:45 is LeaveEarly.
                                      offDutyException = AttendanceExceptionType.Normal;
                                      //判断是否为延后下班加班
                                      if (time2 > itemOffDutyTime && record.RuleObj.UseStayLateWorkOvertime)
                                      {
                                          TimeSpan timeSpan = time2 - itemOffDutyTime;
                                          // For example, with StayLateWorkOvertime 60, a 19:15
                                          // swipe against 18:00 is 75 minutes late and becomes
                                          // WorkOvertime; 18:40 stays Normal.
                                          if (timeSpan.TotalMinutes >= record.RuleObj.StayLateWorkOvertime)
                                          {
                                              offDutyException = AttendanceExceptionType.WorkOvertime;
                                          }
                                      }
                                  }
                              }

                              // On a rest day with rest-day overtime enabled, the punctuality
                              // result is replaced: both swipes make the whole interval
                              // WorkOvertime, and a missing one makes it Recess.
                              if (isRecess && record.RuleObj.UseRecessDayWorkOvertime)
                              {
                                  if (time1 == DateTime.MinValue || time2 == DateTime.MinValue)
                                  {
                                      onDutyException = AttendanceExceptionType.Recess;
                                      offDutyException = AttendanceExceptionType.Recess;
                                  }
                                  else
                                  {
                                      onDutyException = AttendanceExceptionType.WorkOvertime;
                                      offDutyException = AttendanceExceptionType.WorkOvertime;
                                  }
                              }


                                //判断上下班都有打卡记录且是加班班次，上下班都置为加班
                                if (item.IsWorkOvertime > 0)
                              {
                                  // An interval flagged for overtime counts as WorkOvertime only
                                  // when both ends were swiped.
                                  if (time1 != DateTime.MinValue && time2 != DateTime.MinValue)
                                  {
                                      onDutyException = AttendanceExceptionType.WorkOvertime;
                                      offDutyException = AttendanceExceptionType.WorkOvertime;
                                  }
                              }

                              //判断人员是否请假
                              if (askForLeaveDic != null && askForLeaveDic.TryGetValue(record.CurrentPersonnel.ID, out outAskList))
                              {
                                  // The leave, trip and sign-card helpers get both grades by ref
                                  // and run in this order, so for the same end a sign card beats a
                                  // trip, which beats leave. The leave and trip helpers also add
                                  // to the record's counters on every call.
                                  CalculateAskLeaveTime(record, outAskList, item, ref onDutyException, ref offDutyException);
                              }

                              //判断人员是否出差
                              if (tripDic != null && tripDic.TryGetValue(record.CurrentPersonnel.ID, out outTripList))
                              {
                                  // Trip time is tested against this interval's schedule on the
                                  // record's date, not the swipe's date.
                                  CalculateTripTime(record, outTripList, item, ref onDutyException, ref offDutyException);
                              }

                              //判断人员是否补签卡
                              if (signCardDic != null && signCardDic.TryGetValue(record.CurrentPersonnel.ID, out outSignCardList))
                              {
                                  // CalculateSignCard also rewrites this interval's stored
                                  // OnDuty/OffDuty after they were read here as time1/time2. The
                                  // record then shows the signed time together with a SignCard
                                  // grade.
                                  CalculateSignCard(record, outSignCardList, item, ref onDutyException, ref offDutyException);
                              }


                              //判断是否为节假日
                              if (record.IsHoliday && !record.RuleObj.UseRecessDayWorkOvertime)
                              {
                                  // A holiday without rest-day overtime overrides leave, trip and
                                  // sign-card grades alike.
                                  onDutyException = AttendanceExceptionType.Recess;
                                  offDutyException = AttendanceExceptionType.Recess;
                              }

                              //判断是否为公共节假日
                              if (commHolidayDic.ContainsKey(holidayTime) && !commHolidayDic[holidayTime].PersonnelIDList.Contains(record.CurrentPersonnel.ID))
                              {
                                  // The lookup key is month and day only, so a listed holiday
                                  // matches that date in any year. People in the holiday's
                                  // PersonnelIDList are exempt and keep their earlier grade;
                                  // everyone else is marked CommHoliday, which outranks every rule
                                  // above.
                                  onDutyException = AttendanceExceptionType.CommHoliday;
                                  offDutyException = AttendanceExceptionType.CommHoliday;
                              }

                              //回调考勤异常
                              excetionAction.Invoke(onDutyException, offDutyException);
                          };

                        // Passes slot i+1's stored times to the lambda and writes both grades back
                        // to the same slot.
                        switch (i)
                        {
                            case 0:
                                freeAction.Invoke(record.OnDuty1, record.OffDuty1, (exception1, exception2) =>
                                {
                                    record.OnDutyException1 = exception1;
                                    record.OffDutyException1 = exception2;
                                });
                                break;
                            case 1:
                                freeAction.Invoke(record.OnDuty2, record.OffDuty2, (exception1, exception2) =>
                                {
                                    record.OnDutyException2 = exception1;
                                    record.OffDutyException2 = exception2;
                                });
                                break;
                            case 2:
                                freeAction.Invoke(record.OnDuty3, record.OffDuty3, (exception1, exception2) =>
                                {
                                    record.OnDutyException3 = exception1;
                                    record.OffDutyException3 = exception2;
                                });
                                break;
                            case 3:
                                freeAction.Invoke(record.OnDuty4, record.OffDuty4, (exception1, exception2) =>
                                {
                                    record.OnDutyException4 = exception1;
                                    record.OffDutyException4 = exception2;
                                });
                                break;
                        }
                        break;
                    case AttendanceBrushCardMode.Arbitrarily:
                        //多次上班模式判断刷卡考勤判断异常
                        Action<DateTime, DateTime, Action<AttendanceExceptionType, AttendanceExceptionType>> manyOnDutyAction = (time1, time2, excetionAction) =>
                        {
                            //创建考勤考勤对象
                            AttendanceExceptionType onDutyException = AttendanceExceptionType.Normal;
                            // This mode grades at most one end; the other end stays Normal unless
                            // an override changes it.
                            AttendanceExceptionType offDutyException = AttendanceExceptionType.Normal;

                            //判断上下班都没有打卡
                            if (time1 == DateTime.MinValue && time2 == DateTime.MinValue)
                            {
                                //判断是否需要处理不打卡
                                if ((record.RuleObj.UseComeLateNeglectWork || record.RuleObj.UseLeaveEarlyNeglectWork) && (record.RuleObj.ComeLateNeglectWorkMode != NeglectWorkType.None || record.RuleObj.LeaveEarlyNeglectWorkMode != NeglectWorkType.None))
                                {
                                    // With both ends missing, the result is NeglectWork when
                                    // either absence flag is on and either mode is not None. The
                                    // flag and the mode may come from different sides.
                                    onDutyException = AttendanceExceptionType.NeglectWork;
                                    offDutyException = AttendanceExceptionType.NeglectWork;
                                }
                                else
                                {
                                    onDutyException = AttendanceExceptionType.NoBrushCard;
                                    offDutyException = AttendanceExceptionType.NoBrushCard;
                                }
                            }
                            else
                            {
                                // An on swipe is checked only for lateness, and an off swipe
                                // present at the same time is ignored. This mode has no
                                // early-arrival or stay-late overtime.
                                if (time1 != DateTime.MinValue)
                                {
                                    //上班时间
                                    DateTime itemTime = new DateTime(time1.Year, time1.Month, time1.Day, item.OnDutyTime.Hour, item.OnDutyTime.Minute, item.OnDutyTime.Second);
                                    // When OnDutyInterDay is set, the scheduled start is placed
                                    // one day after the swipe's date.
                                    if (item.OnDutyInterDay)
                                    {
                                        itemTime = itemTime.AddDays(1d);
                                    }

                                    //判断是否迟到
                                    if (time1 > itemTime)
                                    {
                                        var timeSpan = (time1 - itemTime).TotalMinutes;
                                        if (timeSpan > record.RuleObj.ComeLateIgnore)
                                        {
                                            onDutyException = AttendanceExceptionType.BeLate;
                                        }
                                    }
                                }
                                else if (time2 != DateTime.MinValue)
                                {
                                    //下班时间
                                    DateTime itemTime = new DateTime(time2.Year, time2.Month, time2.Day, item.OffDutyTime.Hour, item.OffDutyTime.Minute, item.OffDutyTime.Second);

                                    //判断是否早退
                                    if (time2 < itemTime)
                                    {
                                        // Early leave is tested only when there is no on swipe,
                                        // with the schedule on the off swipe's own date. For
                                        // example, with LeaveEarlyIgnore 10, a 17:40 swipe against
                                        // 18:00 is 20 minutes short and becomes LeaveEarly.
                                        var timeSpan = (itemTime - time2).TotalMinutes;
                                        if (timeSpan > record.RuleObj.LeaveEarlyIgnore)
                                        {
                                            offDutyException = AttendanceExceptionType.LeaveEarly;
                                        }
                                    }
                                }
                            }

                            // When the times came from the interval-based pass, which sets at most
                            // one end in this mode, a rest day with overtime enabled becomes
                            // Recess.
                            if (isRecess && record.RuleObj.UseRecessDayWorkOvertime)
                            {
                                if (time1 == DateTime.MinValue || time2 == DateTime.MinValue)
                                {
                                    onDutyException = AttendanceExceptionType.Recess;
                                    offDutyException = AttendanceExceptionType.Recess;
                                }
                                else
                                {
                                    onDutyException = AttendanceExceptionType.WorkOvertime;
                                    offDutyException = AttendanceExceptionType.WorkOvertime;
                                }
                            }

                            //判断有打卡记录且是加班班次，上下班都置为加班
                            if (item.IsWorkOvertime > 0)
                            {
                                // Here either swipe is enough to mark an overtime interval, unlike
                                // the All and flexible modes, which need both.
                                if (time1 != DateTime.MinValue || time2 != DateTime.MinValue)
                                {
                                    onDutyException = AttendanceExceptionType.WorkOvertime;
                                    offDutyException = AttendanceExceptionType.WorkOvertime;
                                }
                            }

                            //判断人员是否请假
                            if (askForLeaveDic != null && askForLeaveDic.TryGetValue(record.CurrentPersonnel.ID, out outAskList))
                            {
                                CalculateAskLeaveTime(record, outAskList, item, ref onDutyException, ref offDutyException);
                            }

                            //判断人员是否出差
                            if (tripDic != null && tripDic.TryGetValue(record.CurrentPersonnel.ID, out outTripList))
                            {
                                CalculateTripTime(record, outTripList, item, ref onDutyException, ref offDutyException);
                            }

                            //判断人员是否补签卡
                            if (signCardDic != null && signCardDic.TryGetValue(record.CurrentPersonnel.ID, out outSignCardList))
                            {
                                CalculateSignCard(record, outSignCardList, item, ref onDutyException, ref offDutyException);
                            }

                            //判断是否为节假日
                            if (record.IsHoliday && !record.RuleObj.UseRecessDayWorkOvertime)
                            {
                                onDutyException = AttendanceExceptionType.Recess;
                                offDutyException = AttendanceExceptionType.Recess;
                            }

                            //判断是否为公共节假日
                            if (commHolidayDic.ContainsKey(holidayTime) && !commHolidayDic[holidayTime].PersonnelIDList.Contains(record.CurrentPersonnel.ID))
                            {
                                onDutyException = AttendanceExceptionType.CommHoliday;
                                offDutyException = AttendanceExceptionType.CommHoliday;
                            }

                            //回调考勤异常
                            excetionAction.Invoke(onDutyException, offDutyException);
                        };

                        switch (i)
                        {
                            case 0:
                                manyOnDutyAction.Invoke(record.OnDuty1, record.OffDuty1, (exception1, exception2) =>
                                {
                                    record.OnDutyException1 = exception1;
                                    record.OffDutyException1 = exception2;
                                });
                                break;
                            case 1:
                                manyOnDutyAction.Invoke(record.OnDuty2, record.OffDuty2, (exception1, exception2) =>
                                {
                                    record.OnDutyException2 = exception1;
                                    record.OffDutyException2 = exception2;
                                });
                                break;
                            case 2:
                                manyOnDutyAction.Invoke(record.OnDuty3, record.OffDuty3, (exception1, exception2) =>
                                {
                                    record.OnDutyException3 = exception1;
                                    record.OffDutyException3 = exception2;
                                });
                                break;
                            case 3:
                                manyOnDutyAction.Invoke(record.OnDuty4, record.OffDuty4, (exception1, exception2) =>
                                {
                                    record.OnDutyException4 = exception1;
                                    record.OffDutyException4 = exception2;
                                });
                                break;
                        }
                        break;
                    // Every interval in this mode is Normal with no leave, trip, sign-card or
                    // public-holiday checks.
                    case AttendanceBrushCardMode.NoBrushCard:
                        switch (i)
                        {
                            case 0:
                                record.OnDutyException1 = AttendanceExceptionType.Normal;
                                record.OffDutyException1 = AttendanceExceptionType.Normal;
                                break;
                            case 1:
                                record.OnDutyException2 = AttendanceExceptionType.Normal;
                                record.OffDutyException2 = AttendanceExceptionType.Normal;
                                break;
                            case 2:
                                record.OnDutyException3 = AttendanceExceptionType.Normal;
                                record.OffDutyException3 = AttendanceExceptionType.Normal;
                                break;
                            case 3:
                                record.OnDutyException4 = AttendanceExceptionType.Normal;
                                record.OffDutyException4 = AttendanceExceptionType.Normal;
                                break;
                        }
                        //判断是否为节假日
                        if (record.IsHoliday && !record.RuleObj.UseRecessDayWorkOvertime)
                        {
                            // The holiday clear covers all eight grades, so it also overwrites
                            // grades already written for other intervals earlier in the loop.
                            record.OnDutyException1 = AttendanceExceptionType.Recess;
                            record.OffDutyException1 = AttendanceExceptionType.Recess;
                            record.OnDutyException2 = AttendanceExceptionType.Recess;
                            record.OffDutyException2 = AttendanceExceptionType.Recess;
                            record.OnDutyException3 = AttendanceExceptionType.Recess;
                            record.OffDutyException3 = AttendanceExceptionType.Recess;
                            record.OnDutyException4 = AttendanceExceptionType.Recess;
                            record.OffDutyException4 = AttendanceExceptionType.Recess;
                        }
                        break;
                    // Only the on end is graded; the caller stores Normal for the off grade.
                    case AttendanceBrushCardMode.OnDuty:
                        //上班打卡模式判断刷卡考勤判断异常
                        Action<DateTime, Action<AttendanceExceptionType>> freeOnDutyAction = (time1, excetionAction) =>
                         {
                             //上班时间
                             DateTime itemTime = new DateTime(time1.Year, time1.Month, time1.Day, itemOnDutyTime.Hour, itemOnDutyTime.Minute, itemOnDutyTime.Second);
                             // The schedule sits on the on swipe's date, one day later for
                             // OnDutyInterDay.
                             if (item.OnDutyInterDay)
                             {
                                 itemTime = itemTime.AddDays(1d);
                             }
                             //创建考勤考勤对象
                             AttendanceExceptionType onDutyException = AttendanceExceptionType.Normal;
                             // offDutyException is still passed to the helpers, but only
                             // onDutyException is reported back.
                             AttendanceExceptionType offDutyException = AttendanceExceptionType.Normal;

                             //判断打卡时间
                             if (time1 == DateTime.MinValue)
                             {
                                 //判断是否需要判断不打卡
                                 if (record.RuleObj.UseComeLateNeglectWork && record.RuleObj.ComeLateNeglectWorkMode != NeglectWorkType.None)
                                 {
                                     onDutyException = AttendanceExceptionType.NeglectWork;
                                 }
                                 else
                                 {
                                     onDutyException = AttendanceExceptionType.NoBrushCard;
                                 }
                             }
                             else
                             {
                                 //判断是否迟到
                                 if (time1 > itemTime)
                                 {
                                     //计算超出的时间
                                     TimeSpan timeSpan = time1 - itemTime;

                                     //判断超出时间是否在规则容忍时间内
                                     if (timeSpan.TotalMinutes > record.RuleObj.ComeLateIgnore)
                                     {
                                         //异常置为迟到
                                         onDutyException = AttendanceExceptionType.BeLate;
                                     }
                                 }
                                 else
                                 {
                                     onDutyException = AttendanceExceptionType.Normal;
                                     //判断是否为提前上班加班
                                     if (time1 < itemTime && record.RuleObj.UseEarlyArrivalWorkOvertime)
                                     {
                                         TimeSpan timeSpan = itemTime - time1;
                                         //判断提前时间是否达到规则设置提前上班加班的时间
                                         if (timeSpan.TotalMinutes >= record.RuleObj.EarlyArrivalWorkOvertime)
                                         {
                                             onDutyException = AttendanceExceptionType.WorkOvertime;
                                         }
                                     }
                                 }
                             }

                             // On a rest day with overtime enabled, only the on swipe decides
                             // between Recess and WorkOvertime.
                             if (isRecess && record.RuleObj.UseRecessDayWorkOvertime)
                             {
                                 if (time1 == DateTime.MinValue)
                                 {
                                     onDutyException = AttendanceExceptionType.Recess;
                                     offDutyException = AttendanceExceptionType.Recess;
                                 }
                                 else
                                 {
                                     onDutyException = AttendanceExceptionType.WorkOvertime;
                                     offDutyException = AttendanceExceptionType.WorkOvertime;
                                 }
                             }

                             //判断上班有打卡记录且是加班班次，上下班都置为加班
                             if (item.IsWorkOvertime > 0)
                             {
                                 // A swiped overtime interval becomes WorkOvertime from the on
                                 // swipe alone.
                                 if (time1 != DateTime.MinValue)
                                 {
                                     onDutyException = AttendanceExceptionType.WorkOvertime;
                                     offDutyException = AttendanceExceptionType.WorkOvertime;
                                 }
                             }

                             //判断人员是否请假
                             if (askForLeaveDic != null && askForLeaveDic.TryGetValue(record.CurrentPersonnel.ID, out outAskList))
                             {
                                 CalculateAskLeaveTime(record, outAskList, item, ref onDutyException, ref offDutyException);
                             }

                             //判断人员是否出差
                             if (tripDic != null && tripDic.TryGetValue(record.CurrentPersonnel.ID, out outTripList))
                             {
                                 CalculateTripTime(record, outTripList, item, ref onDutyException, ref offDutyException);
                             }

                             //判断人员是否补签卡
                             if (signCardDic != null && signCardDic.TryGetValue(record.CurrentPersonnel.ID, out outSignCardList))
                             {
                                 CalculateSignCard(record, outSignCardList, item, ref onDutyException, ref offDutyException);
                             }
                             //判断是否为节假日
                             if (record.IsHoliday && !record.RuleObj.UseRecessDayWorkOvertime)
                             {
                                 onDutyException = AttendanceExceptionType.Recess;
                                 offDutyException = AttendanceExceptionType.Recess;
                             }

                             //判断是否为公共节假日
                             if (commHolidayDic.ContainsKey(holidayTime) && !commHolidayDic[holidayTime].PersonnelIDList.Contains(record.CurrentPersonnel.ID))
                             {
                                 onDutyException = AttendanceExceptionType.CommHoliday;
                                 offDutyException = AttendanceExceptionType.CommHoliday;
                             }

                             //回调考勤异常
                             excetionAction.Invoke(onDutyException);
                         };

                        // Each case writes the on grade from the lambda and Normal for the paired
                        // off grade, whatever the helpers set.
                        switch (i)
                        {
                            case 0:
                                freeOnDutyAction.Invoke(record.OnDuty1, (exception1) =>
                                {
                                    record.OnDutyException1 = exception1;
                                    record.OffDutyException1 = AttendanceExceptionType.Normal;
                                });
                                break;
                            case 1:
                                freeOnDutyAction.Invoke(record.OnDuty2, (exception1) =>
                                {
                                    record.OnDutyException2 = exception1;
                                    record.OffDutyException2 = AttendanceExceptionType.Normal;
                                });
                                break;
                            case 2:
                                freeOnDutyAction.Invoke(record.OnDuty3, (exception1) =>
                                {
                                    record.OnDutyException3 = exception1;
                                    record.OffDutyException3 = AttendanceExceptionType.Normal;
                                });
                                break;
                            case 3:
                                freeOnDutyAction.Invoke(record.OnDuty4, (exception1) =>
                                {
                                    record.OnDutyException4 = exception1;
                                    record.OffDutyException4 = AttendanceExceptionType.Normal;
                                });
                                break;
                        }
                        break;
                    case AttendanceBrushCardMode.OffDuty:
                        //下班打卡模式判断刷卡考勤判断异常
                        Action<DateTime, Action<AttendanceExceptionType>> freeOffDutyAction = (time2, excetionAction) =>
                         {
                             //下班时间
                             DateTime itemTime = new DateTime(time2.Year, time2.Month, time2.Day, itemOffDutyTime.Hour, itemOffDutyTime.Minute, itemOffDutyTime.Second);
                             //创建考勤考勤对象
                             AttendanceExceptionType onDutyException = AttendanceExceptionType.Normal;
                             // The schedule is built on the off swipe's own date with no next-day
                             // shift. Only offDutyException is reported; the caller writes Normal
                             // for the on grade.
                             AttendanceExceptionType offDutyException = AttendanceExceptionType.Normal;

                             //判断下班时间
                             if (time2 == DateTime.MinValue)
                             {
                                 //判断是否需要判断不打卡
                                 if (record.RuleObj.UseLeaveEarlyNeglectWork && record.RuleObj.LeaveEarlyNeglectWorkMode != NeglectWorkType.None)
                                 {
                                     offDutyException = AttendanceExceptionType.NeglectWork;
                                 }
                                 else
                                 {
                                     offDutyException = AttendanceExceptionType.NoBrushCard;
                                 }
                             }
                             else
                             {
                                 //判断是否早退
                                 if (time2 < itemTime)
                                 {
                                     //计算超出的时间
                                     var timeSpan = (itemTime - time2).TotalMinutes;

                                     //判断超出时间是否在规则容忍时间内
                                     if (timeSpan > record.RuleObj.LeaveEarlyIgnore)
                                     {
                                         //异常置为早退
                                         offDutyException = AttendanceExceptionType.LeaveEarly;
                                     }
                                 }
                                 else
                                 {
                                     offDutyException = AttendanceExceptionType.Normal;
                                     //判断是否为延后下班加班
                                     if (time2 > itemTime && record.RuleObj.UseStayLateWorkOvertime)
                                     {
                                         TimeSpan timeSpan = time2 - itemTime;
                                         if (timeSpan.TotalMinutes >= record.RuleObj.StayLateWorkOvertime)
                                         {
                                             offDutyException = AttendanceExceptionType.WorkOvertime;
                                         }
                                     }
                                 }
                             }

                             // On a rest day with overtime enabled, the off swipe alone decides
                             // between Recess and WorkOvertime.
                             if (isRecess && record.RuleObj.UseRecessDayWorkOvertime)
                             {
                                 if (time2 == DateTime.MinValue)
                                 {
                                     onDutyException = AttendanceExceptionType.Recess;
                                     offDutyException = AttendanceExceptionType.Recess;
                                 }
                                 else
                                 {
                                     onDutyException = AttendanceExceptionType.WorkOvertime;
                                     offDutyException = AttendanceExceptionType.WorkOvertime;
                                 }
                             }

                             //判断下班有打卡记录且是加班班次，上下班都置为加班
                             if (item.IsWorkOvertime > 0 && time2 != DateTime.MinValue)
                             {
                                 // Mirrors the on-duty mode: one off swipe marks an overtime
                                 // interval.
                                 onDutyException = AttendanceExceptionType.WorkOvertime;
                                 offDutyException = AttendanceExceptionType.WorkOvertime;
                             }

                             //判断人员是否请假
                             if (askForLeaveDic != null && askForLeaveDic.TryGetValue(record.CurrentPersonnel.ID, out outAskList))
                             {
                                 CalculateAskLeaveTime(record, outAskList, item, ref onDutyException, ref offDutyException);
                             }

                             //判断人员是否出差
                             if (tripDic != null && tripDic.TryGetValue(record.CurrentPersonnel.ID, out outTripList))
                             {
                                 CalculateTripTime(record, outTripList, item, ref onDutyException, ref offDutyException);
                             }

                             //判断人员是否补签卡
                             if (signCardDic != null && signCardDic.TryGetValue(record.CurrentPersonnel.ID, out outSignCardList))
                             {
                                 CalculateSignCard(record, outSignCardList, item, ref onDutyException, ref offDutyException);
                             }
                             //判断是否为节假日
                             if (record.IsHoliday && !record.RuleObj.UseRecessDayWorkOvertime)
                             {
                                 onDutyException = AttendanceExceptionType.Recess;
                                 offDutyException = AttendanceExceptionType.Recess;
                             }

                             //判断是否为公共节假日
                             if (commHolidayDic.ContainsKey(holidayTime) && !commHolidayDic[holidayTime].PersonnelIDList.Contains(record.CurrentPersonnel.ID))
                             {
                                 onDutyException = AttendanceExceptionType.CommHoliday;
                                 offDutyException = AttendanceExceptionType.CommHoliday;
                             }

                             //回调考勤异常
                             excetionAction.Invoke(offDutyException);
                         };

                        // Each case stores the off grade and forces the paired on grade to Normal.
                        switch (i)
                        {
                            case 0:
                                freeOffDutyAction.Invoke(record.OffDuty1, (exception2) =>
                                {
                                    record.OffDutyException1 = exception2;
                                    record.OnDutyException1 = AttendanceExceptionType.Normal;
                                });
                                break;
                            case 1:
                                freeOffDutyAction.Invoke(record.OffDuty2, (exception2) =>
                                {
                                    record.OffDutyException2 = exception2;
                                    record.OnDutyException2 = AttendanceExceptionType.Normal;
                                });
                                break;
                            case 2:
                                freeOffDutyAction.Invoke(record.OffDuty3, (exception2) =>
                                {
                                    record.OffDutyException3 = exception2;
                                    record.OnDutyException3 = AttendanceExceptionType.Normal;
                                });
                                break;
                            case 3:
                                freeOffDutyAction.Invoke(record.OffDuty4, (exception2) =>
                                {
                                    record.OffDutyException4 = exception2;
                                    record.OnDutyException4 = AttendanceExceptionType.Normal;
                                });
                                break;
                        }
                        break;
                    case AttendanceBrushCardMode.ElasticityWork:
                        //弹性时间段自由模式判断刷卡考勤判断异常
                        Action<DateTime, DateTime, Action<AttendanceExceptionType, AttendanceExceptionType>> elasticityFreeAction = (time1, time2, excetionAction) =>
                          {
                              //创建考勤考勤对象
                              AttendanceExceptionType onDutyException = AttendanceExceptionType.Normal;
                              // This mode does no lateness or early-leave test against the
                              // scheduled times; only duration and missing ends matter.
                              AttendanceExceptionType offDutyException = AttendanceExceptionType.Normal;

                              //判断弹性时长是否不足
                              if (time1 != DateTime.MinValue && time2 != DateTime.MinValue)
                              {
                                  double timeSpan = (time2 - time1).TotalMinutes;
                                  // The shortfall test uses minutes between the first and last
                                  // swipe. For example, with ElasticityTime 480 and
                                  // ComeLateNeglectWork 30, 08:30 to 15:30 is 420 minutes, short
                                  // by 60, so NeglectWork; 08:30 to 16:20 is short by 10, so
                                  // Normal.
                                  if (timeSpan < record.RuleObj.ElasticityTime && record.RuleObj.ElasticityTime - timeSpan > record.RuleObj.ComeLateNeglectWork)
                                  {
                                      onDutyException = AttendanceExceptionType.NeglectWork;
                                      offDutyException = AttendanceExceptionType.NeglectWork;
                                  }
                              }

                              //判断打卡时间
                              if (time1 == DateTime.MinValue)
                              {
                                  //判断是否需要判断不打卡
                                  if (record.RuleObj.UseComeLateNeglectWork && record.RuleObj.ComeLateNeglectWorkMode != NeglectWorkType.None)
                                  {
                                      // A missing end then overrides the duration result for that
                                      // end; a single swipe is always missing its off end.
                                      onDutyException = AttendanceExceptionType.NeglectWork;
                                  }
                                  else
                                  {
                                      onDutyException = AttendanceExceptionType.NoBrushCard;
                                  }
                              }
                              if (time2 == DateTime.MinValue)
                              {
                                  //判断是否需要判断不打卡
                                  if (record.RuleObj.UseLeaveEarlyNeglectWork && record.RuleObj.LeaveEarlyNeglectWorkMode != NeglectWorkType.None)
                                  {
                                      offDutyException = AttendanceExceptionType.NeglectWork;
                                  }
                                  else
                                  {
                                      offDutyException = AttendanceExceptionType.NoBrushCard;
                                  }
                              }

                              // The rest-day rule again needs both swipes for WorkOvertime;
                              // otherwise both ends become Recess.
                              if (isRecess && record.RuleObj.UseRecessDayWorkOvertime)
                              {
                                  if (time1 == DateTime.MinValue || time2 == DateTime.MinValue)
                                  {
                                      onDutyException = AttendanceExceptionType.Recess;
                                      offDutyException = AttendanceExceptionType.Recess;
                                  }
                                  else
                                  {
                                      onDutyException = AttendanceExceptionType.WorkOvertime;
                                      offDutyException = AttendanceExceptionType.WorkOvertime;
                                  }
                              }

                              //判断上下班都有打卡记录且是加班班次，上下班都置为加班
                              if (item.IsWorkOvertime > 0 && time1 != DateTime.MinValue && time2 != DateTime.MinValue)
                              {
                                  // An overtime interval needs both swipes in this mode.
                                  onDutyException = AttendanceExceptionType.WorkOvertime;
                                  offDutyException = AttendanceExceptionType.WorkOvertime;
                              }

                              //判断人员是否请假
                              if (askForLeaveDic != null && askForLeaveDic.TryGetValue(record.CurrentPersonnel.ID, out outAskList))
                              {
                                  CalculateAskLeaveTime(record, outAskList, item, ref onDutyException, ref offDutyException);
                              }

                              //判断人员是否出差
                              if (tripDic != null && tripDic.TryGetValue(record.CurrentPersonnel.ID, out outTripList))
                              {
                                  CalculateTripTime(record, outTripList, item, ref onDutyException, ref offDutyException);
                              }

                              //判断人员是否补签卡
                              if (signCardDic != null && signCardDic.TryGetValue(record.CurrentPersonnel.ID, out outSignCardList))
                              {
                                  CalculateSignCard(record, outSignCardList, item, ref onDutyException, ref offDutyException);
                              }
                              //判断是否为节假日
                              if (record.IsHoliday && !record.RuleObj.UseRecessDayWorkOvertime)
                              {
                                  onDutyException = AttendanceExceptionType.Recess;
                                  offDutyException = AttendanceExceptionType.Recess;
                              }

                              //判断是否为公共节假日
                              if (commHolidayDic.ContainsKey(holidayTime) && !commHolidayDic[holidayTime].PersonnelIDList.Contains(record.CurrentPersonnel.ID))
                              {
                                  onDutyException = AttendanceExceptionType.CommHoliday;
                                  offDutyException = AttendanceExceptionType.CommHoliday;
                              }

                              //回调考勤异常
                              excetionAction.Invoke(onDutyException, offDutyException);
                          };

                        // Writes both grades to slot i+1; indexes past 3 are not stored.
                        switch (i)
                        {
                            case 0:
                                elasticityFreeAction.Invoke(record.OnDuty1, record.OffDuty1, (exception1, exception2) =>
                                {
                                    record.OnDutyException1 = exception1;
                                    record.OffDutyException1 = exception2;
                                });
                                break;
                            case 1:
                                elasticityFreeAction.Invoke(record.OnDuty2, record.OffDuty2, (exception1, exception2) =>
                                {
                                    record.OnDutyException2 = exception1;
                                    record.OffDutyException2 = exception2;
                                });
                                break;
                            case 2:
                                elasticityFreeAction.Invoke(record.OnDuty3, record.OffDuty3, (exception1, exception2) =>
                                {
                                    record.OnDutyException3 = exception1;
                                    record.OffDutyException3 = exception2;
                                });
                                break;
                            case 3:
                                elasticityFreeAction.Invoke(record.OnDuty4, record.OffDuty4, (exception1, exception2) =>
                                {
                                    record.OnDutyException4 = exception1;
                                    record.OffDutyException4 = exception2;
                                });
                                break;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// 计算请假时长
        /// </summary>
        /// <param name="record">记录</param>
        /// <param name="askList">请假列表</param>
        /// <param name="item">班次时间</param>
        /// <param name="onDutyException">上班异常</param>
        /// <param name="offDutyException">下班异常</param>
        private void CalculateAskLeaveTime(AttendanceStatisticsDayRecord record, List<AskForLeaveRecord> askList, ClassesTimeInterval item, ref AttendanceExceptionType onDutyException, ref AttendanceExceptionType offDutyException)
        {
            // Builds this interval's schedule on the record's own date, moving each end one day
            // later for its InterDay flag. For example, OffDutyTime 06:00 with OffDutyInterDay
            // becomes 06:00 on the next day.
            DateTime onDutyTime = new DateTime(record.CreateTime.Year, record.CreateTime.Month, record.CreateTime.Day, item.OnDutyTime.Hour, item.OnDutyTime.Minute, item.OnDutyTime.Second);
            DateTime offDutyTime = new DateTime(record.CreateTime.Year, record.CreateTime.Month, record.CreateTime.Day, item.OffDutyTime.Hour, item.OffDutyTime.Minute, item.OffDutyTime.Second);

            // Without this shift, a next-day start would sit before the end and the overlap tests
            // below would not match.
            if (item.OnDutyInterDay)
            {
                onDutyTime = onDutyTime.AddDays(1);
            }

            if (item.OffDutyInterDay)
            {
                offDutyTime = offDutyTime.AddDays(1);
            }

            //筛选时间内的请假记录
            var filterAskList = askList.FindAll(c =>
                                        {
                                            // Keeps leave that overlaps the interval in one of
                                            // four shapes: covering it, lying inside it, starting
                                            // inside and ending after it, or starting before and
                                            // ending inside it. Leave touching only at the
                                            // boundaries also matches because the comparisons are
                                            // inclusive.
                                            if (c.BeginTime <= onDutyTime && offDutyTime <= c.EndTime
                                                    ||
                                                    c.BeginTime >= onDutyTime && offDutyTime >= c.EndTime
                                                    ||
                                                    c.BeginTime >= onDutyTime && offDutyTime <= c.EndTime && offDutyTime >= c.BeginTime
                                                    ||
                                                    c.BeginTime <= onDutyTime && offDutyTime >= c.EndTime && onDutyTime <= c.EndTime)
                                                return true;
                                            return false;
                                        });

            if (filterAskList != null)
            {
                foreach (var askForLeave in filterAskList)
                {

                    // Only ends the leave actually covers are graded. For example, leave from
                    // 13:00 to 20:00 against 09:00-18:00 marks just the off end AskForLeave, and
                    // the on end keeps its grade.
                    if (askForLeave.BeginTime <= onDutyTime)
                    {
                        onDutyException = AttendanceExceptionType.AskForLeave;
                    }

                    // Leave ending at or after the scheduled end marks the off end.
                    if (askForLeave.EndTime >= offDutyTime)
                    { 
                        offDutyException = AttendanceExceptionType.AskForLeave;
                    } 
                    
                    if (askForLeave != null && item != null)
                    {
                        //计算请假时长
                        double todayAskForLeaveTimeSpan = 0;
                        // Hours come from the first matching overlap shape. For example, against
                        // 09:00-18:00: leave covering the day gives 9; leave from 13:00 to 17:20
                        // gives 4.33; leave from 13:00 to 20:00 gives 5; leave from 07:00 to 11:00
                        // gives 2.
                        if (askForLeave.BeginTime <= onDutyTime && offDutyTime <= askForLeave.EndTime)
                        {
                            todayAskForLeaveTimeSpan += (offDutyTime - onDutyTime).TotalHours;
                        }
                        else if (askForLeave.BeginTime >= onDutyTime && offDutyTime >= askForLeave.EndTime)
                        {
                            todayAskForLeaveTimeSpan += (askForLeave.EndTime - askForLeave.BeginTime).TotalHours;
                        }
                        else if (askForLeave.BeginTime >= onDutyTime && offDutyTime <= askForLeave.EndTime)
                        {
                            todayAskForLeaveTimeSpan += (offDutyTime - askForLeave.BeginTime).TotalHours;
                        }
                        else if (askForLeave.BeginTime <= onDutyTime && offDutyTime >= askForLeave.EndTime)
                        {
                            todayAskForLeaveTimeSpan += (askForLeave.EndTime - onDutyTime).TotalHours;
                        }

                        // Each matching leave adds one to AskForLeaveNum and its hours rounded to
                        // 0.1 (4.33 becomes 4.3). A single leave spanning two intervals therefore
                        // counts twice. The detail entry keeps unrounded hours.
                        record.AskForLeaveNum += 1;
                        record.AskForLeaveTime += Math.Round(todayAskForLeaveTimeSpan, 1);
                        AskForLeaveDetailed detailed = new AskForLeaveDetailed();
                        // The detail is tied to the interval's position in TimeList, so readers
                        // can match it to OnDutyN/OffDutyN slot index+1.
                        detailed.Index = record.ClassesObj.TimeList.IndexOf(item);
                        detailed.Type = askForLeave.Type;
                        detailed.Time = todayAskForLeaveTimeSpan;
                        record.AskForLeaveDetailedList.Add(detailed);
                    }
                }
            }
        }

        /// <summary>
        /// 计算出差时长
        /// </summary>
        /// <param name="record">记录</param>
        /// <param name="tripList">出差集合</param>
        /// <param name="item">班次</param>
        /// <param name="onDutyException">上班异常</param>
        /// <param name="offDutyException">下班异常</param>
        private void CalculateTripTime(AttendanceStatisticsDayRecord record, List<TripRecord> tripList, ClassesTimeInterval item, ref AttendanceExceptionType onDutyException, ref AttendanceExceptionType offDutyException)
        {
            // Same schedule construction as the leave helper: the record's date, with one day
            // added per InterDay flag.
            DateTime onDutyTime = new DateTime(record.CreateTime.Year, record.CreateTime.Month, record.CreateTime.Day, item.OnDutyTime.Hour, item.OnDutyTime.Minute, item.OnDutyTime.Second);
            DateTime offDutyTime = new DateTime(record.CreateTime.Year, record.CreateTime.Month, record.CreateTime.Day, item.OffDutyTime.Hour, item.OffDutyTime.Minute, item.OffDutyTime.Second);

            if (item.OnDutyInterDay)
            {
                onDutyTime = onDutyTime.AddDays(1);
            }

            if (item.OffDutyInterDay)
            {
                offDutyTime = offDutyTime.AddDays(1);
            }

            //筛选时间内的出差记录
            var filterTripList = tripList.FindAll(c =>
            {
                // Uses the same four inclusive overlap shapes as leave.
                if (c.BeginTime <= onDutyTime && offDutyTime <= c.EndTime
                        ||
                        c.BeginTime >= onDutyTime && offDutyTime >= c.EndTime
                        ||
                        c.BeginTime >= onDutyTime && offDutyTime <= c.EndTime && offDutyTime >= c.BeginTime
                        ||
                        c.BeginTime <= onDutyTime && offDutyTime >= c.EndTime && onDutyTime <= c.EndTime)
                    return true;
                return false;
            });

            if (filterTripList != null)
            {
                foreach (var trip in filterTripList)
                {
                    // Trip grades follow the same per-end rule as leave. Trip runs after leave, so
                    // it replaces AskForLeave on any end both cover.
                    if (trip.BeginTime <= onDutyTime)
                    {
                        onDutyException = AttendanceExceptionType.Trip;
                    }

                    if (trip.EndTime >= offDutyTime)
                    {
                        offDutyException = AttendanceExceptionType.Trip;
                    }

                    if (trip != null && item != null)
                    {
                        //计算出差时长
                        double todayTripTimeSpan = 0;
                        // Hours per shape as for leave. For example, a trip from 08:00 to 12:00
                        // against 09:00-18:00 starts before the shift and gives 3 hours.
                        if (trip.BeginTime <= onDutyTime && offDutyTime <= trip.EndTime)
                        {
                            todayTripTimeSpan += (offDutyTime - onDutyTime).TotalHours;
                        }
                        else if (trip.BeginTime >= onDutyTime && offDutyTime >= trip.EndTime)
                        {
                            todayTripTimeSpan += (trip.EndTime - trip.BeginTime).TotalHours;
                        }
                        else if (trip.BeginTime >= onDutyTime && offDutyTime <= trip.EndTime)
                        {
                            todayTripTimeSpan += (offDutyTime - trip.BeginTime).TotalHours;
                        }
                        else if (trip.BeginTime <= onDutyTime && offDutyTime >= trip.EndTime)
                        {
                            todayTripTimeSpan += (trip.EndTime - onDutyTime).TotalHours;
                        }

                        // Totals add up like leave, rounded to 0.1 hours per record, but no
                        // per-interval detail list is kept.
                        record.TripNum += 1;
                        record.TripTime += Math.Round(todayTripTimeSpan, 1);
                    }
                }
            }
        }

        /// <summary>
        /// 计算补签考勤卡
        /// </summary>
        /// <param name="record">记录</param>
        /// <param name="signCardList">补签卡列表</param>
        /// <param name="item">班次</param>
        /// <param name="onDutyException">上班异常</param>
        /// <param name="offDutyException">下班异常</param>
        private void CalculateSignCard(AttendanceStatisticsDayRecord record, List<SignCardRecord> signCardList, ClassesTimeInterval item, ref AttendanceExceptionType onDutyException, ref AttendanceExceptionType offDutyException)
        {
            //筛选补签考勤卡
            var mySignCardList = signCardList.FindAll(c => c.SignCardTime.Date == record.CreateTime.Date && c.SignCardTime.TimeOfDay >= item.BeginOnDutyTime.TimeOfDay && c.SignCardTime.TimeOfDay <= item.EndOffDutyTime.TimeOfDay);
            // Candidates are sign cards on the record's calendar date whose time of day lies
            // between the start of the on window and the end of the off window. Only the time of
            // day is compared, so the bounds are taken as same-day times.
            if (mySignCardList != null && mySignCardList.Count > 0)
            {
                // The interval's position picks which OnDuty/OffDuty slot receives the signed
                // time; positions past 3 write nothing.
                int index = record.ClassesObj.TimeList.IndexOf(item);

                foreach (SignCardRecord signCard in mySignCardList)
                {
                    // Tests whether the card falls in the on window, the off window, or both when
                    // they overlap.
                    var indexOnDuty = signCard.SignCardTime.TimeOfDay >= item.BeginOnDutyTime.TimeOfDay && signCard.SignCardTime.TimeOfDay <= item.EndOnDutyTime.TimeOfDay;
                    var indexOffDuty = signCard.SignCardTime.TimeOfDay >= item.BeginOffDutyTime.TimeOfDay && signCard.SignCardTime.TimeOfDay <= item.EndOffDutyTime.TimeOfDay;

                    switch (index)
                    {
                        case 0:
                            // An AllDay card stores the scheduled times and marks both ends
                            // SignCard.
                            if (signCard.Type == SignCardType.AllDay)
                            {
                                record.OnDuty1 = item.OnDutyTime;
                                onDutyException = AttendanceExceptionType.SignCard;
                                record.OffDuty1 = item.OffDutyTime;
                                offDutyException = AttendanceExceptionType.SignCard;
                            }
                            else
                            {
                                // A partial card fills the on end when its time is in the on
                                // window, otherwise the off end when in the off window. A card
                                // between the windows passes the filter but changes nothing. With
                                // several cards, later ones in list order overwrite earlier ones.
                                if (indexOnDuty)
                                {
                                    record.OnDuty1 = signCard.SignCardTime;
                                    onDutyException = AttendanceExceptionType.SignCard;
                                }
                                else if (indexOffDuty)
                                {
                                    record.OffDuty1 = signCard.SignCardTime;
                                    offDutyException = AttendanceExceptionType.SignCard;
                                }
                            }
                            break;
                        case 1:
                            if (signCard.Type == SignCardType.AllDay)
                            {
                                record.OnDuty2 = item.OnDutyTime;
                                onDutyException = AttendanceExceptionType.SignCard;
                                record.OffDuty2 = item.OffDutyTime;
                                offDutyException = AttendanceExceptionType.SignCard;
                            }
                            else
                            {
                                if (indexOnDuty)
                                {
                                    record.OnDuty2 = signCard.SignCardTime;
                                    onDutyException = AttendanceExceptionType.SignCard;
                                }
                                else if (indexOffDuty)
                                {
                                    record.OffDuty2 = signCard.SignCardTime;
                                    offDutyException = AttendanceExceptionType.SignCard;
                                }
                            }
                            break;
                        case 2:
                            if (signCard.Type == SignCardType.AllDay)
                            {
                                record.OnDuty3 = item.OnDutyTime;
                                onDutyException = AttendanceExceptionType.SignCard;
                                record.OffDuty3 = item.OffDutyTime;
                                offDutyException = AttendanceExceptionType.SignCard;
                            }
                            else
                            {
                                if (indexOnDuty)
                                {
                                    record.OnDuty3 = signCard.SignCardTime;
                                    onDutyException = AttendanceExceptionType.SignCard;
                                }
                                else if (indexOffDuty)
                                {
                                    record.OffDuty3 = signCard.SignCardTime;
                                    offDutyException = AttendanceExceptionType.SignCard;
                                }
                            }
                            break;
                        case 3:
                            if (signCard.Type == SignCardType.AllDay)
                            {
                                record.OnDuty4 = item.OnDutyTime;
                                onDutyException = AttendanceExceptionType.SignCard;
                                record.OffDuty4 = item.OffDutyTime;
                                offDutyException = AttendanceExceptionType.SignCard;
                            }
                            else
                            {
                                if (indexOnDuty)
                                {
                                    record.OnDuty4 = signCard.SignCardTime;
                                    onDutyException = AttendanceExceptionType.SignCard;
                                }
                                else if (indexOffDuty)
                                {
                                    record.OffDuty4 = signCard.SignCardTime;
                                    offDutyException = AttendanceExceptionType.SignCard;
                                }
                            }
                            break;
                    }
                }
            }
        }


        /// <summary>
        /// 查询人员申报记录和公共节假日
        /// </summary>
        /// <param name="personnelList">人员集合</param>
        /// <param name="beginTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <param name="resultAction">完成回调</param>
        public static void QueryDeclare(List<Personnel> personnelList, DateTime beginTime, DateTime endTime, Action<Dictionary<int, List<AskForLeaveRecord>>, Dictionary<int, List<TripRecord>>, Dictionary<int, List<SignCardRecord>>, Dictionary<HolidayTime, CommHoliday>> resultAction)
        {
            // Gathers leave, trip and sign-card rows for the given people over a range, plus every
            // public holiday, grouped the way CreateAttendanceStatisticsRecord expects. Each query
            // is issued from inside the previous query's callback, so resultAction fires once,
            // after the holiday query answers, and only if every callback is invoked.
            if (personnelList != null && personnelList.Count > 0)
            {
                Dictionary<int, List<AskForLeaveRecord>> askForLeaveRecordDic = new Dictionary<int, List<AskForLeaveRecord>>();
                Dictionary<int, List<TripRecord>> tripRecordDic = new Dictionary<int, List<TripRecord>>();
                Dictionary<int, List<SignCardRecord>> signCardRecordDic = new Dictionary<int, List<SignCardRecord>>();
                Dictionary<HolidayTime, CommHoliday> holidayDic = new Dictionary<HolidayTime, CommHoliday>();
                string ids = string.Empty;
                // Builds a comma list such as 3,7,12, from 3,7,12, by cutting the trailing comma.
                // The list is non-empty here, so Substring gets a length of at least 1.
                personnelList.ForEach(c => ids += $"{c.ID},");
                ids = ids.Substring(0, ids.Length - 1);
                //寻找时间段内的申报记录列表
                string sql1 = $"SELECT * FROM AskForLeaveRecord where (BeginTime <= '{endTime}' and EndTime >= '{beginTime}') and PersonnelID in ({ids}) ";
                // Leave and trip rows are picked by overlap: they begin by endTime and end no
                // earlier than beginTime. A trip that started before the range and ends inside it
                // is included. The dates are written into the text with the current culture's
                // default DateTime formatting.
                string sql2 = $"SELECT * FROM TripRecord where (BeginTime <= '{endTime}' and EndTime >= '{beginTime}') and PersonnelID in ({ids}) ";
                // Sign cards are picked by their own time falling within the range, bounds
                // included.
                string sql3 = $"SELECT * FROM SignCardRecord where (SignCardTime between '{beginTime}' and '{endTime}' or SignCardTime between '{beginTime}' and '{endTime}') and PersonnelID in ({ids}) ";

                // Public holidays are loaded without any filter, because they are keyed by month
                // and day rather than by a full date.
                string sql4 = $"SELECT * FROM CommHoliday";
                // Each callback receives the result table, which may be null or empty; the
                // grouping just skips in that case and the chain continues.
                YKTCmdHelper.Cmd0x0008((dataTable) =>
                {
                    if (dataTable != null && dataTable.Rows.Count > 0)
                    {

                        foreach (DataRow row in dataTable.Rows)
                        {
                            // Every row becomes one record. The person's name and department are
                            // then filled from the personnel tree, which must already be loaded
                            // for that lookup to succeed.
                            var askForLeave = AskForLeaveRecord.FillObject(row);

                            //找到这个人员申报记录，赋值人员名称和部门名称
                            var personnelNode = PersonnelTreeHelper.Single.GetNode(askForLeave.PersonnelID);
                            // The department is the name of the person node's parent node. If the
                            // node is not found, the name fields are left as FillObject set them.
                            if (personnelNode != null)
                            {
                                askForLeave.Name = personnelNode.NodeName;
                                askForLeave.Department = personnelNode.Parent.NodeName;
                            }

                            // Rows are grouped by PersonnelID, the key that grading looks up with
                            // the record's person ID.
                            if (askForLeaveRecordDic.ContainsKey(askForLeave.PersonnelID))
                            {
                                askForLeaveRecordDic[askForLeave.PersonnelID].Add(askForLeave);
                            }
                            else
                            {
                                askForLeaveRecordDic.Add(askForLeave.PersonnelID, new List<AskForLeaveRecord>() { askForLeave });
                            }
                        }
                    }

                    // The trip query starts only after the leave rows are grouped, and the
                    // dictionaries are filled one after another.
                    YKTCmdHelper.Cmd0x0008((dataTable1) =>
                    {
                        if (dataTable1 != null && dataTable1.Rows.Count > 0)
                        {

                            foreach (DataRow row in dataTable1.Rows)
                            {
                                var trip = TripRecord.FillObject(row);

                                //找到这个人员申报记录，赋值人员名称和部门名称
                                var personnelNode = PersonnelTreeHelper.Single.GetNode(trip.PersonnelID);
                                if (personnelNode != null)
                                {
                                    trip.Name = personnelNode.NodeName;
                                    trip.Department = personnelNode.Parent.NodeName;
                                }

                                if (tripRecordDic.ContainsKey(trip.PersonnelID))
                                {
                                    tripRecordDic[trip.PersonnelID].Add(trip);
                                }
                                else
                                {
                                    tripRecordDic.Add(trip.PersonnelID, new List<TripRecord>() { trip });
                                }
                            }
                        }


                        // The sign-card query follows the trips in the same nested way.
                        YKTCmdHelper.Cmd0x0008((dataTable2) =>
                   {
                       if (dataTable2 != null && dataTable2.Rows.Count > 0)
                       {

                           foreach (DataRow row in dataTable2.Rows)
                           {
                               var signCard = SignCardRecord.FillObject(row);

                               //找到这个人员申报记录，赋值人员名称和部门名称
                               var personnelNode = PersonnelTreeHelper.Single.GetNode(signCard.PersonnelID);
                               if (personnelNode != null)
                               {
                                   signCard.Name = personnelNode.NodeName;
                                   signCard.Department = personnelNode.Parent.NodeName;
                               }

                               if (signCardRecordDic.ContainsKey(signCard.PersonnelID))
                               {
                                   signCardRecordDic[signCard.PersonnelID].Add(signCard);
                               }
                               else
                               {
                                   signCardRecordDic.Add(signCard.PersonnelID, new List<SignCardRecord>() { signCard });
                               }
                           }
                       }

                       // The last query loads holidays; its callback is the only place
                       // resultAction is invoked on the success path.
                       YKTCmdHelper.Cmd0x0008((dataTable3) =>
                      {
                          //请求公共节假日
                          if (dataTable3 != null && dataTable3.Rows.Count > 0)
                          {
                              //循环添加
                              List<CommHoliday> commHolidayList = new List<CommHoliday>();
                              // Rows that FillObject turns into null are skipped.
                              foreach (DataRow item in dataTable3.Rows)
                              {
                                  var commHoliday = CommHoliday.FillObject(item);
                                  if (commHoliday != null)
                                  {
                                      commHolidayList.Add(commHoliday);
                                  }
                              }

                              // Each holiday can list several month-day dates. A date already
                              // claimed keeps the first holiday read, and later ones are skipped
                              // rather than added twice.
                              foreach (CommHoliday holiday in commHolidayList)
                              {
                                  foreach (HolidayTime date in holiday.DateList)
                                  {
                                      if (!holidayDic.ContainsKey(date))
                                      {
                                          holidayDic.Add(date, holiday);
                                      }
                                  }
                              }

                          }

                          // The dictionaries are empty, not null, when their queries return no
                          // rows.
                          resultAction.Invoke(askForLeaveRecordDic, tripRecordDic, signCardRecordDic, holidayDic);

                      }, sql4);
                   }, sql3);
                    }, sql2);
                }, sql1);
            }
            else
            {
                // With no people, nothing is queried. The failure is logged and resultAction still
                // receives four nulls, so callers must handle null dictionaries on this path.
                Log.WriteLog($"查询申报信息失败 原因：人员集合为空", LogLevel.Error);
                resultAction.Invoke(null, null, null, null);
            }
        }
    }
}
