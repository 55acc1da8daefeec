/*
 * Builds and maintains an in-memory tree of view nodes: the root cloud-service object, areas and
 * devices, device servers grouped under their services, and the people and cards beneath them, all
 * indexed by service ID, object type and object ID. LoadTreeNode drives the build through a chain
 * of asynchronous cloud commands, each started from the previous one's callback, and then prunes
 * branches the current operator is not bound to. AddNode, RemoveNode and ChangedNode keep the
 * index and the node tree in step under one lock. The message handler applies add, delete, change
 * and move notifications from the server to both the index and the tree. One shared instance holds
 * all this state and raises loading and node events for the view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections.Concurrent;
using Selnetix.Cloud.Comm;
using Selnetix.Communication;
using Selnetix.Cloud.Protocol;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Comm.Helper;
using Selnetix.Comm;
using Selnetix.Language;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// One instance is shared through Single. AllNodeDic, ServiceDic, BindServicePoint and
    /// ServiceNode are rebuilt by each public LoadTreeNode call and read by the lookup methods, and
    /// AllNodeDic is null until the first load.
    /// </summary>
    public class LKPersonnelTreeHelper
    {
        /// <summary>
        /// Created on the first read of Single and not replaced afterwards.
        /// </summary>
        private static LKPersonnelTreeHelper m_Single;
        private BaseTreeView m_TreeView;
        /// <summary>
        /// Taken by AddNode, RemoveNode and ChangedNode around their index changes; the lookup
        /// methods read AllNodeDic without it.
        /// </summary>
        private object NodeDicLock = new object();

        /// <summary>
        /// Private, so the only instance comes from Single. Because the subscription is made here,
        /// server messages are handled only once Single has been read.
        /// </summary>
        private LKPersonnelTreeHelper()
        {
            // Communication is read from CloudCmdHelper at this moment, so the handler is attached
            // to whichever communication object it holds then.
            Communication.MessageBagReceived += Communication_MessageBagReceived;
        }

        #region SingleObject
        public static LKPersonnelTreeHelper Single
        {
            get
            {
                // Lazy creation: the first read builds the instance and runs the constructor's
                // subscription.
                if (m_Single == null)
                {
                    m_Single = new LKPersonnelTreeHelper();
                }
                return m_Single;
            }
        }
        #endregion

        #region FnProperty
        public BaseTreeView TreeView
        {
            get
            {
                return m_TreeView;
            }
            set
            {
                m_TreeView = value;
            }
        }

        /// <summary>
        /// Root view node created in LoadTreeNode from the cloud service object. Its Hint shows
        /// load progress, and it is passed as the root to every NormalViewNode built here.
        /// </summary>
        public ServiceViewNode ServiceNode { get; set; }

        /// <summary>
        ///  <服务ID ,<节点类型,<节点主键ID,节点对象>>>
        ///  通过服务ID和节点类型找到相应的节点的对象
        /// </summary>
        public Dictionary<int, Dictionary<ObjectType, Dictionary<int, BaseViewNode>>> AllNodeDic { get; private set; }

        /// <summary>
        /// 一卡通服务字典
        /// </summary>
        public Dictionary<int, YKTService> ServiceDic { get; set; }

        /// <summary>
        /// 通信对象
        /// </summary>
        public CloudCommunication Communication
        {
            get
            {
                // Read through on every access rather than stored, so it always follows what
                // CloudCmdHelper holds.
                return CloudCmdHelper.Communication;
            }
        }

        /// <summary>
        /// 当前操作员绑定的节点集合
        /// </summary>
        public HashSet<IdentityGUID> BindServicePoint { get; set; }

        #endregion


        #region FnMethod
        /// <summary>
        /// Rebuilds the whole tree, and the order of steps matters. Binding points must be known
        /// before the area tree is filtered, the area tree must exist before services are fetched,
        /// and the service list supplies both ServiceDic and the ID string for the device-server
        /// query. BeginLoading fires once the root node exists. EndLoading fires only at the end of
        /// the device pass, so if the service list is empty or a command reports failure it does
        /// not fire and the hint keeps its loading text.
        /// </summary>
        public void LoadTreeNode()
        {
            // New dictionaries replace the old ones, so nodes from an earlier load are no longer
            // found by any lookup.
            AllNodeDic = new Dictionary<int, Dictionary<ObjectType, Dictionary<int, BaseViewNode>>>();
            ServiceDic = new Dictionary<int, YKTService>();
            // The whole build runs inside this callback, after BindServicePoint is filled; for a
            // super administrator the callback runs at once with an empty set.
            GetBindServicePoint(() =>
            {
                //加载小区管理服务对象的信息（公安项目中访问信息没有此校区服务对象，但必须要此对象用于级联子区管理 + 教育项目中用这个来区分学校服务）
                CloudCmdHelper.Cmd0x0007((cloudObj) =>
                {
                    // Without a root object nothing is built and neither loading event fires.
                    if (cloudObj == null) return;
                    //服务对象
                    ServiceNode = new ServiceViewNode(cloudObj, Communication);
                    ServiceNode.Hint = "（正在加载数据...）";
                    //未分配服务的组
                    BaseObject noDistributionGroup = BaseObject.Create(ObjectType.NoDistributionGroup);
                    noDistributionGroup.Name = "未分配服务组";
                    var noDistributionGroupNode = new NormalViewNode(noDistributionGroup, ServiceNode, ServiceNode);
                    ServiceNode.Items.Add(noDistributionGroupNode);
                    // The root is indexed before its children are loaded, so lookups made during
                    // the load can reach it.
                    AddNode(ServiceNode);
                    OnBeginLoading();
                    // Loads areas, devices and privilege objects under the root recursively; this
                    // callback runs once that whole subtree is done.
                    LoadTreeNode(ServiceNode, cloudObj as Container, new Action(() =>
                    {//过滤节点
                        // Pruning happens before device servers are added, so only the area tree
                        // is filtered by the operator's bindings.
                        FilterNodeByBindPoint(BindServicePoint);
                        ServiceNode.Hint = "（正在获取一卡通服务...）";
                        // Fetches the services; each entry is a pair whose second item is the
                        // service object and whose first item is used to find the service's node.
                        CloudCmdHelper.Cmd0x0010((resultCode, serviceList) =>
                        {
                            if (CloudResultCodeHelper.IsOK(resultCode) && serviceList != null && serviceList.Count > 0)
                            {
                                string ids = string.Empty;
                                //获取所有的设备
                                serviceList.Select(c => c.Item2.ID).ToList().ForEach(c => ids += string.Format("{0},", c));
                                serviceList.Select(c => c.Item2).ToList().ForEach(c =>
                                {
                                    // A service ID that appears twice keeps the first object seen.
                                    if (!ServiceDic.ContainsKey(c.ID))
                                        ServiceDic.Add(c.ID, c);
                                });
                                // Drops the trailing comma, so "3,7," becomes "3,7"; the string is
                                // never empty here because of the Count check above.
                                ids = ids.Substring(0, ids.Length - 1);
                                // Requests the DeviceServer objects that belong to the listed
                                // services.
                                CloudCmdHelper.Cmd0x000A((resultCode2, devServiceList) =>
                                {
                                    if (CloudResultCodeHelper.IsOK(resultCode2))
                                    {//遍历设备
                                        // Walks the servers one at a time: each item's handler
                                        // calls nextAction to move on, and the second delegate
                                        // runs after the last item.
                                        devServiceList.AsynForeachList((devItem, nextAction) =>
                                        {
                                            //查找服务索引
                                            int serviceIndex = serviceList.FindIndex(c => c.Item2.ID == devItem.ServiceID);
                                            BaseViewNode serviceNode = null;
                                            // Takes the first service entry whose ID equals the
                                            // server's ServiceID and looks up that entry's node
                                            // through GetNode with service 0; if nothing matches,
                                            // serviceNode stays null.
                                            foreach (var u in serviceList)
                                            {
                                                if (u.Item2.ID == devItem.ServiceID)
                                                {
                                                    serviceNode = GetNode(u.Item1, 0);
                                                    break;
                                                }
                                            }

                                            if (serviceNode == null)
                                            {
                                                // A server with no service node is placed under the
                                                // unassigned group only for a super administrator;
                                                // for other operators it is skipped and the walk
                                                // moves on.
                                                if (Communication.CurrentOperator.TypeID == (int)ObjectType.SuperAdministrator)
                                                    serviceNode = noDistributionGroupNode;
                                            }

                                            if (serviceNode != null)
                                            {
                                                // The server node starts offline; this method does
                                                // not change that state.
                                                NormalViewNode deviceNode = new NormalViewNode(devItem, serviceNode, ServiceNode);
                                                deviceNode.NodeState = TreeNodeState.Offline;
                                                AddNode(deviceNode);
                                                serviceNode.Items.Add(deviceNode);
                                                ServiceNode.Hint = string.Format("（正在加载“{0}”的数据...）", deviceNode.NodeName);
                                                // These property-change calls let the bound view
                                                // refresh the parent, the new node and its Preview
                                                // node, including their last-item layout values.
                                                serviceNode.OnPropertyChanged("Items");
                                                serviceNode.OnPropertyChanged("HasItems");
                                                deviceNode.OnPropertyChanged("Items");
                                                deviceNode.OnPropertyChanged("HasItems");
                                                deviceNode.OnPropertyChanged("LastItemHeight");
                                                deviceNode.OnPropertyChanged("LastItemAlignment");
                                                if (deviceNode.Preview != null)
                                                {
                                                    deviceNode.Preview.OnPropertyChanged("Items");
                                                    deviceNode.Preview.OnPropertyChanged("HasItems");
                                                    deviceNode.Preview.OnPropertyChanged("LastItemHeight");
                                                    deviceNode.Preview.OnPropertyChanged("LastItemAlignment");
                                                }
                                                //将服务节点追溯展开节点状态
                                                serviceNode.IsExpanded = false;
                                                // Loads the server's subtree with the unfiltered
                                                // command. The walk continues only when that whole
                                                // subtree is done, so servers load strictly one
                                                // after another.
                                                LoadTreeNodeV2(deviceNode, deviceNode.ObjectInfo as Container, () =>
                                                 {
                                                     nextAction();
                                                 });
                                            }
                                            else
                                                nextAction();
                                        }, () =>
                                        {
                                            // Clearing the hint marks the end of loading in the
                                            // view, just before EndLoading is raised.
                                            ServiceNode.Hint = string.Empty;
                                            OnEndLoading();
                                        });
                                    }
                                }, ObjectType.DeviceServer, ids);
                            }
                        });
                    }));
                }, new IdentityGUID(ObjectType.CloudService, 1, 0));
            });
        }

        #region 查找节点

        /// <summary>
        /// 取得父节点下面的所有指定类型节点
        /// </summary>
        /// <param name="parentNode"></param>
        /// <returns></returns>
        public List<BaseViewNode> GetSpecifyTypeNodes(BaseViewNode parentNode, ObjectType objectType)
        {
            // Nodes are gathered from the Personnel index rather than from Items, by comparing
            // each indexed node's Parent with parentNode. This is how person nodes are reached,
            // since LoadTreeNodeV2 indexes them without adding them to Items. objectType is only
            // passed on to the recursive calls.
            List<BaseViewNode> nodeList = new List<BaseViewNode>();
            if (parentNode != null && parentNode.Items != null && parentNode.Items.Count > 0)
            {
                foreach (BaseViewNode node in parentNode.Items)
                {
                    if (parentNode != null)
                    {
                        // A parent whose identity has service ID 0 or less contributes no nodes of
                        // its own.
                        if (parentNode.Identity.ServiceID > 0)
                        {
                            if (AllNodeDic.TryGetValue(parentNode.Identity.ServiceID, out var serviceNodeDic)
                                  && serviceNodeDic.TryGetValue(ObjectType.Personnel, out var deviceNodeDic))
                                foreach (var h in deviceNodeDic)
                                    if (h.Value.Parent == parentNode)
                                        nodeList.Add(h.Value);
                        }
                    }

                    // Recurses into every child, so people attached to deeper descendants are
                    // included too.
                    nodeList.AddRange(GetSpecifyTypeNodes(node, objectType));
                }
            }
            else
            {
                // A node without children contributes only the people whose Parent is that node.
                if (parentNode != null)
                {
                    if (parentNode.Identity.ServiceID > 0)
                    {
                        if (AllNodeDic.TryGetValue(parentNode.Identity.ServiceID, out var serviceNodeDic)
                            && serviceNodeDic.TryGetValue(ObjectType.Personnel, out var deviceNodeDic))
                            foreach (var h in deviceNodeDic)
                                if (h.Value.Parent == parentNode)
                                    nodeList.Add(h.Value);
                    }
                }
            }
            return nodeList;
        }

        public List<BaseViewNode> GetSpecifyTypeNodes(HashSet<int> serviceIDList, ObjectType objectType)
        {
            List<BaseViewNode> nodeList = new List<BaseViewNode>();
            // A null or empty service set gives an empty list; services or types missing from the
            // index are skipped without error.
            if (serviceIDList != null && serviceIDList.Count > 0)
            {
                serviceIDList.ToList().ForEach(c =>
                {
                    if (AllNodeDic.TryGetValue(c, out var serviceNodeDic) && serviceNodeDic.TryGetValue(objectType, out var typeNodeDic))
                        foreach (var h in typeNodeDic)
                            nodeList.Add(h.Value);
                });
            }
            return nodeList;
        }

        /// <summary>
        /// 根据人员ID获取节点
        /// <para>这个方法只会在本地获取对象不会发送命令到服务器查询，只有在本地找不到节点的情况下才会使用这个方法
        /// 使用这个方法需要先确保这个对象节点存在并且在本地，否则会发送找不到节点情况下的异常</para>
        /// </summary>
        /// <returns></returns>
        public BaseViewNode GetNode(int personnelID, int serviceID)
        {
            // Looks only in the Personnel index of the given service; an ID of 0 or less returns
            // null without any lookup.
            if (personnelID > 0)
            {
                if (AllNodeDic.TryGetValue(serviceID, out var serviceNodeDic) && serviceNodeDic.TryGetValue(ObjectType.Personnel, out var nodeDic)
                    && nodeDic.ContainsKey(personnelID))
                    return nodeDic[personnelID];
            }
            return null;
        }

        /// <summary>
        /// 根据节点名称获取节点对象
        /// </summary>
        /// <param name="nodeName"></param>
        /// <returns></returns>
        public BaseViewNode GetNode(string nodeName, int serviceID)
        {
            // A blank name returns null. Otherwise the first node with an equal NodeName in the
            // service's Personnel index is returned, so when names repeat, the one found first in
            // dictionary order wins.
            if (!string.IsNullOrWhiteSpace(nodeName))
            {
                if (AllNodeDic.TryGetValue(serviceID, out var serviceNodeDic) && serviceNodeDic.TryGetValue(ObjectType.Personnel, out var nodeDic))
                    return nodeDic.Values.ToList().Find(c => c.NodeName == nodeName);
            }
            return null;
        }

        /// <summary>
        /// 根据对象获取本地节点
        /// <para>这个方法只会在本地获取对象不会发送命令到服务器查询，只有在本地找不到节点的情况下才会使用这个方法
        /// 使用这个方法需要先确保这个对象节点存在并且在本地，否则会发送找不到节点情况下的异常</para>
        /// </summary>
        /// <param name="baseObject"></param>
        /// <returns></returns>
        public BaseViewNode GetNode(BaseObject baseObject)
        {
            // Keyed by the object's own service ID, type and ID; a null object or an empty index
            // gives null.
            if (baseObject != null && AllNodeDic != null && AllNodeDic.Count > 0)
            {
                if (AllNodeDic.TryGetValue(baseObject.Identity.ServiceID, out var serviceNodeDic) && serviceNodeDic.TryGetValue(baseObject.ObjectType, out var nodeDic)
                    && nodeDic.ContainsKey(baseObject.ID))
                    return nodeDic[baseObject.ID];
            }
            return null;
        }

        /// <summary>
        /// 根据ObjectType和ID取得对象
        /// <para>这个方法只会在本地获取对象不会发送命令到服务器查询，只有在本地找不到节点的情况下才会使用这个方法
        /// 使用这个方法需要先确保这个对象节点存在并且在本地，否则会发送找不到节点情况下的异常</para>
        /// </summary>
        /// <param name="identityGuid"></param>
        /// <returns></returns>
        public BaseViewNode GetNode(IdentityGUID identityGuid, int serviceID)
        {
            // Type and ID come from identityGuid, but the service comes from the serviceID
            // argument, not from identityGuid.ServiceID.
            if (AllNodeDic != null && AllNodeDic.Count > 0 && AllNodeDic.TryGetValue(serviceID, out var serviceNodeDic) && serviceNodeDic.TryGetValue(identityGuid.TypeID, out var nodeDic)
                && nodeDic.ContainsKey(identityGuid.ID))
                return nodeDic[identityGuid.ID];
            return null;
        }

        /// <summary>
        /// 获取本地节点
        /// <para>这个方法只会在本地获取节点不会发送命令到服务器查询，只有在本地找不到节点的情况下才会使用这个方法</para>
        /// </summary>
        /// <param name="objectType">查询类型</param>
        /// <param name="isSub">获取指定类型为对象的节点，是否包含此对象的子类(为true时包含指定类型对象的子类,为false时只获取指定类型对像的节点)</param>
        public List<BaseViewNode> GetNode(ObjectType objectType, int serviceID, bool isSub = true)
        {
            // Always returns a list, which is empty when the index is empty or nothing matches.
            List<BaseViewNode> nodeList = new List<BaseViewNode>();
            if (AllNodeDic != null && AllNodeDic.Count > 0)
            {
                // With isSub false, only the exact type's dictionary is returned. With isSub true,
                // every type key that BaseObject.IsSubclassOf accepts for objectType is merged
                // into the result.
                if (!isSub)
                {
                    if (AllNodeDic.TryGetValue(serviceID, out var serviceNodeDic) && serviceNodeDic.TryGetValue(objectType, out var nodeDic))
                        return (from c in nodeDic.Values
                                select c).ToList();
                }
                else
                {
                    if (AllNodeDic.TryGetValue(serviceID, out var serviceNodeDic))
                    {
                        foreach (var g in serviceNodeDic)
                            if (BaseObject.IsSubclassOf(g.Key, objectType))
                                nodeList.AddRange((from c in g.Value.Values
                                                   select c).ToList());
                    }
                }
            }
            return nodeList;
        }

        /// <summary>
        /// 取得绑定指定卡和服务器ID的人员对象
        /// </summary>
        /// <param name="cardNo"></param>
        /// <param name="serviceID"></param>
        /// <returns></returns>
        public BaseViewNode GetBindingPersonnel(string cardNo, int serviceID)
        {
            // Scans the service's card index; the first card with the same number and a person ID
            // above 0 decides the result. If no card matches, or the matching card has no person,
            // the result is null.
            BaseViewNode baseViewNode = null;
            if (LKCardHelper.Single.CardNodeDic.TryGetValue(serviceID, out var nodeDic))
            {
                foreach (var h in nodeDic)
                {
                    Card card = h.Value.ObjectInfo as Card;
                    if (card.CardNo == cardNo && card.PersonnelID > 0)
                        return GetNode(card.PersonnelID, serviceID);
                }
            }
            return baseViewNode;
        }

        #endregion

        #region 根据操作员绑定的节点进行树结构过滤
        /// <summary>
        /// 获取操作员绑定的节点
        /// </summary>
        private void GetBindServicePoint(Action callBack)
        {
            // Reset before the query, so bindings from an earlier load never carry over.
            BindServicePoint = new HashSet<IdentityGUID>();
            // Super administrators are not restricted: the set stays empty and the callback runs
            // at once.
            if (Communication != null && Communication.CurrentOperator.TypeID != (int)ObjectType.SuperAdministrator)
            {
                // Selects the bound type and ID for the current operator, using the operator's own
                // numeric type and ID in the query text.
                string sql = string.Format("select BindTypeID,BindID from BindingService where TypeID = {0} and ID = {1}", Communication.CurrentOperator.TypeID, Communication.CurrentOperator.ID);
                CloudCmdHelper.Cmd0x0008((dataTable) =>
                {
                    if (dataTable != null && dataTable.Rows.Count > 0)
                    {
                        foreach (System.Data.DataRow dr in dataTable.Rows)
                        {
                            // Each row becomes an identity with service 0, which matches how
                            // FilterNodeByBindPoint looks nodes up.
                            ObjectType bindTypeID = DBHelper.GetData<ObjectType>(dr["BindTypeID"]);
                            int bindID = DBHelper.GetData<int>(dr["BindID"]);
                            BindServicePoint.Add(new IdentityGUID(bindTypeID, bindID, 0));
                        }
                    }
                    // Runs whether or not rows came back, so loading continues with an empty set
                    // when the query finds nothing.
                    callBack();
                }, sql);
            }
            else
                callBack();
        }

        /// <summary>
        /// 过滤树中操作员没有绑定到的节点
        /// </summary>
        private void FilterNodeByBindPoint(HashSet<IdentityGUID> filterPoint)
        {
            // An empty set, as for a super administrator, leaves the tree untouched.
            if (filterPoint != null)
            {
                // 绑定的节点，以及其下有绑定节点的上级节点都要保留（递归时filterPoint只有一个节点）
                Func<BaseViewNode, bool> isBound = n => BindServicePoint.Contains(n.Identity) || n.FindChildrenAll(d => BindServicePoint.Contains(d.Identity));
                filterPoint.ToList().ForEach(c =>
                {
                    // The lookup uses service 0 and ignores c.ServiceID.
                    var currrentNode = GetNode(new IdentityGUID(c.TypeID, c.ID, 0), 0);
                    if (currrentNode != null)
                    {
                        // Each pass removes the current Next sibling, so Next then points at the
                        // following one. The loop stops at the first sibling that is bound or holds
                        // a bound node, is not a tree object, or is a service group. Service groups
                        // are never removed here, so the group structure stays visible.
                        while (currrentNode.Next != null && !isBound(currrentNode.Next) && BaseObject.IsTreeObjectOf(currrentNode.Next.Identity.TypeID) && currrentNode.Next.Identity.TypeID != ObjectType.NoDistributionGroup)
                        {//要删除当前节点的所有子节点
                            // Decrementing i keeps the index at 0 on each pass, because RemoveNode
                            // detaches the child through its parent; the loop keeps taking the
                            // first child until Items is empty. Only direct children are removed
                            // from the index here.
                            if (currrentNode.Next.Items != null)
                                for (int i = 0; i < currrentNode.Next.Items.Count; i++)
                                {
                                    RemoveNode(currrentNode.Next.Items[i].Identity);
                                    i--;
                                }
                            RemoveNode(currrentNode.Next.Identity);
                        }
                        // The same sweep, run toward earlier siblings through Preview.
                        while (currrentNode.Preview != null && !isBound(currrentNode.Preview) && BaseObject.IsTreeObjectOf(currrentNode.Preview.Identity.TypeID) && currrentNode.Preview.Identity.TypeID != ObjectType.NoDistributionGroup)
                        {//要删除当前节点的所有子节点
                            if (currrentNode.Preview.Items != null)
                                for (int i = 0; i < currrentNode.Preview.Items.Count; i++)
                                {
                                    RemoveNode(currrentNode.Preview.Items[i].Identity);
                                    i--;
                                }
                            RemoveNode(currrentNode.Preview.Identity);
                        }
                    }

                    // Unbound siblings the sweeps above did not reach are removed with their
                    // children, and then the function calls itself for the parent. The parent pass
                    // removes the parent's own unbound neighbours, so the filter climbs toward the
                    // root. It stops when a node is not found under service 0 or has no parent.
                    if (currrentNode != null && currrentNode.Parent != null)
                    {
                        if (currrentNode.Parent.Items != null)
                        {
                            // Iterates over a copy, because RemoveNode changes the parent's Items
                            // during the loop.
                            foreach (BaseViewNode node in currrentNode.Parent.Items.ToList())
                            {
                                if (node.Identity.TypeID != ObjectType.NoDistributionGroup && !isBound(node) && BaseObject.IsTreeObjectOf(node.Identity.TypeID))
                                {//删除未绑定的兄弟节点及其子节点 防止漏删
                                    if (node.Items != null)
                                        node.Items.ToList().ForEach(child => RemoveNode(child.Identity));
                                    RemoveNode(node.Identity);
                                }
                            }
                        }
                        FilterNodeByBindPoint(new HashSet<IdentityGUID>() { currrentNode.Parent.Identity });//递归查找 防止漏删
                    }
                });
            }
        }
        #endregion


        /// <summary>
        /// Loads one container level with Cmd0x000D, limited to areas, devices and privilege
        /// objects. It recurses into each child container before moving to the next item, so the
        /// tree is filled depth first. resultAction is called on every path: on failure, on an
        /// empty reply, and after the last item.
        /// </summary>
        private void LoadTreeNode(BaseViewNode parentNode, Container container, Action resultAction)
        {
            CloudCmdHelper.Cmd0x000D((resultCode, objDic) =>
            {
                if (CloudResultCodeHelper.IsOK(resultCode))
                {
                    if (objDic != null && objDic.Count > 0)
                    {
                        // The reply groups objects in a dictionary; flattening it gives one
                        // sequence for the walk.
                        var list = objDic.SelectMany(c => c.Value).ToList();

                        list.AsynForeachList<BaseObject>((item, nextAction) =>
                        {
                            // Only tree objects become visible nodes.
                            if (BaseObject.IsTreeObjectOf(item.ObjectType))
                            {
                                NormalViewNode node = null;
                                node = new NormalViewNode(item, parentNode, ServiceNode);
                                AddNode(node);
                                parentNode.Items.Add(node);
                                ServiceNode.Hint = string.Format("（正在加载“{0}”的数据...）", node.NodeName);
                                parentNode.OnPropertyChanged("Items");
                                parentNode.OnPropertyChanged("HasItems");
                                container.OnPropertyChanged("Items");
                                container.OnPropertyChanged("HasItems");
                                // Parents filled here are expanded, unlike the server subtrees
                                // filled by LoadTreeNodeV2.
                                parentNode.IsExpanded = true;
                                if (item is Container)
                                    LoadTreeNode(node, item as Container, () =>
                                    {
                                        nextAction();
                                    });
                                else
                                    nextAction();
                            }
                            else
                            {
                                switch (item.ObjectType)
                                {
                                    // Privilege objects are handed to LKPrivilegeHelper instead of
                                    // becoming nodes; other non-tree types are passed over.
                                    case ObjectType.PrivilegeObject:
                                        LKPrivilegeHelper.Single.Add(item as PrivilegeObject);
                                        break;
                                }
                                nextAction();
                            }
                        }, () =>
                        {
                            resultAction();
                        });
                    }
                    else
                        resultAction();
                }
                else
                    resultAction();
            }, container.Identity, new HashSet<ObjectType>() { ObjectType.Area, ObjectType.Device, ObjectType.PrivilegeObject });
        }

        /// <summary>
        /// Loads a device server's subtree with Cmd0x000C and no type filter, depth first like
        /// LoadTreeNode. Every tree object is indexed, but only objects other than Personnel,
        /// Service and NoDistributionGroup are shown under parentNode. Person nodes stay in the
        /// index only and are reached through GetSpecifyTypeNodes.
        /// </summary>
        private void LoadTreeNodeV2(NormalViewNode parentNode, Container container, Action resultAction)
        {
            CloudCmdHelper.Cmd0x000C((resultCode, objDic) =>
            {
                if (CloudResultCodeHelper.IsOK(resultCode))
                {
                    if (objDic != null && objDic.Count > 0)
                    {
                        var list = objDic.SelectMany(c => c.Value).ToList();

                        list.AsynForeachList<BaseObject>((item, nextAction) =>
                        {
                            NormalViewNode node = null;
                            // The node is built before the type test, because card objects also
                            // need it for LKCardHelper.
                            node = new NormalViewNode(item, parentNode, ServiceNode);
                            if (BaseObject.IsTreeObjectOf(item.ObjectType))
                            {
                                AddNode(node);
                                // Personnel objects stop here: they are indexed, not shown, and
                                // not recursed into.
                                if (item.ObjectType != ObjectType.Personnel)
                                {
                                    // Service and group objects are not attached, but they are
                                    // still recursed into, so their descendants take an unattached
                                    // node as parent.
                                    if (item.ObjectType != ObjectType.Service && item.ObjectType != ObjectType.NoDistributionGroup)
                                    {
                                        parentNode.Items.Add(node);
                                        ServiceNode.Hint = string.Format("（正在加载“{0}”的数据...）", node.NodeName);
                                        parentNode.OnPropertyChanged("Items");
                                        parentNode.OnPropertyChanged("HasItems");
                                        container.OnPropertyChanged("Items");
                                        container.OnPropertyChanged("HasItems");
                                        // Collapsed, so server subtrees stay folded after loading.
                                        parentNode.IsExpanded = false;
                                    }
                                    if (item is Container)
                                        LoadTreeNodeV2(node, item as Container, () =>
                                        {
                                            nextAction();
                                        });
                                    else
                                        nextAction();
                                }
                                else
                                    nextAction();
                            }
                            else
                            {
                                // Cards are registered with LKCardHelper; other non-tree objects
                                // are passed over.
                                if (item.ObjectType == ObjectType.Card)
                                {
                                    LKCardHelper.Single.AddCardInfo(node);
                                }
                                nextAction();
                            }
                        }, () =>
                        {
                            resultAction();
                        });
                    }
                    else
                        resultAction();
                }
                else
                    resultAction();
            }, container.Identity);
        }

        #endregion

        #region FnNodeDic
        /// <summary>
        /// The index key is the service ID, then the node's TypeID cast to ObjectType, then
        /// Data.ID. When that ID is already present, the old node is kept, but the new node still
        /// gets handlers and raises NodeAdded.
        /// </summary>
        private void AddNode(BaseViewNode addNode)
        {
            bool lockToken = false;
            try
            {//为了线程安全的
                // Monitor.Enter with a ref flag sets lockToken only once the lock is taken, so the
                // finally block releases only a lock that is held. NodeAdded handlers and the menu
                // reload run while it is held.
                System.Threading.Monitor.Enter(NodeDicLock, ref lockToken);
                if (AllNodeDic.TryGetValue(addNode.Identity.ServiceID, out var serviceNodeDic))
                {
                    if (serviceNodeDic.TryGetValue((ObjectType)addNode.TypeID, out var nodeDic))
                    {
                        if (!nodeDic.ContainsKey(addNode.Data.ID))
                            nodeDic.Add(addNode.Data.ID, addNode);
                    }
                    else
                        serviceNodeDic.Add((ObjectType)addNode.TypeID, new Dictionary<int, BaseViewNode>() { { addNode.Data.ID, addNode } });
                    // Drag-drop and check changes of indexed nodes are routed through this class.
                    addNode.NodeDrop += new BaseViewNode.TreeNodeDropHandler(NodeDropProcess);
                    addNode.CheckedChanged += OnNodeCheckChanged;
                    OnNodeAdded(new TreeNodeEventArgs(addNode));
                    //刷新菜单
                    if (LKFrameworkWindow.CurrentControl != null)
                        NormalViewNode.LoadMenu(Single.ServiceNode, (int)LKFrameworkWindow.CurrentControl.CurrentModuleType, true);
                }
                else
                {
                    // The first node seen for a service creates that service's dictionaries. In
                    // this branch no NodeDrop or CheckedChanged handler is attached, and NodeAdded
                    // is not raised.
                    Dictionary<int, BaseViewNode> nodeDic = new Dictionary<int, BaseViewNode>();
                    serviceNodeDic = new Dictionary<ObjectType, Dictionary<int, BaseViewNode>>();
                    nodeDic.Add(addNode.Data.ID, addNode);
                    serviceNodeDic.Add((ObjectType)addNode.TypeID, nodeDic);
                    AllNodeDic.Add(addNode.Identity.ServiceID, serviceNodeDic);
                    //刷新菜单
                    if (LKFrameworkWindow.CurrentControl != null)
                        NormalViewNode.LoadMenu(Single.ServiceNode, (int)LKFrameworkWindow.CurrentControl.CurrentModuleType, true);
                }
            }
            finally
            {
                if (lockToken)
                    System.Threading.Monitor.Exit(NodeDicLock); //释放
            }
        }

        /// <summary>
        /// Detaches the node from its parent, raises NodeRemove, then drops the node from the
        /// index; unknown identities are ignored. Children stay in the index, so callers remove
        /// them first when a whole branch goes.
        /// </summary>
        private void RemoveNode(IdentityGUID identityGuid)
        {
            bool lockToken = false;
            try
            {//为了线程安全的
                System.Threading.Monitor.Enter(NodeDicLock, ref lockToken);
                if (AllNodeDic.TryGetValue(identityGuid.ServiceID, out var serviceNodeDic) && serviceNodeDic.TryGetValue(identityGuid.TypeID, out var nodeDic)
                    && nodeDic.ContainsKey(identityGuid.ID))
                {
                    // A node without a parent, such as the root, is only removed from the index.
                    if (nodeDic[identityGuid.ID].Parent != null)
                    {
                        nodeDic[identityGuid.ID].Parent.RemoveNode(nodeDic[identityGuid.ID]);
                    }
                    OnNodeRemove(new TreeNodeEventArgs(nodeDic[identityGuid.ID]));
                    nodeDic.Remove(identityGuid.ID);
                }
            }
            finally
            {
                if (lockToken)
                    System.Threading.Monitor.Exit(NodeDicLock); //释放
            }
        }

        /// <summary>
        /// Updates the indexed node in place from newObject: its name, data node and object info.
        /// The node keeps its position in the tree, and no NodeChanged event is raised here.
        /// </summary>
        private void ChangedNode(BaseObject oldObject, BaseObject newObject)
        {
            bool lockToken = false;
            try
            {
                //为了线程安全的
                System.Threading.Monitor.Enter(NodeDicLock, ref lockToken);
                if (AllNodeDic.TryGetValue(newObject.Identity.ServiceID, out var serviceNodeDic) && serviceNodeDic.TryGetValue(newObject.ObjectType, out var nodeDic)
                    && nodeDic.ContainsKey(newObject.ID))
                {
                    nodeDic[newObject.ID].NodeName = newObject.Name;
                    nodeDic[newObject.ID].Data = BaseDataNode.NewDataNode(newObject);
                    nodeDic[newObject.ID].ObjectInfo = newObject;
                }
            }
            finally
            {
                if (lockToken)
                    System.Threading.Monitor.Exit(NodeDicLock); //释放
            }
        }
        #endregion

        #region FnNodeDragDrop
        /// <summary>
        /// Only move drops are handled; other drag-drop kinds, and drops with no drag object, do
        /// nothing.
        /// </summary>
        private void NodeDropProcess(TreeNodeDropEventArgs e)
        {
            if (e.DragObject == null) return;
            switch (e.DragObject.DragDropHandler)
            {
                case DragDropHandlerType.Move:
                    MoveNodeDropProcess(e);
                    break;
            }
        }

        /// <summary>
        /// Asks for confirmation and sends the move to the server. The tree is not changed here;
        /// the 0xF005 branch of the message handler moves nodes when that message arrives. With a
        /// null or empty ServiceDic nothing happens at all.
        /// </summary>
        private void MoveNodeDropProcess(TreeNodeDropEventArgs e)
        {
            if (ServiceDic != null && ServiceDic.Count > 0)
            {
                var sourceNode = e.DragObject.DragRecord as NormalViewNode;
                var targetNode = e.DropNode as NormalViewNode;
                // The source's service must be in ServiceDic; otherwise a message box reports it
                // below.
                if (ServiceDic.TryGetValue(sourceNode.ObjectInfo.ServiceID, out var yktService))
                {
                    var sourceObject = sourceNode.ObjectInfo;
                    var targetObject = targetNode.ObjectInfo;
                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1332), yktService.Name, targetObject.Name), MessageBoxButtons.OKCancel, dialogResult =>
                    {
                        if (dialogResult == DialogResultEx.OK)
                        {
                            // Only failures are reported; success shows nothing.
                            CloudCmdHelper.Cmd0x5009(resultCode =>
                            {
                                if (!CloudResultCodeHelper.IsOK(resultCode))
                                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1318), LanguageManager.GetString(resultCode)));
                            }, sourceObject, targetObject, yktService);
                        }
                    });
                    // Returning here means the message below is shown only when the service lookup
                    // fails.
                    return;
                }
                MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1333)));
            }
        }

        #endregion

        #region 收到消息处理
        /// <summary>
        /// Applies server notifications to the index and the tree. Data layout by message: add
        /// carries the new object and then its parent's identity; delete carries the identity;
        /// change carries the old object and then the new one; a service-group move carries the
        /// source object and then the target.
        /// </summary>
        private void Communication_MessageBagReceived(object sender, MessageBagEventArgs<CloudMessageHead, CloudMessageBag> e)
        {
            if (e.MessageBag == null) return;
            switch (e.MessageBag.Head.MsgID)
            {
                case CloudMessageID.Cloud_0x0000F001://新增
                    {
                        if (e.MessageBag.MessageData.Count > 0)
                        {
                            BaseObject obj = e.MessageBag.MessageData[0] as BaseObject;
                            IdentityGUID nodeKey = (IdentityGUID)e.MessageBag.MessageData[1];
                            // The new object is placed only when its parent is already indexed;
                            // otherwise the message has no effect.
                            if (AllNodeDic.TryGetValue(nodeKey.ServiceID, out var serviceNodeDic) && serviceNodeDic.TryGetValue(nodeKey.TypeID, out var nodeDic) && nodeDic.ContainsKey(nodeKey.ID))
                            {
                                NormalViewNode node = null;
                                // Built before the type test so that cards can reuse it for
                                // LKCardHelper.
                                node = new NormalViewNode(obj, nodeDic[nodeKey.ID], ServiceNode);
                                if (BaseObject.IsTreeObjectOf(obj.ObjectType))
                                {
                                    // Attached to the parent first, then indexed through AddNode.
                                    nodeDic[nodeKey.ID].AddNode(node);
                                    AddNode(node);
                                }
                                else
                                {
                                    switch (obj.ObjectType)
                                    {
                                        case ObjectType.Card:
                                            LKCardHelper.Single.AddCardInfo(node);
                                            break;
                                    }
                                }
                            }
                        }
                    }
                    break;
                case CloudMessageID.Cloud_0x0000F002://删除
                    {
                        if (e.MessageBag.MessageData.Count > 0)
                        {
                            IdentityGUID identityGUID = (IdentityGUID)e.MessageBag.MessageData[0];
                            // A tree object is removed only when it is indexed and has a parent,
                            // so parentless nodes are not removed by this message.
                            if (BaseObject.IsTreeObjectOf(identityGUID.TypeID))
                            {
                                if (AllNodeDic.TryGetValue(identityGUID.ServiceID, out var serviceNodeDic) && serviceNodeDic.TryGetValue(identityGUID.TypeID, out var nodeDic) && nodeDic.ContainsKey(identityGUID.ID) && nodeDic[identityGUID.ID].Parent != null)
                                {
                                    BaseViewNode parentNode = nodeDic[identityGUID.ID].Parent;
                                    (parentNode.ObjectInfo as Container).Childs.Remove(identityGUID);
                                    parentNode.RemoveNode(nodeDic[identityGUID.ID]);
                                    RemoveNode(identityGUID);
                                }
                            }
                            else
                            {
                                switch (identityGUID.TypeID)
                                {
                                    case ObjectType.Card:
                                        // A card is removed only if it is known; its binding to a
                                        // person is cleared before the card entry itself is
                                        // removed.
                                        if (LKCardHelper.Single.CardNodeDic.TryGetValue(identityGUID.ServiceID, out var nodeDic) && nodeDic.ContainsKey(identityGUID.ID))
                                        {
                                            Card card = nodeDic[identityGUID.ID].ObjectInfo as Card;
                                            LKCardHelper.Single.RemoveBindingReletion(card);
                                            LKCardHelper.Single.RemoveCardInfo(identityGUID);
                                        }
                                        break;
                                }
                            }
                        }
                    }
                    break;
                case CloudMessageID.Cloud_0x0000F003://修改
                    {
                        // Both the old and new objects are needed. The tree test uses the new
                        // object's type, while the card test uses the old object's type.
                        if (e.MessageBag.MessageData.Count > 1)
                        {
                            BaseObject oldObject = e.MessageBag.MessageData[0] as BaseObject;
                            BaseObject newObject = e.MessageBag.MessageData[1] as BaseObject;

                            if (oldObject != null && newObject != null)
                            {
                                if (BaseObject.IsTreeObjectOf(newObject.ObjectType))
                                {
                                    if (AllNodeDic.TryGetValue(newObject.Identity.ServiceID, out var serviceNodeDic) && serviceNodeDic.TryGetValue(newObject.ObjectType, out var nodeDic) && nodeDic.ContainsKey(newObject.ID))
                                        ChangedNode(oldObject, newObject);
                                }
                                else
                                {
                                    switch (oldObject.ObjectType)
                                    {
                                        case ObjectType.Card:
                                            if (LKCardHelper.Single.CardNodeDic.TryGetValue(oldObject.ServiceID, out var cardNodeDic) && cardNodeDic.ContainsKey(oldObject.ID))
                                                LKCardHelper.Single.ChangedCardInfo(oldObject as Card, newObject as Card);
                                            break;
                                    }
                                }
                            }
                        }
                    }
                    break;
                // The service-group move is matched against a raw message ID.
                case 0xF005://移动服务组
                    {
                        #region 移动服务组
                        if (e.MessageBag.MessageData.Count > 1)
                        {
                            BaseObject sourceObject = e.MessageBag.MessageData[0] as BaseObject;
                            BaseObject targetObject = e.MessageBag.MessageData[1] as BaseObject;

                            //移动节点
                            var sourceNode = GetNode(new IdentityGUID(ObjectType.DeviceServer, sourceObject.ID, sourceObject.ServiceID), sourceObject.ServiceID);
                            var targetNode = GetNode(targetObject);
                            if (sourceNode != null && targetNode != null)
                            {
                                //移动节点
                                sourceNode.Parent.RemoveNode(sourceNode);
                                targetNode.AddNode(sourceNode);
                                sourceNode.OnPropertyChanged("Items");
                                sourceNode.OnPropertyChanged("HasItems");
                                targetNode.OnPropertyChanged("Items");
                                targetNode.OnPropertyChanged("HasItems");
                                sourceNode.OnPropertyChanged("LastItemHeight");
                                sourceNode.OnPropertyChanged("LastItemAlignment");
                            }
                        }
                        #endregion
                    }
                    break;
            }
        }
        #endregion

        #region FnEvent
        /// <summary>
        /// 开始加载节点
        /// </summary>
        public event EventHandler BeginLoading;
        /// <summary>
        /// 加载节点完成
        /// </summary>
        public event EventHandler EndLoading;
        /// <summary>
        /// 新增节点
        /// </summary>
        public event EventHandler<TreeNodeEventArgs> NodeAdded;
        /// <summary>
        /// 节点删除
        /// </summary>
        public event EventHandler<TreeNodeEventArgs> NodeRemove;
        /// <summary>
        /// 节点信息改变
        /// </summary>
        public event EventHandler<TreeNodeChangedEventArgs> NodeChanged;
        /// <summary>
        /// 有卡信息添加
        /// </summary>
        public event EventHandler<CardInfoEventArgs> CardInfoAdded;
        /// <summary>
        /// 有卡信息删除
        /// </summary>
        public event EventHandler<CardInfoEventArgs> CardInfoRemove;
        /// <summary>
        /// 有卡信息更改
        /// </summary>
        public event EventHandler<CardInfoChangedEventArgs> CardInfoChanged;
        /// <summary>
        /// 当前view控件中的treeview节点checked改变
        /// </summary>
        public event EventHandler NodeCheckChanged;

        /// <summary>
        /// 开始加载节点
        /// </summary>
        protected virtual void OnBeginLoading()
        {
            // BeginLoading and EndLoading bracket one public LoadTreeNode call, and handlers
            // receive empty EventArgs.
            BeginLoading?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// 加载节点完成
        /// </summary>
        protected virtual void OnEndLoading()
        {
            EndLoading?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// 新增节点
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnNodeAdded(TreeNodeEventArgs e)
        {
            NodeAdded?.Invoke(this, e);
        }

        /// <summary>
        /// 节点删除
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnNodeRemove(TreeNodeEventArgs e)
        {
            NodeRemove?.Invoke(this, e);
        }

        /// <summary>
        /// 节点信息改变
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnNodeChanged(TreeNodeChangedEventArgs e)
        {
            NodeChanged?.Invoke(this, e);
        }

        /// <summary>
        /// 有卡信息添加
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnCardInfoAdded(CardInfoEventArgs e)
        {
            CardInfoAdded?.Invoke(this, e);
        }

        /// <summary>
        /// 有卡信息删除
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnCardInfoRemove(CardInfoEventArgs e)
        {
            CardInfoRemove?.Invoke(this, e);
        }

        /// <summary>
        /// 有卡信息更改
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnCardInfoChanged(CardInfoChangedEventArgs e)
        {
            CardInfoChanged?.Invoke(this, e);
        }

        /// <summary>
        /// 当前view控件中的treeview节点checked改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void OnNodeCheckChanged(object sender, EventArgs e)
        {
            // Passes on the original sender, the node whose check changed, rather than this
            // helper.
            NodeCheckChanged?.Invoke(sender, e);
        }

        #endregion
    }
}
