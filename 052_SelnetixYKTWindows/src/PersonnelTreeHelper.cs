/*
 * Keeps an in-memory index of the personnel tree, keyed by object type and ID, and keeps it in
 * step with the server. LoadTreeNode() builds the index. A background request fetches the root
 * object, and the private overload then walks each container's children depth first, creating
 * nodes, adding non-personnel nodes to their parent's Items and handing non-tree objects such as
 * cards and attendance data to their own helpers. After that, the single instance's message
 * handler applies add, delete, modify and move notices to both the index and the visible nodes.
 * The lookup methods read that index, and several read it without a null check, so LoadTreeNode
 * must have run first. The card-authorization workflows chain asynchronous commands, each step
 * passing control on by calling the next action it was given. Drops on tree nodes come back
 * through NodeDropProcess.
 */
using Selnetix.Comm;
using Selnetix.Communication;
using Selnetix.Config;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// The events below are raised by direct delegate invocation from the On* methods. Subscribers
    /// therefore run on whatever thread is running the load callbacks or the message handler at
    /// that moment.
    /// </summary>
    public class PersonnelTreeHelper
    {
        #region  全局字段
        /// <summary>
        /// Backing field for Single. It stays null until the first read of Single, and Single never
        /// replaces it afterwards.
        /// </summary>
        private static PersonnelTreeHelper m_Single = null;
        /// <summary>
        /// Taken by AddNode, RemoveNode and ChangedNode around every change to AllNodeDic. The
        /// lookup methods read the dictionaries without taking it.
        /// </summary>
        private object NodeDicLock = new object();
        private int index2 = 10;
        #endregion
        #region  构造方法
        /// <summary>
        /// Private, so Single is the only way to get an instance.
        /// </summary>
        private PersonnelTreeHelper()
        {
            // Subscribing here means notices are handled as soon as the instance exists, possibly
            // before LoadTreeNode has created AllNodeDic. Each handler branch therefore checks
            // AllNodeDic for null or goes through a lookup that does.
            Communication.MessageBagReceived += Communication_MessageBagReceived;
        }
        #endregion
        #region  属性
        /// <summary>
        /// Set to false when a load starts and to true only in the completion passed to the
        /// recursive load. GetNodeDepartment returns an empty result while it is false.
        /// </summary>
        public bool IsFinished
        {
            get; protected set;
        }
        /// <summary>
        /// Lazily creates the one instance on first access. Later reads return the same object, and
        /// with it the same event subscriptions and index.
        /// </summary>
        public static PersonnelTreeHelper Single
        {
            get
            {
                if (m_Single == null)
                {
                    m_Single = new PersonnelTreeHelper();
                }
                return m_Single;
            }
        }
        private BaseTreeView m_TreeView = null;
        public BaseTreeView TreeView
        {
            get { return m_TreeView; }
            set { m_TreeView = value; }
        }
        /// <summary>
        /// Root of the tree, built from the object returned by the first load request. Its Hint
        /// doubles as progress text while children load and is cleared when loading ends.
        /// </summary>
        public ServiceViewNode ServiceNode
        {
            get; set;
        }
        /// <summary>
        /// Two-level index: object type first, then object ID, giving the view node. AddNode fills
        /// it from the node's TypeID and Data.ID, and LoadTreeNode replaces the whole dictionary on
        /// every call. Personnel nodes are reachable only here, because they are never added to a
        /// parent's Items.
        /// </summary>
        public Dictionary<ObjectType, Dictionary<int, BaseViewNode>> AllNodeDic
        {
            get; private set;
        }
        /// <summary>
        /// Shared with YKTCmdHelper, so the commands sent by this class and the notices it receives
        /// use the same connection object.
        /// </summary>
        public YKTCommunication Communication
        {
            get { return YKTCmdHelper.Communication; }
        }
        #endregion
        #region  事件
        /// <summary>
        /// BeginLoading fires once the root object has arrived. EndLoading fires only after the
        /// whole recursive load has completed.
        /// </summary>
        public event EventHandler BeginLoading;
        public event EventHandler EndLoading;
        public event EventHandler<TreeNodeEventArgs> NodeAdded;
        public event EventHandler<TreeNodeEventArgs> NodeRemove;
        public event EventHandler<TreeNodeChangedEventArgs> NodeChanged;
        public event EventHandler<CardInfoEventArgs> CardInfoAdded;
        public event EventHandler<CardInfoEventArgs> CardInfoRemove;
        public event EventHandler<CardInfoChangedEventArgs> CardInfoChanged;
        public event EventHandler<TreeNodeMoveEventArgs> MoveChanged;
        public event EventHandler NodeCheckChanged;
        #endregion
        #region  方法
        /// <summary>
        /// Starts a full reload and returns at once. Callers learn that it has finished through
        /// EndLoading or IsFinished.
        /// </summary>
        public void LoadTreeNode()
        {
            IsFinished = false;
            // A fresh dictionary is assigned before the background work starts. Lookups made
            // during loading therefore see a partly filled index, never the previous one.
            m_Single.AllNodeDic = new Dictionary<ObjectType, Dictionary<int, BaseViewNode>>();
            Task.Factory.StartNew(() =>
            {
                // The request asks for the object with identity (Organize, 1, 0). The callback
                // receives the root object, which becomes ServiceNode.
                YKTCmdHelper.Cmd0x0006(
                    (serviceObj) =>
                    {
                        // A null root ends the load silently. IsFinished stays false, and neither
                        // BeginLoading nor EndLoading is raised.
                        if (serviceObj == null)
                        {
                            return;
                        }
                        ServiceNode = new ServiceViewNode(serviceObj, Communication);
                        ServiceNode.Hint = LanguageManager.GetString(CommKey.Comm_Key1833);
                        OnBeginLoading();
                        // The root is indexed before its children are requested, so it is the
                        // first entry of its type in AllNodeDic.
                        AddNode(ServiceNode);
                        Organize rootGroup = serviceObj as Organize;
                        // The root object is passed as the container whose children are requested.
                        // The completion only runs after every nested subtree has called back.
                        LoadTreeNode(ServiceNode, rootGroup, () =>
                        {
                            IsFinished = true;
                            ServiceNode.Hint = string.Empty;
                            OnEndLoading();
                        });
                    }, new IdentityGUID(ObjectType.Organize, 1, 0));
            });
        }
        /// <summary>
        /// 获取达到指定类型而且顶级属于父级的节点列表
        /// </summary>
        /// <param name="objectType"></param>
        /// <returns></returns>
        public List<BaseViewNode> GetSpecifyTypeNodes(BaseViewNode parentNode, ObjectType objectType, bool isSub = true)
        {
            // Collects nodes of the requested type below parentNode from two sources: index
            // entries whose direct parent is parentNode, and a walk over parentNode.Items.
            // Personnel nodes are never in Items, so the index pass is how they are found. When
            // isSub is true, the recursion applies the same index pass to every sub-group.
            List<BaseViewNode> reslutList = new List<BaseViewNode>();
            Dictionary<int, BaseViewNode> typeTreeNodeDic;
            // A null parentNode gives an empty list. A type with no index entry just skips the
            // index pass.
            if (parentNode != null && AllNodeDic.TryGetValue(objectType, out typeTreeNodeDic))
            {
                var allList = typeTreeNodeDic.Values.ToList();
                var list = allList.FindAll(c => c.Parent.Identity == parentNode.Identity);
                reslutList.AddRange(list);
            }
            if (parentNode != null && parentNode.Items != null && parentNode.Items.Count > 0)
            {
                foreach (var item in parentNode.Items)
                {
                    // Child items are matched with BaseObject.IsSubclassOf against the requested
                    // type, so matching is by the type hierarchy rather than strict equality.
                    if (BaseObject.IsSubclassOf((ObjectType)item.TypeID, objectType))
                    {
                        reslutList.Add(item);
                    }
                    // With isSub false only direct children of parentNode are examined. Personnel
                    // in sub-groups are then left out.
                    if (isSub)
                    {
                        reslutList.AddRange(GetSpecifyTypeNodes(item, objectType, isSub));
                    }
                }
            }
            return reslutList;
        }
        /// <summary>
        /// 获取指定EID
        /// </summary>
        /// <param name="objectType"></param>
        /// <returns></returns>
        public BaseViewNode GetNode(int personnelID)
        {
            // Only positive IDs are looked up, and only among Personnel entries. Zero, negative
            // and unknown IDs return null.
            if (personnelID > 0 &&
                AllNodeDic.ContainsKey(ObjectType.Personnel) &&
                AllNodeDic[ObjectType.Personnel].ContainsKey(personnelID))
            {
                return AllNodeDic[ObjectType.Personnel][personnelID];
            }
            return null;
        }
        /// <summary>
        /// 根据门禁控制器权属人员id获取QXG账户下对应的权属人员节点
        /// </summary>
        /// <param name="machinePersonnelID">门禁控制器权属人员ID</param>
        /// <returns>人员节点</returns>
        public BaseViewNode GetNodeMachine(int machinePersonnelID)
        {
            // First tries a linear scan for a personnel whose MachineID equals the argument. If
            // none matches, it treats the argument as an ordinary personnel ID. Example: with 25
            // passed, no MachineID equal to 25, but personnel 25 indexed, personnel 25 is
            // returned.
            if (machinePersonnelID > 0 && AllNodeDic.ContainsKey(ObjectType.Personnel))
            {
                foreach (var item in AllNodeDic[ObjectType.Personnel].Values)
                {
                    // Casts every Personnel entry's ObjectInfo to Personnel. This relies on that
                    // index slot holding only Personnel objects.
                    if ((item.ObjectInfo as Personnel).MachineID == machinePersonnelID)
                    {
                        return item;
                    }
                }
                if (AllNodeDic[ObjectType.Personnel].ContainsKey(machinePersonnelID))
                {
                    return AllNodeDic[ObjectType.Personnel][machinePersonnelID];
                }
            }
            return null;
        }
        /// <summary>
        /// 获取指定脸ID
        /// </summary>
        /// <param name="faceID"></param>
        /// <returns></returns>
        public BaseViewNode GetNodeFaceID(string faceID)
        {
            // Blank or whitespace face IDs give null without scanning. Otherwise the first exact,
            // case-sensitive match in dictionary enumeration order is returned.
            if (!string.IsNullOrWhiteSpace(faceID)
                && AllNodeDic.ContainsKey(ObjectType.Personnel))
            {
                foreach (var item in AllNodeDic[ObjectType.Personnel].Values)
                {
                    if ((item.ObjectInfo as Personnel).FaceID == faceID)
                    {
                        return item;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// 获取指定工号
        /// </summary>
        /// <param name="pcode"></param>
        /// <returns></returns>
        public BaseViewNode GetNodePCode(string pcode)
        {
            // A null pcode is not rejected. It matches the first personnel whose PCode is also
            // null, because the comparison is ==.
            if (AllNodeDic != null && AllNodeDic.ContainsKey(ObjectType.Personnel))
            {
                foreach (var item in AllNodeDic[ObjectType.Personnel].Values)
                {
                    if ((item.ObjectInfo as Personnel).PCode == pcode)
                    {
                        return item;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// 获取指定证件号
        /// </summary>
        /// <param name="idCard"></param>
        /// <returns></returns>
        public BaseViewNode GetNodeIDCard(string idCard)
        {
            if (AllNodeDic != null && AllNodeDic.ContainsKey(ObjectType.Personnel))
            {
                foreach (var item in AllNodeDic[ObjectType.Personnel].Values)
                {
                    // Matches CredentialsNum by exact ordinal string equality. Surrounding spaces
                    // or a different letter case make the match fail.
                    if ((item.ObjectInfo as Personnel).CredentialsNum == idCard)
                    {
                        return item;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// 获取指定节点姓名
        /// </summary>
        /// <param name="nodeName"></param>
        /// <returns></returns>
        public BaseViewNode GetNode(string nodeName)
        {
            // Matches on the displayed NodeName. Names need not be unique, so the first personnel
            // found in enumeration order wins.
            if (!string.IsNullOrWhiteSpace(nodeName) &&
                AllNodeDic.ContainsKey(ObjectType.Personnel))
            {
                return AllNodeDic[ObjectType.Personnel].Values.ToList().Find(c => c.NodeName == nodeName);
            }
            return null;
        }
        /// <summary>
        /// 获取指定脸ID
        /// </summary>
        /// <param name="faceIDList"></param>
        /// <returns></returns>
        public List<BaseViewNode> GetNode(HashSet<string> faceIDList)
        {
            // Returns null, not an empty list, when the set is null or empty. Otherwise it returns
            // every personnel whose FaceID is in the set, which may be an empty list.
            if (faceIDList != null &&
                faceIDList.Count > 0 &&
                AllNodeDic.ContainsKey(ObjectType.Personnel))
            {
                return AllNodeDic[ObjectType.Personnel].Values.ToList().FindAll(c => faceIDList.Contains((c.ObjectInfo as Personnel).FaceID));
            }
            return null;
        }
        /// <summary>
        /// 获取指定BaseObject．
        /// </summary>
        /// <param name="objectType"></param>
        /// <returns></returns>
        public BaseViewNode GetNode(BaseObject baseObject)
        {
            // Looks up any indexed type using the object's own ObjectType and ID, not only
            // personnel.
            if (baseObject != null &&
                AllNodeDic != null &&
                AllNodeDic.Count > 0 &&
                AllNodeDic.ContainsKey(baseObject.ObjectType) &&
                AllNodeDic[baseObject.ObjectType].ContainsKey(baseObject.ID))
            {
                // Like the IdentityGUID overload, an unknown ID returns null.
                return AllNodeDic[baseObject.ObjectType][baseObject.ID];
            }
            return null;
        }
        /// <summary>
        /// 获取指定标识
        /// </summary>
        /// <param name="identityGuid"></param>
        /// <returns></returns>
        public BaseViewNode GetNode(IdentityGUID identityGuid)
        {
            // IdentityGUID is a value type (CreateNoDistributionPersonnel gives it a parameterless
            // default), so no null check is needed here. Only the index is checked.
            if (AllNodeDic != null &&
                AllNodeDic.Count > 0 &&
                AllNodeDic.ContainsKey(identityGuid.TypeID) &&
                AllNodeDic[identityGuid.TypeID].ContainsKey(identityGuid.ID))
            {
                return AllNodeDic[identityGuid.TypeID][identityGuid.ID];
            }
            return null;
        }
        /// <summary>
        /// 获取所有部门的节点标识和节点名
        /// </summary>
        /// <returns></returns>
        public Dictionary<IdentityGUID, string> GetNodeDepartment()
        {
            Dictionary<IdentityGUID, string> reslutDic = new Dictionary<IdentityGUID, string>();
            // Returns an empty dictionary until IsFinished is true, so callers during loading get
            // nothing rather than a partial list.
            if (IsFinished && AllNodeDic != null && AllNodeDic.Count > 0)
            {
                foreach (var rItem in AllNodeDic)
                {
                    // Every index type for which IsSubclassOf(type, Organize) holds is gathered.
                    if (BaseObject.IsSubclassOf(rItem.Key, ObjectType.Organize)
                        || BaseObject.IsSubclassOf(rItem.Key, ObjectType.Organize)
                        )
                    {
                        foreach (KeyValuePair<int, BaseViewNode> item in rItem.Value)
                        {
                            // Keys come from each node's Identity. A repeated identity keeps the
                            // first name seen.
                            if (!reslutDic.ContainsKey(item.Value.Identity))
                            {
                                reslutDic.Add(item.Value.Identity, item.Value.NodeName);
                            }
                        }
                    }
                }
            }
            return reslutDic;
        }
        /// <summary>
        /// 获取具体的绑定关系的人员
        /// </summary>
        /// <param name="cardNo"></param>
        /// <returns></returns>
        public BaseViewNode GetBindingPersonnel(string cardNo)
        {
            // Compares card numbers numerically, so leading zeros are ignored. Example: "00123"
            // matches a stored "123". Non-numeric input returns null without scanning.
            BaseViewNode reslutNode = null;
            ulong numCard1;
            if (ulong.TryParse(cardNo, out numCard1))
            {
                foreach (var item in CardHelper.Single.CardNodeDic)
                {
                    Card exstCard = item.Value.ObjectInfo as Card;
                    ulong cardNo1;
                    if (ulong.TryParse(exstCard.CardNo, out cardNo1))
                    {
                        // Cards with a matching number but no bound personnel (PersonnelID of 0 or
                        // less) are passed over, and the scan continues to the next card.
                        if (cardNo1 == numCard1 && exstCard.PersonnelID > 0)
                        {
                            // The result is the personnel node from this class's index. A bound
                            // personnel that is not indexed still yields null.
                            reslutNode = GetNode(exstCard.PersonnelID);
                            break;
                        }
                    }
                }
            }
            return reslutNode;
        }
        /// <summary>
        /// 获取多脸绑定人员
        /// </summary>
        /// <param name="cardNo"></param>
        /// <returns></returns>
        public Personnel GetBindingPersonnelToFace(string faceID)
        {
            // Unlike the node lookups, returns the Personnel object itself, or null when the face
            // ID is null or no personnel is indexed.
            if (faceID != null && AllNodeDic != null && AllNodeDic.Count > 0 &&
                AllNodeDic.ContainsKey(ObjectType.Personnel))
            {
                return AllNodeDic[ObjectType.Personnel].Values.Select(c => c.ObjectInfo).Cast<Personnel>().ToList().Find(c => c.FaceID == faceID);
            }
            return null;
        }
        /// <summary>
        /// 新建到无人权限组进行保存
        /// </summary>
        /// <param name="personnel">人员信息</param>
        /// <param name="resultAction">操作结果</param>
        /// <param name="isCreatePCode">是否自动生成工号</param>
        public void CreateNoDistributionPersonnel(Personnel personnel,
            Action<YKTResultCode, Personnel> resultAction, IdentityGUID identityGUID = new IdentityGUID(), bool isCreatePCode = true)
        {
            if (personnel != null)
            {
                // An identity equal to IdentityGUID.Empty is replaced with (NoDistributionGroup,
                // 1, 0), so by default the new personnel goes to that group.
                identityGUID = identityGUID == IdentityGUID.Empty ? new IdentityGUID(ObjectType.NoDistributionGroup, 1, 0) : identityGUID;
                // A work number is generated only when asked for and the personnel has none.
                // GetNewPCode checks uniqueness only against personnel already in the local index.
                if (isCreatePCode && string.IsNullOrWhiteSpace(personnel.PCode))
                {
                    personnel.PCode = GetNewPCode();
                }
                YKTCmdHelper.Cmd0x0003((messageBag) =>
                {
                    // On failure the error is logged and the caller gets the server's result code
                    // with a null personnel.
                    if (messageBag.Head.IsFailed)
                    {
                        Log.WriteLog(string.Format("添加快速授权人员失败 原因：{0}", LanguageManager.GetString(messageBag.Head.ResultCode)), LogLevel.Error);
                        resultAction(messageBag.Head.ResultCode, null);
                    }
                    else if (messageBag.MessageData.Count > 0)
                    {
                        Personnel newPersonnel = messageBag.MessageData[0] as Personnel;
                        // UseAttendance and ClassesID are read from the caller's personnel, not
                        // from the server's copy. Only the new ID is taken from the reply.
                        if (personnel.UseAttendance && personnel.ClassesID > 0)
                        {
                            AttendanceArrange arrange = new AttendanceArrange();
                            arrange.PersonnelID = (messageBag.MessageData[0] as Personnel).ID;
                            YKTCmdHelper.Cmd0x0019((resultCode1) =>
                            {
                                if (YKTResultCodeHelper.IsOK(resultCode1))
                                {
                                    newPersonnel = messageBag.MessageData[0] as Personnel;
                                }
                                else
                                {
                                    Log.WriteLog(string.Format("新建人员成功，但分配考勤班次时失败 原因：{0}", LanguageManager.GetString(resultCode1)), LogLevel.Error);
                                }
                                // Reports the creation result code, not resultCode1. A failed
                                // attendance assignment is therefore only logged, and the caller
                                // still sees success with the new personnel.
                                resultAction(messageBag.Head.ResultCode, newPersonnel);
                            }, new List<AttendanceArrange>() { arrange });
                        }
                        else
                        {
                            newPersonnel = messageBag.MessageData[0] as Personnel;
                            resultAction(messageBag.Head.ResultCode, newPersonnel);
                        }
                    }
                }, personnel, identityGUID);
            }
            else
            {
                // A null personnel is answered straight away with ParamsError, without contacting
                // the server.
                resultAction(YKTResultCode.ParamsError, null);
            }
        }
        /// <summary>
        /// 取消权限
        /// </summary>
        /// <param name="personnel"></param>
        /// <param name="resultAction"></param>
        public void UnAuthorizeToPersonnel(List<int> personnelIDList, Action finishAction = null, bool isDelete = true, Action<int> processAction = null)
        {
            // Deletes one object by identity through Cmd0x0004 and passes its result on. Unlike
            // the card variant, it never checks isDelete itself.
            Action<IdentityGUID, Action<YKTResultCode>> deleteAction = (identityGuid, resultAction) =>
            {
                YKTCmdHelper.Cmd0x0004((deleteResult) =>
                {
                    resultAction(deleteResult);
                }, identityGuid);
            };
            // Personnel are handled one at a time. For each one, the authorizations are fetched
            // and removed from their devices, bound cards are deleted, and then the personnel is
            // optionally deleted before the loop moves to the next ID.
            CommFunction.AsynForeachList<int>(personnelIDList, (id, nextAction) =>
            {
                YKTCmdHelper.Cmd0x000F(id, (getAuthorizeList) =>
                {
                    CommFunction.AsynForeachList<CardAuthorize>(getAuthorizeList,
                    (cardAuthorize, nextAction2) =>
                    {
                        // Authorizations whose device is not in the device tree are skipped
                        // without any device command.
                        BaseViewNode deviceNodeTD = DeviceTreeHelper.Single.GetNode(cardAuthorize.DeviceGuid);
                        if (deviceNodeTD != null)
                        {
                            // nextAction2 is only called on success. A device error therefore
                            // stops this personnel's chain: the remaining authorizations, card and
                            // personnel deletion, later IDs and finishAction are all left
                            // unreached.
                            Action<YKTMessageBag> deleteCallback = (deleteResult) =>
                            {
                                //1319	门禁控制器 %1 删除授权记录 卡号 %2 ，结果：%3
                                if (YKTResultCodeHelper.IsError(deleteResult.Head.ResultCode))
                                {
                                    // 权限授权不成功则不继续授权
                                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1319),
                                    deviceNodeTD.NodeName, cardAuthorize.CardNo, LanguageManager.GetString(deleteResult.Head.ResultCode)), MessageBoxButtons.OK, MessageBoxType.Error);
                                }
                                else
                                {
                                    nextAction2();
                                }
                            };
                            // The door type of the authorization chooses the device command and
                            // how its arguments are packed. Door types with no case fall to
                            // default and are skipped.
                            switch (cardAuthorize.DoorGuid.TypeID)
                            {
                                case ObjectType.DK402Door:
                                    {
                                        // The DK402 path uses Cmd0x000B with the device's type and
                                        // object. The card variant below uses Cmd0x000BV2 instead.
                                        YKTCmdHelper.Cmd0x000B(deleteCallback, (ObjectType)deviceNodeTD.TypeID, deviceNodeTD.ObjectInfo, cardAuthorize);
                                    }
                                    break;
                                case ObjectType.S7Door:
                                    {
                                        // S7 commands take a map from device IP to authorizations.
                                        // Here the map holds a single entry with a single
                                        // authorization.
                                        Dictionary<string, List<CardAuthorize>> authorizeDic = new Dictionary<string, List<CardAuthorize>>();
                                        authorizeDic.Add((deviceNodeTD.ObjectInfo as MJNetDevice).IP, new List<CardAuthorize>() { cardAuthorize });
                                        YKTCmdHelper.Cmd0x000BV2(deleteCallback, ObjectType.S7, authorizeDic);
                                    }
                                    break;
                                case ObjectType.BHCommDoor:
                                    {
                                        // BHComm removal passes the card number together with the
                                        // personnel ID being processed.
                                        YKTCmdHelper.Cmd0x000BV2(deleteCallback, ObjectType.BHCommDevice, new List<BHCommDevice>()
                                        { deviceNodeTD.ObjectInfo as BHCommDevice}, cardAuthorize.CardNo, id);
                                    }
                                    break;
                                case ObjectType.F398CommDoor:
                                    {
                                        // F398 removal is by personnel and face ID rather than by
                                        // card. If the personnel is not in the index, nothing is
                                        // sent and the loop moves on.
                                        Dictionary<int, string> idFaceDic = new Dictionary<int, string>();
                                        BaseViewNode personnelTD = PersonnelTreeHelper.Single.GetNode(id);
                                        if (personnelTD != null)
                                        {
                                            idFaceDic.Add(personnelTD.ObjectInfo.ID, (personnelTD.ObjectInfo as Personnel).FaceID);
                                            YKTCmdHelper.Cmd0x000BV2(deleteCallback, ObjectType.F398, (deviceNodeTD.ObjectInfo as MJNetDevice).IP, idFaceDic);
                                        }
                                        else
                                        {
                                            nextAction2();
                                        }
                                    }
                                    break;
                                case ObjectType.Unknown:
                                    {
                                        // For door type Unknown, the device node's own type
                                        // decides. Only CU5816A devices get a removal command.
                                        if (deviceNodeTD.Identity.TypeID == ObjectType.CU5816A)
                                        {
                                            YKTCmdHelper.Cmd0x000BV2(deleteCallback, ObjectType.CU5816A, new List<CU5816A>()
                                           { deviceNodeTD.ObjectInfo as CU5816A}, cardAuthorize.CardNo, 0);
                                        }
                                        else
                                        {
                                            nextAction2();
                                        }
                                    }
                                    break;
                                default:
                                    {
                                        nextAction2();
                                    }
                                    break;
                            }
                        }
                        else
                        {
                            nextAction2();
                        }

                    }, () =>
                    {
                        // Runs after all cards bound to the personnel are handled. With isDelete
                        // false it only advances, so the personnel record stays while its cards
                        // have already been deleted.
                        Action deletePersonnelAction = () =>
                        {
                            if (isDelete)
                            {
                                deleteAction(new IdentityGUID(ObjectType.Personnel, id, 0),
                                         (resultCode) =>
                                         {
                                             // processAction is told about a personnel only after
                                             // a successful server deletion, letting callers track
                                             // progress per ID.
                                             if (YKTResultCodeHelper.IsOK(resultCode))
                                             {
                                                 if (processAction != null)
                                                 {
                                                     processAction(id);
                                                 }
                                                 nextAction();
                                             }
                                             else
                                             {
                                                 // On failure the outer loop is not advanced, so
                                                 // later IDs and finishAction are not reached. The
                                                 // name is looked up for the message and is empty if
                                                 // the node is already gone.
                                                 BaseViewNode personnelNode = PersonnelTreeHelper.Single.GetNode(new IdentityGUID(ObjectType.Personnel, id, 0));
                                                 string personnelName = personnelNode != null ? personnelNode.NodeName : string.Empty;
                                                 //1320	人员 %1  删除失败.删除其详细人员信息才能删除人员!
                                                 MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1320), personnelName));
                                             }
                                         }
                                     );
                            }
                            else
                            {
                                nextAction();
                            }
                        };
                        // Bound cards come from CardHelper. A null list goes straight to the
                        // personnel step.
                        List<Card> cardInfoList = CardHelper.Single.GetBindingCardInfo(id);
                        if (cardInfoList != null)
                        {
                            CommFunction.AsynForeachList<Card>(cardInfoList, (cardItem, nextAction2) =>
                            {
                                // Each card is deleted whatever its result, so one failed card
                                // deletion does not stop the others or the personnel step.
                                deleteAction(new IdentityGUID(ObjectType.Card, cardItem.ID, 0),
                                     (resultCode2) =>
                                     {
                                         nextAction2();
                                     });
                            }, () =>
                            {
                                deletePersonnelAction();
                            });
                        }
                        else
                        {
                            deletePersonnelAction();
                        }
                    });
                });
            },
            () =>
            {
                if (finishAction != null)
                {
                    finishAction();
                }
            });
        }

        /// <summary>
        /// 取消卡号权限
        /// </summary>
        /// <param name="personnel"></param>
        /// <param name="resultAction"></param>
        public void UnAuthorizeToCard(List<int> cardIDList, Action finishAction = null, bool isDelete = true)
        {
            // Unlike the personnel variant, this delete honours isDelete. With isDelete false it
            // reports OK without calling the server, so only the device-side authorizations are
            // removed.
            Action<IdentityGUID, Action<YKTResultCode>> deleteAction = (identityGuid, resultAction) =>
            {
                if (isDelete)
                {
                    YKTCmdHelper.Cmd0x0004((deleteResult) =>
                    {
                        resultAction(deleteResult);
                    }, identityGuid);
                }
                else
                {
                    resultAction(YKTResultCode.OK);
                }
            };
            // Shared by every card in this call. It collects the card IDs whose device removal
            // failed, so that their server records are kept.
            HashSet<int> errorCardIDList = new HashSet<int>();
            CommFunction.AsynForeachList<int>(cardIDList, (cardID, nextAction) =>
            {
                // Authorizations are fetched per card with Cmd0x000FV2, and each is removed from
                // its device in turn.
                YKTCmdHelper.Cmd0x000FV2(cardID, (getAuthorizeList) =>
                {
                    CommFunction.AsynForeachList<CardAuthorize>(getAuthorizeList,
                    (cardAuthorize, nextAction2) =>
                    {
                        BaseViewNode deviceNodeTD = DeviceTreeHelper.Single.GetNode(cardAuthorize.DeviceGuid);
                        if (deviceNodeTD != null)
                        {
                            Action<YKTMessageBag> deleteCallback = (deleteResult) =>
                            {
                                //1319	门禁控制器 %1 删除授权记录 卡号 %2 ，结果：%3
                                if (YKTResultCodeHelper.IsError(deleteResult.Head.ResultCode))
                                {
                                    // 删除授权不成功则记下此卡，不删除此卡
                                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1319),
                                    deviceNodeTD.NodeName, cardAuthorize.CardNo, LanguageManager.GetString(deleteResult.Head.ResultCode)), MessageBoxButtons.OK, MessageBoxType.Error);
                                    // On a device error, the card is flagged and the loop goes
                                    // on, so the card's completion keeps its server record and the
                                    // later cards still run.
                                    errorCardIDList.Add(cardAuthorize.CardID);
                                    nextAction2();
                                }
                                else
                                {
                                    nextAction2();
                                }
                            };
                            // The same door dispatch as the personnel variant, except that there
                            // is no F398CommDoor case here. Those authorizations go to default and
                            // are skipped.
                            switch (cardAuthorize.DoorGuid.TypeID)
                            {
                                case ObjectType.DK402Door:
                                    {
                                        // DK402 removal here wraps the device and card number in a
                                        // DK402CommInfo and uses Cmd0x000BV2.
                                        DK402CommInfo commInfo = new DK402CommInfo();
                                        commInfo.Device = deviceNodeTD.ObjectInfo as Device;
                                        commInfo.CardNo1 = cardAuthorize.CardNo;
                                        YKTCmdHelper.Cmd0x000BV2(deleteCallback, ObjectType.DK402, commInfo, cardAuthorize);
                                    }
                                    break;
                                case ObjectType.S7Door:
                                    {
                                        Dictionary<string, List<CardAuthorize>> authorizeDic = new Dictionary<string, List<CardAuthorize>>();
                                        authorizeDic.Add((deviceNodeTD.ObjectInfo as MJNetDevice).IP, new List<CardAuthorize>() { cardAuthorize });
                                        YKTCmdHelper.Cmd0x000BV2(deleteCallback, ObjectType.S7, authorizeDic);
                                    }
                                    break;
                                case ObjectType.BHCommDoor:
                                    {
                                        // No personnel is known in this path, so 0 is passed where
                                        // the personnel variant passes its ID.
                                        YKTCmdHelper.Cmd0x000BV2(deleteCallback, ObjectType.BHCommDevice, new List<BHCommDevice>()
                                   { deviceNodeTD.ObjectInfo as BHCommDevice}, cardAuthorize.CardNo, 0);
                                    }
                                    break;
                                case ObjectType.Unknown:
                                    {
                                        if (deviceNodeTD.Identity.TypeID == ObjectType.CU5816A)
                                        {
                                            YKTCmdHelper.Cmd0x000BV2(deleteCallback, ObjectType.CU5816A, new List<CU5816A>()
                                           { deviceNodeTD.ObjectInfo as CU5816A}, cardAuthorize.CardNo, 0);
                                        }
                                        else
                                        {
                                            nextAction2();
                                        }
                                    }
                                    break;
                                default:
                                    {
                                        nextAction2();
                                    }
                                    break;
                            }
                        }
                        else
                        {
                            nextAction2();
                        }

                    }, () =>
                    {
                        // The card is deleted only if none of its authorizations failed. The check
                        // uses the loop's cardID, so it relies on the authorization records for
                        // this card carrying the same CardID.
                        if (!errorCardIDList.Contains(cardID))
                        {
                            deleteAction(new IdentityGUID(ObjectType.Card, cardID, 0),
                                       (resultCode2) =>
                                       {
                                           // The card deletion result is ignored, and the next
                                           // card always follows.
                                           nextAction();
                                       });
                        }
                        else
                        {
                            nextAction();
                        }
                    });
                });
            },
            () =>
            {
                if (finishAction != null)
                {
                    finishAction();
                }
            });
        }

        /// <summary>
        /// 复制卡权限给多张卡
        /// </summary>
        /// <param name="copyCard">原卡</param>
        /// <param name="pasteCard">目标卡</param>
        /// <param name="processAction">回调消息1组1组的发中间会夹杂进度提示</param>
        /// <param name="finishAction">完成</param>
        public void CopyAuthorizeToCard(Card copyCard, Card pasteCard, Action<List<AuthorizeResultRecord>, bool> processAction, Action<string> finishAction)
        {
            // Reads the source card's authorization rows by ID and number. Single quotes in the
            // number are doubled so the value stays inside the SQL literal. Example: 12'3 becomes
            // '12''3'. A null number is sent as an empty string.
            string sql = string.Format(@"select * from CardAuthorize where CardID={0} and CardNo = '{1}'", copyCard.ID, (copyCard.CardNo ?? string.Empty).Replace("'", "''"));
            Dictionary<string, List<CardAuthorize>> authorizeDic = new Dictionary<string, List<CardAuthorize>>();
            YKTCmdHelper.Cmd0x0008((dataTable) =>
            {
                if (dataTable != null && dataTable.Rows != null && dataTable.Rows.Count > 0)
                {
                    foreach (DataRow item in dataTable.Rows)
                    {
                        CardAuthorize authorizeItem = new CardAuthorize();

                        // Each row is loaded into a new CardAuthorize. The card and personnel
                        // fields are then overwritten, so only the device, door and rule data come
                        // from the source card.
                        authorizeItem.FillObject(item, null);

                        authorizeItem.CardID = pasteCard.ID;
                        authorizeItem.CardNo = pasteCard.CardNo;
                        authorizeItem.PersonnelID = 0;
                        authorizeItem.PersonnelName = string.Empty;
                        // The paste card's bound personnel, if any, becomes the owner of every
                        // copied authorization. This is looked up per row but gives the same node
                        // each time.
                        BaseViewNode personnelNodeTD = GetBindingPersonnel(pasteCard.CardNo);
                        BaseViewNode DeviceNodeTD = DeviceTreeHelper.Single.GetNode(authorizeItem.DeviceGuid);

                        if (personnelNodeTD != null)
                        {
                            authorizeItem.PersonnelID = personnelNodeTD.Identity.ID;
                            authorizeItem.PersonnelName = personnelNodeTD.ObjectInfo.Name;

                        }
                        // Only authorizations whose device is an MJNetDevice are grouped, by IP.
                        // Rows for other devices are dropped without any report.
                        if (DeviceNodeTD != null && DeviceNodeTD.ObjectInfo is MJNetDevice)
                        {
                            var NetIP = (DeviceNodeTD.ObjectInfo as MJNetDevice).IP;
                            if (authorizeDic.ContainsKey(NetIP))
                            {
                                authorizeDic[NetIP].Add(authorizeItem);
                            }
                            else
                            {
                                authorizeDic.Add(NetIP, new List<CardAuthorize>() { authorizeItem });
                            }
                        }
                    }
                    // IP groups are authorized one after another, each waiting for its helper's
                    // callback before the next starts.
                    CommFunction.AsynForeachList<KeyValuePair<string, List<CardAuthorize>>>(authorizeDic.ToList(), (item, nextAction) =>
                    {
                        BaseAuthorize authorizeHelper = null;
                        // The first authorization of a group decides the helper. A CU5816A device
                        // picks CU5816Authorize; otherwise the door node's type picks one of three
                        // helpers, and any other door type leaves the helper null so the group is
                        // skipped.
                        if (item.Value[0].DeviceGuid.TypeID == ObjectType.CU5816A)
                        {
                            authorizeHelper = new CU5816Authorize();
                        }
                        else
                        {
                            var doorNode = DeviceTreeHelper.Single.GetNode(item.Value[0].DoorGuid);
                            switch ((ObjectType)doorNode.TypeID)
                            {
                                case ObjectType.DK402Door: authorizeHelper = new DKAuthorize(); break;
                                case ObjectType.S7Door: authorizeHelper = new S7Authorize(); break;
                                case ObjectType.BHCommDoor: authorizeHelper = new BLAuthorize(); break;
                            }
                        }

                        if (authorizeHelper != null)
                        {
                            Dictionary<string, List<CardAuthorize>> copyDic = new Dictionary<string, List<CardAuthorize>>();
                            copyDic.Add(item.Key, item.Value);
                            // Each group is sent as a one-entry dictionary, so the helper only
                            // sees one device at a time. Its result records are passed on to
                            // processAction unchanged.
                            authorizeHelper.Authorize(copyDic, (resultRecordList, isFinished) =>
                            {
                                processAction(resultRecordList, isFinished);
                                nextAction();
                            });
                        }
                        else
                        {
                            nextAction();
                        }

                    }, () =>
                    {
                        // An empty string signals success. When no source rows exist, finishAction
                        // gets a localized message instead, and no device is contacted.
                        finishAction(string.Empty);
                    });
                }
                else
                {
                    //1885	没有找到原卡已绑定权限
                    finishAction(LanguageManager.GetString(CommKey.Comm_Key1885));
                }
            }, sql);
        }

        /// <summary>
        /// 复制卡权限给多张卡
        /// </summary>
        /// <param name="copyCard">原卡</param>
        /// <param name="pasteCard">目标卡</param>
        /// <param name="processAction">回调消息1组1组的发中间会夹杂进度提示</param>
        /// <param name="finishAction">完成</param>
        public void CopyAuthorizeToCard(Dictionary<string, List<CardAuthorize>> authorizeDic, Card pasteCard, Action finishAction)
        {
            // Works on an already grouped dictionary, such as the one from GetCardAuthorize, and
            // changes the CardAuthorize objects in it in place. The caller's lists end up holding
            // the paste card's details.
            CommFunction.AsynForeachList<KeyValuePair<string, List<CardAuthorize>>>(authorizeDic.ToList(),
                (item, nextAction) =>
                {
                    foreach (CardAuthorize authorizeItem in item.Value)
                    {
                        authorizeItem.CardID = pasteCard.ID;
                        authorizeItem.CardNo = pasteCard.CardNo;
                        authorizeItem.PersonnelID = 0;
                        authorizeItem.PersonnelName = string.Empty;
                        BaseViewNode personnelNodeTD = GetBindingPersonnel(pasteCard.CardNo);
                        BaseViewNode DeviceNodeTD = DeviceTreeHelper.Single.GetNode(authorizeItem.DeviceGuid);

                        if (personnelNodeTD != null)
                        {
                            authorizeItem.PersonnelID = personnelNodeTD.Identity.ID;
                            authorizeItem.PersonnelName = personnelNodeTD.ObjectInfo.Name;
                            // Unlike the query-based overload, this one also sets Name to the
                            // bound personnel's name.
                            authorizeItem.Name = personnelNodeTD.ObjectInfo.Name;
                        }
                    }

                    BaseAuthorize authorizeHelper = null;
                    // Reads Value[0], so every group must be non-empty. GetCardAuthorize only
                    // creates groups together with their first item.
                    if (item.Value[0].DeviceGuid.TypeID == ObjectType.CU5816A)
                    {
                        authorizeHelper = new CU5816Authorize();
                    }
                    else
                    {
                        var doorNode = DeviceTreeHelper.Single.GetNode(item.Value[0].DoorGuid);
                        switch ((ObjectType)doorNode.TypeID)
                        {
                            case ObjectType.DK402Door: authorizeHelper = new DKAuthorize(); break;
                            case ObjectType.S7Door: authorizeHelper = new S7Authorize(); break;
                            case ObjectType.BHCommDoor: authorizeHelper = new BLAuthorize(); break;
                        }
                    }

                    if (authorizeHelper != null)
                    {
                        Dictionary<string, List<CardAuthorize>> copyDic = new Dictionary<string, List<CardAuthorize>>();
                        copyDic.Add(item.Key, item.Value);
                        // Helper results are not passed to the caller. Only the final finishAction
                        // tells it that all groups have been processed.
                        authorizeHelper.Authorize(copyDic, (resultRecordList, isFinished) =>
                        {
                            nextAction();
                        });
                    }
                    else
                    {
                        nextAction();
                    }

                }, () => { finishAction(); });

        }


        /// <summary>
        /// 获取卡权限
        /// </summary>
        /// <param name="copyCard">按卡获取</param>
        /// <param name="resultAction"></param>
        public void GetCardAuthorize(Card copyCard, Action<Dictionary<string, List<CardAuthorize>>> resultAction)
        {
            // Runs the same query as the copy overload, but only groups the rows by device IP for
            // the caller, with no card details changed.
            string sql = string.Format(@"select * from CardAuthorize where CardID={0} and CardNo = '{1}'", copyCard.ID, (copyCard.CardNo ?? string.Empty).Replace("'", "''"));
            Dictionary<string, List<CardAuthorize>> authorizeDic = new Dictionary<string, List<CardAuthorize>>();
            YKTCmdHelper.Cmd0x0008((dataTable) =>
            {
                if (dataTable != null && dataTable.Rows != null && dataTable.Rows.Count > 0)
                {
                    foreach (DataRow item in dataTable.Rows)
                    {
                        CardAuthorize authorizeItem = new CardAuthorize();

                        authorizeItem.FillObject(item, null);
                        BaseViewNode DeviceNodeTD = DeviceTreeHelper.Single.GetNode(authorizeItem.DeviceGuid);
                        if (DeviceNodeTD != null && DeviceNodeTD.ObjectInfo is MJNetDevice)
                        {
                            var NetIP = (DeviceNodeTD.ObjectInfo as MJNetDevice).IP;
                            if (authorizeDic.ContainsKey(NetIP))
                            {
                                authorizeDic[NetIP].Add(authorizeItem);
                            }
                            else
                            {
                                authorizeDic.Add(NetIP, new List<CardAuthorize>() { authorizeItem });
                            }
                        }
                    }
                    // resultAction is always called: with the grouped rows, or with an empty
                    // dictionary when there are none. Rows for devices that are not MJNetDevice
                    // are left out.
                    resultAction(authorizeDic);
                }
                else
                {
                    resultAction(authorizeDic);
                }
            }, sql);
        }
        /// <summary>
        /// 检测电话号码是否合法
        /// </summary>
        /// <param name="phoneNumber"></param>
        /// <returns></returns>
        public string CheckPhoneNumber(string phoneNumber)
        {
            // Turns a phone number into a candidate card number. The value is trimmed, must be
            // longer than 10 characters, and its first 10 characters must parse as an unsigned
            // number that no card uses yet. Example: "12345678901" gives "1234567890" when no card
            // has that number. A 10-character input gives an empty string.
            if (phoneNumber != null)
            {
                var reslutNumber = phoneNumber.Trim();
                if (!string.IsNullOrWhiteSpace(phoneNumber) && reslutNumber.Length > 10)
                {
                    var subPhone = reslutNumber.Substring(0, 10);
                    ulong phoneNum;
                    if (ulong.TryParse(subPhone, out phoneNum))
                    {
                        BaseViewNode existNode = CardHelper.Single.GetCardInfo(phoneNum.ToString());
                        if (existNode == null)
                        {
                            // The parsed value is returned, so leading zeros are lost. Example:
                            // "0123456789" becomes "123456789".
                            return phoneNum.ToString();
                        }
                    }
                }
            }
            return string.Empty;
        }
        /// <summary>
        /// 设置为焦点节点
        /// </summary>
        /// <param name="record"></param>
        public void SetFocusNode(PersonnelInfoRecord record)
        {
            if (record == null)
            {
                return;
            }
            // record.ID is used as a personnel ID. The parent group is activated, not the
            // personnel node, because personnel nodes are not part of their parent's Items.
            var node = GetNode(record.ID);
            if (node != null && node.Parent != null)
            {
                node.Parent.IsActived = true;
            }
        }
        /// <summary>
        /// 获取唯一工号
        /// </summary>
        /// <returns></returns>
        public string GetNewPCode()
        {
            // Returns the smallest positive integer not already used as a PCode. Example: existing
            // codes "1", "2" and "4" give "3". When no personnel is indexed, it returns "0".
            var _pCode = 0;
            Dictionary<int, BaseViewNode> dic = null;
            if (PersonnelTreeHelper.Single.AllNodeDic != null
                && PersonnelTreeHelper.Single.AllNodeDic.TryGetValue(ObjectType.Personnel, out dic))
            {
                var pcodeList = dic.Values.Select(c => c.ObjectInfo).Cast<Personnel>().Select(c => c.PCode).ToList();
                do
                {
                    _pCode++;
                }
                while (pcodeList.Contains(_pCode.ToString()));
            }
            return _pCode.ToString();
        }
        /// <summary>
        /// Loads one container's children and calls resultAction exactly once when they and all
        /// nested subtrees are done, or at once on failure or no children. This lets the caller's
        /// loop continue.
        /// </summary>
        private void LoadTreeNode(BaseViewNode parentNode, Container container, Action resultAction)
        {
            // Passed empty, so no object types are excluded from the request.
            HashSet<ObjectType> unloadTypeList = new HashSet<ObjectType>();
            YKTCmdHelper.Cmd0x0024((resultCode, objDic) =>
            {
                // A failed request is treated like an empty container. The branch stays empty, and
                // the load still completes.
                if (YKTResultCodeHelper.IsOK(resultCode))
                {
                    if (objDic != null && objDic.Count > 0)
                    {
                        List<BaseObject> reslutList2 = new List<BaseObject>();
                        foreach (var typeObjects in objDic)
                        {
                            reslutList2.AddRange(typeObjects.Value);
                        }
                        // All per-type lists are merged and sorted by name with StrCmpLogicalW, so
                        // embedded numbers sort by value. Example: "Group2" sorts before
                        // "Group10".
                        var reslutList = reslutList2.ToList(); reslutList.Sort((obj1, obj2) => { return OrderByHelper.StrCmpLogicalW(obj1.Name, obj2.Name); });
                        // Only the root gets special ordering. Here the card manager and
                        // unassigned-personnel groups are moved out of the name order.
                        if (container.ObjectType == ObjectType.Organize)
                        {
                            //根节点 第一个放未分配人员组 第二个放无人权限组
                            int index;
                            index = reslutList.FindIndex(c => c.ObjectType == ObjectType.CardManager);
                            if (index != -1)
                            {
                                reslutList.RemoveAt(index);
                            }
                            index = reslutList.FindIndex(c => c.ObjectType == ObjectType.NoDistributionGroup);
                            if (index != -1)
                            {
                                reslutList.RemoveAt(index);
                            }
                            // The two built-in groups are pulled out of the sorted list and
                            // reinserted at the front. The one inserted last, the card
                            // manager, ends up first, and the unassigned group ends up second.
                            // This needs both keys in objDic, or the indexer throws.
                            reslutList.Insert(0, objDic[ObjectType.NoDistributionGroup][0]);
                            reslutList.Insert(0, objDic[ObjectType.CardManager][0]);
                        }
                        // Children are processed strictly one after another. Each step moves on
                        // only after its own subtree or attendance data has finished loading.
                        CommFunction.AsynForeachList<BaseObject>(reslutList,
                                (getObject, nextAction) =>
                                {
                                    // Objects the user has no privilege for are skipped together
                                    // with everything under them.
                                    if (PrivilegeHelper.Single.CheckPrivilege(ObjectType.Organize, getObject.Identity))
                                    {
                                        ServiceNode.Hint = string.Format(LanguageManager.GetString(CommKey.Comm_Key2255), getObject.Name);
                                        NormalViewNode newNode = null;
                                        // A node is created for every object, even ones that never
                                        // enter the tree, because CardHelper takes a card node as
                                        // a view node.
                                        newNode = new NormalViewNode(getObject, parentNode, ServiceNode);
                                        if (getObject.ObjectType == ObjectType.CardManager)
                                        {
                                            newNode.NodeName = LanguageManager.GetString(CommKey.Comm_Key1778);
                                        }
                                        if (getObject.ObjectType == ObjectType.NoDistributionGroup)
                                        {
                                            newNode.NodeName = LanguageManager.GetString(CommKey.Comm_Key1779);
                                        }
                                        IdentityGUID identity = getObject.Identity;
                                        // Tree objects are indexed. Among them, non-personnel go
                                        // into the parent's Items and may recurse, while personnel
                                        // are only indexed and have their attendance arrangement
                                        // loaded before the loop continues.
                                        if (BaseObject.IsTreeObjectOf(identity.TypeID))
                                        {
                                            AddNode(newNode);
                                            if (identity.TypeID != ObjectType.Personnel)
                                            {
                                                parentNode.Items.Add(newNode);
                                                parentNode.OnPropertyChanged("Items");
                                                parentNode.OnPropertyChanged("HasItems");
                                                container.OnPropertyChanged("Items");
                                                container.OnPropertyChanged("HasItems");
                                                // Only the direct children of the service node
                                                // expand the parent. Deeper groups are set collapsed
                                                // as their children arrive.
                                                if (parentNode is ServiceViewNode)
                                                {
                                                    parentNode.IsExpanded = true;//根组织加载默认展开效果
                                                }
                                                else
                                                {
                                                    parentNode.IsExpanded = false;
                                                }

                                                // Recursion happens only when the container lists
                                                // children, and nextAction waits for the subtree.
                                                // The load is therefore depth first, and the root
                                                // completion fires last.
                                                if ((getObject is Container) && (getObject as Container).Childs.Count > 0)
                                                {
                                                    LoadTreeNode(newNode, getObject as Container,
                                                        () =>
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
                                                AttendanceArrangeHelper.Single.Add(getObject.ID, () =>
                                                {
                                                    nextAction();
                                                });
                                            }
                                        }
                                        else
                                        {
                                            // Non-tree objects are handed to their helpers and are
                                            // not indexed here. Other object types are ignored.
                                            switch (getObject.ObjectType)
                                            {
                                                case ObjectType.AttendanceRule: AttendanceRuleHelper.Single.Add(getObject as AttendanceRule); break;
                                                case ObjectType.AttendanceClasses: AttendanceClassesHelper.Single.Add(getObject as AttendanceClasses); break;
                                                case ObjectType.PrivilegeObject: PrivilegeHelper.Single.Add(getObject as PrivilegeObject); break;
                                                case ObjectType.Card: CardHelper.Single.AddCardInfo(newNode); break;
                                            }
                                            nextAction();
                                        }
                                    }
                                    else
                                    {
                                        nextAction();
                                    }
                                },
                           () => { resultAction(); });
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
            }, container.Identity, unloadTypeList);
        }
        /// <summary>
        /// Indexes a node and wires its drop and check events to this class. If the ID is already
        /// indexed, the existing entry is kept, but the handlers are still attached to addNode and
        /// NodeAdded is still raised.
        /// </summary>
        private void AddNode(BaseViewNode addNode)
        {
            lock (NodeDicLock)
            {
                Dictionary<int, BaseViewNode> nodeDic;
                if (AllNodeDic.TryGetValue((ObjectType)addNode.TypeID, out nodeDic))
                {
                    if (!nodeDic.ContainsKey(addNode.Data.ID))
                    {
                        nodeDic.Add(addNode.Data.ID, addNode);
                    }
                }
                else
                {
                    AllNodeDic.Add((ObjectType)addNode.TypeID, new Dictionary<int, BaseViewNode>() { { addNode.Data.ID, addNode } });
                }
                addNode.NodeDrop += new BaseViewNode.TreeNodeDropHandler(NodeDropProcess);
                addNode.CheckedChanged += new EventHandler(OnNodeCheckChanged);
                OnNodeAdded(new TreeNodeEventArgs(addNode));
                // Each addition reloads the service node's menu for the current module while the
                // lock is held. This happens only when a module control is active.
                if (YKTFrameworkWindow.CurrentControl != null)
                {
                    NormalViewNode.LoadMenu(PersonnelTreeHelper.Single.ServiceNode
                        , (int)YKTFrameworkWindow.CurrentControl.CurrentModuleType, true);
                }
            }
        }
        /// <summary>
        /// NodeRemove is raised before the entry is removed, so subscribers can still reach the
        /// node through the lookups. Unknown identities do nothing.
        /// </summary>
        private void RemoveNode(IdentityGUID identityGuid)
        {
            lock (NodeDicLock)
            {
                Dictionary<int, BaseViewNode> nodeDic;
                if (AllNodeDic.TryGetValue(identityGuid.TypeID, out nodeDic))
                {
                    if (nodeDic.ContainsKey(identityGuid.ID))
                    {
                        OnNodeRemove(new TreeNodeEventArgs(nodeDic[identityGuid.ID]));
                        nodeDic.Remove(identityGuid.ID);
                    }
                }
            }
        }
        /// <summary>
        /// Updates the indexed node in place, changing its name, data node and object, so the node
        /// instance and its place in the tree stay the same. The node is looked up by the new
        /// object's type and ID, and NodeChanged carries both versions.
        /// </summary>
        private void ChangedNode(BaseObject oldObject, BaseObject newObject)
        {
            lock (NodeDicLock)
            {
                Dictionary<int, BaseViewNode> nodeDic;
                if (AllNodeDic.TryGetValue(newObject.ObjectType, out nodeDic))
                {
                    if (nodeDic.ContainsKey(newObject.ID))
                    {
                        nodeDic[newObject.ID].NodeName = newObject.Name;
                        nodeDic[newObject.ID].Data = BaseDataNode.NewDataNode(newObject);
                        nodeDic[newObject.ID].ObjectInfo = newObject;
                        OnNodeChanged(new TreeNodeChangedEventArgs(oldObject, newObject));
                    }
                }
            }
        }
        /// <summary>
        /// Dispatches a drop by the dragged object's handler type. Drops without a drag object, and
        /// handler types not listed, are ignored.
        /// </summary>
        private void NodeDropProcess(TreeNodeDropEventArgs e)
        {
            if (e.DragObject == null)
            {
                return;
            }
            switch (e.DragObject.DragDropHandler)
            {
                case DragDropHandlerType.BindCardInfo:      //卡号绑定操作
                    {
                        BindingCardInfoDropProcess(e);
                    }
                    break;
                case DragDropHandlerType.Authorize:     //增加权限操作
                    {
                        AuthorizeDropProcess(e);
                    }
                    break;
                case DragDropHandlerType.Move:          //移动节点
                    {
                        MoveNodeDropProcess(e);
                    }
                    break;
                case DragDropHandlerType.PersonnelToTree:  //人员移动到节点下
                    {
                        PersonnelMoveToNodeDropProcess(e);
                    }
                    break;
            }
        }
        private void BindingCardInfoDropProcess(TreeNodeDropEventArgs e)
        {
            CardInfoRecord record = e.DragObject.DragRecord as CardInfoRecord;
            // Binds a card to the drop target. PersonnelID and CardState are set on the card
            // object before the server call, so they remain changed even if the save fails.
            Action<Card> modifyAction = new Action<Card>((cardInfo) =>
            {
                if (cardInfo == null)
                {
                    return;
                }
                cardInfo.PersonnelID = e.DropNode.ObjectInfo.ID;
                cardInfo.CardState = 2;
                YKTCmdHelper.Cmd0x0005((newObject, reusltCode) =>
                {
                    if (YKTResultCodeHelper.IsError(reusltCode))
                    {
                        //1321	卡号 %1 绑定到人员 %2 失败，原因：%3
                        MessageBoxEx.ShowDialog(
                            string.Format(LanguageManager.GetString(CommKey.Comm_Key1321),
                            cardInfo.CardNo, e.DropNode.ObjectInfo.Name, LanguageManager.GetString(reusltCode)));
                    }
                    else
                    {
                        // On success the binding is also recorded locally in CardHelper, so later
                        // lookups such as GetBindingPersonnel see it without a reload.
                        CardHelper.Single.AddBindingRelation(cardInfo);
                        //1322	卡号绑定人员成功
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1322));
                    }
                }, cardInfo);
            }
            );
            //查询自身是否已经绑定过卡   如果有已绑定的卡，也不提示;如果没有绑定，直接绑定
            var existBinding = CardHelper.Single.CardNodeDic.Values.ToList().Find(c => (c.ObjectInfo as Card).PersonnelID == e.DropNode.ObjectInfo.ID);
            if (existBinding == null)
            {
                modifyAction(record.CardInfo);
            }
            else
            {
                // The target already has a card. A card bound to someone else asks for
                // confirmation before rebinding, and a card already bound to this target only gets
                // the message for key 1324.
                if (record.CardInfo.PersonnelID != e.DropNode.ObjectInfo.ID)
                {
                    //1323	您确定要将选中的卡替换绑定关系吗？
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1323), MessageBoxButtons.OK | MessageBoxButtons.Cancel, MessageBoxType.Help,
                        (dialogResult) =>
                        {
                            if (dialogResult == DialogResultEx.OK)
                            {
                                modifyAction(record.CardInfo);
                            }
                        });
                }
                else
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1324));
                }
            }
        }
        /// <summary>
        /// Non-interactive version of the drop binding. Failures are logged instead of shown, and
        /// the result code always reaches the caller. A null card returns without calling
        /// resultAction.
        /// </summary>
        public void BindingCardInfo(Card cardInfo, int personnelID, Action<YKTResultCode> resultAction)
        {
            if (cardInfo == null)
            {
                return;
            }
            cardInfo.PersonnelID = personnelID;
            cardInfo.CardState = 2;
            YKTCmdHelper.Cmd0x0005((newObject, reusltCode) =>
            {
                if (YKTResultCodeHelper.IsError(reusltCode))
                {
                    //1321	卡号 %1 绑定到人员 %2 失败，原因：%3
                    Log.WriteLog(string.Format("绑定卡号：{0} 到人员 失败，原因：{1}",
                        cardInfo.CardNo, LanguageManager.GetString(reusltCode)), LogLevel.Error);
                }
                else
                {
                    CardHelper.Single.AddBindingRelation(cardInfo);
                }
                resultAction(reusltCode);
            }, cardInfo);
        }

        /// <summary>
        /// The dragged record is a privilege node whose doors and network devices are collected.
        /// The target supplies every personnel below it, so dropping on a group authorizes the
        /// whole group.
        /// </summary>
        private void AuthorizeDropProcess(TreeNodeDropEventArgs e)
        {
            NormalViewNode privilege = e.DragObject.DragRecord as NormalViewNode;
            NormalViewNode sourceNode = e.DropNode as NormalViewNode;
            var list = privilege.FindChildrenAll(privilege, ObjectType.Door, true, false);//可授权节点
            var noPersonnelNodeList = GetSpecifyTypeNodes(sourceNode, ObjectType.Personnel, true);

            var hostList = privilege.FindChildrenAll(privilege, ObjectType.MJNetDevice, true, true);//授权
            // Authorisation proceeds when either doors or controllers were dragged.
            if ((list != null && list.Count > 0)
                || hostList.Count(c => c.ObjectInfo.TypeID == (int)ObjectType.CU5816A) > 0
            )
            {
                // Authorization needs at least one personnel under the drop target. Otherwise the
                // message for key 1799 is shown instead of the dialog.
                if (noPersonnelNodeList != null && noPersonnelNodeList.Count > 0)
                {

                    //转换权属人员和设备节点为AuthorizeRecord记录
                    var personnelRecordList = AuthorizePersonnelRecord.CreateRecordList(noPersonnelNodeList);
                    if (personnelRecordList.Count > 0)
                    {
                        // The dialog receives the devices, doors and personnel records and
                        // performs the authorization itself. This method only validates the input
                        // and opens it.
                        AuthorizeDialog authorizeHelper = new AuthorizeDialog(hostList, list, personnelRecordList);
                        authorizeHelper.ShowDialog();
                    }
                    else
                    {
                        //请一次选择一个组或多个人员
                        //1801	请选择节点下包括人员的有效节点！
                        MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1801)));
                    }
                }
                else
                {
                    //请一次选择一个组或多个人员
                    //1799	请选择分组节点或人员！
                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1799)));
                }
            }
            else
            {
                //1800	请选择授权类型和授权节点！
                MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1800)));
            }
        }
        private void BindingDeviceDropProcess(TreeNodeDropEventArgs e)
        {
            if (PrivilegeHelper.Single.CheckPrivilege(PrivilegeType.PersonnelManager, PrivilegeTag.Modify, true))
            {
                NormalViewNode device = e.DragObject.DragRecord as NormalViewNode;
                NormalViewNode sourceNode = e.DropNode as NormalViewNode;
                var list = device.FindChildrenAll(device, ObjectType.DK402, true, false);//设备节点
                var noPersonnelNodeList = GetSpecifyTypeNodes(sourceNode, ObjectType.Personnel, true);//人员节点
                if (list == null || list.Count == 0)
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2841));
                    return;
                }
                if (noPersonnelNodeList == null || noPersonnelNodeList.Count == 0)
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2842));
                    return;
                }
                BindingDeviceDialog bindingDialog = new BindingDeviceDialog(list, noPersonnelNodeList);
                bindingDialog.ShowDialog();
            }
        }
        /// <summary>
        /// Asks for confirmation and sends Cmd0x0016 with move type Organize. The local tree is not
        /// changed here; nodes are relocated by the AllMove branch of the message handler.
        /// </summary>
        private void MoveNodeDropProcess(TreeNodeDropEventArgs e)
        {
            if (e.DragObject != null && e.DragObject.DragRecord != null && e.DropNode != null)
            {
                var sourceObject = (e.DragObject.DragRecord as NormalViewNode).ObjectInfo;
                var targetObject = (e.DropNode as NormalViewNode).ObjectInfo;
                if (sourceObject != null && targetObject != null)
                {
                    //1807	是否确定将节点 %1 移到节点 %2 下面？
                    string msg = string.Format(LanguageManager.GetString(CommKey.Comm_Key1807),
                        sourceObject.Name, targetObject.Name);
                    MessageBoxEx.ShowDialog(msg, MessageBoxButtons.OK | MessageBoxButtons.Cancel,
                        (dialogResult) =>
                        {
                            if (dialogResult == DialogResultEx.OK)
                            {
                                YKTCmdHelper.Cmd0x0016((resultCode) =>
                                {
                                    if (YKTResultCodeHelper.IsOK(resultCode))
                                    {
                                        //移动节点成功
                                        //1317	移动节点到目标组成功，请以手动刷新为准
                                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1317));
                                    }
                                    else
                                    {
                                        //移动节点失败
                                        //1318	移动节点到目标组失败；原因：%1
                                        MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1318),
                                            LanguageManager.GetString(resultCode)));
                                    }
                                }, sourceObject, targetObject, ObjectType.Organize);
                            }
                        });
                }
            }
        }
        /// <summary>
        /// The drag source is a personnel list row, not a tree node. It is resolved to its indexed
        /// node so that the node's object is sent, and a personnel missing from the index makes the
        /// drop do nothing.
        /// </summary>
        private void PersonnelMoveToNodeDropProcess(TreeNodeDropEventArgs e)
        {
            var sourceObject = (e.DragObject.DragRecord as PersonnelInfoRecord);
            var targetObject = (e.DropNode as NormalViewNode).ObjectInfo;
            if (sourceObject != null && targetObject != null)
            {
                //获取人员列表数据的实体对象表现节点
                var getNode = PersonnelTreeHelper.Single.GetNode(sourceObject.ID);
                if (getNode != null)
                {
                    string msg = string.Format(LanguageManager.GetString(CommKey.Comm_Key1807),
                               sourceObject.Name, targetObject.Name);
                    MessageBoxEx.ShowDialog(msg, MessageBoxButtons.OK | MessageBoxButtons.Cancel,
                        (dialogResult) =>
                        {
                            if (dialogResult == DialogResultEx.OK)
                            {
                                YKTCmdHelper.Cmd0x0016((resultCode) =>
                                {
                                    if (YKTResultCodeHelper.IsOK(resultCode))
                                    {
                                        //移动节点成功
                                        //1317	移动节点到目标组成功，请以手动刷新为准
                                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1317));
                                    }
                                    else
                                    {
                                        //移动节点失败
                                        //1318	移动节点到目标组失败；原因：%1
                                        MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1318),
                                            LanguageManager.GetString(resultCode)));
                                    }
                                }, getNode.ObjectInfo, targetObject, ObjectType.Organize);
                            }
                        });
                }
            }
        }
        #region  YKT消息接收处理
        /// <summary>
        /// Applies server notices to the index and the visible nodes. Each branch checks privileges
        /// before touching anything, and every branch except the attendance notice skips objects
        /// that are not indexed.
        /// </summary>
        void Communication_MessageBagReceived(object sender, MessageBagEventArgs<YKTMessageHead, YKTMessageBag> e)
        {
            if (e.MessageBag != null)
            {
                switch (e.MessageBag.Head.MsgID)
                {
                    case (ushort)YKTMessageBagID_Client.AllNewly:
                        {
                            if (e.MessageBag.MessageData.Count > 0)
                            {
                                // The node built below wraps MessageData[0] and is placed under
                                // the indexed node of MessageData[1]. Despite the variable names,
                                // [0] is the added object and [1] its container.
                                BaseObject parentObject = e.MessageBag.MessageData[0] as BaseObject;
                                BaseObject newObject = e.MessageBag.MessageData[1] as BaseObject;
                                if (PrivilegeHelper.Single.CheckPrivilege(ObjectType.Organize, parentObject.Identity, newObject.Identity))
                                {
                                    Dictionary<int, BaseViewNode> nodeList = null;
                                    BaseViewNode parentNode = null;
                                    if (AllNodeDic != null && AllNodeDic.TryGetValue(newObject.ObjectType, out nodeList)
                                        && nodeList.TryGetValue(newObject.ID, out parentNode))
                                    {
                                        NormalViewNode newNode = new NormalViewNode(parentObject, parentNode, ServiceNode);
                                        // For tree objects, the container node takes the server's
                                        // updated container. Non-personnel are added to its
                                        // visible children, while personnel are only indexed, as
                                        // during the full load.
                                        if (BaseObject.IsTreeObjectOf(parentObject.ObjectType))
                                        {
                                            parentNode.ObjectInfo = newObject;
                                            if (newNode.TypeID != (int)ObjectType.Personnel)
                                            {
                                                parentNode.AddNode(newNode);
                                            }
                                            AddNode(newNode);
                                        }
                                        else
                                        {
                                            switch (parentObject.ObjectType)
                                            {
                                                case ObjectType.Card: CardHelper.Single.AddCardInfo(newNode); break;
                                            }
                                        }
                                    }
                                }
                            }
                            break;
                        }
                    case (ushort)YKTMessageBagID_Client.AllDeleted:
                        {
                            if (e.MessageBag.MessageData.Count > 0)
                            {
                                // The notice carries only an identity, unboxed from
                                // MessageData[0].
                                IdentityGUID delIdentity = (IdentityGUID)e.MessageBag.MessageData[0];
                                if (PrivilegeHelper.Single.CheckPrivilege(ObjectType.Organize, delIdentity))
                                {
                                    if (BaseObject.IsTreeObjectOf(delIdentity.TypeID))
                                    {
                                        Dictionary<int, BaseViewNode> nodeList = null;
                                        if (AllNodeDic != null && AllNodeDic.TryGetValue(delIdentity.TypeID, out nodeList)
                                            && nodeList.ContainsKey(delIdentity.ID))
                                        {
                                            // Only nodes with a parent are removed. The identity
                                            // is also removed from the parent container's Childs,
                                            // keeping the model in step with the visible nodes.
                                            if (nodeList[delIdentity.ID].Parent != null)
                                            {
                                                var parentNode = nodeList[delIdentity.ID].Parent;
                                                (parentNode.ObjectInfo as Container).Childs.Remove(delIdentity);
                                                // Personnel were never added to Items, so for them
                                                // only the index entry is removed.
                                                if (delIdentity.TypeID != ObjectType.Personnel)
                                                {
                                                    parentNode.RemoveNode(nodeList[delIdentity.ID]);
                                                }
                                                RemoveNode(delIdentity);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        switch (delIdentity.TypeID)
                                        {
                                            case ObjectType.Card:
                                                {
                                                    if (CardHelper.Single.CardNodeDic.ContainsKey(delIdentity.ID))
                                                    {
                                                        CardHelper.Single.RemoveCardInfo(delIdentity);
                                                    }
                                                }
                                                break;
                                        }
                                    }
                                }
                            }
                            break;
                        }
                    case (ushort)YKTMessageBagID_Client.AllModified:
                        {
                            // Needs both the old and the new object. Tree objects are updated
                            // through ChangedNode, which raises NodeChanged, and indexed cards go
                            // to CardHelper.
                            if (e.MessageBag.MessageData.Count > 1)
                            {
                                BaseObject oldObject = e.MessageBag.MessageData[0] as BaseObject;
                                BaseObject newObject = e.MessageBag.MessageData[1] as BaseObject;
                                if (oldObject != null && newObject != null
                                    && PrivilegeHelper.Single.CheckPrivilege(ObjectType.Organize, newObject.Identity))
                                {
                                    if (BaseObject.IsTreeObjectOf(newObject.ObjectType))
                                    {
                                        Dictionary<int, BaseViewNode> treeNodeList = null;
                                        if (AllNodeDic != null && AllNodeDic.TryGetValue(newObject.ObjectType, out treeNodeList)
                                            && treeNodeList.ContainsKey(newObject.ID))
                                        {
                                            ChangedNode(oldObject, newObject);
                                        }
                                    }
                                    else
                                    {
                                        switch (oldObject.ObjectType)
                                        {
                                            case ObjectType.Card:
                                                {
                                                    if (CardHelper.Single.CardNodeDic.ContainsKey(oldObject.ID))
                                                    {
                                                        CardHelper.Single.ChangedCardInfo(oldObject as Card, newObject as Card);
                                                    }
                                                }
                                                break;
                                        }
                                    }
                                }
                            }
                            break;
                        }
                    case (ushort)YKTMessageBagID_Client.AllMove:
                        {
                            // Needs the source, the target and the move type. Only Organize moves
                            // are applied here.
                            if (e.MessageBag.MessageData.Count > 2)
                            {
                                BaseObject sourceObject = e.MessageBag.MessageData[0] as BaseObject;
                                BaseObject targetObject = e.MessageBag.MessageData[1] as BaseObject;
                                ObjectType moveType = (ObjectType)e.MessageBag.MessageData[2];
                                if (moveType == ObjectType.Organize)
                                {
                                    BaseViewNode sourceNode = GetNode(sourceObject);//插入的部门或人员
                                    BaseViewNode ComparedNode = GetNode(targetObject);//在指定部门插入
                                    // The move is skipped when either node is unknown or the
                                    // source already sits under the target.
                                    if (sourceNode != null && sourceNode.Parent != null//非空
                                        && ComparedNode != null && sourceNode.Parent.Identity != ComparedNode.Identity)//部门不同
                                    {
                                        // Both nodes take the server's copies, so their ObjectInfo
                                        // reflects the updated containers.
                                        sourceNode.ObjectInfo = sourceObject;//移动自己部门到指定部门
                                        ComparedNode.ObjectInfo = targetObject;//替换当前指定部门
                                        // Non-personnel move between visible child lists with
                                        // AddNode, and personnel use AddNodeV2. Either way the
                                        // node is then re-indexed with RemoveNode and AddNode, so
                                        // subscribers see NodeRemove followed by NodeAdded for the
                                        // same node.
                                        if (sourceNode.TypeID != (int)ObjectType.Personnel)
                                        {
                                            sourceNode.Parent.RemoveNode(sourceNode);//从旧部门移除插入部门
                                            ComparedNode.AddNode(sourceNode);
                                            RemoveNode(sourceNode.Identity);
                                            AddNode(sourceNode);
                                        }
                                        else
                                        {
                                            sourceNode.Parent.RemoveNode(sourceNode);
                                            ComparedNode.AddNodeV2(sourceNode);
                                            RemoveNode(sourceNode.Identity);
                                            AddNode(sourceNode);
                                        }
                                        // MoveChanged is raised only after the nodes and the index
                                        // have been updated.
                                        OnMoveChanged(new TreeNodeMoveEventArgs(sourceObject, targetObject, moveType));
                                    }
                                }
                            }
                            break;
                        }
                    case (ushort)YKTMessageBagID_Client.PersonnelExDate:
                        {
                            // A personnel extension notice does not change the tree. It only triggers a
                            // refresh request, and failures are only logged.
                            YKTCmdHelper.Cmd0x0029((resultCode) =>
                            {
                                if (YKTResultCodeHelper.IsError(resultCode))
                                {
                                    Log.WriteLog("获取所有类型记录失败 原因：" + LanguageManager.GetString(resultCode), LogLevel.Error);
                                }
                            });
                        }
                        break;
                }
            }
        }
        #endregion
        #region  通知
        /// <summary>
        /// Each On* method raises its event with this as the sender only if there are subscribers.
        /// Subclasses can override these methods to intercept notifications.
        /// </summary>
        protected virtual void OnBeginLoading()
        {
            if (BeginLoading != null)
            {
                BeginLoading(this, new EventArgs());
            }
        }
        protected virtual void OnEndLoading()
        {
            if (EndLoading != null)
            {
                EndLoading(this, new EventArgs());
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
        protected virtual void OnMoveChanged(TreeNodeMoveEventArgs e)
        {
            if (MoveChanged != null)
            {
                MoveChanged(this, e);
            }
        }
        protected virtual void OnCardInfoAdded(CardInfoEventArgs e)
        {
            if (CardInfoAdded != null)
            {
                CardInfoAdded(this, e);
            }
        }
        protected virtual void OnCardInfoRemove(CardInfoEventArgs e)
        {
            if (CardInfoRemove != null)
            {
                CardInfoRemove(this, e);
            }
        }
        protected virtual void OnCardInfoChanged(CardInfoChangedEventArgs e)
        {
            if (CardInfoChanged != null)
            {
                CardInfoChanged(this, e);
            }
        }
        /// <summary>
        /// Unlike the other notifiers, this forwards the original sender, which is the node whose
        /// check state changed, rather than this helper.
        /// </summary>
        protected virtual void OnNodeCheckChanged(object sender, EventArgs e)
        {
            if (NodeCheckChanged != null)
            {
                NodeCheckChanged(sender, e);
            }
        }
        #endregion
        #endregion
    }
}
