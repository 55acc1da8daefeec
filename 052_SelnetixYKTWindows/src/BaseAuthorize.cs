/*
 * Sets out the contract each controller-specific authorization class fulfils: query, authorize,
 * fast authorize and remove authorize, with results handed back through callbacks. DeviceType and
 * DoorType tell which device and door node types a subclass serves. Authorizing by card and by
 * device group are virtual members that throw NotSupportedException unless a subclass overrides
 * them, while the other operations are abstract and must be implemented. CurrentNode and IsStop
 * are state the caller sets on the instance. CreateResultRecord turns one CardAuthorize and a
 * result code into an AuthorizeResultRecord for the result callbacks.
 */
using Selnetix.Comm;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;
using System;
using System.Collections.Generic;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// 授权基类：每一类控制器（DK、BL、S7、F390、F396、F398、CU5816）各有一个子类，
    /// 负责查询、授权、快速授权与删除授权。结果均以回调返回。
    /// </summary>
    public abstract class BaseAuthorize
    {
        /// <summary>
        /// 该授权类父控件所支持的类型
        /// </summary>
        public abstract ObjectType DeviceType { get; }

        /// <summary>
        /// 该授权类所针对的门的类型
        /// </summary>
        public abstract ObjectType DoorType { get; }

        /// <summary>
        /// 当前操作的节点（门或设备）
        /// </summary>
        public BaseViewNode CurrentNode { get; set; }

        /// <summary>
        /// 停止授权：置位后，子类在下一批开始前返回，不再发送后续授权
        /// </summary>
        public bool IsStop { get; set; }

        /// <summary>
        /// 查询节点上的授权
        /// </summary>
        public abstract void Query(BaseViewNode node, Action<YKTResultCode, List<AuthorizeRecord>> resultAction);

        /// <summary>
        /// 查询节点上的授权（分批返回，bool 表示是否结束）
        /// </summary>
        public abstract void Query(BaseViewNode node, Action<YKTResultCode, List<AuthorizeRecord>, bool> resultAction);

        /// <summary>
        /// 创建卡号授权信息（单卡）。只有支持按卡授权的控制器重写它。
        /// </summary>
        public virtual CardAuthorize CreateCardAuthorize(DoorInfoRecord doorRecord, CardInfoRecord cardRecord, IStructSerializable paramsInfo)
        {
            // Callers must only call this on a subclass that overrides it; the message carries the
            // runtime type name, so the failing subclass can be told apart.
            throw new NotSupportedException(GetType().Name + " does not authorize by card.");
        }

        /// <summary>
        /// 创建人员在门上的授权信息
        /// </summary>
        public abstract List<CardAuthorize> CreateCardAuthorize(DoorInfoRecord doorRecord, Personnel personnel, IStructSerializable paramsInfo);

        /// <summary>
        /// 按卡号授权。只有支持按卡授权的控制器重写它。
        /// </summary>
        public virtual void Authorize(List<CardInfoRecord> cardInfoList, List<DoorInfoRecord> doorInfoList, IStructSerializable paramsInfo, Action<List<AuthorizeResultRecord>, bool> resultAction)
        {
            // Same rule as the single-card overload: any subclass that does not override this
            // throws at once, before any callback runs.
            throw new NotSupportedException(GetType().Name + " does not authorize by card.");
        }

        /// <summary>
        /// 按人员授权
        /// </summary>
        public abstract void Authorize(List<Personnel> personnelList, List<DoorInfoRecord> doorInfoList, IStructSerializable paramsInfo, Action<List<AuthorizeResultRecord>, bool> resultAction);

        /// <summary>
        /// 按设备（IP）分组的授权。只有按设备批量下发的控制器重写它。
        /// </summary>
        public virtual void Authorize(Dictionary<string, List<CardAuthorize>> authorizeDic, Action<List<AuthorizeResultRecord>, bool> resultAction)
        {
            // Subclasses that send authorizations one device at a time do not override this, so
            // calling it on them throws.
            throw new NotSupportedException(GetType().Name + " does not authorize by device group.");
        }

        /// <summary>
        /// 快速授权
        /// </summary>
        public abstract void FastAuthorize(List<AuthorizeRecord> authorizeList, Action<Dictionary<string, YKTResultCode>> resultAction);

        /// <summary>
        /// 快速授权（刷卡记录）
        /// </summary>
        public abstract void FastAuthorize(List<SwingCardRecord> authorizeList, Action<Dictionary<string, YKTResultCode>> resultAction);

        /// <summary>
        /// 快速授权（单条刷卡记录）
        /// </summary>
        public abstract void FastAuthorize(SwingCardRecord record, Action<string, YKTResultCode> resultAction);

        /// <summary>
        /// 快速授权（单条授权记录）
        /// </summary>
        public abstract void FastAuthorize(AuthorizeRecord record, Action<string, YKTResultCode> resultAction);

        /// <summary>
        /// 删除授权
        /// </summary>
        public abstract void RemoveAuthorize(List<AuthorizeRecord> authorizeList, Action<List<Tuple<YKTResultCode, AuthorizeRecord>>, bool> resultAction);

        /// <summary>
        /// 删除节点上的授权
        /// </summary>
        public abstract void RemoveAuthorize(BaseViewNode node);

        /// <summary>
        /// 由一条授权信息和结果值生成结果记录：人员、卡号、门取自授权信息，
        /// 门名称、位置与设备型号取自设备树（节点不在树上时留空）。
        /// </summary>
        protected AuthorizeResultRecord CreateResultRecord(YKTResultCode resultCode, CardAuthorize cardAuthorize)
        {
            // A new record is built on each call, so records already handed to a callback are
            // never changed.
            AuthorizeResultRecord record = new AuthorizeResultRecord();
            record.Name = cardAuthorize.PersonnelName;
            record.CardNo = cardAuthorize.CardNo;
            record.PersonnelID = cardAuthorize.PersonnelID;
            record.Door = cardAuthorize.DoorGuid;
            // A door missing from the device tree leaves the door name and location unset; the
            // record is still returned.
            BaseViewNode doorNode = DeviceTreeHelper.Single.GetNode(cardAuthorize.DoorGuid);
            if (doorNode != null)
            {
                record.AuthorozeContent = doorNode.NodeName;
                record.Location = doorNode.Location;
            }
            // The device is looked up by its own guid, separately from the door, so the model can
            // be filled even when the door is missing.
            BaseViewNode deviceNode = DeviceTreeHelper.Single.GetNode(cardAuthorize.DeviceGuid);
            if (deviceNode != null)
            {
                // The model is read only from network and serial-port MJ devices; for any other
                // object type it stays unset.
                if (deviceNode.ObjectInfo is MJNetDevice)
                {
                    record.Model = (deviceNode.ObjectInfo as MJNetDevice).Model;
                }
                else if (deviceNode.ObjectInfo is MJSerialPortDevice)
                {
                    record.Model = (deviceNode.ObjectInfo as MJSerialPortDevice).Model;
                }
                // The device location is only a fallback: when the door node was found, its
                // location is kept.
                if (doorNode == null)
                {
                    record.Location = deviceNode.Location;
                }
            }
            // The result code is set whatever the two lookups found.
            record.ResultCode = resultCode;
            return record;
        }
    }
}
