/*
 * Builds and maintains a cached tree of device-side objects as view nodes, indexed by object type
 * and then object ID. LoadTreeNode fetches the device server root and walks its children
 * asynchronously and recursively, registering each tree object both in its parent's Items and in
 * AllNodeDic. Lookup overloads resolve nodes by object, identity, serial number or type.
 * Notification handlers apply pushed add, delete, change and move events to both the visual tree
 * and the index. Index mutations are serialized through NodeDicLock.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Selnetix.Comm;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using System.Linq;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Handler
{
    /// <summary>
    /// Access goes through the lazily created Single instance.
    /// </summary>
    public class DeviceTree : BaseObjectTree, IBaseObjectTree
    {
        /// <summary>
        /// 全局唯一
        /// </summary>
        private static DeviceTree m_Single;
        /// <summary>
        /// 全局唯一
        /// </summary>
        public static DeviceTree Single
        {
            get
            {
                if (m_Single == null)
                {
                    m_Single = new DeviceTree();
                }
                return m_Single;
            }
        }

        /// <summary>
        /// 所有节点
        /// </summary>
        private Dictionary<ObjectType, Dictionary<int, BaseViewNode>> m_AllNodeDic;
        /// <summary>
        /// 所有节点
        /// </summary>
        public Dictionary<ObjectType, Dictionary<int, BaseViewNode>> AllNodeDic
        {
            get
            {
                return m_AllNodeDic;
            }
            set
            {
                m_AllNodeDic = value;
            }
        }


        /// <summary>
        /// 加载树形节点
        /// </summary>
        public void LoadTreeNode()
        {
            // The index is reset before the asynchronous fetch, so lookups made while loading see
            // an empty or partial tree.
            AllNodeDic = new Dictionary<ObjectType, Dictionary<int, BaseViewNode>>();
            GetObject(new IdentityGUID(ObjectType.DeviceServer, 1, 0), (resultCode, getObject) =>
            {
                // If the root cannot be fetched, loading stops here: no begin or end loading
                // events are raised and IsFinished is left as it was.
                if (getObject == null)
                {
                    return;
                }
                ServiceNode = new ServiceViewNode(getObject, null);
                // The begin event is raised only after the root has been fetched; the end event
                // and IsFinished follow once the entire recursive walk has called back.
                OnBeginLoading();
                AddNode(ServiceNode);
                DeviceServer container = getObject as DeviceServer;
                LoadTreeNode(ServiceNode, container, () =>
                {
                    IsFinished = true;
                    OnEndLoading();
                    Log.WriteLog("加载设备树完成");
                });
            });
        }

        /// <summary>
        /// 加载树节点
        /// </summary>
        /// <param name="parentNode"></param>
        /// <param name="container"></param>
        /// <param name="resultAction"></param>
        public void LoadTreeNode(BaseViewNode parentNode, Container container, Action resultAction)
        {
            YKTClientHandler.GetObjectToChilds(container.Identity, new HashSet<ObjectType>(), (resultCode, resultDic) =>
            {
                if (YKTResultCodeHelper.IsOK(resultCode))
                {
                    // Children of all types returned are flattened into one list and visited in
                    // sequence; each item calls nextAction only after any sub-load it starts has
                    // finished.
                    var allObjList = resultDic.SelectMany(c => c.Value).ToList();
                    CommFunction.AsynForeachList(allObjList.ToList(), (getObject, nextAction) =>
                    {
                        if (BaseObject.IsTreeObjectOf(getObject.Identity.TypeID))
                        {
                            NormalViewNode node = null;
                            node = new NormalViewNode(getObject, parentNode, ServiceNode);
                            //把对象添加到节点树中
                            AddNode(node);
                            parentNode.Items.Add(node);
                            // Recursion happens only for containers with children, and the parent
                            // item continues when the subtree's completion callback fires.
                            if (getObject is Container && ((getObject as Container).Childs.Count > 0))
                            {
                                LoadTreeNode(node, getObject as Container, () => { nextAction(); });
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
                    Log.WriteLog(String.Format("获取类型：{0} ，名称：{1}  的所有子对象失败", container.Identity, container.Name));
                    resultAction();
                }
            });
        }

        #region 节点树管理方法

        /// <summary>
        /// 获取节点对象
        /// </summary>
        /// <param name="baseObject"></param>
        /// <returns></returns>
        public BaseViewNode GetNode(BaseObject baseObject)
        {
            // Looks up the type bucket first and then the ID; returns null for a null object, an
            // empty index or a miss.
            if (baseObject != null)
            {
                if (AllNodeDic != null && AllNodeDic.Count > 0)
                {
                    Dictionary<int, BaseViewNode> typeDic;
                    if (AllNodeDic.TryGetValue(baseObject.ObjectType, out typeDic) && typeDic.ContainsKey(baseObject.ID))
                    {
                        return typeDic[baseObject.ID];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 获取节点对象
        /// </summary>
        /// <param name="identityGuid"></param>
        /// <returns></returns>
        public BaseViewNode GetNode(IdentityGUID identityGuid)
        {
            // Same lookup as the object overload, with the identity's TypeID used as the bucket
            // key.
            if (AllNodeDic != null && AllNodeDic.Count > 0)
            {
                Dictionary<int, BaseViewNode> typeDic;
                if (AllNodeDic.TryGetValue(identityGuid.TypeID, out typeDic) && typeDic.ContainsKey(identityGuid.ID))
                {
                    return typeDic[identityGuid.ID];
                }
            }
            return null;
        }
        /// <summary>
        /// 根据序列号获取设备节点
        /// </summary>
        /// <param name="sn"></param>
        /// <returns></returns>
        public BaseViewNode GetNode(string sn)
        {
            // Null, empty or whitespace serial numbers return null without scanning. The first
            // matching node is returned.
            if (!string.IsNullOrWhiteSpace(sn))
            {
                if (AllNodeDic != null && AllNodeDic.Count > 0)
                {
                    foreach (var type in AllNodeDic)
                    {
                        // Only net-device and serial-port-device types are searched (doors, video and
                        // LED derive from Device too and carry no serial number).
                        if (BaseObject.IsSubclassOf(type.Key, ObjectType.MJNetDevice) || BaseObject.IsSubclassOf(type.Key, ObjectType.MJSerialPortDevice))
                        {
                            foreach (var baseObj in type.Value)
                            {
                                // Each node is cast by its own type: net-device subclasses are
                                // read as MJNetDevice, and anything else in a selected bucket is
                                // read as MJSerialPortDevice.
                                if (BaseObject.IsSubclassOf(baseObj.Value.ObjectInfo.ObjectType, ObjectType.MJNetDevice))
                                {
                                    if ((baseObj.Value.ObjectInfo as MJNetDevice).SerialNumber == sn)
                                    {
                                        return baseObj.Value;
                                    }
                                }
                                else
                                {
                                    if ((baseObj.Value.ObjectInfo as MJSerialPortDevice).SerialNumber == sn)
                                    {
                                        return baseObj.Value;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 通过对象类型获取节点
        /// </summary>
        /// <param name="objectType"></param>
        /// <param name="isSub"></param>
        /// <returns></returns>
        public List<BaseViewNode> GetNode(ObjectType objectType, bool isSub = true)
        {
            // The result is always a new list. With isSub false, only the exact type bucket is
            // returned, and an empty list is returned when that type is absent. With isSub true,
            // every bucket whose type passes IsSubclassOf against objectType is merged.
            List<BaseViewNode> returnList = new List<BaseViewNode>();
            if (AllNodeDic != null && AllNodeDic.Count > 0)
            {
                if (!isSub)
                {
                    Dictionary<int, BaseViewNode> typeDic;
                    if (AllNodeDic.TryGetValue(objectType, out typeDic))
                    {
                        return typeDic.Values.Select(c => c).ToList();
                    }
                }
                else
                {
                    foreach (var type in AllNodeDic)
                    {
                        if (BaseObject.IsSubclassOf(type.Key, objectType))
                        {
                            returnList.AddRange(type.Value.Values.Select(c => c).ToList());
                        }
                    }
                }
            }
            return returnList;
        }
        /// <summary>
        /// 添加节点
        /// </summary>
        /// <param name="addNode"></param>
        public void AddNode(BaseViewNode addNode)
        {
            // Buckets are created on first use. A node whose type and Data.ID are already present
            // is ignored, so the first registration wins. AllNodeDic must already have been
            // created by LoadTreeNode.
            lock (NodeDicLock)
            {
                Dictionary<int, BaseViewNode> typeDic;
                if (AllNodeDic.TryGetValue((ObjectType)addNode.TypeID, out typeDic))
                {
                    if (!typeDic.ContainsKey(addNode.Data.ID))
                    {
                        typeDic.Add(addNode.Data.ID, addNode);
                    }
                }
                else
                {
                    AllNodeDic.Add((ObjectType)addNode.TypeID, new Dictionary<int, BaseViewNode>() { { addNode.Data.ID, addNode } });
                }
            }
        }
        /// <summary>
        /// 删除节点
        /// </summary>
        /// <param name="identityGuid"></param>
        public void RemoveNode(IdentityGUID identityGuid)
        {
            lock (NodeDicLock)
            {
                Dictionary<int, BaseViewNode> typeDic;
                // Only the index entry is removed; the empty type bucket and the node's place in
                // the visual tree are left alone.
                if (AllNodeDic.TryGetValue(identityGuid.TypeID, out typeDic) && typeDic.ContainsKey(identityGuid.ID))
                {
                    typeDic.Remove(identityGuid.ID);
                }
            }
        }
        /// <summary>
        /// 更新节点显示属性
        /// </summary>
        /// <param name="oldObject"></param>
        /// <param name="newObject"></param>
        public void ChangedNode(BaseObject oldObject, BaseObject newObject)
        {
            lock (NodeDicLock)
            {
                Dictionary<int, BaseViewNode> typeDic;
                // The node is looked up by the new object's type and ID and updated in place, so
                // its parent and child links are kept. Name, data node and ObjectInfo are all
                // replaced together.
                if (AllNodeDic.TryGetValue(newObject.ObjectType, out typeDic) && typeDic.ContainsKey(newObject.ID))
                {
                    typeDic[newObject.ID].NodeName = newObject.Name;
                    typeDic[newObject.ID].Data = BaseDataNode.NewDataNode(newObject);
                    typeDic[newObject.ID].ObjectInfo = newObject;
                }
            }
        }
        #endregion

        #region 推送对象处理
        /// <summary>
        /// 推送添加对象处理
        /// </summary>
        /// <param name="newObj"></param>
        /// <param name="parentObj"></param>
        public void AddNotifyHandler(BaseObject newObj, BaseObject parentObj)
        {
            Dictionary<int, BaseViewNode> typeDic;
            //判断是否是树形对象
            if (BaseObject.IsTreeObjectOf(newObj.ObjectType) && AllNodeDic.TryGetValue(parentObj.ObjectType, out typeDic) && typeDic.ContainsKey(parentObj.ID))
            {
                NormalViewNode node = null;
                node = new NormalViewNode(newObj, typeDic[parentObj.ID], ServiceNode);
                //父节点添加当前节点
                typeDic[parentObj.ID].AddNode(node);
                // The parent node takes the pushed parent object, which carries its updated state.
                typeDic[parentObj.ID].ObjectInfo = parentObj;
                AddNode(node);
            }
        }

        /// <summary>
        /// 推送删除对象处理
        /// </summary>
        /// <param name="deleteIdentity"></param>
        public void RemoveNotifyHandler(IdentityGUID deleteIdentity)
        {
            Dictionary<int, BaseViewNode> typeDic;
            // A node with no parent, such as the root, is left entirely untouched, including its
            // index entry.
            if (BaseObject.IsTreeObjectOf(deleteIdentity.TypeID) && AllNodeDic.TryGetValue(deleteIdentity.TypeID, out typeDic) && typeDic.ContainsKey(deleteIdentity.ID))
            {
                var parentNode = typeDic[deleteIdentity.ID].Parent;
                if (parentNode != null)
                {
                    (parentNode.ObjectInfo as Container).Childs.Remove(deleteIdentity);
                    parentNode.RemoveNode(typeDic[deleteIdentity.ID]);
                    RemoveNode(deleteIdentity);
                }
                
            }
        }

        /// <summary>
        /// 推送修改对象处理
        /// </summary>
        /// <param name="oldObject"></param>
        /// <param name="newObject"></param>
        public void ChangedNotifyHandler(BaseObject oldObject, BaseObject newObject)
        {
            Dictionary<int, BaseViewNode> typeDic;
            //判断是否是树形对象
            if (oldObject != null && newObject != null && BaseObject.IsTreeObjectOf(newObject.ObjectType) && AllNodeDic.TryGetValue(newObject.ObjectType, out typeDic) && typeDic.ContainsKey(newObject.ID))
            {
                ChangedNode(oldObject, newObject);
            }
        }
        /// <summary>
        /// 推送节点移动处理
        /// </summary>
        /// <param name="sourceObject"></param>
        /// <param name="targetObject"></param>
        /// <param name="objType"> 移动的节点类型（目前没有实现按类型移动，如果要实现按类型移动，需要在服务端增加一个可以这样按类型移动的函数）</param>
        public void MoveNotifyHandler(BaseObject sourceObject, BaseObject targetObject, ObjectType objType)
        {
            // Only group moves are applied; pushes for other types leave the tree unchanged.
            if (objType == ObjectType.Group)
            {
                var sourceNode = GetNode(sourceObject);
                var targetNode = GetNode(targetObject);
                if (sourceNode != null && targetNode != null)
                {
                    // Both nodes take the pushed objects before the source node is moved under the
                    // target. AllNodeDic needs no update because it is keyed by type and ID, not
                    // by parent.
                    sourceNode.ObjectInfo = sourceObject;
                    targetNode.ObjectInfo = targetObject;
                    sourceNode.Parent.RemoveNode(sourceNode);
                    targetNode.AddNode(sourceNode);
                }
            }
        }
        #endregion
    }
}
