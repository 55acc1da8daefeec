/*
 * Keeps an in-memory index of personnel-tree nodes, keyed first by object type and then by object
 * ID, built by walking the organization hierarchy asynchronously from the Organize object with ID
 * 1. LoadTreeNode fetches that root, then fetches each container's children, adding tree objects
 * to the index and to their parent's Items, while card objects go to CardHelper instead. The
 * GetNode family and the other finders read that index by ID, code, name, phone, ID card, face ID,
 * machine ID or card number. The notify handlers keep the index and the view nodes in step with
 * add, remove, change and move events. AddNode, RemoveNode and ChangedNode take NodeDicLock, while
 * the TryGetMachineID overloads take their own IDLock.
 */
using Selnetix.Comm;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Http;
using Selnetix.YKT.Comm;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selnetix.YKT.Handler
{
    /// <summary>
    /// 人员树操作支持类
    /// 线程同步控制：只提供ID的方式，时间允许的话使用读、写锁构架
    /// </summary>
    public class PersonnelTree : BaseObjectTree, IBaseObjectTree
    {
        /// <summary>
        /// Created on the first read of Single, with no lock around the null test; every later read
        /// returns that same instance.
        /// </summary>
        private static PersonnelTree m_Single;
        public static PersonnelTree Single
        {
            get
            {
                if (m_Single == null)
                {
                    m_Single = new PersonnelTree();
                }
                return m_Single;
            }
        }
        /// <summary>
        /// Taken only by the two TryGetMachineID overloads, so two concurrent requests for a new
        /// machine code run the max-plus-one computation one after the other. It is a different
        /// lock from NodeDicLock.
        /// </summary>
        private object IDLock = new object();
        /// <summary>
        /// Two lookups find any node: the object type picks the bucket, then the object ID picks
        /// the node. The whole map is replaced with an empty one each time the parameterless
        /// LoadTreeNode starts.
        /// </summary>
        private Dictionary<ObjectType, Dictionary<int, BaseViewNode>> m_AllNodeDic;//暂时存储所有的树节点
        /// <summary>
        /// 所有节点数据集合
        /// </summary>
        public Dictionary<ObjectType, Dictionary<int, BaseViewNode>> AllNodeDic
        {
            get { return m_AllNodeDic; }
            set { m_AllNodeDic = value; }
        }
        /// <summary>
        /// 先获取跟节点，再获取跟节点所有的子节点
        /// </summary>
        public void LoadTreeNode()
        {
            // Reset happens before the root is fetched, so while loading runs, the lookups see
            // only the nodes added so far.
            AllNodeDic = new Dictionary<ObjectType, Dictionary<int, BaseViewNode>>();
            GetObject(new IdentityGUID(ObjectType.Organize, 1, 0), (resultCode, getObject) =>
            {
                // If the root cannot be fetched, nothing is loaded, OnBeginLoading is never raised
                // and IsFinished is left as it was.
                if (getObject == null)
                {
                    return;
                }
                // The root view node has no parent, and it is handed to every NormalViewNode built
                // below as their service node.
                ServiceNode = new ServiceViewNode(getObject, null);
                OnBeginLoading();
                AddNode(ServiceNode);
                // The completion action runs only after the whole subtree has been walked, so
                // IsFinished and OnEndLoading mark a fully built index.
                LoadTreeNode(ServiceNode, getObject as Organize, new Action(() =>
                {
                    IsFinished = true;
                    OnEndLoading();
                    Log.WriteLog("加载人员树完成", LogLevel.Info);
                }));
            });
        }
        /// <summary>
        /// 加载所有节点
        /// </summary>
        /// <param name="parentNode"></param>
        /// <param name="container"></param>
        /// <param name="resultAction"></param>
        public void LoadTreeNode(BaseViewNode parentNode, Container container, Action resultAction)
        {
            // 获取容器下面的子节点对象
            YKTClientHandler.GetObjectToChilds(container.Identity, new HashSet<ObjectType>(), (resultCode, resultDic) =>
            {
                if (YKTResultCodeHelper.IsOK(resultCode))
                {
                    // The reply groups children by type, and SelectMany flattens those groups into
                    // one list, in the order the dictionary enumerates them.
                    var childrenList = resultDic.SelectMany(c => c.Value).ToList();
                    var actioList = childrenList.ToList();

                    Action<BaseObject, Action> resultGetObjecAction = null;
                    // Per-child step. It receives the child object and the continuation supplied
                    // by AsynForeachList. Each branch calls nextAction exactly once, and a
                    // container calls it only after its own subtree has finished. That single call
                    // is what lets the walk reach resultAction.
                    resultGetObjecAction = new Action<BaseObject, Action>((getObject, nextAction) =>
                    {
                        NormalViewNode node = null;
                        // The node is built before the type test because the card branch also
                        // needs it, although a card node is never attached to parentNode.
                        node = new NormalViewNode(getObject, parentNode, ServiceNode);
                        if (BaseObject.IsTreeObjectOf(getObject.Identity.TypeID))
                        {
                            // A tree object goes into the type/ID index and also under its
                            // parent's Items, so it can be found by lookup and by walking the
                            // tree.
                            AddNode(node);
                            parentNode.Items.Add(node);
                            // 继续往下获取子对象
                            if (getObject is Container && (getObject as Container).Childs.Count > 0)
                            {
                                // Only containers that report children cause another server round
                                // trip. An empty container goes straight to the next sibling.
                                LoadTreeNode(node, getObject as Container, () =>
                                {
                                    nextAction.Invoke();
                                });
                            }
                            else
                            {
                                nextAction.Invoke();
                            }
                        }
                        // 卡不是树对象，需要单独记录。卡绑定了人员，则该卡包含的权限信息暂时全部作为该人员的权限信息。
                        else if (getObject.ObjectType == ObjectType.Card)
                        {
                            // The card is kept only in CardHelper, not in AllNodeDic or under the
                            // parent. GetBindingPersonnel and the card notify branches look it up
                            // there.
                            CardHelper.Single.AddCardInfo(node);
                            nextAction.Invoke();
                        }
                        else
                        {
                            // Any other non-tree object is dropped, but the walk still advances to
                            // the next child.
                            nextAction.Invoke();
                        }
                    });
                    CommFunction.AsynForeachList(actioList, resultGetObjecAction, () =>
                    {
                        resultAction.Invoke();
                    });
                }
                else
                {
                    // A failed child fetch is logged and resultAction still runs, so the parent's
                    // walk carries on and this container's children are simply left out.
                    Log.WriteLog(string.Format("获取类型：{0} ，名称：{1}  的所有子对象失败", container.Identity, container.Name), LogLevel.Info);
                    resultAction.Invoke();
                }
            });
        }

        /// <summary>
        /// 获取一人员（管理员），存在则返回人员的节点
        /// </summary>
        /// <param name="personnelID"></param>
        /// <returns></returns>
        public BaseViewNode GetNode(int personnelID)
        {
            Dictionary<int, BaseViewNode> dics;
            // A personnel ID of zero or less returns null without a lookup. Otherwise this is a
            // direct key lookup in the Personnel bucket.
            if (personnelID > 0 && AllNodeDic.TryGetValue(ObjectType.Personnel, out dics))
            {
                if (dics.ContainsKey(personnelID))
                {
                    return dics[personnelID];
                }
            }
            return null;
        }
        /// <summary>
        /// 查找人员编号相等的节点
        /// </summary>
        /// <param name="personnelCode">人员编号</param>
        /// <returns></returns>
        public BaseViewNode GetNode(string personnelCode)
        {
            BaseViewNode node = null;
            // Linear scan of the Personnel bucket comparing PCode with ordinal string equality.
            // The first match in enumeration order wins, so duplicate codes return whichever comes
            // first.
            if (!string.IsNullOrWhiteSpace(personnelCode))
            {
                Dictionary<int, BaseViewNode> dics;
                if (AllNodeDic.TryGetValue(ObjectType.Personnel, out dics))
                {
                    var list = dics.Values.Select(c => c.ObjectInfo).Cast<Personnel>().ToList();
                    foreach (var item in dics)
                    {
                        if ((item.Value.ObjectInfo as Personnel).PCode == personnelCode)
                        {
                            node = item.Value;
                            break;
                        }
                    }
                }
            }
            return node;
        }
        /// <summary>
        /// 根据对象类型和ID获取对象节点，存在则返回对象的节点，不存在返回空
        /// </summary>
        /// <param name="ojectID">对象类型和ID</param>
        /// <returns></returns>
        public BaseViewNode GetNode(BaseObject baseObject)
        {
            Dictionary<int, BaseViewNode> dics;
            // This overload tests AllNodeDic for null or empty, so it returns null rather than
            // reaching a lookup when no load has filled the map. It keys on the object's
            // ObjectType and ID.
            if (baseObject != null && AllNodeDic != null && AllNodeDic.Count > 0)
            {
                BaseViewNode node;
                if (AllNodeDic.TryGetValue(baseObject.ObjectType, out dics) && dics.TryGetValue(baseObject.ID, out node))
                {
                    return node;
                }
            }
            return null;
        }
        /// <summary>
        /// 根据对象类型和ID获取对象节点，存在则返回对象的节点，不存在返回空
        /// </summary>
        /// <param name="ojectID">对象类型和ID</param>
        /// <returns></returns>
        public BaseViewNode GetNode(IdentityGUID identityGuid)
        {
            Dictionary<int, BaseViewNode> dics;
            // The same two-step lookup as above, keyed by the identity's TypeID and ID.
            if (AllNodeDic != null && AllNodeDic.Count > 0)
            {
                BaseViewNode node;
                if (AllNodeDic.TryGetValue(identityGuid.TypeID, out dics) && dics.TryGetValue(identityGuid.ID, out node))
                {
                    return node;
                }
            }
            return null;
        }
        /// <summary>
        /// 根据对象类型和ID获取对象节点，存在则返回对象的节点，不存在返回空
        /// </summary>
        /// <param name="ojectID">对象类型和ID</param>
        /// <param name="isSub">是否为子类</param>
        /// <returns></returns>
        public List<BaseViewNode> GetNode(ObjectType objectType, bool isSub = true)
        {
            List<BaseViewNode> list = new List<BaseViewNode>();
            // With isSub false, only the bucket of exactly objectType is returned. With isSub
            // true, every bucket whose type IsSubclassOf objectType is merged. The result is
            // always a new list, empty rather than null when nothing matches, holding the indexed
            // node instances themselves.
            if (AllNodeDic != null && AllNodeDic.Count > 0)
            {
                if (!isSub)
                {
                    Dictionary<int, BaseViewNode> dics;
                    if (AllNodeDic.TryGetValue(objectType, out dics))
                    {
                        return dics.Values.Select(c => c).ToList();
                    }
                }
                else
                {
                    foreach (var item in AllNodeDic)
                    {
                        if (BaseObject.IsSubclassOf(item.Key, objectType))
                        {
                            list.AddRange(item.Value.Values.Select(c => c).ToList());
                        }
                    }
                }
            }
            return list;
        }
        /// <summary>
        /// 查找人员匹配的节点
        /// </summary>
        /// <param name="perName">人员名称</param>
        /// <returns></returns>
        public BaseViewNode GetNodeByName(string perName)
        {
            BaseViewNode node = null;
            // First Personnel node whose Name equals perName exactly. Blank input returns null
            // without scanning.
            if (!string.IsNullOrWhiteSpace(perName))
            {
                Dictionary<int, BaseViewNode> dics;
                if (AllNodeDic.TryGetValue(ObjectType.Personnel, out dics))
                {
                    foreach (var item in dics.Values)
                    {
                        if ((item.ObjectInfo as Personnel).Name == perName)
                        {
                            node = item;
                            break;
                        }
                    }
                }
            }
            return node;
        }
        /// <summary>
        /// 根据电话号码获取人的节点
        /// </summary>
        /// <param name="phoneNum">电话号码</param>
        /// <returns></returns>
        public BaseViewNode GetNodeByPhone(string phoneNum)
        {
            BaseViewNode node = null;
            // The same first-match scan on PhoneNumber. The comparison is exact, so differently
            // formatted numbers do not match.
            if (!string.IsNullOrWhiteSpace(phoneNum))
            {
                Dictionary<int, BaseViewNode> dics;
                if (AllNodeDic.TryGetValue(ObjectType.Personnel, out dics))
                {
                    foreach (var item in dics.Values)
                    {
                        if ((item.ObjectInfo as Personnel).PhoneNumber == phoneNum)
                        {
                            node = item;
                            break;
                        }
                    }
                }
            }
            return node;
        }
        /// <summary>
        /// 获取一机器人某用户，存在则返回该用户的节点
        /// </summary>
        /// <param name="personnelID"></param>
        /// <returns></returns>
        public BaseViewNode GetNodeMachine(int machinePersonnelID)
        {
            Dictionary<int, BaseViewNode> dics;
            // First scans for a person whose MachineID equals the argument. Only if none matches
            // is the argument tried as a personnel ID key. Example: when no MachineID is 7 but a
            // person with ID 7 exists, that person's node is returned.
            if (machinePersonnelID > 0 && AllNodeDic.TryGetValue(ObjectType.Personnel, out dics))
            {
                foreach (var item in dics.Values)
                {
                    if ((item.ObjectInfo as Personnel).MachineID == machinePersonnelID)
                    {
                        return item;
                    }
                }
                if (dics.ContainsKey(machinePersonnelID))
                {
                    return dics[machinePersonnelID];
                }
            }
            return null;
        }
        /// <summary>
        /// 获取一身份证匹配身份管理员，存在则返回身份证匹配的节点
        /// </summary>
        /// <param name="idCard">身份证</param>
        /// <returns></returns>
        public BaseViewNode GetNodeByIDCard(string idCard)
        {
            BaseViewNode node = null;
            // The same first-match scan on CredentialsNum, with exact, case-sensitive comparison.
            if (!string.IsNullOrWhiteSpace(idCard))
            {
                Dictionary<int, BaseViewNode> dics;
                if (AllNodeDic.TryGetValue(ObjectType.Personnel, out dics))
                {
                    foreach (var item in dics.Values)
                    {
                        if ((item.ObjectInfo as Personnel).CredentialsNum == idCard)
                        {
                            node = item;
                            break;
                        }
                    }
                }
            }
            return node;
        }
        /// <summary>
        /// 获取一faceID匹配身份管理员，存在则返回faceID匹配的节点
        /// </summary>
        /// <param name="idCard">身份证</param>
        /// <returns></returns>
        public BaseViewNode GetNodeFaceID(string faceID)
        {
            BaseViewNode node = null;
            // The same first-match scan on FaceID.
            if (!string.IsNullOrWhiteSpace(faceID))
            {
                Dictionary<int, BaseViewNode> dics;
                if (AllNodeDic.TryGetValue(ObjectType.Personnel, out dics))
                {
                    foreach (var item in dics.Values)
                    {
                        if ((item.ObjectInfo as Personnel).FaceID == faceID)
                        {
                            node = item;
                            break;
                        }
                    }
                }
            }
            return node;
        }
        /// <summary>
        /// 根据卡号获取绑定的人员
        /// </summary>
        /// <param name="cardNo">卡号</param>
        /// <returns></returns>
        public BaseViewNode GetBindingPersonnel(string cardNo)
        {
            BaseViewNode node = null;
            ulong outCardNo,tempCardNo;
            // Card numbers are compared as parsed ulong values rather than as strings, so "00123"
            // and "123" match. Unparseable input, or a non-numeric stored card number, never
            // matches.
            if (ulong.TryParse(cardNo, out outCardNo))
            {
                Card tempCard;
                foreach (var item in CardHelper.Single.CardNodeDic)
                {
                    tempCard = item.Value.ObjectInfo as Card;
                    // The first card with a matching number and a positive PersonnelID decides the
                    // result immediately. If that person is not in the index, null is returned
                    // without trying other cards.
                    if (ulong.TryParse(tempCard.CardNo, out tempCardNo) && tempCard.PersonnelID > 0 && tempCardNo == outCardNo)
                    {
                        return GetNode(tempCard.PersonnelID);
                    }
                }
            }
            return node;
        }
        /// <summary>
        /// 添加一个节点到节点列表中
        /// </summary>
        /// <param name="node">要添加的节点</param>
        public void AddNode(BaseViewNode addNode)
        {
            // Keyed by the node's TypeID and Data.ID. The first node added for an ID is kept and
            // any later node with the same type and ID is silently ignored. The first node of a
            // type creates that type's bucket.
            lock (NodeDicLock)
            {
                Dictionary<int, BaseViewNode> dics;
                if (AllNodeDic.TryGetValue((ObjectType)addNode.TypeID, out dics))
                {
                    if (!dics.ContainsKey(addNode.Data.ID))
                    {
                        dics.Add(addNode.Data.ID, addNode);
                    }
                }
                else
                {
                    AllNodeDic.Add((ObjectType)addNode.TypeID, new Dictionary<int, BaseViewNode>() { { addNode.Data.ID, addNode } });
                }
            }
        }
        /// <summary>
        /// 移除节点，通过数据结构移除
        /// </summary>
        /// <param name="identityGuid">GUID唯一ID</param>
        public void RemoveNode(IdentityGUID identityGuid)
        {
            // Only the index entry is dropped; the node stays in its parent's children.
            // RemoveNotifyHandler detaches it from the parent before calling this. A missing type
            // or ID is a no-op.
            lock (NodeDicLock)
            {
                Dictionary<int, BaseViewNode> dics;
                if (AllNodeDic.TryGetValue(identityGuid.TypeID, out dics))
                {
                    if (dics.ContainsKey(identityGuid.ID))//存在的话就移除
                    {
                        dics.Remove(identityGuid.ID);
                    }
                }
            }
        }
        /// <summary>
        /// 修改节点，返回一个新的节点对象
        /// </summary>
        /// <param name="oldObject">旧的节点</param>
        /// <param name="newObject">数据结构</param>
        /// <returns></returns>
        public void ChangedNode(BaseObject oldObject, BaseObject newObject)
        {
            // The existing node is updated in place, keeping its parent and position: name, a Data
            // rebuilt from the new object, and ObjectInfo. The lookup uses newObject's type and
            // ID. Nothing happens if that node is not indexed.
            lock (NodeDicLock)
            {
                Dictionary<int, BaseViewNode> dics;
                if (AllNodeDic.TryGetValue(newObject.ObjectType, out dics))
                {
                    if (dics.ContainsKey(newObject.ID))
                    {
                        dics[newObject.ID].NodeName = newObject.Name;//更改名称
                        dics[newObject.ID].Data = BaseDataNode.NewDataNode(newObject);//更改信息
                        dics[newObject.ID].ObjectInfo = newObject;//更改到对象
                    }
                }
            }
        }
        /// <summary>
        /// 增加通知事件函数,需要处理MongoDB的新增通知，将主动定位、车辆、船舶等加载到总树中
        /// </summary>
        /// <param name="newObj">新对象</param>
        /// <param name="parentObj">父对象</param>
        public void AddNotifyHandler(BaseObject newObj, BaseObject parentObj)
        {
            Dictionary<int, BaseViewNode> dics;
            // The new object is attached only when its parent is already indexed under the
            // parent's type and ID. Otherwise the notification is ignored.
            if (AllNodeDic.TryGetValue(parentObj.ObjectType, out dics))
            {
                if (dics.ContainsKey(parentObj.ID))
                {
                    NormalViewNode node = new NormalViewNode(newObj, dics[parentObj.ID], ServiceNode);
                    if (BaseObject.IsTreeObjectOf(newObj.ObjectType))
                    {
                        dics[parentObj.ID].ObjectInfo = parentObj;//将父节点对象重新指向最新的对象,通知中父节点会新增子节点id信息
                        dics[parentObj.ID].AddNode(node);
                        // The child is linked under the parent view node first, then indexed.
                        AddNode(node);
                    }
                    else if (newObj.ObjectType == ObjectType.Card)
                    {
                        // Card objects that are not tree objects are kept only in CardHelper, and
                        // other object types are ignored.
                        CardHelper.Single.AddCardInfo(node);//这个树是管理员树，卡绑定了管理员，这里就不用加载只做方便查找用
                    }
                }
            }
        }
        /// <summary>
        /// 移除通知事件函数,需要处理MongoDB的移除通知
        /// </summary>
        /// <param name="moveIdentity">移除对象的标识</param>
        public void RemoveNotifyHandler(IdentityGUID deleteIdentity)
        {
            // A tree object is removed only if it is indexed and has a Parent, so a node without a
            // parent is never removed here. The order is: drop the identity from the parent
            // Container's Childs, then detach the view node, then drop the index entry.
            if (BaseObject.IsTreeObjectOf(deleteIdentity.TypeID))
            {
                Dictionary<int, BaseViewNode> dics;
                if (AllNodeDic.TryGetValue(deleteIdentity.TypeID, out dics))
                {
                    if (dics.ContainsKey(deleteIdentity.ID) && dics[deleteIdentity.ID].Parent != null)
                    {
                        BaseViewNode parentNode = dics[deleteIdentity.ID].Parent;
                        (parentNode.ObjectInfo as Container).Childs.Remove(deleteIdentity);//把父节点对象的子节点移除
                        parentNode.RemoveNode(dics[deleteIdentity.ID]);//需要先把父节点中对应的子节点移除
                        RemoveNode(deleteIdentity);
                    }
                }
            }
            else if (deleteIdentity.TypeID == ObjectType.Card)
            {
                if (CardHelper.Single.CardNodeDic.ContainsKey(deleteIdentity.ID))
                {
                    // The card object is read from CardNodeDic before RemoveCardInfo is called.
                    // The binding relation is cleared using that object first.
                    Card delCardInfo = CardHelper.Single.CardNodeDic[deleteIdentity.ID].ObjectInfo as Card;
                    CardHelper.Single.RemoveBindingReletion(delCardInfo);
                    CardHelper.Single.RemoveCardInfo(deleteIdentity);
                }
            }
        }
        /// <summary>
        /// 更改通知事件函数，这个更改只针对树结构的对象，不支持父节点更改
        /// </summary>
        /// <param name="newObj">新对象</param>
        public void ChangedNotifyHandler(BaseObject oldObject, BaseObject newObject)
        {
            // Null on either side is ignored. Tree objects are routed by newObject's type and
            // cards by oldObject's type. ChangedNode repeats the existence check under
            // NodeDicLock.
            if (oldObject != null && newObject != null)
            {
                if (BaseObject.IsTreeObjectOf(newObject.ObjectType))
                {
                    Dictionary<int, BaseViewNode> dics;
                    if (AllNodeDic.TryGetValue((newObject.ObjectType), out dics))
                    {
                        if (dics.ContainsKey(newObject.ID))
                        {
                            ChangedNode(oldObject, newObject);
                        }
                    }
                }
                else if (oldObject.ObjectType == ObjectType.Card)
                {
                    if (CardHelper.Single.CardNodeDic.ContainsKey(oldObject.ID))
                    {
                        CardHelper.Single.ChangedCardInfo(oldObject as Card, newObject as Card);
                    }
                }
            }
        }
        /// <summary>
        /// 对象数移动处理
        /// </summary>
        /// <param name="sourceObject">现对象</param>
        /// <param name="targetObject">目标对象</param>
        /// <param name="objType">移动类型</param>
        public void MoveNotifyHandler(BaseObject sourceObject, BaseObject targetObject, ObjectType objType)
        {
            // Only Organize moves are handled, and other types are ignored. Both nodes must
            // already be indexed. Their ObjectInfo is replaced with the latest objects before the
            // view node is moved.
            if (objType == ObjectType.Organize)
            {
                BaseViewNode sourceNode = GetNode(sourceObject);
                BaseViewNode targetNode = GetNode(targetObject);
                if (sourceNode != null && targetNode != null)
                {
                    sourceNode.ObjectInfo = sourceObject;
                    targetNode.ObjectInfo = targetObject;
                    // Detaching from the old parent comes before MoveNode, and the index entry is
                    // then removed and re-added.
                    sourceNode.Parent.RemoveNode(sourceNode);//需要先把父节点中对应的子节点移除
                    sourceNode.MoveNode(targetNode);
                    RemoveNode(sourceNode.Identity);
                    AddNode(sourceNode);//移动需要把 移除当前数据移动，不然治节点哈希值改变不一致，导致报错
                }
            }
        }

        /// <summary>
        /// 获取机器人待分配机器码,取消获取后再设置机器码，确保唯一性,设置的前提是可以连接锁
        /// </summary>
        /// <returns></returns>
        public int TryGetMachineID(BaseObject newObject)
        {
            int machineID;
            lock (IDLock)
            {
                //获取机器码
                machineID = 0;
                // newObject only gates the call, so it must be a non-null Personnel. Its own
                // MachineID is not read. The candidate is the highest existing MachineID plus one,
                // for example codes {0, 3, 7} give 8. An existing but empty bucket gives 0 + 1 =
                // 1.
                if (newObject != null && newObject.ObjectType == ObjectType.Personnel && AllNodeDic.TryGetValue(ObjectType.Personnel, out Dictionary<int, BaseViewNode> dictionary))
                {
                    var listPersonnel = dictionary.Select(c => c.Value.ObjectInfo as Personnel).ToList();
                    var listMachineID = listPersonnel.Select(c => c.MachineID).Distinct().ToList();
                    if (listMachineID.Count > 0)
                    {
                        machineID = listMachineID.Max();
                    }
                    // The largest code handed out this way is 999999998. That happens when the
                    // current maximum is 999999997.
                    if (machineID + 1 <= 999999998)
                    {
                        return machineID += 1;
                    }
                    else
                    {
                        // Once the ceiling is hit, the code scans upward from one for a free
                        // number. The free number found by the loop is returned.
                        machineID = 1;
                        // With codes {1, 2, 999999998}, the scan tests 1, 2 and 3, and the first
                        // absent value, 3, is returned. The scan is skipped when the list already
                        // holds 999999998 or more distinct codes.
                        if (listMachineID.Count < 999999998)
                        {
                            while (listMachineID.Contains(machineID++)) ;
                            return machineID - 1;
                        }
                    }
                }
            }
            // Reached on null input, on a non-Personnel object, or when no Personnel nodes are
            // loaded. In these cases the caller gets 1.
            return 1;
        }
        /// <summary>
        /// 获取机器人待分配机器码,取消获取后再设置机器码，确保唯一性,设置的前提是可以连接锁
        /// </summary>
        /// <returns></returns>
        public int TryGetMachineID()
        {
            int machineID;
            lock (IDLock)
            {
                //获取机器码
                machineID = 0;
                // Same computation as the overload above, but with no check on an incoming object.
                // Only the loaded Personnel nodes decide the result. Example: a maximum of 41
                // gives 42.
                if (AllNodeDic.TryGetValue(ObjectType.Personnel, out Dictionary<int, BaseViewNode> dictionary))
                {
                    var listPersonnel = dictionary.Select(c => c.Value.ObjectInfo as Personnel).ToList();
                    var listMachineID = listPersonnel.Select(c => c.MachineID).Distinct().ToList();
                    if (listMachineID.Count > 0)
                    {
                        machineID = listMachineID.Max();
                    }
                    if (machineID + 1 <= 999999998)
                    {
                        return machineID += 1;
                    }
                    else
                    {
                        machineID = 1;
                        if (listMachineID.Count < 999999998)
                        {
                            while (listMachineID.Contains(machineID++)) ;
                            return machineID - 1;
                        }
                    }
                }
            }
            // Reached when no Personnel bucket exists yet (for example before loading finishes),
            // so the caller gets 1.
            return 1;
        }

        //绑定、解绑卡
        public void BindingCardInfo(Card cardInfo, int personnelID, Action<YKTResultCode> resultAction)
        {
            // A null card returns without invoking resultAction, so the caller gets no callback.
            if (cardInfo == null)
            {
                return;
            }
            // PersonnelID and CardState are set on the passed object before the server call, so
            // the caller's card object holds the new values even when ModifyObject reports a
            // failure.
            cardInfo.PersonnelID = personnelID;
            cardInfo.CardState = 2;
            ModifyObject(cardInfo, (resultCode, newObj, oldObj) =>
            {
                // Only the result code is forwarded to the caller; the new and old objects from
                // the callback are not used.
                resultAction.Invoke(resultCode);
            });
        }
    }
}
