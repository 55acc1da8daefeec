/*
 * Grades one scheduled pass of a patrol route. The constructor walks the route's checkpoints in
 * order and gives each a time window derived from the pass start. It then grades each checkpoint
 * from the supplied supplementary sign-ins and card swipes of the plan's personnel. Matched
 * sign-ins and swipes are removed from the caller's lists, so those lists act as a shared pool
 * that shrinks as checkpoints claim records. Each graded checkpoint becomes a
 * PatrolPointTimeRecord in PatrolPointTimeList, and change notifications are raised through the
 * base class.
 */
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.YKT.Windows;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selnetix.PatrolManager
{
    /// <summary>
    /// 巡更 单次操作详情实体
    /// </summary>
    public class PatrolBOMItemRecord : Selnetix.Comm.BaseNotifyPropertyChanged
	{
        private string m_RouteLineDes;
        private string m_RouteLineTimeDes;
        /// <summary>
        /// One entry per graded checkpoint, in route order; unmatched LeaveOut checkpoints are
        /// absent when useLeaveOut is false.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<PatrolPointTimeRecord> m_PatrolPointTimeList;

        /// <summary>
        /// line is only displayed, startTime anchors the first checkpoint window and endTime is
        /// only shown. Any record in swingRecordList or signCardList that matches a checkpoint is
        /// removed from that list, so the caller sees both lists shrink after construction.
        /// </summary>
        public PatrolBOMItemRecord(
            string line, DateTime startTime, DateTime endTime, PatrolRouteLine routeLine, PatrolPlan plan,
           List<Selnetix.YKT.Windows.SwingCardRecord> swingRecordList,
            List<PatrolSignCard> signCardList, bool useLeaveOut)
        {
            this.RouteLineDes = line;
            // Both ends use the yyyy-MM-dd HH:mm pattern, so seconds are dropped from the shown
            // span.
            this.RouteLineTimeDes = string.Format("{0} ~ {1}", startTime.ToString("yyyy-MM-dd HH:mm"), endTime.ToString("yyyy-MM-dd HH:mm"));
            this.PatrolPointTimeList = new System.Collections.ObjectModel.ObservableCollection<PatrolPointTimeRecord>();

            // UserGroup 0 means every patrol group's personnel; an unknown group id leaves the set
            // empty, so nothing matches and every checkpoint stays LeaveOut.
            HashSet<int> userSet = new HashSet<int>();
            if (plan.UserGroup == 0)
            {
                // Flattens every group's member set into one, so a person in several groups
                // appears once.
                userSet = new HashSet<int>(PatrolHelper.Single.PatrolUserGroupList.SelectMany(c => c.PersonnelList));
            }
            else
            {
                PatrolUserGroup userGroup = PatrolHelper.Single.PatrolUserGroupList.Find(c => c.ID == plan.UserGroup);
                if (userGroup != null)
                {
                    // Uses the group's own set rather than a copy; it is only read here.
                    userSet = userGroup.PersonnelList;
                }
            }
            
            //算出这一次排班应该出现的点，并且要进行状态判断
            for (int i = 0; i < routeLine.DoorList.Count; i++)
            {
                // Defaults for a checkpoint with no matching record: an empty name and a MinValue
                // time (both later shown as "-"), with the result LeaveOut.
                string name = string.Empty;
                string cause = string.Empty;
                DateTime dtime = DateTime.MinValue;
                PatrolResultType result = PatrolResultType.LeaveOut;

                // Checkpoint i's window opens at startTime plus the running sum of the IntervalTime
                // of all previous checkpoints; e.g. start 08:00 with door 1 IntervalTime 20
                // puts door 2 at 08:20.
                DateTime pointTime = startTime.AddMinutes(routeLine.DoorList.Take(i).Sum(d => d.IntervalTime));
                // The window closes ErrorTime minutes after it opens; e.g. opening at 08:20 with
                // ErrorTime 5 gives 08:20 to 08:25, both ends inclusive.
                DateTime pointEndTime = pointTime.AddMinutes(routeLine.DoorList[i].ErrorTime);

                // 补签 优先级最高
                for (int m = 0; m < signCardList.Count; m++)
                {
                    // Pre-filter that skips sign-ins whose calendar date matches neither end of
                    // the window before the finer checks.
                    if (signCardList[m].SignCardTime.Date != pointTime.Date && signCardList[m].SignCardTime.Date != pointEndTime.Date)
                    {
                        continue;
                    }

                    // A sign-in is matched by person and time only; the checkpoint's door is not
                    // compared.
                    if (userSet.Contains(signCardList[m].PersonnelID) && signCardList[m].SignCardTime >= pointTime && signCardList[m].SignCardTime <= pointEndTime)
                    {
                        result = PatrolResultType.SignCard;
                        cause = signCardList[m].CauseDes;
                        name = signCardList[m].PersonnelName;
                        dtime = signCardList[m].SignCardTime;

                        // Every matching sign-in is removed and the last one wins the name, time
                        // and cause; m-- keeps the index on the element that shifted into slot m.
                        signCardList.RemoveAt(m);
                        m--;
                    }
                }

                // A sign-in outranks any swipe, so swipes are left untouched for this checkpoint.
                if (result != PatrolResultType.SignCard)
                {
                    if (swingRecordList != null && swingRecordList.Count > 0)
                    {
                        //批量刷卡记录和漏巡 优先级一样
                        for (int n = 0; n < swingRecordList.Count; n++)
                        {
                            if (!userSet.Contains(swingRecordList[n].PersonnelID))
                            {
                                continue;
                            }

                            if (routeLine.DoorList[i].DoorGUID != swingRecordList[n].DoorGuid)
                            {
                                continue;
                            }

                            int id = swingRecordList[n].PersonnelID;
                            // Looked up for the display name used by whichever branch below
                            // matches.
                            BaseViewNode node = PersonnelTreeHelper.Single.GetNode(id);

                            if (swingRecordList[n].CreateDateTime >= pointTime && swingRecordList[n].CreateDateTime <= pointEndTime)
                            {
                                name = node.ObjectInfo.Name;
                                dtime = swingRecordList[n].CreateDateTime;
                                // An on-time swipe can overwrite an earlier Advance or BeLate found
                                // in the same pass, and every on-time swipe is consumed.
                                result = PatrolResultType.OK;

                                swingRecordList.RemoveAt(n);
                                n--;
                            }
                            else
                            {
                                // Early: within LeaveTime minutes before pointTime; allowed while
                                // the result is still LeaveOut or Advance, so a later early swipe
                                // replaces an earlier one.
                                if (result == PatrolResultType.LeaveOut || result == PatrolResultType.Advance)
                                {
                                    // e.g. pointTime 08:20 with LeaveTime 10 accepts swipes from
                                    // 08:10 up to but not including 08:20.
                                    if (swingRecordList[n].CreateDateTime < pointTime && swingRecordList[n].CreateDateTime >= pointTime.AddMinutes(-routeLine.DoorList[i].LeaveTime))
                                    {
                                        name = node.ObjectInfo.Name;
                                        dtime = swingRecordList[n].CreateDateTime;
                                        result = PatrolResultType.Advance;

                                        swingRecordList.RemoveAt(n);
                                        n--;

                                        // Skips the late check for the swipe just consumed, since
                                        // index n now points at the next record.
                                        continue;
                                    }
                                }

                                // Late swipes are only considered while nothing else has matched,
                                // so once BeLate is set any further late swipes stay in the list;
                                // e.g. pointEndTime 08:25 with BelateTime 15 accepts swipes after
                                // 08:25 through 08:40.
                                if (result == PatrolResultType.LeaveOut)
                                {
                                    if (swingRecordList[n].CreateDateTime > pointEndTime && swingRecordList[n].CreateDateTime <= pointEndTime.AddMinutes(routeLine.DoorList[i].BelateTime))
                                    {
                                        name = node.ObjectInfo.Name;
                                        dtime = swingRecordList[n].CreateDateTime;
                                        result = PatrolResultType.BeLate;

                                        swingRecordList.RemoveAt(n);
                                        n--;
                                    }
                                }
                            }
                        }
                    }
                }

                //正常情况下，并且不需要显示漏巡的
                if (useLeaveOut == false)
                {
                    if (result == PatrolResultType.LeaveOut)
                    {
                        continue;
                    }
                }

                // cause is only set on the SignCard path, where it is appended to the localized
                // result text.
                PatrolPointTimeRecord record = new PatrolPointTimeRecord(name, routeLine.DoorList[i].Name, dtime, result, cause);
                PatrolPointTimeList.Add(record);
            }
        }


        public string RouteLineDes
        {
            get { return m_RouteLineDes; }
            set { m_RouteLineDes = value; OnPropertyChanged("RouteLineDes"); }
        }

        public string RouteLineTimeDes
        {
            get { return m_RouteLineTimeDes; }
            set { m_RouteLineTimeDes = value; OnPropertyChanged("RouteLineTimeDes"); }
        }

        public System.Collections.ObjectModel.ObservableCollection<PatrolPointTimeRecord> PatrolPointTimeList
        {
            get { return m_PatrolPointTimeList; }
            set { m_PatrolPointTimeList = value; OnPropertyChanged("PatrolPointTimeList"); }
        }
    }
}
