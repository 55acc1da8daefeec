/*
 * Builds attendance-binding records that link people to the doors whose attendance personnel list
 * contains them. One query starts from a device-tree node and the other from a personnel-tree
 * node. Both queries replace CacheList and RecordList, then fill only CacheList. Each record holds
 * the person's name, department and first bound card. It also holds the locations and identities
 * of the matching doors, kept as two lists in step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnetix.YKT.Comm;
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.CustomControl;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// 考勤绑定设备人员分页数据表格
    /// </summary>
    public class AttendanceBindingDevicePagingDataGrid : BasePagingDataGrid
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public AttendanceBindingDevicePagingDataGrid()
            :base()
        {

        }

        /// <summary>
        /// 通过设备查询考勤绑定设备人员
        /// </summary>
        /// <param name="devNode">设备节点</param>
        public void QueryBindingDeviceRecordByDevice(BaseViewNode devNode)
        {
            // A null node returns before the lists are touched, so the previous results stay in
            // place.
            if (devNode == null)
            {
                return;
            }
            // Both lists are replaced rather than cleared, and only CacheList is filled below;
            // RecordList stays empty here.
            CacheList = new List<BaseNotifyPropertyChanged>();
            RecordList = new System.Collections.ObjectModel.ObservableCollection<BaseNotifyPropertyChanged>();
            Dictionary<IdentityGUID, BaseViewNode> doorNodeDic = new Dictionary<IdentityGUID, BaseViewNode>();
            // Walks the tree rooted at devNode and keeps each Door-derived node once, keyed by its
            // Identity, so a door reached twice is counted once.
            devNode.Foreach(devNode, (BaseViewNode getNode) =>
            {
                if (getNode != null && BaseObject.IsSubclassOf((ObjectType)getNode.TypeID, ObjectType.Door) && !doorNodeDic.ContainsKey(getNode.Identity))
                {
                    doorNodeDic.Add(getNode.Identity, getNode);
                }
            });

            // Flattens the attendance lists of all collected doors into distinct person IDs; for
            // example, doors listing {1,2} and {2,3} give 1, 2, 3.
            List<int> pIDList = doorNodeDic.Values.ToList().Select(c => (c.ObjectInfo as Door).AttendancePersonnelList).SelectMany(c => c).Distinct().ToList();
            foreach (var item in pIDList)
            {
                // IDs that have no node in the personnel tree are skipped and produce no record.
                var perNode = PersonnelTreeHelper.Single.GetNode(item);
                if (perNode != null)
                {
                    var cardList = CardHelper.Single.GetBindingCardInfo(item);
                    var record = new AttendanceBindingRecord();
                    record.PerName = perNode.NodeName;
                    // The department is the name of the person's parent node in the personnel
                    // tree.
                    record.Department = perNode.Parent.NodeName;
                    record.PersonnelID = perNode.ObjectInfo.ID;
                    if (cardList != null && cardList.Count > 0)
                    {
                        // When a person has several bound cards, only the first card number is
                        // shown.
                        record.CardNo = cardList[0].CardNo;
                    }
                    // Every collected door is checked for each person, so the cost grows with
                    // persons × doors. LocationList[i] and DoorGuidList[i] always describe the
                    // same door; in the example above, person 2 gets both doors.
                    foreach (var pNode in doorNodeDic)
                    {
                        if ((pNode.Value.ObjectInfo as Door).AttendancePersonnelList.Contains(item))
                        {
                            record.LocationList.Add(pNode.Value.Location);
                            record.DoorGuidList.Add(pNode.Key);
                        }
                    }
                    CacheList.Add(record);
                }
            }
        }

        /// <summary>
        /// 通过人员查询考勤绑定设备人员
        /// </summary>
        /// <param name="perNode">人员节点</param>
        public void QueryBindingDeviceRecordByPersonnel(BaseViewNode perNode)
        {
            if (perNode == null)
            {
                return;
            }
            CacheList = new List<BaseNotifyPropertyChanged>();
            RecordList = new System.Collections.ObjectModel.ObservableCollection<BaseNotifyPropertyChanged>();
            Dictionary<int, BaseViewNode> perNodeDic = new Dictionary<int, BaseViewNode>();
            Dictionary<int, List<BaseViewNode>> bindingDic = new Dictionary<int, List<BaseViewNode>>();
            // Gets the personnel-type nodes under perNode from the personnel tree helper.
            List<BaseViewNode> nodeList = PersonnelTreeHelper.Single.GetSpecifyTypeNodes(perNode, ObjectType.Personnel, true);
            nodeList.ForEach((BaseViewNode getNode) =>
            {
                // Keys are personnel IDs, so a person who appears more than once is kept once;
                // these keys are matched against door attendance lists below.
                if (BaseObject.IsSubclassOf((ObjectType)getNode.TypeID, ObjectType.Personnel) && !perNodeDic.ContainsKey(getNode.ObjectInfo.ID))
                {
                    perNodeDic.Add(getNode.ObjectInfo.ID, getNode);
                }
            });
            var keyList = perNodeDic.Keys.ToList();
            // This walks the whole device tree from the service node, not a subtree, because any
            // door may list a selected person.
            DeviceTreeHelper.Single.ServiceNode.Foreach(DeviceTreeHelper.Single.ServiceNode, (BaseViewNode getNode) =>
            {
                if (getNode != null && BaseObject.IsSubclassOf((ObjectType)getNode.TypeID, ObjectType.Door))
                {
                    // Keeps only the selected people bound to this door; for example, a door
                    // listing {4,7,9} with selection {7,8} gives {7}.
                    var tmpIDList = (getNode.ObjectInfo as Door).AttendancePersonnelList.ToList().Intersect(keyList).ToList();
                    if (tmpIDList.Count > 0)
                    {
                        tmpIDList.ForEach((c) =>
                        {
                            // bindingDic maps each person ID to every door that lists it, in the
                            // order the tree is walked.
                            if (!bindingDic.ContainsKey(c))
                            {
                                bindingDic.Add(c, new List<BaseViewNode>() { getNode });
                            }
                            else
                            {
                                bindingDic[c].Add(getNode);
                            }
                        });
                    }
                }
            });
            // This loops over bindingDic, not perNodeDic, so selected people bound to no door
            // produce no record.
            foreach (var item in bindingDic)
            {
                var pNode = PersonnelTreeHelper.Single.GetNode(item.Key);
                if (pNode != null)
                {
                    var cardList = CardHelper.Single.GetBindingCardInfo(pNode.Identity.ID);
                    var record = new AttendanceBindingRecord();
                    record.PerName = pNode.NodeName;
                    record.Department = pNode.Parent.NodeName;
                    record.PersonnelID = pNode.ObjectInfo.ID;
                    if (cardList != null && cardList.Count > 0)
                    {
                        record.CardNo = cardList[0].CardNo;
                    }
                    foreach (var value in item.Value)
                    {
                        record.LocationList.Add(value.Location);
                        record.DoorGuidList.Add(value.Identity);
                    }
                    CacheList.Add(record);
                }
            }
        }

    }
}
