/*
 * Keeps one shared device tree for the client window: it builds the tree from the server, indexes
 * each node added through AddNode by object type and ID, and keeps the tree current from server
 * notifications. Loading runs off the caller's thread. It requests the server root, then walks
 * containers depth-first through asynchronous callbacks. When the walk ends it sends the
 * online-state queries and raises EndLoading. Each indexed node routes its drop events here, where
 * search results, persons or tree nodes dropped on a device node become device objects, dialogs or
 * commands. AllNodeDic is the shared state read by every lookup; AddNode, RemoveNode and
 * ChangedNode change it under NodeDicLock.
 */
using AForge.Video.DirectShow;
using Selnetix.Communication;
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.Config;
using Selnetix.Controls;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.Search;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;
using Selnetix.YKT.Windows.Helper;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// 设备树辅助类
    /// </summary>
    public class DeviceTreeHelper
    {
        #region 变量
        /// <summary>
        /// 单例对象
        /// </summary>
        private static DeviceTreeHelper m_Single = null;

        /// <summary>
        /// 树缓存锁
        /// </summary>
        private object NodeDicLock = new object();

        /// <summary>
        /// 树对象
        /// </summary>
        private BaseTreeView m_TreeView = null;
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        private DeviceTreeHelper()
        {
        }
        #endregion

        #region 新增属性
        /// <summary>
        /// 获取单例对象
        /// </summary>
        public static DeviceTreeHelper Single
        {
            // Creates the instance lazily on first access and gives it an empty index, so lookups
            // made before any load find nothing rather than failing on a null dictionary.
            get
            {
                if (m_Single == null)
                {
                    m_Single = new DeviceTreeHelper();
                    m_Single.AllNodeDic = new Dictionary<ObjectType, Dictionary<int, BaseViewNode>>();

                    // The notification handler is attached only here, during the first access, and
                    // only when YKTCmdHelper.Communication is not null at that moment. Otherwise
                    // this instance receives no add, remove, change or state notifications for the
                    // rest of its life.
                    if (m_Single.Communication != null)
                    {
                        m_Single.Communication.MessageBagReceived += m_Single.Communication_MessageBagReceived;
                    }
                }

                return m_Single;
            }
        }

        /// <summary>
        /// 获取是否加载完成
        /// </summary>
        public bool IsFinished { get; protected set; }

        /// <summary>
        /// 获取或设置当前设备界面
        /// </summary>
        public TreeControl CurrentTreeCtr { get; set; }

        /// <summary>
        /// 获取或设置树列
        /// </summary>
        public System.Windows.Controls.ColumnDefinition TreeColumn { get; set; }

        /// <summary>
        /// 获取或设置内容列
        /// </summary>
        public System.Windows.Controls.ColumnDefinition ContentColumn { get; set; }

        /// <summary>
        /// 获取或设置分隔条
        /// </summary>
        public System.Windows.Controls.GridSplitter DevGridSplitter { get; set; }

        /// <summary>
        /// 获取或设置树对象
        /// </summary>
        public BaseTreeView TreeView
        {
            get { return m_TreeView; }
            set { m_TreeView = value; }
        }

        /// <summary>
        /// 获取或设置显示的节点类型 为空时显示所有
        /// </summary>
        public HashSet<ObjectType> DisplayNodeTypes { get; set; }

        /// <summary>
        /// 获取或设置树模式
        /// </summary>
        public TreeMode Mode { get; set; }

        /// <summary>
        /// 获取或设置根节点对象
        /// </summary>
        public ServiceViewNode ServiceNode { get; set; }

        /// <summary>
        /// 获取所有节点
        /// </summary>
        public Dictionary<ObjectType, Dictionary<int, BaseViewNode>> AllNodeDic { get; private set; }

        /// <summary>
        /// 获取通讯
        /// </summary>
        public YKTCommunication Communication
        {
            // Read through on every access, so it reflects whatever YKTCmdHelper holds at the
            // time; Single uses it to subscribe, and LoadTreeNode passes it to the new
            // ServiceViewNode.
            get { return YKTCmdHelper.Communication; }
        }

        /// <summary>
        /// 获取或设置全屏Border
        /// </summary>
        public System.Windows.Controls.Border FullBorder { get; set; }
        #endregion

        #region 公共方法
        /// <summary>
        /// 加载设备树
        /// </summary>
        public void LoadTreeNode()
        {
            // Reset before the background work starts, so callers that check IsFinished see false
            // for the whole load. It turns true only in the completion action of the container
            // walk.
            IsFinished = false;
            
            // The index is replaced, not cleared: nodes from a previous load are no longer
            // reachable through the lookups. Lookups made while loading see only the nodes added
            // so far.
            AllNodeDic = new Dictionary<ObjectType, Dictionary<int, BaseViewNode>>();
            // The root request and all follow-up work run outside the calling thread. AddNode and
            // the events it raises run inside the command callbacks, not on the caller's thread.
            Task.Factory.StartNew(() =>
            {
                // The server root is fetched with a fixed identity of type DeviceServer and ID 1. If the
                // reply is null, loading stops, IsFinished stays false and EndLoading is not
                // raised.
                YKTCmdHelper.Cmd0x0006(serviceObj =>
                {
                    if (serviceObj == null)
                    {
                        Log.WriteLog("加载树时获取的服务器对象为空", LogLevel.Error);
                        return;
                    }

                    // ServiceNode is replaced only when the reply arrives, so until then it still
                    // refers to the previous root.
                    ServiceNode = new ServiceViewNode(serviceObj, Communication);
                    // The root's Hint shows a loading text during the walk. Each added node
                    // overwrites it with a progress text, and the completion action clears it.
                    ServiceNode.Hint = LanguageManager.GetString(CommKey.Comm_Key1833);
                    // BeginLoading is raised only after a non-null root has arrived; a null reply
                    // raises neither BeginLoading nor EndLoading.
                    OnBeginLoading();

                    // A container object named by a language string becomes the first child of the
                    // root. It is put into ServiceNode.Items but never passed to AddNode, so
                    // GetNode cannot find it. The server's own children are then loaded beside it,
                    // directly under ServiceNode.
                    BaseObject treeObj = BaseObject.Create(ObjectType.Container);
                    treeObj.Name = LanguageManager.GetString(CommKey.Comm_Key1780);
                    NormalViewNode devicesNode = new NormalViewNode(treeObj, ServiceNode, ServiceNode);

                    ServiceNode.Items.Add(devicesNode);

                    // The root is indexed under its own type and ID and receives the drop and
                    // check handlers like every other node.
                    AddNode(ServiceNode);

                    DeviceServer server = serviceObj as DeviceServer;

                    // This completion action runs once, after the whole recursive walk below the
                    // root has finished, nested containers included.
                    LoadTreeNode(ServiceNode, server, () =>
                        {
                            ServiceNode.Hint = string.Empty;
                            IsFinished = true;
                            
                            // InitDeviceState only sends the state queries; EndLoading is raised
                            // without waiting for their replies, so node states can still change
                            // after EndLoading.
                            InitDeviceState();
                            OnEndLoading();
                        });
                }, new IdentityGUID(ObjectType.DeviceServer, 1, 0));
            });
        }

        /// <summary>
        /// 获取指定类型的节点，会寻找子节点
        /// </summary>
        /// <param name="parentNode">父节点</param>
        /// <param name="objectType">指定类型</param>
        /// <returns>节点列表</returns>
        public List<BaseViewNode> GetSpecifyTypeNodes(BaseViewNode parentNode, ObjectType objectType)
        {
            // Walks depth-first in child order: each child is tested, then its own subtree is
            // searched. A match and the matches below it are therefore all returned, parent before
            // descendants. Example: Area → Device A → Door 1 searched for Door gives [Door 1].
            // parentNode itself is never tested, and a null parent or one without items gives an
            // empty list.
            List<BaseViewNode> nodes = new List<BaseViewNode>();

            if (parentNode != null && parentNode.Items != null && parentNode.Items.Count > 0)
            {
                foreach (var child in parentNode.Items)
                {
                    if (BaseObject.IsSubclassOf((ObjectType)child.TypeID, objectType))
                    {
                        nodes.Add(child);
                    }

                   nodes.AddRange(GetSpecifyTypeNodes(child, objectType));
                }
            }

            return nodes;
        }

        /// <summary>
        /// 根据基础对象获取节点
        /// </summary>
        /// <param name="baseObject">基础对象</param>
        /// <returns></returns>
        public BaseViewNode GetNode(BaseObject baseObject)
        {
            // Two-level lookup: the outer dictionary is keyed by object type, the inner one by ID.
            // A null object, an empty index, or an unknown type or ID gives null. Keys are exact
            // types, so only the object's own ObjectType can find its node.
            Dictionary<int, BaseViewNode> nodeDic;

            if (baseObject != null && AllNodeDic != null && AllNodeDic.Count > 0 &&
                AllNodeDic.TryGetValue(baseObject.ObjectType, out nodeDic) && nodeDic.ContainsKey(baseObject.ID))
            {
                return nodeDic[baseObject.ID];
            }

            return null;
        }

        /// <summary>
        /// 根据IdentityGUID获取节点
        /// </summary>
        /// <param name="identityGuid">标识对象</param>
        /// <returns></returns>
        public BaseViewNode GetNode(IdentityGUID identityGuid)
        {
            // Same two-level lookup as the BaseObject overload, keyed by the identity's TypeID and
            // ID.
            Dictionary<int, BaseViewNode> nodeDic;

            if (AllNodeDic != null && AllNodeDic.Count > 0 && AllNodeDic.TryGetValue(identityGuid.TypeID, out nodeDic)
                && nodeDic.ContainsKey(identityGuid.ID))
            {
                return nodeDic[identityGuid.ID];
            }

            return null;
        }

        /// <summary>
        /// 通过SN号获节点
        /// </summary>
        /// <param name="sn">设备SN号</param>
        /// <returns></returns>
        public BaseViewNode GetNode(string sn)
        {
            // Linear scan over the type groups whose key is a subclass of MJNetDevice or Device.
            // Network devices are matched on MJNetDevice.SerialNumber, and every other node in
            // those groups on MJSerialPortDevice.SerialNumber. The first match in dictionary
            // enumeration order is returned. A null or whitespace sn returns null without
            // scanning.
            if (!string.IsNullOrWhiteSpace(sn) && AllNodeDic != null && AllNodeDic.Count > 0)
            {
                foreach (var item in AllNodeDic)
                {
                    if (BaseObject.IsSubclassOf(item.Key, ObjectType.MJNetDevice) || BaseObject.IsSubclassOf(item.Key, ObjectType.Device))
                    {
                        foreach (var node in item.Value)
                        {
                            if (BaseObject.IsSubclassOf(node.Value.ObjectInfo.ObjectType, ObjectType.MJNetDevice))
                            {
                                if ((node.Value.ObjectInfo as MJNetDevice).SerialNumber == sn)
                                {
                                    return node.Value;
                                }
                            }
                            else if ((node.Value.ObjectInfo as MJSerialPortDevice).SerialNumber == sn)
                            {
                                return node.Value;
                            }
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// 根据类型来获取节点集合
        /// </summary>
        /// <param name="objectType">匹配对象类型</param>
        /// <param name="isSub">是否匹配子级</param>
        /// <returns></returns>
        public List<BaseViewNode> GetNode(ObjectType objectType, bool isSub = true)
        {
            // With isSub false, only the group keyed exactly by objectType is copied, and an
            // absent type gives an empty list. With isSub true, every group whose key passes
            // IsSubclassOf against objectType is appended, in dictionary enumeration order. Both
            // branches return new lists, so callers can change them without touching the index.
            List<BaseViewNode> tmpNodeList = new List<BaseViewNode>();

            if (AllNodeDic != null && AllNodeDic.Count > 0)
            {
                if (!isSub)
                {
                    Dictionary<int, BaseViewNode> nodeDic;

                    if (AllNodeDic.TryGetValue(objectType, out nodeDic))
                    {
                        return nodeDic.Values.Select(c => c).ToList();
                    }
                }
                else
                {
                    foreach (var item in AllNodeDic)
                    {
                        if (BaseObject.IsSubclassOf(item.Key, objectType))
                        {
                            tmpNodeList.AddRange(item.Value.Values.Select(c => c).ToList());
                        }
                    }
                }
            }

            return tmpNodeList;
        }

        /// <summary>
        /// 通过MAC号获节点
        /// </summary>
        /// <param name="mac">设备MAC号</param>
        /// <returns></returns>
        public BaseViewNode GetNodeForMAC(string mac)
        {
            // Only groups keyed by an MJNetDevice subclass are scanned, and the first node whose
            // MAC equals mac by ordinal, case-sensitive comparison is returned. A null mac returns
            // null; an empty mac is compared like any other value.
            if (mac != null && AllNodeDic != null && AllNodeDic.Count > 0)
            {
                foreach (var item in AllNodeDic)
                {
                    if (BaseObject.IsSubclassOf(item.Key, ObjectType.MJNetDevice))
                    {
                        foreach (var node in item.Value)
                        {
                            if ((node.Value.ObjectInfo as MJNetDevice).MAC == mac)
                            {
                                return node.Value;
                            }
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// 设置高亮节点
        /// </summary>
        /// <param name="record">设备记录</param>
        public void SetFocusNode(DeviceInfoRecord record)
        {
            // Marks the node with the record's type and ID as active; an unknown record is
            // ignored. AllNodeDic is non-null here, because Single assigns it before handing out
            // the instance. This method does not reset IsActived on other nodes.
            if (record == null)
            {
                return;
            }

            Dictionary<int, BaseViewNode> nodeDic;
            if (AllNodeDic.TryGetValue(record.ObjectType, out nodeDic) && nodeDic.ContainsKey(record.ID))
            {
                nodeDic[record.ID].IsActived = true;
            }
        }
        #endregion

        #region 私有方法
        /// <summary>
        /// 加载树节点
        /// </summary>
        /// <param name="parentNode">父节点</param>
        /// <param name="container">容器对象</param>
        /// <param name="resultAction">结束事件</param>
        private void LoadTreeNode(BaseViewNode parentNode, Container container, Action resultAction)
        {
            // Requests the children of container and adds the permitted ones below parentNode, one
            // object at a time through AsynForeachList. Each branch below ends in exactly one call
            // of nextAction or resultAction, and that call carries the walk to the next object and
            // finally to the caller's completion action. A failed result code or an empty reply
            // ends this level at once by calling resultAction.
            YKTCmdHelper.Cmd0x0024((resultCode, objDic) =>
            {
                if (YKTResultCodeHelper.IsOK(resultCode))
                {
                    if (objDic != null && objDic.Count > 0)
                    {
                        // objDic groups the returned objects; SelectMany flattens every group into
                        // one list, in the dictionary's enumeration order, before the optional
                        // sort.
                        List<BaseObject> objectList = objDic.SelectMany(c => c.Value).ToList();
                        // Only the first object decides whether sorting happens. Lists headed by
                        // a door type keep the server's order. All other lists
                        // are sorted by StrCmpLogicalW, so "Door2" comes before "Door10".
                        if (!BaseObject.IsSubclassOf(objectList[0].ObjectType, ObjectType.Door))
                        {
                            objectList.Sort((obj1, obj2) =>
                            {
                                return OrderByHelper.StrCmpLogicalW(obj1.Name, obj2.Name);
                            });
                        }

                        CommFunction.AsynForeachList(objectList, (getObject, nextAction) =>
                        {
                            // An object is skipped with nextAction when the user lacks Device
                            // privilege for it or when it is not a tree object. Its whole subtree
                            // is skipped with it, because its children are never requested.
                            if (PrivilegeHelper.Single.CheckPrivilege(ObjectType.Device, getObject.Identity))
                            {
                                if (BaseObject.IsTreeObjectOf(getObject.Identity.TypeID))
                                {
                                    NormalViewNode childNode = null;
                                    
                                    childNode = new NormalViewNode(getObject, parentNode, ServiceNode);
                                    AddNode(childNode);

                                    parentNode.Items.Add(childNode);

                                    // The root's Hint shows each added node's name as loading
                                    // progress; the completion action of the public LoadTreeNode
                                    // clears it.
                                    ServiceNode.Hint = string.Format(LanguageManager.GetString(CommKey.Comm_Key2255), childNode.NodeName);

                                    // Change notifications go to both the view node and the
                                    // container object, so bindings on Items and HasItems refresh
                                    // as nodes arrive one by one.
                                    parentNode.OnPropertyChanged("Items");
                                    parentNode.OnPropertyChanged("HasItems");

                                    container.OnPropertyChanged("Items");
                                    container.OnPropertyChanged("HasItems");

                                    // Only direct children of the root are shown expanded; any
                                    // other parent is set collapsed each time a child is added to
                                    // it.
                                    if (parentNode is ServiceViewNode)
                                    {
                                        parentNode.IsExpanded = true;
                                    }
                                    else
                                    {
                                        parentNode.IsExpanded = false;
                                    }

                                    // Recursion happens only for containers that report children.
                                    // nextAction for this object waits until the nested walk calls
                                    // back, so the order is depth-first and the caller's
                                    // resultAction waits for all descendants. Example: the root
                                    // lists Area A and Area B, and Area A holds Door 1 and Door 2;
                                    // the nodes are added as Area A, Door 1, Door 2, Area B.
                                    if (getObject is Container && (getObject as Container).Childs.Count > 0)
                                    {
                                        LoadTreeNode(childNode, getObject as Container, () =>
                                        {
                                            nextAction();
                                        });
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
                            else
                            {
                                nextAction();
                            }
                        }, () =>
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
            }, container.Identity, new HashSet<ObjectType>());
        }

        /// <summary>
        /// 设置设备状态
        /// </summary>
        private void InitDeviceState()
        {
            // Resets and then queries online state in two chained requests: first for network door
            // devices by IP, then, inside that callback, for video devices by IP. Both replies are
            // keyed by IP, so devices sharing an IP receive the same reply entry.
            if (AllNodeDic != null && AllNodeDic.Count > 0)
            {
                var nodeCollection = from c in AllNodeDic
                                     where BaseObject.IsSubclassOf(c.Key, ObjectType.MJNetDevice)
                                     select c;

                var dicWhere2 = from c in AllNodeDic
                                where BaseObject.IsSubclassOf(c.Key, ObjectType.Video)
                                select c;

                HashSet<string> ipSet = new HashSet<string>();
                if (nodeCollection != null)
                {
                    // nodeList and baseList are built from the same groups in the same order: one
                    // holds the view nodes, the other their ObjectInfo taken as MJNetDevice, which
                    // supplies the IPs.
                    List<BaseViewNode> nodeList = (from c in nodeCollection.SelectMany(c => c.Value.Values) select c).ToList();
                    List<MJNetDevice> baseList = (from MJNetDevice c in nodeCollection.SelectMany(c => c.Value.Values).Select(c => c.ObjectInfo) select c).ToList();

                    // Duplicate IPs collapse in the set, so each address is queried once.
                    baseList.ForEach(c => { ipSet.Add(c.IP); });
                    // Every network device node is set Offline before the query, so a device whose
                    // IP is missing from the reply stays Offline.
                    nodeList.ForEach(c => { c.NodeState = TreeNodeState.Offline; });

                    // Without any network device IP the method ends here, so video nodes are
                    // neither reset nor queried.
                    if (ipSet.Count == 0)
                    {
                        return;
                    }

                    YKTCmdHelper.Cmd0x0007(resultDic =>
                    {
                        if (resultDic != null && resultDic.Count > 0)
                        {
                            nodeList.ForEach(c =>
                            {
                                string ip = (c.ObjectInfo as MJNetDevice).IP;
                                if (resultDic.ContainsKey(ip))
                                {
                                    // The reply's State is cast to TreeNodeState by its numeric
                                    // value.
                                    c.NodeState = (TreeNodeState)resultDic[ip].State;

                                    // Door sensor states are handed out in child order. sub
                                    // advances only for children that are indexed in AllNodeDic,
                                    // and children beyond the length of the list keep their icon.
                                    // Example: children Door 1, Door 2 and Door 3 with the list
                                    // [Close, Open] give DoorClosed, DoorOpend, and an unchanged
                                    // third icon.
                                    int sub = 0;
                                    Dictionary<int, BaseViewNode> nodeDic;
                                    foreach (var node in c.Items)
                                    {
                                        if (AllNodeDic.TryGetValue((ObjectType)node.TypeID, out nodeDic))
                                        {
                                            if (nodeDic.ContainsKey(node.Data.ID) && resultDic[ip].DoorSensorList.Count > sub)
                                            {
                                                node.IconStatus = resultDic[ip].DoorSensorList[sub] == DoorSensorState.Close ? TreeIconStatus.DoorClosed : TreeIconStatus.DoorOpend;
                                                sub++;
                                            }
                                        }
                                    }
                                }
                            });
                        }

                        // This second stage runs inside the first callback. The video query is
                        // therefore sent only after the door-device reply, and it is sent even
                        // when that reply is null or empty.
                        List<BaseViewNode> nodeList2 = dicWhere2.SelectMany(c => c.Value.Values).Select(c => c).ToList();
                        List<Video> camerList = (from Video c in dicWhere2.SelectMany(c => c.Value.Values).Select(c => c.ObjectInfo)
                                                 select c).ToList();

                        // A new set object is assigned for the cameras, so the set already passed
                        // to Cmd0x0007 is left as it was.
                        ipSet = new HashSet<string>();

                        camerList.ForEach(c => { ipSet.Add(c.IP); });
                        nodeList2.ForEach(c =>
                        {
                            c.NodeState = TreeNodeState.Offline;
                        });

                        // This query is sent even when the camera set is empty. Cameras whose IP
                        // is absent from the reply stay Offline.
                        YKTCmdHelper.Cmd0x0014(resultDic2 =>
                        {
                            if (resultDic2 != null && resultDic2.Count > 0)
                            {
                                nodeList2.ForEach(c =>
                                {
                                    string ip = (c.ObjectInfo as Video).IP;
                                    if (resultDic2.ContainsKey(ip))
                                    {
                                        c.NodeState = (TreeNodeState)resultDic2[ip].State;
                                    }
                                });
                            }
                        }, ipSet);
                    }, ipSet);
                }
            }
        }

        /// <summary>
        /// 添加树节点
        /// </summary>
        /// <param name="addNode">添加的节点</param>
        private void AddNode(BaseViewNode addNode)
        {
            // NodeDicLock is held for the whole method, including the event raise and menu load
            // below, so NodeAdded handlers run while the lock is held. The first node of a type
            // creates that type's inner dictionary.
            lock (NodeDicLock)
            {
                Dictionary<int, BaseViewNode> nodeDic;
                if (AllNodeDic.TryGetValue((ObjectType)addNode.TypeID, out nodeDic))
                {
                    // A node whose type and ID are already indexed is not stored again, and the
                    // stored node stays. The steps below still run for the new node, including
                    // event subscription and NodeAdded.
                    if (!nodeDic.ContainsKey(addNode.Data.ID))
                    {
                        nodeDic.Add(addNode.Data.ID, addNode);
                    }
                }
                else
                {
                    AllNodeDic.Add((ObjectType)addNode.TypeID, new Dictionary<int, BaseViewNode>() { { addNode.Data.ID, addNode } });
                }

                // Device-side nodes start Offline until a state query or notification says
                // otherwise. Door nodes (the authorizable ones) are excluded and keep their state.
                if (BaseObject.IsSubclassOf(((ObjectType)addNode.TypeID), ObjectType.Device) &&
                    !BaseObject.IsSubclassOf(((ObjectType)addNode.TypeID), ObjectType.Door))
                {
                    addNode.NodeState = TreeNodeState.Offline;
                }

                // Each node passed here routes its drop and check events to this class; this is
                // how the drag handlers below are reached from the view.
                addNode.NodeDrop += OnNodeDropProcess;
                addNode.CheckedChanged += OnNodeCheckChanged;

                OnNodeAdded(new TreeNodeEventArgs(addNode));

                // Menus are loaded for the module shown in the main window; when no module control
                // is current, no menu is loaded here.
                if (YKTFrameworkWindow.CurrentControl != null)
                {
                    NormalViewNode.LoadMenu(addNode as NormalViewNode, (int)YKTFrameworkWindow.CurrentControl.CurrentModuleType, false);
                }
            }
        }

        /// <summary>
        /// 移除树节点
        /// </summary>
        /// <param name="identityGuid">移除的节点</param>
        private void RemoveNode(IdentityGUID identityGuid)
        {
            // NodeRemove is raised before the entry is deleted, so handlers can still find the
            // node through GetNode. Only this one entry is removed; indexed nodes below it stay in
            // AllNodeDic. An unknown type or ID is ignored without an event.
            Dictionary<int, BaseViewNode> nodeDic;
            lock (NodeDicLock)
            {
                if (AllNodeDic.TryGetValue(identityGuid.TypeID, out nodeDic) && nodeDic.ContainsKey(identityGuid.ID))
                {
                    OnNodeRemove(new TreeNodeEventArgs(nodeDic[identityGuid.ID]));
                    nodeDic.Remove(identityGuid.ID);
                }
            }
        }

        /// <summary>
        /// 修改树节点
        /// </summary>
        /// <param name="oldObject">旧节点</param>
        /// <param name="newObject">新节点</param>
        private void ChangedNode(BaseObject oldObject, BaseObject newObject)
        {
            // Updates the existing node in place: its position, children and event subscriptions
            // are kept, and only its name, data node and object change. The lookup uses
            // newObject's type and ID; oldObject only travels in the NodeChanged event.
            Dictionary<int, BaseViewNode> nodeDic;
            lock (NodeDicLock)
            {
                if (AllNodeDic.TryGetValue(newObject.ObjectType, out nodeDic) && nodeDic.ContainsKey(newObject.ID))
                {
                    nodeDic[newObject.ID].NodeName = newObject.Name;
                    nodeDic[newObject.ID].Data = BaseDataNode.NewDataNode(newObject);
                    nodeDic[newObject.ID].ObjectInfo = newObject;
                    OnNodeChanged(new TreeNodeChangedEventArgs(oldObject, newObject));
                }
            }
        }
        /// <summary>
        /// 下载抓拍图片
        /// </summary>
        /// <param name="dirName">文件夹名</param>
        /// <param name="fileName">文件名</param>
        private void DownloadCaptureImg(string dirName, string fileName)
        {
            // Copies a captured image into Cache\Local\<dirName> under the application path, in a
            // background task. When a process named Selnetix.YKT.Service runs on this machine, the
            // file comes from Cache\Capture\<dirName>. Otherwise it is fetched from the remote
            // host's Capture share over a UNC path. Blank names do nothing, and nothing is
            // reported back to the caller.
            Task.Factory.StartNew(() =>
            {
                if (!string.IsNullOrWhiteSpace(dirName) && !string.IsNullOrWhiteSpace(fileName))
                {
                    string localCaptureRoot = Path.Combine(PathHelper.AppPath, "Cache", "Local");
                    string serverCaptureRoot = Path.Combine(PathHelper.AppPath, "Cache", "Capture");
                    string localCaptureDir = Path.Combine(localCaptureRoot, dirName);
                    string serverCaptureDir = Path.Combine(serverCaptureRoot, dirName);

                    // Each of the four checks resolves the combined path and requires it to stay
                    // below its root. A dirName such as ..\Other, or a rooted file name, which
                    // Path.Combine returns unchanged, fails and is logged. A dirName of . resolves
                    // to the root itself and also fails.
                    if (!IsPathInside(localCaptureRoot, localCaptureDir) || !IsPathInside(serverCaptureRoot, serverCaptureDir) ||
                        !IsPathInside(localCaptureDir, Path.Combine(localCaptureDir, fileName)) ||
                        !IsPathInside(serverCaptureDir, Path.Combine(serverCaptureDir, fileName)))
                    {
                        Log.WriteLog("抓拍图片路径无效", LogLevel.Error);
                        return;
                    }

                    // Looking for the service process by name picks the source: a running local
                    // service means the captured file is already in the local Cache\Capture
                    // folder.
                    Process[] processes = Process.GetProcessesByName("Selnetix.YKT.Service");
                    if (processes.Length > 0)
                    {
                        try
                        {
                            if (!Directory.Exists(localCaptureDir))
                            {
                                Directory.CreateDirectory(localCaptureDir);
                            }
                            Log.WriteLog("开始保存图片", LogLevel.Error);
                            if (File.Exists(Path.Combine(serverCaptureDir, fileName)))
                            {
                                // File.Copy without the overwrite flag throws when the target
                                // already exists; that exception is caught below and logged, and
                                // the existing copy stays.
                                File.Copy(Path.Combine(serverCaptureDir, fileName), Path.Combine(localCaptureDir, fileName));
                                Log.WriteLog("复制完成", LogLevel.Error);
                            }
                        }
                        catch (Exception e)
                        {
                            Log.WriteLog("抓拍图片保存时异常 原因：" + e.Message, LogLevel.Error);
                        }
                    }
                    else if (YKTCmdHelper.Remote != null)
                    {
                        // Remote IP A and dirName D give \\A\Capture\D; the file name is appended
                        // for the transfer.
                        string path = string.Format(@"\\{0}\Capture\{1}", YKTCmdHelper.Remote.IP, dirName);
                        // The share is connected with the remote user name and password first;
                        // when that fails, nothing is transferred and nothing is logged here.
                        bool state = NetHelper.ConnectState(path, YKTCmdHelper.Remote.UserName, YKTCmdHelper.Remote.Password);
                        if (state)
                        {
                            NetHelper.Transport(Path.Combine(path, fileName), localCaptureDir, fileName);
                        }
                    }
                    else
                    {
                        Log.WriteLog("执行远程下载抓拍图片失败  原因：远程信息为空", LogLevel.Error);
                    }
                }
            });
        }

        /// <summary>
        /// 判断路径是否位于指定目录之下
        /// </summary>
        /// <param name="baseDir">目录</param>
        /// <param name="path">路径</param>
        /// <returns>是否位于目录之下</returns>
        private static bool IsPathInside(string baseDir, string path)
        {
            try
            {
                // The base is made absolute and given exactly one trailing separator before the
                // prefix test. Without it, C:\App\Cache\Capture2\x would count as inside
                // C:\App\Cache\Capture. For the same reason, a path equal to the base itself
                // counts as outside.
                string fullBase = Path.GetFullPath(baseDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                string fullPath = Path.GetFullPath(path);
                // The comparison ignores case, which matches how Windows compares file names. Any
                // exception from GetFullPath makes the path count as outside.
                return fullPath.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }
        #endregion

        #region 托拽人员实现块
        /// <summary>
        /// 拖拽处理实现块
        /// </summary>
        /// <param name="e">拖拽事件参数</param>
        private void OnNodeDropProcess(TreeNodeDropEventArgs e)
        {
            // Dispatches on the drag object's handler type; drops without a drag object, and
            // handler types without a case, are ignored.
            if (e.DragObject == null)
            {
                return;
            }

            switch (e.DragObject.DragDropHandler)
            {
                case DragDropHandlerType.SearchDevice:
                    SearchDeviceDropProcess(e);
                    break;
                case DragDropHandlerType.Authorize:
                    AuthorizeDropProcess(e);
                    break;
                case DragDropHandlerType.AttendanceBind:
                    BindingDeviceDropProcess(e);
                    break;
                case DragDropHandlerType.Move:
                    MoveNodeDropProcess(e);
                    break;
                case DragDropHandlerType.DeviceClient:
                    DeviceClientDropProcess(e);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 搜索设备节点拽处理程序
        /// </summary>
        /// <param name="e">拖拽事件参数</param>
        private void SearchDeviceDropProcess(TreeNodeDropEventArgs e)
        {
            // Turns a device found by a network search into a device object and asks the server to
            // add it under the drop node. BL records, recognised by their parameter class, go
            // through password validation and an init dialog. S7 types need a password dialog, and
            // all other types are sent straight away. tmpPassword is captured by processAction;
            // only the S7 path fills it, before processAction runs, so the lambda reads the
            // entered password.
            String tmpPassword = string.Empty;
            BaseControllerParams record = e.DragObject.DragRecord as BaseControllerParams;

            // A record already marked AlreadyAdd is refused with a message, so the same search
            // result cannot be added twice from one list.
            if (record.State == DeviceConnState.AlreadyAdd)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1315));
                return;
            }

            // The model must be listed in DeviceConfig; its TypeID decides which device class
            // BaseObject.Create builds. An unlisted model only shows a message.
            if (DeviceConfig.Single.DeviceInfoDic.ContainsKey(record.Model))
            {
                int tmpTypeID = DeviceConfig.Single.DeviceInfoDic[record.Model].TypeID;
                // Builds the device from the search record and sends it with Cmd0x0003 under the
                // drop node's identity. On success the record is marked AlreadyAdd; otherwise the
                // text of the result code is shown.
                Action processAction = () =>
                {
                    MJNetDevice device = BaseObject.Create((ObjectType)tmpTypeID) as MJNetDevice;

                    device.Name = record.Model;
                    device.MAC = record.MAC;

                    if (!string.IsNullOrWhiteSpace(record.SerialNumber))
                    {
                        if (device.ObjectType != ObjectType.S7)
                        {
                            // The model text is removed from the serial number: model M1 with
                            // serial M1000123 gives 000123. String.Replace removes every
                            // occurrence, not only a leading one. An S7 keeps its serial unchanged
                            // and receives the entered password instead.
                            device.SerialNumber = record.SerialNumber.Replace(record.Model, "");
                        }
                        else
                        {
                            (device as CU_S7).CommunicationPwd = tmpPassword;
                            device.SerialNumber = record.SerialNumber;
                        }
                    }

                    device.Model = record.Model;
                    device.IP = record.IP;
                    device.SubMask = record.SubMask;
                    device.Gateway = record.Gateway;

                    // F395 and F397 records carry their own local TCP port; the record is cast to
                    // the matching parameter class to read it and stored as a ushort.
                    if (BaseObject.IsSubclassOf((ObjectType)tmpTypeID, ObjectType.F395))
                    {
                        device.TcpListenPort = (ushort)(record as F395ControllerParams).LocalTcpPort;
                    }

                    if (BaseObject.IsSubclassOf((ObjectType)tmpTypeID, ObjectType.F397))
                    {
                        device.TcpListenPort = (ushort)(record as F397ControllerParams).LocalTcpPort;
                    }

                    YKTCmdHelper.Cmd0x0003(messageBag =>
                    {
                        if (messageBag.Head.IsSucceeded)
                        {
                            record.State = DeviceConnState.AlreadyAdd;
                        }
                        else
                        {
                            MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1109), LanguageManager.GetString(messageBag.Head.ResultCode)));
                        }
                    }, device, e.DropNode.Identity);
                };


                // BL init path: the device name comes from the init dialog. DNS, TCP mode, target
                // address, listen ports, password and auto-IP setting are copied when the record
                // is a BLControllerParams. The device is sent with Cmd0x002E together with the
                // init info.
                Action<BLInitDeviceInfo> processAction2 = (bLInitDeviceInfo) =>
                 {
                     MJNetDevice device = BaseObject.Create((ObjectType)tmpTypeID) as MJNetDevice;

                     device.Name = bLInitDeviceInfo.DeviceName;
                     device.MAC = record.MAC;
                     if (!string.IsNullOrWhiteSpace(record.SerialNumber))
                     {
                         device.SerialNumber = record.SerialNumber.Replace(record.Model, "");
                     }

                     device.Model = record.Model;
                     device.IP = record.IP;
                     device.SubMask = record.SubMask;
                     device.Gateway = record.Gateway;

                     BLControllerParams controllerRecord = record as BLControllerParams;
                     BHCommDevice newDevice = device as BHCommDevice;

                     if (controllerRecord != null)
                     {
                         newDevice.DNS = controllerRecord.DNS;
                         newDevice.DNS_Reserve = controllerRecord.ReserveDNS;
                         newDevice.TcpMode = (int)controllerRecord.Mode;
                         newDevice.TargetPort = (int)controllerRecord.TargetPort;
                         newDevice.TargetIP = controllerRecord.TargetIP;
                         newDevice.TargetDomainName = controllerRecord.TargetDomainName;
                         newDevice.TcpListenPort = controllerRecord.LocalTcpPort;
                         newDevice.UdpListenPort = controllerRecord.LocalUdpPort;
                         newDevice.Password = controllerRecord.Password;
                         newDevice.UseAutoIP = controllerRecord.UseAutoIP;
                     }

                     YKTCmdHelper.Cmd0x002E(messageBag =>
                     {
                         if (messageBag.Head.IsSucceeded)
                         {
                             record.State = DeviceConnState.AlreadyAdd;

                             // After the add succeeds, the init info goes to the device IP with
                             // Cmd0x8040034. An error result is only logged; the Yes/No prompt
                             // naming the device returned in MessageData[0] is shown either way,
                             // and Yes opens DownloadBHDeviceWaitDialogV2 for that device.
                             Action<YKTResultCode> resultAction = (resultCode) =>
                             {
                                 
                                 if (YKTResultCodeHelper.IsError(resultCode))
                                 {
                                     Log.WriteLog("预初始化设备失败 原因：" + LanguageManager.GetString(resultCode), LogLevel.Error);
                                 }
                                 
                                 BHCommDevice tmpDevice = messageBag.MessageData[0] as BHCommDevice;
                                 MessageBoxEx.ShowDialog(
                                     string.Format(LanguageManager.GetString(CommKey.Comm_Key2832), tmpDevice.Name), 
                                     MessageBoxButtons.YesNO,
                                     (dialogResult) =>
                                     {
                                         if (dialogResult == DialogResultEx.Yes)
                                         {
                                             DownloadBHDeviceWaitDialogV2 dialog = new DownloadBHDeviceWaitDialogV2(tmpDevice);
                                             dialog.ShowDialog(null);
                                         }
                                     });
                             };
                             YKTCmdHelper.Cmd0x8040034(resultAction, record.IP, bLInitDeviceInfo);
                         }
                         else
                         {
                             MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1109), LanguageManager.GetString(messageBag.Head.ResultCode)));
                         }
                     }, device, e.DropNode.Identity, bLInitDeviceInfo);
                 };

                 // CU-DT16 init path, built like the BL one, except that the fixed text MC-5816A
                 // is removed from the serial instead of the model. Board, reader, relay, fire
                 // alarm, record and keyboard options from the dialog are set on a CU5816A. It is
                 // added with Cmd0x0037; on success the init info goes to the device IP with
                 // Cmd0x58160034, whose errors are only logged.
                 Action<CU5816InitDeviceInfo> processAction3 = (cu5816AInitDeviceInfo) =>
                  {
                      MJNetDevice device = BaseObject.Create((ObjectType)tmpTypeID) as MJNetDevice;

                      device.Name = cu5816AInitDeviceInfo.DeviceName;
                      device.MAC = record.MAC;
                      if (!string.IsNullOrWhiteSpace(record.SerialNumber))
                      {
                          device.SerialNumber = record.SerialNumber.Replace("MC-5816A", "");
                      }

                      device.Model = record.Model;
                      device.IP = record.IP;
                      device.SubMask = record.SubMask;
                      device.Gateway = record.Gateway;

                      BLControllerParams controllerRecord = record as BLControllerParams;
                      CU5816A newDevice = device as CU5816A;

                      if (controllerRecord != null)
                      {
                          newDevice.DNS = controllerRecord.DNS;
                          newDevice.DNS_Reserve = controllerRecord.ReserveDNS;
                          newDevice.TcpMode = (int)controllerRecord.Mode;
                          newDevice.TargetPort = (int)controllerRecord.TargetPort;
                          newDevice.TargetIP = controllerRecord.TargetIP;
                          newDevice.TargetDomainName = controllerRecord.TargetDomainName;
                          newDevice.TcpListenPort = controllerRecord.LocalTcpPort;
                          newDevice.UdpListenPort = controllerRecord.LocalUdpPort;
                          newDevice.Password = controllerRecord.Password;
                          newDevice.UseAutoIP = controllerRecord.UseAutoIP;
                      }

                      newDevice.BoardMode = cu5816AInitDeviceInfo.BoardMode;
                      newDevice.ReadCardType = (int)cu5816AInitDeviceInfo.ReadCardType;
                      newDevice.RelayOutputType = (int)cu5816AInitDeviceInfo.RelayOutputType;
                      newDevice.CurrentFireFightingAlarmType = (int)cu5816AInitDeviceInfo.FireFightingAlarmType;
                      newDevice.SaveRecordMode = (int)cu5816AInitDeviceInfo.SaveRecordMode;
                      newDevice.UseKeyboardManager = cu5816AInitDeviceInfo.UseKeyboardManager;
                      newDevice.UseKeyboardPwd = cu5816AInitDeviceInfo.UseKeyboardPwd;
                      newDevice.KeyboardPwd = cu5816AInitDeviceInfo.KeyboardPwd;
                      newDevice.UseExpandBoard = cu5816AInitDeviceInfo.UseExpandBoard;

                      // Door names and open times are copied by index, for each expander entry
                      // that has a matching door on the device.
                      for (int i = 0; i < cu5816AInitDeviceInfo.ExpanderList.Count; i++)
                      {
                          if (newDevice.DoorItems != null && newDevice.DoorItems.Count > i)
                          {
                              newDevice.DoorItems[i].Name = cu5816AInitDeviceInfo.ExpanderList[i].Name;
                              newDevice.DoorItems[i].OpenDoorTime = cu5816AInitDeviceInfo.ExpanderList[i].SelectedTime;
                              newDevice.DoorItems[i].RelayOutputType = cu5816AInitDeviceInfo.RelayOutputType;
                          }
                      }

                      YKTCmdHelper.Cmd0x0037(messageBag =>
                      {
                          if (messageBag.Head.IsSucceeded)
                          {
                              record.State = DeviceConnState.AlreadyAdd;
                              Action<YKTResultCode> resultAction = (resultCode) =>
                              {
                                  if (YKTResultCodeHelper.IsError(resultCode))
                                  {
                                      Log.WriteLog("预初始化设备失败 原因：" + LanguageManager.GetString(resultCode), LogLevel.Error);
                                  }
                              };
                              YKTCmdHelper.Cmd0x58160034(resultAction, record.IP, cu5816AInitDeviceInfo);
                          }
                          else
                          {
                              MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1109), LanguageManager.GetString(messageBag.Head.ResultCode)));
                          }
                      }, device, e.DropNode.Identity, cu5816AInitDeviceInfo);
                  };




                // The BL test is made on the record's class, not on the configured type, and it
                // comes first, so a BL record never takes the S7 path.
                if (record is BLControllerParams)                                              //如果是BL设备
                {
                    BLControllerParams params2 = record as BLControllerParams;
                    //在有密码的时候先弹出密码验证界面
                    if (params2.Password.ToUpper() == "FFFFFFFF")
                    {
                        if (record.Model == "CU-DT16")
                        {
                            InitCU5816DeviceDialog dialog = new InitCU5816DeviceDialog(params2);
                            dialog.ShowDialog((dialogResult) =>
                            {
                                if (dialogResult.DialogResult == DialogResultEx.OK)
                                {
                                    processAction3(dialog.CurrentInfo);
                                }
                            });
                        }
                        else
                        {
                            InitBHDeviceDialog dialog = new InitBHDeviceDialog(params2);
                            dialog.ShowDialog((dialogResult) =>
                            {
                                if (dialogResult.DialogResult == DialogResultEx.OK)
                                {
                                    processAction2(dialog.CurrentInfo);
                                }
                            });
                        }
                    }
                    else
                    {
                        ValidataPasswordDialog pwdDialog = new ValidataPasswordDialog(params2.Password);
                        pwdDialog.ShowDialog((dialogResultArgs) =>
                        {
                            // Only pwdDialog.IsSuccessed decides here, not the dialog result
                            // passed to the callback.
                            if (pwdDialog.IsSuccessed)
                            {
                               
                                if (record.Model == "CU-DT16")
                                {
                                    InitCU5816DeviceDialog dialog = new InitCU5816DeviceDialog(params2);
                                    dialog.ShowDialog((dialogResult) =>
                                    {
                                        if (dialogResult.DialogResult == DialogResultEx.OK)
                                        {
                                            processAction3(dialog.CurrentInfo);
                                        }
                                    });
                                }
                                else
                                {
                                    InitBHDeviceDialog dialog = new InitBHDeviceDialog(params2);
                                    dialog.ShowDialog((dialogResult) =>
                                    {
                                        if (dialogResult.DialogResult == DialogResultEx.OK)
                                        {
                                            processAction2(dialog.CurrentInfo);
                                        }
                                    });
                                }
                            }
                        });
                    }
                }
                else if (BaseObject.IsSubclassOf((ObjectType)tmpTypeID, ObjectType.S7)) //如果是S7控制器
                {
                    // The S7 password dialog must return OK. The entered password is stored in
                    // tmpPassword before processAction runs, so the device built there carries it
                    // as CommunicationPwd.
                    ValidPasswordForG7Dialog dialog = new ValidPasswordForG7Dialog(record);
                    dialog.ShowDialog((dialogArgs) =>
                    {
                        if (dialogArgs.DialogResult == DialogResultEx.OK)
                        {
                            tmpPassword = dialog.Password;
                            processAction();
                        }
                    });
                }
                else                                                                          //其他情况，以前的处理方式
                {
                    processAction();
                }
            }
            else
            {
                MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1316)));
            }
        }

        /// <summary>
        /// 设备授权节点拖拽处理程序
        /// </summary>
        /// <param name="e">拖拽人员事件参数</param>
        private void AuthorizeDropProcess(TreeNodeDropEventArgs e)
        {
            // Opens AuthorizeDialog for the dragged persons and the doors and devices below the
            // drop node. deviceNodes holds the Door-type nodes found by FindChildrenAll. doorNodes
            // holds the MJNetDevice nodes, with the Device nodes not already present appended.
            // AuthorizeDialog receives them in the order doorNodes, deviceNodes.
            NormalViewNode dragNode = e.DragObject.DragRecord as NormalViewNode;
            NormalViewNode dropNode = e.DropNode as NormalViewNode;

            // The drop is rejected when no persons are found. It is also rejected when there is
            // neither a door nor an F2_LED or a CU5816A (a controller without doors) among the
            // device and output nodes.
            // A dragged person is taken itself, a group or department with the persons under it.
            List<BaseViewNode> personNodes = BaseObject.IsSubclassOf((ObjectType)dragNode.TypeID, ObjectType.Personnel)
                ? new List<BaseViewNode>() { dragNode } : PersonnelTreeHelper.Single.GetSpecifyTypeNodes(dragNode, ObjectType.Personnel, true);
            List<BaseViewNode> deviceNodes = dropNode.FindChildrenAll(dropNode, ObjectType.Door, true, true);
            List<BaseViewNode> doorNodes = dropNode.FindChildrenAll(dropNode, ObjectType.MJNetDevice, true, false);
            List<BaseViewNode> outPutNodes = dropNode.FindChildrenAll(dropNode, ObjectType.Device, true, true);

            if (doorNodes != null && outPutNodes != null)
            {
                // Except drops nodes already in doorNodes by the node type's default equality, so
                // a node found by both searches appears once.
                doorNodes.AddRange(outPutNodes.Except(doorNodes));
            }

            if (personNodes != null && personNodes.Count > 0)
            {
                if (deviceNodes != null && deviceNodes.Count > 0 || doorNodes.Count(c => c.ObjectInfo.TypeID == (int)ObjectType.LED || c.ObjectInfo.TypeID == (int)ObjectType.CU5816A) > 0)
                {
                    // An empty record list shows a message instead of the dialog.
                    List<AuthorizePersonnelRecord> authorizeList = AuthorizePersonnelRecord.CreateRecordList(personNodes);
                    if (authorizeList.Count > 0)
                    {
                        AuthorizeDialog authorizeDialog = new AuthorizeDialog(doorNodes, deviceNodes, authorizeList);
                        authorizeDialog.ShowDialog(null);
                    }
                    else
                    {
                        MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1801)));
                    }
                }
                else
                {
                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1800)));
                }
            }
            else
            {
                MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1799)));
            }
        }

        /// <summary>
        /// 绑定设备->考勤点
        /// </summary>
        /// <param name="e"></param>
        private void BindingDeviceDropProcess(TreeNodeDropEventArgs e)
        {
            // Requires the Modify privilege of AttendanceManager; without it nothing further
            // happens here. Unlike the authorize drop, persons are always searched below the
            // dragged node through GetSpecifyTypeNodes, and only Door nodes are collected on the
            // drop side. Doors are checked before persons, so a drop lacking both shows the door
            // message.
            if (PrivilegeHelper.Single.CheckPrivilege(PrivilegeType.AttendanceManager, PrivilegeTag.Modify, true))
            {
                NormalViewNode dragNode = e.DragObject.DragRecord as NormalViewNode;
                NormalViewNode dropNode = e.DropNode as NormalViewNode;

                List<BaseViewNode> personNodes = PersonnelTreeHelper.Single.GetSpecifyTypeNodes(dragNode, ObjectType.Personnel, true);
                List<BaseViewNode> deviceNodes = dropNode.FindChildrenAll(dropNode, ObjectType.Door, true, false);

                if (deviceNodes == null || deviceNodes.Count == 0)
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2841));
                    return;
                }
                if (personNodes == null || personNodes.Count == 0)
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2842));
                    return;
                }

                BindingDeviceDialog dialog = new BindingDeviceDialog(deviceNodes, personNodes);
                dialog.ShowDialog(null);
            }
        }

        /// <summary>
        /// 移动节点处理程序
        /// </summary>
        /// <param name="e">拖拽事件参数</param>
        private void MoveNodeDropProcess(TreeNodeDropEventArgs e)
        {
            // Asks for confirmation, then sends Cmd0x0016 to move the dragged object under the
            // drop object with ObjectType.Device. The tree is not changed here; nodes are moved by
            // the 0xF009 case of Communication_MessageBagReceived, and only a message reports the
            // command's result.
            if (e.DragObject != null && e.DropNode != null && e.DragObject.DragRecord != null)
            {
                BaseObject sourceObject = (e.DragObject.DragRecord as NormalViewNode).ObjectInfo;
                BaseObject targetObject = (e.DropNode as NormalViewNode).ObjectInfo;

                if (sourceObject != null && targetObject != null)
                {
                    string moveMsg = string.Format(LanguageManager.GetString(CommKey.Comm_Key1807), sourceObject.Name, targetObject.Name);

                    MessageBoxButtons messageBtn = MessageBoxButtons.YesNO;
                    MessageBoxEx.ShowDialog(moveMsg, messageBtn, (dialogResult) =>
                        {
                            if (dialogResult == DialogResultEx.Yes)
                            {
                                YKTCmdHelper.Cmd0x0016(resultCode =>
                                {
                                    if (YKTResultCodeHelper.IsOK(resultCode))
                                    {
                                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1317));
                                    }
                                    else
                                    {
                                        MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1318), LanguageManager.GetString(resultCode)));
                                    }
                                }, sourceObject, targetObject, ObjectType.Device);
                            }
                        });
                }
            }
        }

        /// <summary>
        /// 设备客户端拽处理程序
        /// </summary>
        /// <param name="e">拖拽事件参数</param>
        private void DeviceClientDropProcess(TreeNodeDropEventArgs e)
        {
            // Built like the search drop, but adds the device in client form, with no init dialog.
            // BH types default TcpMode to 1 and take the BL settings when present, S7 types get
            // IsClientMode set, and every type is sent with Cmd0x0003. The whole body is a lambda
            // invoked once at the end.
            Action processAction = () =>
            {
                BaseControllerParams record = e.DragObject.DragRecord as BaseControllerParams;

                if (record.State == DeviceConnState.AlreadyAdd)
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1315));
                    return;
                }
                
                if (DeviceConfig.Single.DeviceInfoDic.ContainsKey(record.Model))
                {
                    int tmpTypeID = DeviceConfig.Single.DeviceInfoDic[record.Model].TypeID;
                    Action processAction2 = () =>
                  {
                      MJNetDevice device = BaseObject.Create((ObjectType)tmpTypeID) as MJNetDevice;

                      device.Name = record.Model;
                      device.MAC = record.MAC;

                      if (!string.IsNullOrWhiteSpace(record.SerialNumber))
                      {
                          // As in the search drop, every occurrence of the model text is removed
                          // from the serial number.
                          device.SerialNumber = record.SerialNumber.Replace(record.Model, "");
                      }

                      device.Model = record.Model;
                      device.IP = record.IP;
                      device.SubMask = record.SubMask;
                      device.Gateway = record.Gateway;

                      if (BaseObject.IsSubclassOf((ObjectType)tmpTypeID, ObjectType.BHCommDevice))
                      {
                          BLControllerParams controllerRecord = record as BLControllerParams;
                          BHCommDevice newDevice = device as BHCommDevice;
                          // 1 is kept when the record carries no BL settings; a BLControllerParams
                          // record overrides it with its own mode.
                          newDevice.TcpMode = 1;
                          if (controllerRecord != null)
                          {
                              newDevice.DNS = controllerRecord.DNS;
                              newDevice.DNS_Reserve = controllerRecord.ReserveDNS;
                              newDevice.TcpMode = (int)controllerRecord.Mode;
                              newDevice.TargetPort = (int)controllerRecord.TargetPort;
                              newDevice.TargetIP = controllerRecord.TargetIP;
                              newDevice.TargetDomainName = controllerRecord.TargetDomainName;
                              newDevice.TcpListenPort = controllerRecord.LocalTcpPort;
                              newDevice.UdpListenPort = controllerRecord.LocalUdpPort;
                              newDevice.Password = controllerRecord.Password;
                              newDevice.UseAutoIP = controllerRecord.UseAutoIP;
                          }
                      }
                      else if (BaseObject.IsSubclassOf((ObjectType)tmpTypeID, ObjectType.S7))
                      {
                          BaseControllerParams controllerRecord = record;
                          CU_S7 newDevice = device as CU_S7;
                          if (controllerRecord != null)
                          {
                              newDevice.IsClientMode = true;
                          }
                      }


                      YKTCmdHelper.Cmd0x0003(messageBag =>
                      {
                          if (messageBag.Head.IsSucceeded)
                          {
                              record.State = DeviceConnState.AlreadyAdd;
                          }
                          else
                          {
                              MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1109), LanguageManager.GetString(messageBag.Head.ResultCode)));
                          }
                      }, device, e.DropNode.Identity);
                  };

                    if (record is BLControllerParams)
                    {
                        BLControllerParams params2 = record as BLControllerParams;
                        // A password equal to FFFFFFFF after ToUpper sends the device at once; any
                        // other BL password must pass ValidataPasswordDialog first.
                        if (params2.Password.ToUpper() == "FFFFFFFF")
                        {
                            processAction2();
                        }
                        else
                        {
                            ValidataPasswordDialog pwdDialog = new ValidataPasswordDialog(params2.Password);
                            pwdDialog.ShowDialog((dialogResultArgs) =>
                            {
                                if (pwdDialog.IsSuccessed)
                                {
                                    processAction2();
                                }
                            });
                        }
                    }
                    else
                    {
                        processAction2();
                    }
                }
                else
                {
                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1316)));
                }
            };

            processAction();
        }
        #endregion

        #region 辅助方法
      
        /// <summary>
        /// 获取搜索到控制器的状态
        /// </summary>
        /// <param name="record">记录</param>
        /// <returns>设备状态</returns>
        public DeviceConnState GetSearchDevState(BaseControllerParams record)
        {
            // Reports whether a searched device is already in the tree. Only nodes stored under
            // the exact type ID configured for the record's model are checked. A node matches on
            // equal MAC or, when the record has a serial number, on equal serial number as well;
            // record MAC A with serial S matches a node with MAC B and serial S. An unknown model
            // gives NoAdd.
            DeviceConnState state = DeviceConnState.NoAdd;
            if (DeviceConfig.Single.DeviceInfoDic != null && DeviceConfig.Single.DeviceInfoDic.ContainsKey(record.Model))
            {
                int tmpTypeID = DeviceConfig.Single.DeviceInfoDic[record.Model].TypeID;
                Dictionary<int, BaseViewNode> nodeDic;

                if (AllNodeDic.TryGetValue((ObjectType)tmpTypeID, out nodeDic))
                {
                    var tmpList = (from c in nodeDic select c.Value).ToList();

                    var node = tmpList.Find(c =>
                    {
                        MJNetDevice device = c.ObjectInfo as MJNetDevice;
                        if (!string.IsNullOrWhiteSpace(record.SerialNumber))
                        {
                            return device.MAC == record.MAC || device.SerialNumber == record.SerialNumber;
                        }
                        else
                        {
                            return device.MAC == record.MAC;
                        }
                    });

                    if (node != null)
                    {
                        state = DeviceConnState.AlreadyAdd;
                    }
                }
            }

            return state;
        }

        /// <summary>
        /// 获取搜索到控制器的状态
        /// </summary>
        /// <param name="record">记录</param>
        /// <returns>设备状态</returns>
        public DeviceConnState GetSerialPortDevState(SerialPortDeviceRecord record)
        {
            // Serial-port devices are matched only by serial number, within the group of the
            // record's exact TypeID; a missing group or no match gives NoAdd.
            DeviceConnState state = DeviceConnState.NoAdd;
            Dictionary<int, BaseViewNode> nodeDic;

            if (AllNodeDic.TryGetValue(record.TypeID, out nodeDic))
            {
                var tmpList = (from c in nodeDic select c.Value).ToList();

                var node = tmpList.Find(c =>
                {
                    MJSerialPortDevice device = c.ObjectInfo as MJSerialPortDevice;

                    return device.SerialNumber == record.SerialNumber;
                });

                if (node != null)
                {
                    state = DeviceConnState.AlreadyAdd;
                }
            }

            return state;
        }
        #endregion

        #region 设备状态反馈
        /// <summary>
        /// 通讯消息接收处理器
        /// </summary>
        /// <param name="sender">触发对象</param>
        /// <param name="e">事件参数</param>
        private void Communication_MessageBagReceived(object sender, MessageBagEventArgs<YKTMessageHead, YKTMessageBag> e)
        {
            // Applies server notifications to the tree, dispatched on the message ID; each case
            // reads its values from MessageData by position. Unknown IDs are ignored. Cases that
            // look up nodes leave through break when the type or ID is not indexed, for example
            // when the node was never loaded because the user lacked the privilege.
            if (e.MessageBag == null)
            {
                return;
            }

            int msgID = e.MessageBag.Head.MsgID;
            switch (msgID)
            {
                // A new child object arrives with its parent. The child is added only when the
                // user may see it below that parent, when it is a tree object and when the parent
                // is indexed.
                case 0xF001:
                    if (e.MessageBag.MessageData.Count > 0)
                    {
                        BaseObject child = e.MessageBag.MessageData[0] as BaseObject;
                        BaseObject parent = e.MessageBag.MessageData[1] as BaseObject;

                        if (!PrivilegeHelper.Single.CheckPrivilege(ObjectType.Device, child.Identity, parent.Identity))
                            break;

                        if (!BaseObject.IsTreeObjectOf(child.ObjectType))
                            break;

                        if (AllNodeDic == null || !AllNodeDic.TryGetValue(parent.ObjectType, out Dictionary<int, BaseViewNode> nodeDic))
                            break;

                        if (!nodeDic.ContainsKey(parent.ID))
                            break;
                        
                        NormalViewNode addNode = null;

                        addNode = new NormalViewNode(child, nodeDic[parent.ID], ServiceNode);

                        // The view node gains the child first. The parent's ObjectInfo is replaced
                        // by the parent object sent in the message, and AddNode then indexes the
                        // child and raises NodeAdded.
                        nodeDic[parent.ID].AddNode(addNode);
                        nodeDic[parent.ID].ObjectInfo = parent;

                        AddNode(addNode);
                    }
                    break;
                // An identity to delete: the node is taken out of its parent's container Childs
                // and out of the parent's view, then dropped from the index. Nodes whose Parent is
                // null are kept.
                case 0xF002:
                    if (e.MessageBag.MessageData.Count > 0)
                    {
                        IdentityGUID identityGuid = (IdentityGUID)e.MessageBag.MessageData[0];

                        //判断是否有删除权限
                        if (!PrivilegeHelper.Single.CheckPrivilege(ObjectType.Device, identityGuid))
                        {
                            break;
                        }

                        //判断当前节点类型
                        if (!BaseObject.IsTreeObjectOf(identityGuid.TypeID))
                            break;

                        if (AllNodeDic == null || !AllNodeDic.TryGetValue(identityGuid.TypeID, out Dictionary<int, BaseViewNode> nodeDic))
                            break;

                        if (!nodeDic.ContainsKey(identityGuid.ID) || nodeDic[identityGuid.ID].Parent == null)
                            break;

                        BaseViewNode parentNode = nodeDic[identityGuid.ID].Parent;
                        (parentNode.ObjectInfo as Container).Childs.Remove(identityGuid);
                        parentNode.RemoveNode(nodeDic[identityGuid.ID]);

                        RemoveNode(identityGuid);
                    }
                    break;
                // Old and new objects of a changed item; after the privilege, tree-type and index
                // checks, ChangedNode repeats the lookup under the lock and updates the node in
                // place.
                case 0xF003:
                    if (e.MessageBag.MessageData.Count > 1)
                    {
                        BaseObject oldObject = e.MessageBag.MessageData[0] as BaseObject;
                        BaseObject newObject = e.MessageBag.MessageData[1] as BaseObject;

                        if (oldObject == null || newObject == null ||
                            !PrivilegeHelper.Single.CheckPrivilege(ObjectType.Device, newObject.Identity))
                        {
                            break;
                        }

                        if (!BaseObject.IsTreeObjectOf(newObject.ObjectType))
                            break;

                        if (AllNodeDic == null || !AllNodeDic.TryGetValue(newObject.ObjectType, out Dictionary<int, BaseViewNode> nodeDic) || !nodeDic.ContainsKey(newObject.ID))
                            break;

                        ChangedNode(oldObject, newObject);
                    }
                    break;
                // Device state, cast to TreeNodeState by numeric value; the 0xF00B LED case does
                // the same and differs only in the expected object class.
                case 0xF004:
                    if (e.MessageBag.MessageData.Count > 1)
                    {
                        Device device = e.MessageBag.MessageData[0] as Device;
                        DeviceState state = (DeviceState)e.MessageBag.MessageData[1];

                        if (device == null || AllNodeDic == null || !AllNodeDic.TryGetValue(device.ObjectType, out Dictionary<int, BaseViewNode> nodeDic) || !nodeDic.ContainsKey(device.ID))
                            break;

						nodeDic[device.ID].NodeState = (TreeNodeState)state;
                    }
                    break;
                // State plus a door sensor list: the device's own state is set, then its indexed
                // children receive sensor icons in order, counted the same way as in
                // InitDeviceState.
                case 0xF005:
                    if (e.MessageBag.MessageData.Count > 1)
                    {
                        Device device = e.MessageBag.MessageData[0] as Device;
                        DeviceStateInfo stateInfo = e.MessageBag.MessageData[1] as DeviceStateInfo;

                        if (device == null || stateInfo == null || AllNodeDic == null || !AllNodeDic.TryGetValue(device.ObjectType, out Dictionary<int, BaseViewNode> nodeDic))
                            break;

                        if (nodeDic.ContainsKey(device.ID))
                        {
                            nodeDic[device.ID].NodeState = (TreeNodeState)stateInfo.State;
                        }

                        if (nodeDic.ContainsKey(device.ID) && nodeDic[device.ID].Items != null && nodeDic[device.ID].Items.Count > 0)
                        {
							int sub = 0;
							foreach (var item in nodeDic[device.ID].Items)
							{
								if (AllNodeDic.TryGetValue((ObjectType)item.TypeID, out nodeDic) &&
									nodeDic.ContainsKey(item.Data.ID) && stateInfo.DoorSensorList.Count > sub)
								{
									item.IconStatus = stateInfo.DoorSensorList[sub] == DoorSensorState.Close ? TreeIconStatus.DoorClosed : TreeIconStatus.DoorOpend;
									sub++;
								}
							}
                        }
                    }
                    break;
                // A card swipe: the user needs Device privilege for the device. When SysConfig
                // enables TTS alarms, the swipe goes to SpeechSoundsHelper. ActualTimeState is
                // raised with the device, the controller identity and the card info, and the tree
                // itself is not changed.
                case 0xF006:
                    if (e.MessageBag.MessageData.Count > 1)
                    {
                        MJNetDevice device = e.MessageBag.MessageData[0] as MJNetDevice;
                        SwingCardInfo cardInfo = e.MessageBag.MessageData[1] as SwingCardInfo;
                        IdentityGUID controllerGuid = (IdentityGUID)e.MessageBag.MessageData[2];

                        if (!PrivilegeHelper.Single.CheckPrivilege(ObjectType.Device, device.Identity))
                            break;

                        if (YKTCmdHelper.SysConfig != null && YKTCmdHelper.SysConfig.UseTTSAlarm)
                        {
                            SpeechSoundsHelper.Single.CheckSwingCard(cardInfo);
                        }
                        
                        OnActualTimeState(new SwingCardInfoEventArgs(device, controllerGuid, cardInfo));
                    }
                    break;
                // Video device state, applied the same way as the device state case and cast to
                // TreeNodeState by numeric value.
                case 0xF007:
                    if (e.MessageBag.MessageData.Count > 1)
                    {
                        Video device = e.MessageBag.MessageData[0] as Video;
                        VideoStateInfo stateInfo = e.MessageBag.MessageData[1] as VideoStateInfo;

                        if (device == null || AllNodeDic == null || !AllNodeDic.TryGetValue(device.ObjectType, out Dictionary<int, BaseViewNode> nodeDic) || !nodeDic.ContainsKey(device.ID))
                            break;

                        nodeDic[device.ID].NodeState = (TreeNodeState)stateInfo.State;
                    }
                    break;
                // Capture notice: element 0 is the file name, element 1 the server folder. The
                // download starts in the background and CaptureNotify is raised right away, so
                // handlers may run before the file exists in the local cache.
                case 0xF008:
                    if (e.MessageBag.MessageData.Count > 1)
                    {
                        string localFileName = (string)e.MessageBag.MessageData[0];
                        string serverDirName = (string)e.MessageBag.MessageData[1];

                        if (string.IsNullOrWhiteSpace(localFileName) || string.IsNullOrWhiteSpace(serverDirName))
                        {
                            break;
                        }

                        DownloadCaptureImg(serverDirName, localFileName);

                        if (CaptureNotify != null)
                        {
                            CaptureNotify(new CaptureEventArgs(localFileName, serverDirName));
                        }
                    }
                    break;
                // Move notice, handled for device objects only. Both nodes get the fresh objects
                // from the message, then the source node is detached from its current parent and
                // attached to the target. Index entries stay as they are, since they are keyed by
                // type and ID, not by position.
                case 0xF009:
                    if (e.MessageBag.MessageData.Count > 2)
                    {
                        BaseObject sourceObject = e.MessageBag.MessageData[0] as BaseObject;
                        BaseObject targetObject = e.MessageBag.MessageData[1] as BaseObject;
                        ObjectType moveType = (ObjectType)e.MessageBag.MessageData[2];

                        if (moveType != ObjectType.Device)
                            break;

                        var sourceNode = GetNode(sourceObject);
                        var targetNode = GetNode(targetObject);

                        if (sourceNode == null || targetNode == null)
                            break;

                        sourceNode.ObjectInfo = sourceObject;
                        targetNode.ObjectInfo = targetObject;

                        sourceNode.Parent.RemoveNode(sourceNode);
                        targetNode.AddNode(sourceNode);
                    }
                    break;
                case 0xF00B:
                    if (e.MessageBag.MessageData.Count > 1)
                    {
                        LED device = e.MessageBag.MessageData[0] as LED;
                        DeviceState state = (DeviceState)e.MessageBag.MessageData[1];

                        if (device == null || AllNodeDic == null || !AllNodeDic.TryGetValue(device.ObjectType, out Dictionary<int, BaseViewNode> nodeDic) || !nodeDic.ContainsKey(device.ID))
                            break;

                        nodeDic[device.ID].NodeState = (TreeNodeState)state;
                    }
                    break;
                // A read card ID, unboxed as uint and forwarded through OnReadCard to
                // ReadCardNotify.
                case 0xF00E:
                    if (e.MessageBag.MessageData.Count > 0)
                    {
                        uint cardID = (uint)e.MessageBag.MessageData[0];

                        OnReadCard(new ReadCardEventArgs(cardID));
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 读卡事件
        /// </summary>
        public event ReadCardHandler ReadCardNotify;

        #endregion

        #region EventHandler

        /// <summary>
        /// 开始加载
        /// </summary>
        public event EventHandler BeginLoading;

        /// <summary>
        /// 加载完成
        /// </summary>
        public event EventHandler EndLoading;
         
        /// <summary>
        /// 节点已添加
        /// </summary>
        public event EventHandler<TreeNodeEventArgs> NodeAdded;

        /// <summary>
        /// 节点已移除
        /// </summary>
        public event EventHandler<TreeNodeEventArgs> NodeRemove;

        /// <summary>
        /// 节点已变更
        /// </summary>
        public event EventHandler<TreeNodeChangedEventArgs> NodeChanged;

        /// <summary>
        /// 事件抛发实时状态
        /// </summary>
        public event DeviceActualTimeStateHandler ActualTimeState;

        /// <summary>
        /// Raised with the file name and server folder name from a capture notice, as soon as the
        /// background download has been started.
        /// </summary>
        public event CaptureHandler CaptureNotify;

        /// <summary>
        /// 节点已变更
        /// </summary>
        public event EventHandler NodeCheckChanged;
        #endregion

        #region EventExecute

        /// <summary>
        /// 开始加载
        /// </summary>
        protected virtual void OnBeginLoading()
        {
            // Raised after the server root has arrived and before any node below it is added.
            if (BeginLoading != null)
            {
                BeginLoading(this, new EventArgs());
            }
        }

        /// <summary>
        /// 加载完成
        /// </summary>
        protected virtual void OnEndLoading()
        {
            // Raised after IsFinished has turned true and the state queries have been sent, not
            // answered.
            if (EndLoading != null)
            {
                EndLoading(this, new EventArgs());
            }
        }

        /// <summary>
        /// 节点已添加
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnNodeAdded(TreeNodeEventArgs e)
        {
            // Called from AddNode while NodeDicLock is held, also for a node whose ID was already
            // indexed.
            if (NodeAdded != null)
            {
                NodeAdded(this, e);
            }
        }

        /// <summary>
        /// 节点已移除
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnNodeRemove(TreeNodeEventArgs e)
        {
            // Called before the entry leaves the index, under NodeDicLock, so handlers can still
            // look the node up.
            if (NodeRemove != null)
            {
                NodeRemove(this, e);
            }
        }

        /// <summary>
        /// 节点已变更
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnNodeChanged(TreeNodeChangedEventArgs e)
        {
            // Receives the old and new objects; by then the node already holds the new name, data
            // and object.
            if (NodeChanged != null)
            {
                NodeChanged(this, e);
            }
        }

        /// <summary>
        /// 抛出实时状态事件
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnActualTimeState(SwingCardInfoEventArgs e)
        {
            // ActualTimeState and CaptureNotify handlers receive only the argument object, without
            // a sender.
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
        /// 节点已被选中
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnNodeCheckChanged(object sender, EventArgs e)
        {
            // Each node passed to AddNode is subscribed here; the sender passed on is the node
            // that changed, not this helper.
            if (NodeCheckChanged != null)
            {
                NodeCheckChanged(sender, e);
            }
        }

        /// <summary>
        /// Public, so other code can raise ReadCardNotify with a card ID as well; the 0xF00E case
        /// uses it too.
        /// </summary>
        public void OnReadCard(ReadCardEventArgs e)
        {
            if (ReadCardNotify != null)
            {
                ReadCardNotify(e);
            }
        }
        #endregion
    }
}
