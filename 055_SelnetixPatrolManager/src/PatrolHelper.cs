/*
 * Keeps one shared, lazily created cache of patrol route lines, user groups and plans, filled by
 * queries sent through YKTCmdHelper.Cmd0x0008, which hands the result table to a callback. Each
 * load clears its list, builds objects from the rows and adds display names from the device and
 * personnel trees, then raises its loaded event and runs the caller's callback. QueryPlan loads
 * route lines, then user groups, then plans, because plan names are resolved from the first two
 * lists. The sign-in and swipe queries return fresh lists through a result action instead of
 * touching the cache, and the lookup methods read the cached lists.
 */
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.YKT.Windows;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Selnetix.PatrolManager
{
    public class PatrolHelper
    {
        private static PatrolHelper m_Single;
        /// <summary>
        /// The instance is created on first read, and every caller shares it and its lists.
        /// </summary>
        public static PatrolHelper Single
        {
            get
            {
                if (m_Single == null)
                {
                    m_Single = new PatrolHelper();
                }
                return m_Single;
            }
        }
        /// <summary>
        /// Private, so Single is the only way to get an instance; the lists start empty rather than
        /// null.
        /// </summary>
        private PatrolHelper()
        {
            PatrolRouteLineList = new List<PatrolRouteLine>();
            PatrolUserGroupList = new List<PatrolUserGroup>();
            PatrolPlanList = new List<PatrolPlan>();
        }
        public List<PatrolRouteLine> PatrolRouteLineList
        {
            get;
            set;
        }
        public List<PatrolUserGroup> PatrolUserGroupList
        {
            get;
            set;
        }
        public List<PatrolPlan> PatrolPlanList
        {
            get;
            set;
        }
        /// <summary>
        /// Replaces PatrolRouteLineList with the rows of the route line table. The list is cleared
        /// only when the result arrives, so readers see the old content until then.
        /// </summary>
        public void QueryRouteLine(Action callBack = null)
        {
            string queryCmd = string.Format("select * from PatrolRouteLine");
            YKTCmdHelper.Cmd0x0008(dataTable =>
            {
                PatrolRouteLineList.Clear();
                foreach (System.Data.DataRow row in dataTable.Rows)
                {
                    var pr = PatrolRouteLine.FillObject(row);
                    var tmpStr = string.Empty;
                    if (pr.DoorList.Count > 0)
                    {
                        pr.DoorList.ToList().ForEach(c =>
                        {
                            // For each door found in the device tree, the door takes the node's
                            // name and its location joins a newline-separated list. Doors not in
                            // the tree keep their name and are left out of the list.
                            var baseViewNode = DeviceTreeHelper.Single.GetNode(c.DoorGUID);
                            if (baseViewNode != null)
                            {
                                tmpStr += string.Format("\n{0}", baseViewNode.LocationEasy);
                                c.Name = baseViewNode.NodeName;
                            }
                        });
                        // Drops the leading newline. If no door was found, IndexOf gives -1 and
                        // Substring(0) leaves the empty string.
                        tmpStr = tmpStr.Substring(tmpStr.IndexOf('\n') + 1);
                    }
                    pr.DoorNames = tmpStr;
                    PatrolRouteLineList.Add(pr);
                }
                // The event is raised before the callback, so handlers see the new list first.
                OnRouteLineEndLoading();
                if (callBack != null)
                {
                    callBack();
                }
            }, queryCmd);
        }
        /// <summary>
        /// Follows the same pattern as QueryRouteLine for user groups, building PersonnelNames from
        /// the members' locations in the personnel tree.
        /// </summary>
        public void QueryUserGroup(Action callBack = null)
        {
            string queryCmd = string.Format("select * from PatrolUserGroup");
            YKTCmdHelper.Cmd0x0008(dataTable =>
            {
                PatrolUserGroupList.Clear();
                foreach (System.Data.DataRow row in dataTable.Rows)
                {
                    var pug = PatrolUserGroup.FillObject(row);
                    var tmpStr = string.Empty;
                    if (pug.PersonnelList.Count > 0)
                    {
                        pug.PersonnelList.ToList().ForEach(c =>
                        {
                            var baseViewNode = PersonnelTreeHelper.Single.GetNode(c);
                            if (baseViewNode != null)
                            {
                                tmpStr += string.Format("\n{0}", baseViewNode.LocationEasy);
                            }
                        });
                        // Same trimming as for door names: when no member is found, PersonnelNames
                        // stays an empty string.
                        tmpStr = tmpStr.Substring(tmpStr.IndexOf('\n') + 1);
                    }
                    pug.PersonnelNames = tmpStr;
                    PatrolUserGroupList.Add(pug);
                }
                OnUserGroupEndLoading();
                if (callBack != null)
                {
                    callBack();
                }
            }, queryCmd);
        }
        /// <summary>
        /// Each step starts in the callback of the one before, so user groups load only after route
        /// lines arrive, plans load after both, and callBack runs last. No loaded event is raised
        /// for plans here.
        /// </summary>
        public void QueryPlan(Action callBack = null)
        {
            QueryRouteLine(() =>
            {
                QueryUserGroup(() =>
                {
                    var queryCmd = string.Format("select * from PatrolPlan");
                    YKTCmdHelper.Cmd0x0008(dataTable =>
                    {
                        PatrolPlanList.Clear();
                        foreach (System.Data.DataRow row in dataTable.Rows)
                        {
                            var pp = PatrolPlan.FillObject(row);
                            // A user group of 0 gets a localized text instead of a group name; an
                            // unknown nonzero group leaves the name unset.
                            if (pp.UserGroup == 0)
                            {
                                pp.UserGroupName = Selnetix.Language.LanguageManager.GetString(Selnetix.Language.CommKey.Comm_Key2353);
                            }
                            else
                            {
                                var group = PatrolUserGroupList.Find(c => c.ID == pp.UserGroup);
                                if (group != null) pp.UserGroupName = group.Name;
                            }
                            foreach (var item in pp.RouteLineList)
                            {
                                // Route line entries whose ID is not loaded keep their current
                                // name.
                                var routeLine = PatrolRouteLineList.Find(c => c.ID == item.RouteLineID);
                                if (routeLine != null)
                                    item.Name = routeLine.Name;
                            }

                            PatrolPlanList.Add(pp);
                        }

                        if (callBack != null)
                        {
                            callBack();
                        }
                    }, queryCmd);
                });
            });
        }
        /// <summary>
        /// Loads sign-in records for a range of days. Each record is filled with the person's name,
        /// the department (the name of the person node's parent), the user group name and the door
        /// location, wherever those are found; records with no matching node are still returned.
        /// </summary>
        public void QueryPatrolSignIn(DateTime beginTime, DateTime endTime, Action<List<PatrolSignCard>> resultAction)
        {
            var tmpSignCardList = new List<PatrolSignCard>();
            // Only the date part is sent; the end bound is the midnight after the end day, so that day counts whole.
            string queryCmd = string.Format("select * from PatrolSignCard where CreateTime >= '{0}' and CreateTime < '{1}'",
             beginTime.ToString("yyyy-MM-dd"), endTime.Date.AddDays(1).ToString("yyyy-MM-dd"));
            YKTCmdHelper.Cmd0x0008(dataTable =>
            {
                BaseViewNode node;
                PatrolUserGroup userGroup;
                BaseViewNode doorNode;
                foreach (System.Data.DataRow row in dataTable.Rows)
                {
                    var psc = PatrolSignCard.FillObject(row);
                    node = PersonnelTreeHelper.Single.GetNode(psc.PersonnelID);
                    userGroup = PatrolUserGroupList.Find(c => c.ID == psc.UserGroup);
                    doorNode = DeviceTreeHelper.Single.GetNode(psc.DoorGuid);
                    if (node != null)
                    {
                        psc.PersonnelName = node.NodeName;
                        psc.Department = node.Parent.NodeName;
                    }
                    if (userGroup != null)
                    {
                        psc.UserGroupName = userGroup.Name;
                    }
                    if (doorNode != null)
                    {
                        psc.DoorLocation = doorNode.LocationEasy;
                    }
                    tmpSignCardList.Add(psc);
                }
                // PlanEndLoading is raised once the sign-in records are built, just before the
                // result action runs.
                OnPlanEndLoading();
                resultAction(tmpSignCardList);
            }, queryCmd);
        }
        /// <summary>
        /// Loads swipe records between the two times, both ends inclusive under SQL between.
        /// Results are narrowed by person and by door when those lists are non-empty; a null or
        /// empty list applies no filter.
        /// </summary>
        public void QueryPatrolSwingCardRecord(DateTime beginTime, DateTime endTime, List<int> personnelIDs,
            List<IdentityGUID> doors, Action<List<SwingCardRecord>> resultAction)
        {
            var recordList = new List<SwingCardRecord>();
            string queryCmd = string.Format("select * from swingCard where createDateTime between '{0}' and '{1}'", beginTime.ToString("yyyy-MM-dd HH:mm:ss"),
                endTime.ToString("yyyy-MM-dd HH:mm:ss"));
            if (personnelIDs != null && personnelIDs.Count > 0)
            {
                string ids = string.Empty;
                personnelIDs.ForEach(c => ids += string.Format("{0},", c));
                // IDs are joined with commas and the trailing comma is removed, so 3 and 7 become
                // "3,7".
                ids = ids.Substring(0, ids.Length - 1);
                queryCmd += string.Format(" and PersonnelID in ({0})", ids);
            }
            if (doors != null && doors.Count > 0)
            {
                string doorCondition = string.Empty;
                doors.ForEach(c => doorCondition += string.Format(" or (DoorTypeID = {0} and DoorID = {1})", (int)c.TypeID, c.ID));
                // Each door adds " or (...)", and Substring(3) removes the first " or". Two doors
                // leave " (DoorTypeID = 1 and DoorID = 5) or (DoorTypeID = 1 and DoorID = 6)".
                doorCondition = doorCondition.Substring(3);
                queryCmd += string.Format(" and ({0})", doorCondition);
            }
            // Rows arrive oldest first, and the list keeps that order.
            queryCmd += "order by createDateTime asc";
            YKTCmdHelper.Cmd0x0008(dataTable =>
            {

                foreach (System.Data.DataRow row in dataTable.Rows)
                {
                    var record = SwingCardRecord.CreateRecord(row);
                    recordList.Add(record);
                }
                resultAction(recordList);
            }, queryCmd);
        }
        /// <summary>
        /// Returns the name of the first group whose members include the ID, or an empty string
        /// when none does; a person in several groups gets only the first.
        /// </summary>
        public string GetUserGroupName(int personnelID)
        {
            if (PatrolUserGroupList != null)
            {
                var patrolUserGroup = PatrolUserGroupList.Find(c => c.PersonnelList.Contains(personnelID));
                if (patrolUserGroup != null)
                {
                    return patrolUserGroup.Name;
                }
            }
            return string.Empty;
        }
        /// <summary>
        /// Returns the name of the first route line, in list order, that contains the door, or an
        /// empty string.
        /// </summary>
        public string GetRouteLineName(IdentityGUID door)
        {
            if (PatrolUserGroupList != null)
            {
                foreach (var item in PatrolRouteLineList)
                {
                    foreach (var doorItem in item.DoorList)
                    {
                        if (doorItem.DoorGUID == door)
                        {
                            return item.Name;
                        }
                    }
                }
            }
            return string.Empty;
        }
        /// <summary>
        /// Uses a HashSet so a door shared by several route lines of the plan appears once; a null
        /// plan or unknown route line IDs add nothing.
        /// </summary>
        public HashSet<IdentityGUID> GetRouteLineDoorListByPlan(PatrolPlan plan)
        {
            HashSet<IdentityGUID> doorList = new HashSet<IdentityGUID>();
            if (plan != null)
            {
                foreach (var item in plan.RouteLineList)
                {
                    var tmpRouteLine = PatrolRouteLineList.Find(c => c.ID == item.RouteLineID);
                    if (tmpRouteLine != null)
                    {
                        tmpRouteLine.DoorList.ToList().ForEach(c =>
                            {
                                doorList.Add(c.DoorGUID);
                            });
                    }
                }
            }
            return doorList;
        }
        /// <summary>
        /// These are raised from the query callbacks after each list is refilled; PlanEndLoading
        /// comes from QueryPatrolSignIn.
        /// </summary>
        public event EventHandler RouteLineEndLoading;
        public event EventHandler UserGroupEndLoading;
        public event EventHandler PlanEndLoading;
        /// <summary>
        /// Handlers are called only when at least one is attached, and the event data is always
        /// empty.
        /// </summary>
        private void OnRouteLineEndLoading()
        {
            if (RouteLineEndLoading != null)
                RouteLineEndLoading(this, new EventArgs());
        }
        private void OnUserGroupEndLoading()
        {
            if (UserGroupEndLoading != null)
                UserGroupEndLoading(this, new EventArgs());
        }
        private void OnPlanEndLoading()
        {
            if (PlanEndLoading != null)
                PlanEndLoading(this, new EventArgs());
        }
    }
}
