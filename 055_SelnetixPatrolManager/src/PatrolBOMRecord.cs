/*
 * Builds one day's patrol report for a plan. For each route line in the plan, it works out the
 * time window of every patrol round and wraps the swipe and sign records for that window in a
 * PatrolBOMItemRecord. Route lines are looked up in the list held by PatrolHelper.Single, so that
 * list must be loaded before a record is built. Date, PlanName and the detail collection raise
 * change notices for bound views.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.YKT.Windows;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Selnetix.PatrolManager
{
    public class PatrolBOMRecord : BaseNotifyPropertyChanged
    {
        private DateTime m_Date;
        private string m_PlanName;
        private ObservableCollection<PatrolBOMItemRecord> m_PatrolDetailRecord;
        /// <summary>
        /// date is the day the computed windows are laid on. A route line entry whose ID is not in
        /// the helper's list adds nothing.
        /// </summary>
        public PatrolBOMRecord(DateTime date, PatrolPlan patrolPlan,List<SwingCardRecord> recordList,
            List<PatrolSignCard> signCardList,bool useLeaveOut)
        {
            Date = date;
            PlanName = patrolPlan.Name;
            PatrolDetailRecord = new ObservableCollection<PatrolBOMItemRecord>();
            foreach (var item in patrolPlan.RouteLineList)
            {
                var routeLine = PatrolHelper.Single.PatrolRouteLineList.Find(c => c.ID == item.RouteLineID);
                if (routeLine != null)
                {
                    TimeSpan tsbeginTime = item.StartTime;
                    TimeSpan tsendTime = TimeSpan.Zero;
                    var tmprouteLine = PatrolHelper.Single.PatrolRouteLineList.Find(c => c.ID == item.RouteLineID);
                    //巡更点名称加打卡记录
                    for (int d = 0; d <= item.LoopNum; d++)
                    {
                        for (int i = 0; i < tmprouteLine.DoorList.Count; i++)
                        {
                            // tsendTime keeps the round's start time while tsbeginTime moves on
                            // through the doors.
                            if (i == 0)
                            {
                                tsendTime = tsbeginTime;
                            }
                            // Example: a start of 08:00, three doors with intervals of 10 and 15
                            // minutes and a last-door error of 5 minutes give door times of 08:00,
                            // 08:10 and 08:25, and a window from 08:00 to 08:30.
                            var subEndTime = tsbeginTime.Add(TimeSpan.FromMinutes(tmprouteLine.DoorList[i].ErrorTime));//误差时间
                            // The last door's interval is never added, so the window ends at the
                            // last door's time plus its error margin.
                            if (i + 1 < tmprouteLine.DoorList.Count)
                            {
                                //当前时间累加等待时间
                                tsbeginTime = tsbeginTime.Add(TimeSpan.FromMinutes(tmprouteLine.DoorList[i].IntervalTime));
                            }

                            // Only one item is made per round, at the last door, and a route line
                            // with no doors makes none.
                            if (tmprouteLine.DoorList.Count == i + 1)
                            {
                                var startTime = date.AddSeconds(tsendTime.TotalSeconds);
                                var endTime = date.AddSeconds(subEndTime.TotalSeconds);
                                var pbir = new PatrolBOMItemRecord(routeLine.Name, startTime, endTime,
                                    tmprouteLine, patrolPlan, recordList,signCardList, useLeaveOut);
                                // Without useLeaveOut, rounds with no matching time entries are
                                // dropped from the report.
                                if (useLeaveOut || pbir.PatrolPointTimeList.Count != 0)
                                    PatrolDetailRecord.Add(pbir);
                            }
                        }
                        // Each later round starts at the plan start plus (LoopTime +
                        // TimeConsuming) minutes per finished round. With 60 and 30, round two
                        // starts 90 minutes after the first, counted from the start rather than
                        // from the last door.
                        if (d != item.LoopNum)
                        {
                            tsbeginTime = item.StartTime;//开始时间
                            tsbeginTime = tsbeginTime.Add(TimeSpan.FromMinutes((item.LoopTime + item.TimeConsuming) * (d + 1)));//开始时间加循环巡更时间
                        }
                    }
                }
            }
        }
        public DateTime Date
        {
            get
            {
                return m_Date;
            }
            set
            {
                // DateDes is derived from Date, so its change is announced here as well.
                m_Date = value;
                OnPropertyChanged("Date");
                OnPropertyChanged("DateDes");
            }
        }
        public string DateDes
        {
            get
            {
                return Date.ToString("yyyy-MM-dd");
            }
        }
        public string PlanName
        {
            get
            {
                return m_PlanName;
            }
            set
            {
                m_PlanName = value;
                OnPropertyChanged("PlanName");
            }
        }
        public ObservableCollection<PatrolBOMItemRecord> PatrolDetailRecord
        {
            get
            {
                return m_PatrolDetailRecord;
            }
            set
            {
                m_PatrolDetailRecord = value;
                OnPropertyChanged("PatrolDetailRecord");
            }
        }
    }
}
