/*
 * Builds a read-only preview of a route plan for display. Create looks up the plan's route, copies
 * its summary values and renders a text schedule of every checkpoint window across all rounds. It
 * returns null when the plan, the route list or the matching route is missing, so callers must
 * handle a null record.
 */
using System;
using System.Linq;
using System.Text;
using Selnetix.DataStructure;

namespace Selnetix.PatrolManager
{
    public class PreviewPlanRecord : Selnetix.Comm.BaseNotifyPropertyChanged
    {
        private string m_TimeScope;
        /// <summary>
        /// 时间段 如： 8：00 - 10：00
        /// </summary>
        public string TimeScope
        {
            get { return m_TimeScope; }
            set { m_TimeScope = value; OnPropertyChanged("TimeScope"); }
        }

        private string m_RouteLineName;
        /// <summary>
        /// 巡更路线
        /// </summary>
        public string RouteLineName
        {
            get { return m_RouteLineName; }
            set { m_RouteLineName = value; OnPropertyChanged("RouteLineName"); }
        }

        private int m_PointCount;
        /// <summary>
        /// 总共几个巡更点
        /// </summary>
        public int PointCount
        {
            get { return m_PointCount; }
            set { m_PointCount = value; OnPropertyChanged("PointCount"); }
        }

        private string m_DescriptPlan;
        /// <summary>
        /// 详细计划
        /// </summary>
        public string DescriptPlan
        {
            get { return m_DescriptPlan; }
            set { m_DescriptPlan = value; OnPropertyChanged("DescriptPlan"); }
        }


        /// <summary>
        /// The plan's StartTime is a TimeSpan offset within a day, and all window times below are
        /// built from it.
        /// </summary>
        public static PreviewPlanRecord Create(PatrolRouteLinePlan m_PatrolRouteLinePlan)
        {
            PreviewPlanRecord record = null;
            if (m_PatrolRouteLinePlan != null && PatrolHelper.Single.PatrolRouteLineList != null)
            {
                PatrolRouteLine routeLine = PatrolHelper.Single.PatrolRouteLineList.Find(c => c.ID == m_PatrolRouteLinePlan.RouteLineID);
                if (routeLine != null)
                {
                    record = new PreviewPlanRecord();
                    record.TimeScope = string.Format("{0} - {1}", m_PatrolRouteLinePlan.StartTimeDes, m_PatrolRouteLinePlan.EndTimeDes);
                    // The shown name is taken from the plan, not from the route.
                    record.RouteLineName = m_PatrolRouteLinePlan.Name;
                    record.PointCount = routeLine.DoorList.Count;

                    StringBuilder sb = new StringBuilder();
                    // Starts the schedule text with an empty line.
                    sb.AppendLine();

                    TimeSpan tempTime = m_PatrolRouteLinePlan.StartTime;
                    // Runs LoopNum + 1 rounds; e.g. LoopNum 2 renders three rounds, and LoopNum 0
                    // renders one.
                    for (int i = 0; i <= m_PatrolRouteLinePlan.LoopNum; i++)
                    {
                        for (int j = 0; j < routeLine.DoorList.Count; j++)
                        {
                            string start = tempTime.ToString();
                            // Each window closes ErrorTime minutes after it opens, matching the
                            // checkpoint window used when grading.
                            string end = tempTime.Add(TimeSpan.FromMinutes(routeLine.DoorList[j].ErrorTime)).ToString();

                            // Drops the trailing ":ss" of the TimeSpan text, so 08:20:00 becomes
                            // 08:20; a time past one day keeps its day prefix, e.g. 1.02:00.
                            start = start.Substring(0, start.Length - 3);
                            end = end.Substring(0, end.Length - 3);

                            sb.AppendLine(string.Format("{0} - {1}    {2}", start, end, routeLine.DoorList[j].Name));

                            // No interval is added after the last checkpoint of a round.
                            if ((j + 1) < routeLine.DoorList.Count)
                            {
                                // Adds this door's IntervalTime to a running time, as the
                                // per-round windows built in PatrolBOMItemRecord do.
                                tempTime = tempTime.Add(TimeSpan.FromMinutes(routeLine.DoorList[j].IntervalTime));
                            }
                        }

                        // The final round ends without the blank separator lines.
                        if (i != m_PatrolRouteLinePlan.LoopNum)
                        {
                            sb.AppendLine();
                            sb.AppendLine();

                            tempTime = m_PatrolRouteLinePlan.StartTime;
                            // Each round restarts from StartTime rather than from the last
                            // checkpoint; e.g. StartTime 08:00, LoopTime 30 and TimeConsuming 60
                            // put round two at 09:30 and round three at 11:00.
                            tempTime = tempTime.Add(TimeSpan.FromMinutes((m_PatrolRouteLinePlan.LoopTime + m_PatrolRouteLinePlan.TimeConsuming) * (i + 1)));
                        }
                    }

                    // The record stays null unless the route lookup above succeeded.
                    record.DescriptPlan = sb.ToString();
                }
            }
            return record;
        }
    }
}
