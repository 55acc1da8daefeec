/*
 * Builds and maintains an in-memory tree of cloud objects and card-system device services, and
 * keeps it in step with server push messages. LoadTreeNode drives the whole load as a chain of
 * asynchronous callbacks: it reads the operator's bound points, loads the cloud root and its
 * children, prunes the tree to the bound branches, fetches card services and then loads each
 * device service subtree, finishing with EndLoading and a 5-second online-status timer. Every
 * created node is also indexed in AllNodeDic by service ID, object type and object ID, so the
 * GetNode overloads, SetFocusNode, the message handler and the timer can find nodes without
 * walking the tree. AddNode, RemoveNode and ChangedNode are the points that change that index,
 * under NodeDicLock, and they raise the node events.
 */
using Selnetix.Cloud.Comm;
using Selnetix.Cloud.Protocol;
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.Controls;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// 树辅助
    /// </summary>
    public class LKDeviceTreeHelper
    {
        #region 静态成员
        /// <summary>
        /// 获取单例
        /// </summary>
        public static LKDeviceTreeHelper Single
        {
            // Creates the instance on first access and subscribes it to incoming cloud messages,
            // so every later caller shares the same index and the same handler.
            get
            {
                if (m_Single == null)
                {
                    m_Single = new LKDeviceTreeHelper();
                    // The subscription is made only once, at creation, and only if a communication
                    // object exists at that moment; if Communication is null here, this instance
                    // receives no push messages.
                    if (m_Single.Communication != null)
                        m_Single.Communication.MessageBagReceived += new EventHandler<Selnetix.Communication.MessageBagEventArgs<CloudMessageHead, CloudMessageBag>>(m_Single.Communication_MessageBagReceived);
                }
                return m_Single;
            }
        }
        /// <summary>
        /// Backing field for Single; it is set once and never cleared.
        /// </summary>
        private static LKDeviceTreeHelper m_Single;
        #endregion

        #region 成员变量
        public BaseTreeView TreeView
        {
            get { return m_TreeView; }
            set { m_TreeView = value; }
        }
        private BaseTreeView m_TreeView;
        /// <summary>
        /// 展现于树的节点类型集
        /// </summary>
        public HashSet<ObjectType> DisplayNodeTypes { get; set; }

        /// <summary>
        /// 树模式
        /// </summary>
        public TreeMode Mode { get; set; }

        /// <summary>
        /// 服务节点
        /// </summary>
        public ServiceViewNode ServiceNode { get; set; }

        /// <summary>
        /// 所有结点
        /// </summary>
        public Dictionary<int, Dictionary<ObjectType, Dictionary<int, BaseViewNode>>> AllNodeDic { get; private set; }

        /// <summary>
        /// 得到一卡通服务GUID与门GUID的对象
        /// </summary>
        /// <returns>返回键值对时KEY为服务GUID的node Vlaue为服务下门GUID的node</returns>
        public Dictionary<int, Dictionary<int, BaseViewNode>> DoorDic
        {
            // Builds a new dictionary on every read from AllNodeDic: outer key is the service ID,
            // inner key is the node's object ID, holding only Door nodes and subtypes of Door.
            get
            {
                // The result is a fresh copy of the structure, so callers may change it without
                // affecting AllNodeDic, though the node objects themselves are shared.
                Dictionary<int, Dictionary<int, BaseViewNode>> nodeDic = new Dictionary<int, Dictionary<int, BaseViewNode>>();
                if (this.AllNodeDic != null && this.AllNodeDic.Count > 0)
                {
                    Dictionary<int, BaseViewNode> doorDic;
                    foreach (var item in this.AllNodeDic)
                    {
                        doorDic = new Dictionary<int, BaseViewNode>();
                        foreach (var typeNodes in item.Value)
                        {
                            // The subclass test means every object type derived from Door is
                            // gathered, not just the exact Door type.
                            if (BaseObject.IsSubclassOf(typeNodes.Key, ObjectType.Door))
                            {
                                typeNodes.Value.Values.ToList().ForEach(c =>
                                {
                                    // The same ID can occur under different door subtypes of one
                                    // service; the first node met wins.
                                    if (!doorDic.ContainsKey(c.Identity.ID))
                                    {
                                        doorDic.Add(c.Identity.ID, c);
                                    }
                                });
                            }
                        }
                        // Services with no door nodes are left out, so an empty result means no
                        // service has doors, not that loading failed.
                        if (!nodeDic.ContainsKey(item.Key) && doorDic.Count > 0)
                        {
                            nodeDic.Add(item.Key, doorDic);
                        }
                    }

                }
                return nodeDic;
            }
        }

        /// <summary>
        /// 服务字典
        /// </summary>
        public Dictionary<int, YKTService> ServiceDic { get; set; }

        /// <summary>
        /// 云通讯
        /// </summary>
        public CloudCommunication Communication
        {
            // Reads the shared connection from CloudCmdHelper each time rather than holding its
            // own reference.
            get { return CloudCmdHelper.Communication; }
        }


        /// <summary>
        /// 绑定服务点
        /// </summary>
        public HashSet<IdentityGUID> BindServicePoint { get; set; }

        /// <summary>
        /// 满屏显示面板
        /// </summary>
        public Border FullBorder { get; set; }
        #endregion

        #region 公共方法
        /// <summary>
        /// 加载树结点
        /// </summary>
        public void LoadTreeNode()
        {
            // Both indexes are replaced on every call, so nodes from an earlier load are no longer
            // found through GetNode after this line, even before the new load completes.
            AllNodeDic = new Dictionary<int, Dictionary<ObjectType, Dictionary<int, BaseViewNode>>>();
            ServiceDic = new Dictionary<int, YKTService>();
            HashSet<int> yktServiceIDList = new HashSet<int>();
            // The bound points must be known before anything is loaded, because
            // FilterNodeByBindPoint uses them once the cloud subtree is in place.
            GetBindServicePoint(() =>
            {
                // Fetches the cloud root object for the identity given as the last argument, the
                // cloud service with ID 1.
                CloudCmdHelper.Cmd0x0007(cloudObj =>
                {
                    // With no root object the load stops here silently: no BeginLoading, no
                    // EndLoading and no timer.
                    if (cloudObj == null)
                    {
                        return;
                    }

                    // The root node also becomes the ServiceNode that every later node is created
                    // with, so it must be set before any child node is built.
                    ServiceNode = new ServiceViewNode(cloudObj, Communication);

                    ServiceNode.Hint = "（正在加载数据...）";

                    //未分配服务组                
                    BaseObject item = BaseObject.Create(ObjectType.NoDistributionGroup);
                    item.Name = "未分配服务组";

                    // This placeholder group receives device services whose owning service group
                    // is not in the tree, but only for administrators, as decided further down.
                    NormalViewNode noDistributionGroupNode = new NormalViewNode(item, ServiceNode, ServiceNode);

                    ServiceNode.Items.Add(noDistributionGroupNode);

                    // Registering the root first gives AllNodeDic its first service bucket, which
                    // AddNode needs before it will hook events on later nodes.
                    AddNode(ServiceNode);

                    // BeginLoading is raised only after the root exists, so listeners can already
                    // read ServiceNode.
                    OnBeginLoading();
                    CloudServer container = cloudObj as CloudServer;
                    // Loads the cloud subtree recursively; the callback runs once every descendant
                    // has been added, or at once if the query fails or returns nothing.
                    LoadTreeNode(ServiceNode, container, () =>
                    {
                        // Pruning runs after the full subtree is present, since it walks siblings
                        // and parents that must already be loaded.
                        FilterNodeByBindPoint(BindServicePoint);
                        ServiceNode.Hint = "（正在获取一卡通服务...）";
                        // Gets the card services as pairs of an identity and the service record;
                        // the identity is later used to find the service's own tree node.
                        CloudCmdHelper.Cmd0x0010((resultCode, serviceList) =>
                        {
                            // Every failure branch below only writes a log entry; the hint text
                            // stays as set, and EndLoading and the timer are not reached.
                            if (CloudResultCodeHelper.IsOK(resultCode))
                            {
                                if (serviceList != null && serviceList.Count > 0)
                                {
                                    string ids = string.Empty;

                                    // The IDs are kept in service-list order, which is also the
                                    // order they appear in the comma list sent to the server.
                                    List<int> serviceIDList = serviceList.Select(c => c.Item2.ID).ToList(); ;
                                    List<YKTService> list = serviceList.Select(c => c.Item2).ToList();

                                    yktServiceIDList = new HashSet<int>(serviceIDList);

                                    // Builds a comma-separated ID list; for IDs 3 and 7 the loop
                                    // gives "3,7," and the Substring below trims it to "3,7".
                                    serviceIDList.ForEach(c =>
                                     {
                                         ids += string.Format("{0},", c);
                                     });

                                    // Duplicate service IDs in the reply are ignored, so
                                    // ServiceDic keeps the first record seen for each ID.
                                    list.ForEach(c =>
                                    {
                                        if (!this.ServiceDic.ContainsKey(c.ID))
                                        {
                                            this.ServiceDic.Add(c.ID, c);
                                        }
                                    });
                                    ids = ids.Substring(0, ids.Length - 1);

                                    //加载设备服务节点
                                    CloudCmdHelper.Cmd0x000A((r, devServiceList) =>
                                    {
                                        // A failed device-service query ends the load without
                                        // EndLoading, as in the other failure paths.
                                        if (CloudResultCodeHelper.IsOK(r))
                                        {
                                            // Device services are processed one after another:
                                            // each handler path calls nextAction, and the last
                                            // lambda runs only after the final item, so the
                                            // completion work happens once the whole list is
                                            // loaded.
                                            CommFunction.AsynForeachList<BaseObject>(devServiceList,
                                            (devItem, nextAction) =>
                                            {
                                                serviceList.FindIndex(c => c.Item2.ID == devItem.ServiceID);

                                                Tuple<IdentityGUID, YKTService> findItem = null;

                                                // Finds the card-service pair whose service ID
                                                // matches this device service; the first match is
                                                // used.
                                                foreach (var svItem in serviceList)
                                                {
                                                    if (svItem.Item2.ID == devItem.ServiceID)
                                                    {
                                                        findItem = svItem;

                                                        break;
                                                    }
                                                }

                                                // The service's tree node is looked up under service
                                                // ID 0, the bucket where the cloud-level nodes are
                                                // searched for.
                                                BaseViewNode index = findItem != null ? this.GetNode(findItem.Item1, 0) : null;

                                                // Only administrators get orphans placed in the
                                                // unassigned group; for other operators a device
                                                // service without a known parent node is skipped
                                                // entirely.
                                                if (index == null && this.Communication.CurrentOperator.TypeID == (int)ObjectType.Administrator)
                                                {
                                                    index = noDistributionGroupNode;
                                                }

                                                if (index != null)
                                                {
                                                    // The new node is built with its parent and the
                                                    // root, but it still has to be indexed and added to
                                                    // the parent's Items explicitly in the next lines.
                                                    NormalViewNode serviceNode = new NormalViewNode(devItem, index, ServiceNode);
                                                    // Starts as Offline; the status timer started at the
                                                    // end of the load switches nodes to Online.
                                                    serviceNode.NodeState = TreeNodeState.Offline;
                                                    AddNode(serviceNode);
                                                    index.Items.Add(serviceNode);
                                                    ServiceNode.Hint = string.Format("（正在加载“{0}”的数据...）", serviceNode.NodeName);
                                                    // Items and HasItems change notifications are raised
                                                    // by hand on both nodes so bound views redraw after
                                                    // the direct Items change.
                                                    index.OnPropertyChanged("Items");
                                                    index.OnPropertyChanged("HasItems");
                                                    serviceNode.OnPropertyChanged("Items");
                                                    serviceNode.OnPropertyChanged("HasItems");
                                                    serviceNode.OnPropertyChanged("LastItemHeight");
                                                    serviceNode.OnPropertyChanged("LastItemAlignment");
                                                    // The previous sibling is notified too, since its
                                                    // last-item layout values can change once a new
                                                    // sibling follows it.
                                                    if (serviceNode.Preview != null)
                                                    {
                                                        serviceNode.Preview.OnPropertyChanged("Items");
                                                        serviceNode.Preview.OnPropertyChanged("HasItems");
                                                        serviceNode.Preview.OnPropertyChanged("LastItemHeight");
                                                        serviceNode.Preview.OnPropertyChanged("LastItemAlignment");
                                                    }
                                                    // The parent is collapsed so the device-service tree
                                                    // starts closed, unlike the cloud subtree, which is
                                                    // expanded during load.
                                                    index.IsExpanded = false;
                                                    // The next device service is started only after this
                                                    // one's subtree has finished loading.
                                                    LoadTreeNodeV2(serviceNode, (serviceNode.ObjectInfo as Container), () =>
                                                    {
                                                        nextAction();
                                                    });
                                                }
                                                else
                                                {
                                                    // Skipped items still call nextAction, otherwise the
                                                    // loop would never reach its completion lambda.
                                                    nextAction();
                                                }
                                            },
                                            () =>
                                            {
                                                // Clearing the hint marks the end of the load on the
                                                // root node.
                                                ServiceNode.Hint = string.Empty;
                                                OnEndLoading();
                                                // StartTime creates the timer only once, so repeated
                                                // loads do not add more timers.
                                                StartTime();
                                            });
                                        }
                                        else
                                        {
                                            // The result code is turned into readable text through
                                            // the language manager before logging.
                                            Log.WriteLog(string.Format("根据类型获取设备服务失败 原因：{0}", LanguageManager.GetString(r)), LogLevel.Error);
                                        }
                                    }, ObjectType.DeviceServer, ids);
                                }
                                else
                                {
                                    Log.WriteLog(string.Format("获取所有一卡通服务成功 但未找到一卡通服务信息"), LogLevel.Error);
                                }

                            }
                            else
                            {
                                Log.WriteLog(string.Format("获取所有一卡通服务失败 原因：{0}", LanguageManager.GetString(resultCode)), LogLevel.Error);
                            }
                        });
                    });
                }, new IdentityGUID(ObjectType.CloudService, 1));
            });
        }

        /// <summary>
        /// 得到树下对应的节点
        /// </summary>
        /// <param name="parentNode">树父节点</param>
        /// <param name="objectType">对象类型</param>
        /// <returns></returns>
        public List<BaseViewNode> GetSpecifyTypeNodes(BaseViewNode parentNode, ObjectType objectType)
        {
            // Walks the subtree depth-first; parentNode itself is never included, only its
            // descendants.
            List<BaseViewNode> allList = new List<BaseViewNode>();
            if (parentNode != null)
            {
                if (parentNode.Items != null && parentNode.Items.Count > 0)
                {
                    foreach (BaseViewNode item in parentNode.Items)
                    {
                        // Matches the given type and all its subtypes; a node is listed before any
                        // matching nodes below it.
                        if (BaseObject.IsSubclassOf((ObjectType)item.TypeID, objectType))
                        {
                            allList.Add(item);
                        }
                        // Recursion goes on below non-matching nodes as well, so a match nested
                        // under another type is still found.
                        allList.AddRange(GetSpecifyTypeNodes(item, objectType));
                    }
                }
            }
            return allList;
        }

        /// <summary>
        /// 得到指定服务下对应的节点
        /// </summary>
        /// <param name="serviceIDList">服务ID集</param>
        /// <param name="objectType">对象类型</param>
        /// <returns></returns>
        public List<BaseViewNode> GetSpecifyTypeNodes(HashSet<int> serviceIDList, ObjectType objectType)
        {
            // Reads the flat index rather than the tree, so nodes are gathered per service with no
            // depth order.
            List<BaseViewNode> nodeList = new List<BaseViewNode>();

            if (serviceIDList != null && serviceIDList.Count > 0)
            {
                Dictionary<ObjectType, Dictionary<int, BaseViewNode>> finddic;

                var indexs = serviceIDList.ToList();

                indexs.ForEach(c =>
                {
                    // Service IDs not present in the index are skipped without error.
                    if (this.AllNodeDic.TryGetValue(c, out finddic))
                    {
                        // Flattens every type bucket of the service into one list before filtering
                        // by type.
                        var doors = finddic.SelectMany(d =>
                        {
                            return d.Value.Values;
                        }).ToList();

                        doors.ForEach(
                             d =>
                             {
                                 // The subclass test includes subtypes of the requested type.
                                 if (BaseObject.IsSubclassOf((ObjectType)d.TypeID, objectType))
                                 {
                                     nodeList.Add(d);
                                 }
                             });
                    }
                });
            }

            return nodeList;
        }

        /// <summary>
        /// 根据业务对象获取节点
        /// </summary>
        /// <param name="baseObject"></param>
        /// <returns></returns>
        public BaseViewNode GetNode(BaseObject baseObject)
        {
            // Returns null for a null object, an empty index or any missing level of the lookup.
            if (baseObject != null && this.AllNodeDic != null && this.AllNodeDic.Count > 0)
            {
                Dictionary<int, BaseViewNode> retNodeDic;
                Dictionary<ObjectType, Dictionary<int, BaseViewNode>> retServiceDic;
                // The lookup key is the object's service ID, then its type, then its ID, the same
                // path AddNode uses to store nodes.
                if (this.AllNodeDic.TryGetValue(baseObject.Identity.ServiceID, out retServiceDic))
                {
                    if (retServiceDic.TryGetValue(baseObject.ObjectType, out retNodeDic) && retNodeDic.ContainsKey(baseObject.ID))
                    {
                        return retNodeDic[baseObject.ID];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 根据唯一ID获取节点
        /// </summary>
        /// <param name="identityGuid"></param>
        /// <returns></returns>
        public BaseViewNode GetNode(IdentityGUID identityGuid, int serviceID)
        {
            Dictionary<int, BaseViewNode> retNodeDic;
            Dictionary<ObjectType, Dictionary<int, BaseViewNode>> retServiceDic;
            // The service ID is passed separately, so the service ID inside identityGuid is
            // ignored; callers here pass 0 for cloud-level nodes.
            if (this.AllNodeDic != null && this.AllNodeDic.Count > 0 && this.AllNodeDic.TryGetValue(serviceID, out retServiceDic))
            {
                if (retServiceDic.TryGetValue(identityGuid.TypeID, out retNodeDic))
                {
                    if (retNodeDic.ContainsKey(identityGuid.ID))
                    {
                        return retNodeDic[identityGuid.ID];
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// 根据类型找节点
        /// </summary>
        /// <param name="objectType"></param>
        /// <returns></returns>
        public List<BaseViewNode> GetNode(ObjectType objectType, int serviceID, bool isSub = true)
        {
            // Never returns null; an empty list means nothing matched.
            List<BaseViewNode> nodeList = new List<BaseViewNode>();

            if (this.AllNodeDic != null && this.AllNodeDic.Count > 0)
            {
                Dictionary<int, BaseViewNode> retNodeDic;
                Dictionary<ObjectType, Dictionary<int, BaseViewNode>> retServiceDic;

                // With isSub false only the exact type's bucket is returned; with true every
                // bucket whose type derives from objectType is merged.
                if (!isSub)
                {
                    if (this.AllNodeDic.TryGetValue(serviceID, out retServiceDic))
                    {
                        if (retServiceDic.TryGetValue(objectType, out retNodeDic))
                        {
                            // The projection copies the values into a new list, so the caller may
                            // change it without touching the index.
                            return retNodeDic.Values.Select(c => { return c; }).ToList();
                        }
                    }
                }
                else
                {
                    // In the subtype branch the result order follows the enumeration order of the
                    // type buckets.
                    if (this.AllNodeDic.TryGetValue(serviceID, out retServiceDic))
                    {
                        foreach (var item in retServiceDic)
                        {
                            // The status timer calls this with isSub true to pick up a service
                            // node of any DeviceServer subtype.
                            if (BaseObject.IsSubclassOf(item.Key, objectType))
                            {
                                nodeList.AddRange(item.Value.Values.Select(c => { return c; }).ToList());
                            }
                        }
                    }

                }
            }

            return nodeList;
        }

        /// <summary>
        /// 设置与记录相关的树结点为焦点
        /// </summary>
        /// <param name="record"></param>
        public void SetFocusNode(DeviceInfoRecord record)
        {
            // A null record is ignored; records whose node is not indexed also leave the focus
            // unchanged.
            if (record == null)
                return;
            Dictionary<int, BaseViewNode> retNodeDic;

            Dictionary<ObjectType, Dictionary<int, BaseViewNode>> retServiceDic;
            // The service ID comes from the record's device, while type and ID come from the
            // record itself.
            if (this.AllNodeDic.TryGetValue(record.Device.Identity.ServiceID, out retServiceDic))
            {
                if (retServiceDic.TryGetValue(record.ObjectType, out retNodeDic))
                {
                    if (retNodeDic.ContainsKey(record.ID))
                    {
                        // Only IsActived is set; no other node is cleared here.
                        retNodeDic[record.ID].IsActived = true;
                    }
                }
            }
        }

        /// <summary>
        /// 得到绑定点
        /// </summary>
        /// <returns></returns>
        private void GetBindServicePoint(Action callBack)
        {
            // A new set is made on each call, so bindings from an earlier operator do not carry
            // over.
            this.BindServicePoint = new HashSet<IdentityGUID>();
            // Administrators and the no-connection case skip the query, which leaves the set empty
            // and so disables pruning later.
            if (this.Communication != null && this.Communication.CurrentOperator.TypeID != (int)ObjectType.Administrator)
            {
                // Reads the bound types and IDs for the current operator, using the operator's
                // type ID and ID as the filter values.
                string cmdMsg = string.Format("select BindTypeID,BindID from BindingService where TypeID = {0} and ID = {1}"
                    , this.Communication.CurrentOperator.TypeID, this.Communication.CurrentOperator.ID);

                // The callback fills the set from the query result and only then continues the
                // load.
                CloudCmdHelper.Cmd0x0008(dataTable =>
                {
                    if (dataTable != null && dataTable.Rows.Count > 0)
                    {
                        ObjectType type;
                        int id;
                        foreach (DataRow item in dataTable.Rows)
                        {
                            // Each row gives one bound point as a type and an ID, converted
                            // through DBHelper.
                            type = DBHelper.GetData<ObjectType>(item["BindTypeID"]);
                            id = DBHelper.GetData<int>(item["BindID"]);

                            this.BindServicePoint.Add(new IdentityGUID(type, id));
                        }
                    }

                    // Called whether or not rows came back, so the load carries on even if the
                    // query returned nothing.
                    callBack();
                }, cmdMsg);
            }
            else
            {
                callBack();
            }
        }

        /// <summary>
        /// 根据指定绑定点过滤多余结点
        /// </summary>
        private void FilterNodeByBindPoint(HashSet<IdentityGUID> filterPoint)
        {
            // For each bound point, its siblings that are not bound and hold no bound node, are
            // tree objects and are not service groups are removed, after it and then before it.
            // The same rule is then applied at each level up through its parents, so only the
            // branches leading to bound points stay.
            if (filterPoint != null)
            {
                // 绑定的节点，以及其下有绑定节点的上级节点都要保留（递归时filterPoint只有一个节点）
                Func<BaseViewNode, bool> isBound = n => this.BindServicePoint.Contains(n.Identity) || n.FindChildrenAll(d => this.BindServicePoint.Contains(d.Identity));
                // A copy of the set is walked, so removals made during pruning do not change the
                // list being iterated.
                List<IdentityGUID> ids = filterPoint.ToList();
                ids.ForEach(c =>
                {
                    // Bound points are looked up under service ID 0; a point not found there is
                    // skipped, together with the pruning of its parents.
                    BaseViewNode index = this.GetNode(new IdentityGUID(c.TypeID, c.ID), 0);
                    if (index != null)
                    {
                        // Keeps removing the next sibling while it qualifies; the loop stops at
                        // the first sibling that is bound, holds a bound node, is not a tree
                        // object, or is the unassigned group.
                        while (index.Next != null && !isBound(index.Next) && BaseObject.IsTreeObjectOf(index.Next.Identity.TypeID)
                        && index.Next.Identity.TypeID != ObjectType.NoDistributionGroup)
                        {
                            // Children are removed from the index before their parent so none of
                            // them stays findable through GetNode.
                            if (index.Next.Items != null)
                            {
                                // The counter is decreased and increased on each step, so it stays
                                // at 0 and every pass removes the first remaining child until
                                // Items is empty.
                                for (int i = 0; i < index.Next.Items.Count; i--, i++)
                                {
                                    this.RemoveNode(index.Next.Items[i].Identity);
                                }
                            }
                            // Removing the sibling makes Next point to the following one, so the
                            // loop condition is checked again on a new node.
                            this.RemoveNode(index.Next.Identity);
                        }

                        // The same sweep runs towards the front of the list, starting from the
                        // bound point.
                        while (index.Preview != null && !isBound(index.Preview)
                        && BaseObject.IsTreeObjectOf(index.Preview.Identity.TypeID) && index.Preview.Identity.TypeID != ObjectType.NoDistributionGroup)
                        {
                            if (index.Preview.Items != null)
                            {
                                for (int i = 0; i < index.Preview.Items.Count; i--, i++)
                                {
                                    this.RemoveNode(index.Preview.Items[i].Identity);
                                }
                            }
                            // After each removal Preview moves to the sibling before, until a kept
                            // node or the start of the list is reached.
                            this.RemoveNode(index.Preview.Identity);
                        }
                    }
                    // Unbound siblings the sweeps above did not reach are removed with their
                    // children, then the parent is filtered so that the pruning continues one
                    // level up.
                    if (index != null && index.Parent != null)
                    {
                        // This pass catches unbound siblings not adjacent to the bound point, such
                        // as those beyond a non-tree sibling where the sweeps stopped.
                        if (index.Parent.Items != null)
                        {
                            // Iterates over a copy because RemoveNode takes items out of this same
                            // collection.
                            foreach (var item in index.Parent.Items.ToList())
                            {
                                // isBound checks against the full BindServicePoint set, so during
                                // recursion a sibling that leads to any bound point is still kept.
                                if (item.Identity.TypeID != ObjectType.NoDistributionGroup && !isBound(item) && BaseObject.IsTreeObjectOf(item.Identity.TypeID))
                                {
                                    if (item.Items != null)
                                        item.Items.ToList().ForEach(child => this.RemoveNode(child.Identity));
                                    this.RemoveNode(item.Identity);
                                }
                            }
                        }
                        // Recursion climbs one level per call and stops at the root, whose Parent
                        // is null.
                        this.FilterNodeByBindPoint(new HashSet<IdentityGUID>() { index.Parent.Identity });
                    }
                });
            }
        }
        #endregion

        #region 功能方法
        /// <summary>
        /// 根据父容器节点和父容器对象和解析函数，加载树节点
        /// </summary>
        /// <param name="parentNode"></param>
        /// <param name="container"></param>
        private void LoadTreeNode(BaseViewNode parentNode, Container container, Action resultAction)
        {
            // The type set passed with the query covers video devices. It
            // is the only difference from LoadTreeNodeV2 apart from which command is used and
            // whether nodes are expanded.
            CloudCmdHelper.Cmd0x000D((resultCode, objDic) =>
            {
                // On failure or an empty reply resultAction still runs, so the caller's chain
                // always continues.
                if (CloudResultCodeHelper.IsOK(resultCode))
                {
                    if (objDic != null && objDic.Count > 0)
                    {
                        // The reply groups objects in lists under keys; they are merged into one
                        // list in dictionary order.
                        var objList = objDic.SelectMany(c => { return c.Value; }).ToList();

                        // Children are added one at a time, each waiting for its own subtree
                        // before the next starts.
                        CommFunction.AsynForeachList<BaseObject>(objList,
                             (item, nextAction) =>
                             {
                                 {
                                     // Each node is indexed before being added to the parent, so
                                     // it can be found as soon as it shows.
                                     NormalViewNode node = new NormalViewNode(item, parentNode, ServiceNode);
                                     AddNode(node);
                                     parentNode.Items.Add(node);
                                     ServiceNode.Hint = string.Format("（正在加载“{0}”的数据...）", node.NodeName);
                                     parentNode.OnPropertyChanged("Items");
                                     parentNode.OnPropertyChanged("HasItems");
                                     container.OnPropertyChanged("Items");
                                     container.OnPropertyChanged("HasItems");
                                     // Parents are expanded during this load, so the cloud subtree
                                     // starts open.
                                     parentNode.IsExpanded = true;
                                     // Only tree-type containers are walked further; other objects
                                     // become leaf nodes.
                                     if (BaseObject.IsTreeObjectOf(item.ObjectType))
                                     {
                                         if (item is Container)
                                         {
                                             LoadTreeNode(node, item as Container, () => { nextAction(); });
                                         }
                                         else
                                         {
                                             nextAction();
                                         }

                                     }
                                     else
                                     {
                                         nextAction();
                                     }
                                 }
                             },
                             () =>
                             {
                                 resultAction();
                             });
                    }
                    else
                    {
                        // An empty container ends its branch at once.
                        resultAction();
                    }
                }
                else
                {
                    // A failed query for one container ends only that branch; loading of its
                    // siblings continues.
                    resultAction();
                }
            }, container.Identity, new HashSet<ObjectType>() { ObjectType.Video });
        }

        /// <summary>
        /// Same recursive load as the private LoadTreeNode, used for device-service subtrees: it
        /// uses a different query without a type set, and collapses parents instead of expanding
        /// them.
        /// </summary>
        private void LoadTreeNodeV2(NormalViewNode parentNode, Container container, Action resultAction)
        {
            // The callback must end in resultAction on every path so the device-service loop in
            // LoadTreeNode can move to its next item.
            CloudCmdHelper.Cmd0x000C((resultCode, objDic) =>
            {
                if (CloudResultCodeHelper.IsOK(resultCode))
                {
                    if (objDic != null && objDic.Count > 0)
                    {
                        var objList = objDic.SelectMany(c => { return c.Value; }).ToList();

                        CommFunction.AsynForeachList<BaseObject>(objList,
                             (item, nextAction) =>
                             {
                                 NormalViewNode node = new NormalViewNode(item, parentNode, ServiceNode);
                                 AddNode(node);
                                 parentNode.Items.Add(node);
                                 ServiceNode.Hint = string.Format("（正在加载“{0}”的数据...）", node.NodeName);
                                 parentNode.OnPropertyChanged("Items");
                                 parentNode.OnPropertyChanged("HasItems");
                                 container.OnPropertyChanged("Items");
                                 container.OnPropertyChanged("HasItems");
                                 // Collapsing on each child keeps device-service subtrees closed
                                 // after loading.
                                 parentNode.IsExpanded = false;
                                 if (BaseObject.IsTreeObjectOf(item.ObjectType))
                                 {
                                     if (item is Container)
                                     {
                                         // Recurses with this method again, so the whole
                                         // device-service subtree stays collapsed.
                                         LoadTreeNodeV2(node, item as Container, () => { nextAction(); });
                                     }
                                     else
                                     {
                                         nextAction();
                                     }

                                 }
                                 else
                                 {
                                     nextAction();
                                 }
                             },
                             () =>
                             {
                                 resultAction();
                             });
                    }
                    else
                    {
                        resultAction();
                    }
                }
                else
                {
                    resultAction();
                }
            }, container.Identity);
        }

        /// <summary>
        /// 添加树结点
        /// </summary>
        private void AddNode(BaseViewNode addNode)
        {
            // Stores a node in the three-level index keyed by its identity's service ID, its type
            // and its data object's ID.
            Dictionary<int, BaseViewNode> dic;
            Dictionary<ObjectType, Dictionary<int, BaseViewNode>> serviceDic;
            // The lock covers both the index change and the events raised from it, so handlers run
            // while it is held.
            lock (this.NodeDicLock)
            {
                //判断服务是否存在
                if (this.AllNodeDic.TryGetValue(addNode.Identity.ServiceID, out serviceDic))
                {
                    //判断树类型是否存在
                    if (serviceDic.TryGetValue((ObjectType)addNode.TypeID, out dic))
                    {
                        //判断结点是否已经添加这里主要于云系统的防错工作
                        if (!dic.ContainsKey(addNode.Data.ID))
                        {
                            // A node whose ID is already present in its bucket is not stored
                            // again, but its events are still hooked below.
                            dic.Add(addNode.Data.ID, addNode);
                        }
                    }
                    else
                    {
                        // A new type bucket is created on first sight of a type within an existing
                        // service.
                        serviceDic.Add((ObjectType)addNode.TypeID, new Dictionary<int, BaseViewNode>() { { addNode.Data.ID, addNode } });
                    }

                    // Hooks drag-drop and check-change so they reach this class's handlers; this
                    // happens only when the service bucket already exists.
                    addNode.NodeDrop += OnNodeDropProcess;
                    addNode.CheckedChanged += this.OnNodeCheckChanged;
                    this.OnNodeAdded(new TreeNodeEventArgs(addNode));

                    // The menu is reloaded on the root after each add, for the current module of
                    // the main window.
                    if (LKFrameworkWindow.CurrentControl != null)
                    {
                        NormalViewNode.LoadMenu(Single.ServiceNode, (int)LKFrameworkWindow.CurrentControl.CurrentModuleType, true);
                    }
                }
                //服务不存在
                else
                {
                    // The first node of a new service creates its bucket; this branch raises no
                    // NodeAdded and hooks no node events.
                    dic = new Dictionary<int, BaseViewNode>();
                    serviceDic = new Dictionary<ObjectType, Dictionary<int, BaseViewNode>>();
                    dic.Add(addNode.Data.ID, addNode);
                    serviceDic.Add((ObjectType)addNode.TypeID, dic);
                    // The service ID comes from the node's identity, matching the key RemoveNode
                    // and GetNode use.
                    this.AllNodeDic.Add(addNode.Identity.ServiceID, serviceDic);

                    if (LKFrameworkWindow.CurrentControl != null)
                    {
                        NormalViewNode.LoadMenu(Single.ServiceNode, (int)LKFrameworkWindow.CurrentControl.CurrentModuleType, true);
                    }
                }
            }
        }

        /// <summary>
        /// 删除树结点
        /// </summary>
        private void RemoveNode(IdentityGUID identityGuid)
        {
            // Does nothing when the identity is not indexed, so repeated removal is harmless.
            Dictionary<int, BaseViewNode> dic;
            Dictionary<ObjectType, Dictionary<int, BaseViewNode>> serviceDic;
            lock (this.NodeDicLock)
            {
                //当前结点是否存在于树中
                if (this.AllNodeDic.TryGetValue(identityGuid.ServiceID, out serviceDic))
                {
                    // The identity's own service ID is used here, unlike GetNode(IdentityGUID,
                    // int), which takes it as an argument.
                    if (serviceDic.TryGetValue(identityGuid.TypeID, out dic) && dic.ContainsKey(identityGuid.ID))
                    {
                        //删除结点
                        if (dic[identityGuid.ID].Parent != null)
                        {
                            // The node is detached from its parent in the tree before the index
                            // entry goes away.
                            dic[identityGuid.ID].Parent.RemoveNode(dic[identityGuid.ID]);
                        }

                        // NodeRemove is raised while the node is still indexed, so handlers can
                        // still look it up.
                        this.OnNodeRemove(new TreeNodeEventArgs(dic[identityGuid.ID]));

                        // The entry is removed last; the type and service buckets remain even when
                        // empty.
                        dic.Remove(identityGuid.ID);
                    }
                }
            }
        }

        /// <summary>
        /// 改变树结点
        /// </summary>
        private void ChangedNode(BaseObject oldObject, BaseObject newObject)
        {
            // Updates the existing node in place using the new object's service, type and ID;
            // nothing happens if it is not indexed.
            Dictionary<int, BaseViewNode> dic;
            Dictionary<ObjectType, Dictionary<int, BaseViewNode>> serviceDic;
            lock (this.NodeDicLock)
            {
                //当前结点是否存在于树中
                if (this.AllNodeDic.TryGetValue(newObject.Identity.ServiceID, out serviceDic))
                {
                    // Both the refresh handler and this method check that the node exists before
                    // it is changed.
                    if (serviceDic.TryGetValue(newObject.ObjectType, out dic) && dic.ContainsKey(newObject.ID))
                    {
                        // Name, data wrapper and object are all replaced so every view of the node
                        // shows the new object.
                        dic[newObject.ID].NodeName = newObject.Name;
                        dic[newObject.ID].Data = BaseDataNode.NewDataNode(newObject);
                        dic[newObject.ID].ObjectInfo = newObject;
                        this.OnNodeChanged(new TreeNodeChangedEventArgs(oldObject, newObject));
                    }
                }
            }
        }

        /// <summary>
        /// 结点已经被拖拽放置
        /// </summary>
        /// <param name="e"></param>
        private void OnNodeDropProcess(TreeNodeDropEventArgs e)
        {
            // Drops without a drag object are ignored.
            if (e.DragObject == null)
                return;

            DragDropHandlerType handerType = e.DragObject.DragDropHandler;

            // Only move drops are acted on; other handler types do nothing here.
            if (handerType == DragDropHandlerType.Move)
            {
                this.MoveNodeDropProcess(e);
            }
        }

        /// <summary>
        /// Asks the user to confirm moving a device service to the drop target and then sends the
        /// move command; no node is moved in the tree here.
        /// </summary>
        private void MoveNodeDropProcess(TreeNodeDropEventArgs e)
        {
            // With no card services loaded, a drop does nothing and shows no message.
            if (ServiceDic != null && ServiceDic.Count > 0)
            {
                NormalViewNode source = e.DragObject.DragRecord as NormalViewNode;
                NormalViewNode target = e.DropNode as NormalViewNode;

                YKTService service;

                // The source's service ID selects the card service named in the confirmation text.
                if (ServiceDic.TryGetValue(source.ObjectInfo.ServiceID, out service))
                {
                    BaseObject sourceObject = source.ObjectInfo;
                    BaseObject targetObject = target.ObjectInfo;

                    // The message text takes the service name first and the target name second.
                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1332), service.Name, targetObject.Name),
                          MessageBoxButtons.YesNO, (dialogResult) =>
                          {
                              // Only a Yes answer sends the command; the reply is only checked for
                              // an error message.
                              if (dialogResult == DialogResultEx.Yes)
                              {
                                  //实时发送命令
                                  CloudCmdHelper.Cmd0x5009((resultCode) =>
                                      {
                                          if (!CloudResultCodeHelper.IsOK(resultCode))
                                          {
                                              MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1318), LanguageManager.GetString(resultCode)));
                                          }
                                      }, sourceObject, targetObject, service);
                              }
                          });
                }
                else
                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1333)));
            }
        }
        #endregion

        #region 事件处理方法
        /// <summary>
        /// Communication_MessageBagReceived
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Communication_MessageBagReceived(object sender, Selnetix.Communication.MessageBagEventArgs<CloudMessageHead, CloudMessageBag> e)
        {
            // Dispatches server push messages by message ID; unknown IDs are ignored.
            if (e.MessageBag != null)
            {
                switch (e.MessageBag.Head.MsgID)
                {
                    // Add: the first data item is the new object, the second the identity of its
                    // parent node.
                    case CloudMessageID.Cloud_0x0000F001:
                        //增加节点
                        if (e.MessageBag.MessageData.Count > 0)
                        {
                            BaseObject baseObj = e.MessageBag.MessageData[0] as BaseObject;
                            // The parent identity is read at index 1 after a check for at least
                            // one item.
                            IdentityGUID parentGUID = (IdentityGUID)e.MessageBag.MessageData[1];
                            Dictionary<int, BaseViewNode> retNodeDic;
                            Dictionary<ObjectType, Dictionary<int, BaseViewNode>> retServiceDic;
                            // The node is created only for tree objects whose parent is already
                            // indexed; other adds are dropped.
                            if (BaseObject.IsTreeObjectOf(baseObj.ObjectType) && this.AllNodeDic.TryGetValue(parentGUID.ServiceID, out retServiceDic)
                                && retServiceDic.TryGetValue(parentGUID.TypeID, out retNodeDic) && retNodeDic.ContainsKey(parentGUID.ID))
                            {
                                NormalViewNode node = null;
                                node = new NormalViewNode(baseObj, retNodeDic[parentGUID.ID], this.ServiceNode);
                                // The node is added to its parent in the tree first, then indexed
                                // through AddNode, which raises NodeAdded.
                                retNodeDic[parentGUID.ID].AddNode(node);
                                this.AddNode(node);
                            }
                        }

                        break;

                    case CloudMessageID.Cloud_0x0000F002:
                        //删除节点
                        if (e.MessageBag.MessageData.Count > 0)
                        {
                            // Delete: the only data item is the identity of the node to remove.
                            IdentityGUID identityGUID = (IdentityGUID)e.MessageBag.MessageData[0];

                            Dictionary<int, BaseViewNode> retNodeDic;
                            Dictionary<ObjectType, Dictionary<int, BaseViewNode>> retServiceDic;
                            // Nodes without a parent are not removed by this message.
                            if (BaseObject.IsTreeObjectOf(identityGUID.TypeID) && this.AllNodeDic.TryGetValue(identityGUID.ServiceID, out retServiceDic)
                                && retServiceDic.TryGetValue(identityGUID.TypeID, out retNodeDic) && retNodeDic.ContainsKey(identityGUID.ID) && retNodeDic[identityGUID.ID].Parent != null)
                            {
                                BaseViewNode parentNode = (retNodeDic[identityGUID.ID]).Parent;

                                // The identity is also dropped from the parent object's child list
                                // so the data model matches the tree.
                                if (parentNode.ObjectInfo is Container)
                                {
                                    (parentNode.ObjectInfo as Container).Childs.Remove(identityGUID);
                                }

                                // The node is detached from its parent before RemoveNode updates
                                // the index and raises NodeRemove.
                                parentNode.RemoveNode(retNodeDic[identityGUID.ID]);
                                this.RemoveNode(identityGUID);
                            }
                        }

                        break;

                    case CloudMessageID.Cloud_0x0000F003:
                        //刷新节点
                        if (e.MessageBag.MessageData.Count > 1)
                        {
                            // Refresh: the old object comes first, the new one second; both must
                            // be present.
                            BaseObject oldObject = e.MessageBag.MessageData[0] as BaseObject;
                            BaseObject newObject = e.MessageBag.MessageData[1] as BaseObject;
                            Dictionary<int, BaseViewNode> nodeDic;
                            Dictionary<ObjectType, Dictionary<int, BaseViewNode>> retServiceDic;
                            // The lookup uses the new object's identity, so the node must already
                            // be indexed under it.
                            if (oldObject != null && newObject != null && BaseObject.IsTreeObjectOf(newObject.ObjectType)
                             && this.AllNodeDic.TryGetValue(newObject.Identity.ServiceID, out retServiceDic)
                                && retServiceDic.TryGetValue(newObject.ObjectType, out nodeDic) && nodeDic.ContainsKey(newObject.ID))
                            {
                                // ChangedNode raises NodeChanged with both objects so listeners
                                // can compare them.
                                this.ChangedNode(oldObject, newObject);
                            }
                        }

                        break;

                    case CloudMessageID.Cloud_0x0000F005:
                        //节点移动
                        if (e.MessageBag.MessageData.Count > 1)
                        {
                            // Move: the first item is the moved object, the second the new parent.
                            var source = e.MessageBag.MessageData[0] as BaseObject;
                            var target = e.MessageBag.MessageData[1] as BaseObject;

                            // The source is always looked up as a DeviceServer node by its ID
                            // under its own service ID.
                            var sourceNode = this.GetNode(new IdentityGUID(ObjectType.DeviceServer, source.ID, source.ServiceID), source.ServiceID);
                            // The target is found from its own object identity, under its own
                            // service ID.
                            var targetNode = this.GetNode(target);
                            if (sourceNode != null && targetNode != null)
                            {
                                // The node keeps its index entry; only its place in the tree
                                // changes.
                                sourceNode.Parent.RemoveNode(sourceNode);
                                targetNode.AddNode(sourceNode);

                                // Change notifications are raised by hand so both old and new
                                // positions redraw.
                                sourceNode.OnPropertyChanged("Items");
                                sourceNode.OnPropertyChanged("HasItems");
                                targetNode.OnPropertyChanged("Items");
                                targetNode.OnPropertyChanged("HasItems");
                                sourceNode.OnPropertyChanged("LastItemHeight");
                                sourceNode.OnPropertyChanged("LastItemAlignment");

                            }
                        }
                        break;

                    case CloudMessageID.Cloud_0x0000F006:
                        //抓拍
                        if (e.MessageBag.MessageData.Count > 0)
                        {
                            // The list of card records is passed straight to ActualTimeState
                            // listeners.
                            List<SwingCardInfo> terminalServices = e.MessageBag.MessageData[0] as List<SwingCardInfo>;
                            OnActualTimeState(terminalServices);
                        }
                        break;
                }
            }
        }
        #endregion

        #region 其他
        /// <summary>
        /// 节点设备树开始加载
        /// </summary>
        public event EventHandler BeginLoading;

        /// <summary>
        /// 节点设备树加载完成
        /// </summary>
        public event EventHandler EndLoading;

        /// <summary>
        /// 节点添加
        /// </summary>
        public event EventHandler<TreeNodeEventArgs> NodeAdded;

        /// <summary>
        /// 节点删除
        /// </summary>
        public event EventHandler<TreeNodeEventArgs> NodeRemove;

        /// <summary>
        /// 节点改变
        /// </summary>
        public event EventHandler<TreeNodeChangedEventArgs> NodeChanged;

        /// <summary>
        /// 手动抓拍传图片协议
        /// </summary>
        public event CaptureHandler CaptureNotify;

        /// <summary>
        /// 节点实时状态
        /// </summary>
        public event DeviceActualTimeStateHandlerV2 ActualTimeState;

        /// <summary>
        /// 节点被勾选状态改变
        /// </summary>
        public event EventHandler NodeCheckChanged;

        /// <summary>
        /// Each On method checks for subscribers first, so raising with none attached does nothing.
        /// </summary>
        protected virtual void OnBeginLoading()
        {
            if (this.BeginLoading != null)
            {
                this.BeginLoading(this, new EventArgs());
            }
        }

        protected virtual void OnEndLoading()
        {
            if (this.EndLoading != null)
            {
                this.EndLoading(this, new EventArgs());
            }
        }

        protected virtual void OnNodeAdded(TreeNodeEventArgs e)
        {
            if (NodeAdded != null)
            {
                NodeAdded(this, e);
            }
        }

        protected virtual void OnNodeRemove(TreeNodeEventArgs e)
        {
            if (NodeRemove != null)
            {
                NodeRemove(this, e);
            }
        }

        protected virtual void OnNodeChanged(TreeNodeChangedEventArgs e)
        {
            if (NodeChanged != null)
            {
                NodeChanged(this, e);
            }
        }

        /// <summary>
        /// Passes the record list through unchanged; a null list from the message is passed on as
        /// null.
        /// </summary>
        protected virtual void OnActualTimeState(List<SwingCardInfo> e)
        {
            if (ActualTimeState != null)
            {
                ActualTimeState(e);
            }
        }

        protected virtual void OnCaptureNotify(CaptureEventArgs e)
        {
            if (CaptureNotify != null)
            {
                CaptureNotify(e);
            }
        }

        /// <summary>
        /// Forwards the original sender, so listeners see the node whose check state changed rather
        /// than this helper.
        /// </summary>
        protected virtual void OnNodeCheckChanged(object sender, EventArgs e)
        {
            if (this.NodeCheckChanged != null)
            {
                this.NodeCheckChanged(sender, e);
            }
        }

        /// <summary>
        /// Only AddNode, RemoveNode and ChangedNode take this lock; the lookup methods read
        /// AllNodeDic without it.
        /// </summary>
        private object NodeDicLock = new object();

        #endregion

        #region 定时连接服务
        /// <summary>
        /// Created once by StartTime and kept for the life of the singleton.
        /// </summary>
        private System.Timers.Timer m_Timer;

        /// <summary>
        /// Called after each completed load, but the null check means only the first call creates
        /// and starts a timer.
        /// </summary>
        private void StartTime()
        {
            if (m_Timer == null)
            {
                m_Timer = new System.Timers.Timer();
                // The status check runs every 5000 ms, that is every five seconds.
                m_Timer.Interval = 5000;
                m_Timer.Elapsed += m_Timer_Elapsed;
                m_Timer.Start();
            }
        }

        void m_Timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Sends the IDs of all known card services and receives, as the first data item, the
            // set of those currently online.
            CloudCmdHelper.Cmd0x0002(rndMsg =>
                 {
                     // Any failed or empty reply only writes a log entry; node states stay as they
                     // were.
                     if (rndMsg != null && CloudResultCodeHelper.IsOK(rndMsg.Head.ResultCode) && rndMsg.MessageData.Count > 0)
                     {
                         if (rndMsg.MessageData.Count > 0)
                         {
                             //更新服务在线
                             HashSet<int> serviceIDList = rndMsg.MessageData[0] as HashSet<int>;
                             List<BaseViewNode> service, person;
                             // First marks every service's first DeviceServer node and first
                             // personnel node Offline, so a service missing from the reply ends up
                             // offline.
                             foreach (var item in this.ServiceDic)
                             {
                                 service = this.GetNode(ObjectType.DeviceServer, item.Key, true);
                                 person = LKPersonnelTreeHelper.Single.GetNode(ObjectType.Personnel, item.Key, true);

                                 if (service != null && service.Count > 0)
                                 {
                                     service[0].NodeState = TreeNodeState.Offline;
                                 }

                                 if (person != null && person.Count > 0)
                                 {
                                     person[0].NodeState = TreeNodeState.Offline;
                                 }
                             }
                             // Then marks Online only the services in the reply; with services 3
                             // and 7 known and only 7 returned, service 3 ends Offline and 7
                             // Online.
                             foreach (int serviceID in serviceIDList)
                             {
                                 service = this.GetNode(ObjectType.DeviceServer, serviceID, true);
                                 person = LKPersonnelTreeHelper.Single.GetNode(ObjectType.Personnel, serviceID, true);

                                 if (service != null && service.Count > 0)
                                 {
                                     service[0].NodeState = TreeNodeState.Online;
                                 }

                                 if (person != null && person.Count > 0)
                                 {
                                     person[0].NodeState = TreeNodeState.Online;
                                 }
                             }
                         }
                     }
                     else
                     {
                         // Logged whenever the reply is missing, failed or carries no data.
                         Log.WriteLog(string.Format("获取所有一卡通服务成功 但未找到一卡通服务信息"), LogLevel.Error);
                     }
                 }, new HashSet<int>(ServiceDic.Keys.ToList()));
        }
        #endregion
    }
}
