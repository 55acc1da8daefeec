/*
 * Stores batches of card-swipe records sent by a client. The record list from the payload is cut
 * into groups of at most MAX_COUNT. Each group becomes one SQL text suited to the current database
 * type and is executed. After a group succeeds, a progress reply with its record count is sent
 * before the next group starts. CommFunction.AsynForeachList drives this sequence and fires a
 * final reply at the end. Device, CreateSwingCardInfo and FillObject build a single SwingCardInfo
 * from a device record, fill in door, location and cardholder details from the device and
 * personnel trees, and insert it.
 */
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;
using Selnetix.YKT.DBManager;
using Selnetix.YKT.Protocol;
using System;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.YKT.Devices;
using System.Linq;
using Selnetix.DataBase;
using System.Text;
using Selnetix.Language;
using Selnetix.CustomControl;
using Selnetix.Config;
using Selnetix.FC8800.Struct;
using Selnetix.SmartSite.Struct;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    /// <summary>
    /// 接收刷卡记录
    /// </summary>
    public class MsgHandler_0017 : BaseMessageBagProcessor
    {
        /// <summary>
        /// Upper bound on records per insert group; it is also the step size of the grouping loop.
        /// </summary>
        public const int MAX_COUNT = 500;
        public override int MsgID
        {
            get { return YKTMessageID.YKT_0x00000017; }
        }


        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2085); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                const int rndMsgID = YKTMessageID.YKT_0x00010017;
                if (!yktClientHandler.HasLogin)
                    return;

                // Counts the groups stored so far. The insert callback captures it and increments
                // it once per successful group, so the first progress reply carries 1.
                int orderID = 0;
                //增加刷卡记录先分组，500条一组，再批量入库
                List<SwingCardInfo> batchTotal = messageBag.MessageData[0] as List<SwingCardInfo>;
                // A missing or empty list skips storage and gets a single OK reply with a null
                // payload.
                if (batchTotal != null && batchTotal.Count > 0)
                {
                    var sqlTotal = new List<List<SwingCardInfo>>();

                    int next = MAX_COUNT;
                    // Each pass takes the first next records and skips the first skip, giving the
                    // window [skip, next). For example, 1200 records yield groups 0–499, 500–999
                    // and 1000–1199, the last one shorter. No group is empty, because skip always
                    // stays below Count.
                    for (int skip = 0; skip < batchTotal.Count; skip += MAX_COUNT)
                    {
                        var sqlGroup = new List<SwingCardInfo>();
                        sqlGroup = batchTotal.Take(next).Skip(skip).ToList();
                        next += MAX_COUNT;

                        sqlTotal.Add(sqlGroup);
                    }

                    // Receives one group together with the continuation that moves AsynForeachList
                    // on to the next group.
                    Action<List<SwingCardInfo>, Action> insertAction = (sqlGroup, nextAction) =>
                    {
                        StringBuilder sql = new StringBuilder();
                        switch (DBHandler.Single.CurrentDBType)
                        {
                            case DataBaseType.SqlServer:
                            // SQL Server, and any database type not listed, get one complete
                            // INSERT statement per record, each on its own line.
                            default:
                                sqlGroup.ForEach(d => sql.AppendLine(d.GetInsertSql()));
                                break;
                            case DataBaseType.MySql:
                                // For MySQL, the first record supplies the full INSERT with its
                                // trailing semicolons trimmed. Each later record appends only its
                                // fragment from GetInsertSqlToMySql, so the group forms one
                                // multi-row statement, and the semicolon is restored after the
                                // last fragment.
                                var sqlStr = sqlGroup[0].GetInsertSql();
                                //MySql批量插入 last一样
                                sqlStr = sqlStr.TrimEnd(';');
                                sql.AppendLine(sqlStr);
                                for (int i = 1; i < sqlGroup.Count; i++)
                                {
                                    if (i != sqlGroup.Count - 1)
                                    {
                                        sql.AppendLine(sqlGroup[i].GetInsertSqlToMySql());
                                    }
                                    else
                                    {
                                        //last
                                        sql.AppendLine(sqlGroup[i].GetInsertSqlToMySql() + ";");
                                    }
                                }
                                break;
                        }

                        // The whole group runs as one non-query call. Its callback reports either
                        // a failure through exception or success.
                        DBHandler.Single.DBService.ExcuteSqlNonQuery(sql.ToString(), (count, exception) =>
                        {
                            // On failure, a DBError reply with payload 0 is sent. The callback
                            // returns without calling nextAction, so it does not advance to the
                            // next group.
                            if (exception != null)
                            {
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DBError,
                                    messageBag.Head.OrderID, operatorLog, new List<object> { 0 }, 0);
                                return;
                            }
                            orderID++;
                            // The progress reply carries the group's record count and a sequence
                            // value with bit 31 set. For example, orderID 1 becomes 0x80000001,
                            // which the int cast turns into -2147483647. This keeps these replies
                            // distinct from the 0 used by the final and error replies.
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK,
                                messageBag.Head.OrderID, operatorLog, new List<object> { sqlGroup.Count }, (int)(orderID | 2147483648L));

                            nextAction();
                        });
                    };

                    // Runs once AsynForeachList has passed every group, sending OK with payload 0
                    // and sequence 0.
                    Action insertCompleteAction = () =>
                    {
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK,
                        messageBag.Head.OrderID, operatorLog, new List<object> { 0 }, 0);
                    };

                    CommFunction.AsynForeachList<List<SwingCardInfo>>(sqlTotal, insertAction, insertCompleteAction);

                    // Returning here keeps the empty-list reply below from also being sent.
                    return;
                }
                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK,
                   messageBag.Head.OrderID, operatorLog, null, 0);
            }
        }


        /// <summary>
        /// Both CreateSwingCardInfo and FillObject read this device's identity and child doors, so
        /// it must be set before either runs.
        /// </summary>
        public MJNetDevice Device { get; set; }

        /// <summary>
        /// 生成刷卡记录对象，并尝试持久化
        /// </summary>
        void CreateSwingCardInfo(BaseRecordHandle recordHandle, Action callback)
        {
            // Each recognized module type casts the record to its format class and copies the door
            // number, time, state and a matching MonitorType. Card number and access sign are
            // copied only for card reads. The record is inserted only if FillObject finds its
            // door, and callback runs once the insert finishes, whatever its result. Unrecognized
            // types run callback at once.
            var cardInfo = new SwingCardInfo();
            switch (recordHandle.ModuleType)
            {
                case RecordModuleType.ReadCard://刷卡记录
                    var cardRecord = (recordHandle as RecordReadCardFormatInfo);
                    cardInfo.CardNo = cardRecord.CardNo;
                    cardInfo.SDID = cardRecord.DoorNum;
                    cardInfo.CreateDateTime = cardRecord.DTime;
                    cardInfo.DeviceGuid = Device.Identity;
                    cardInfo.State = (int)cardRecord.State;
                    cardInfo.MonitorType = MonitorType.Device;
                    cardInfo.AccessSign = (int)cardRecord.AccessSign;//联动标记
                    //填充关联属性并进行保存
                    if (FillObject(cardInfo))
                        cardInfo.Insert((isOK, exception) =>
                        {
                            callback();
                        });
                    break;
                case RecordModuleType.GoOutSwitch://开门按钮记录
                    var okbRecord = (recordHandle as RecordOutSwitchFormatInfo);
                    cardInfo = new SwingCardInfo();
                    cardInfo.SDID = okbRecord.DoorNum;
                    cardInfo.CreateDateTime = okbRecord.DTime;
                    cardInfo.DeviceGuid = Device.Identity;
                    cardInfo.State = (int)okbRecord.State;
                    cardInfo.MonitorType = MonitorType.OutDoorSwitch;
                    if (FillObject(cardInfo))
                        cardInfo.Insert((isOK, exception) => callback());
                    break;
                case RecordModuleType.DoorSensor://门磁记录
                    var dsRecord = (recordHandle as RecordDoorSensorFormatInfo);
                    cardInfo.SDID = dsRecord.DoorNum;
                    cardInfo.CreateDateTime = dsRecord.DTime;
                    cardInfo.DeviceGuid = Device.Identity;
                    cardInfo.State = (int)dsRecord.State;
                    cardInfo.MonitorType = MonitorType.DoorSensor;
                    if (FillObject(cardInfo))
                        cardInfo.Insert((isOK, exception) => callback());
                    break;
                case RecordModuleType.SoftwareOperator://远程开门记录
                    var rodRecord = (recordHandle as RecordRemoteOpenDoorFormatInfo);
                    cardInfo.SDID = rodRecord.DoorNum;
                    cardInfo.CreateDateTime = rodRecord.DTime;
                    cardInfo.DeviceGuid = Device.Identity;
                    cardInfo.State = (int)rodRecord.State;
                    cardInfo.MonitorType = MonitorType.Software;
                    if (FillObject(cardInfo))
                        cardInfo.Insert((isOK, exception) => callback());
                    break;
                case RecordModuleType.Alarm://报警记录
                    var aRecord = (recordHandle as RecordAlarmFormatInfo);
                    cardInfo.SDID = aRecord.DoorNum;
                    cardInfo.CreateDateTime = aRecord.DTime;
                    cardInfo.DeviceGuid = Device.Identity;
                    cardInfo.State = (int)aRecord.State;
                    cardInfo.MonitorType = MonitorType.Alarm;
                    if (FillObject(cardInfo))
                        cardInfo.Insert((isOK, exception) => callback());
                    break;
                case RecordModuleType.System://系统记录，比如复位
                    var sRecord = (recordHandle as RecordSystemFormatInfo);
                    cardInfo.CreateDateTime = sRecord.DTime;
                    cardInfo.DeviceGuid = Device.Identity;
                    cardInfo.State = (int)sRecord.State;
                    cardInfo.MonitorType = MonitorType.System;
                    if (FillObject(cardInfo))
                        cardInfo.Insert((isOK, exception) => callback());
                    break;
                default:
                    callback();
                    break;
            }
        }

        /// <summary>
        /// Copies door, location, service and cardholder data into cardInfo, then returns true only
        /// when a child door of Device matched the record. On false, the caller skips the insert.
        /// </summary>
        bool FillObject(SwingCardInfo cardInfo)
        {
            if (cardInfo == null) return false;

            BaseViewNode door = null;
            var deviceNode = DeviceTree.Single.GetNode(cardInfo.DeviceGuid);
            var doors = Device.Childs.ToList();
            foreach (var item in doors)
            {
                var doorNode = DeviceTree.Single.GetNode(item);
                if (doorNode != null)
                {
                    // SDID 255 matches any door, so the first child that has a tree node is taken.
                    // Otherwise the door's Tag must equal SDID; for example, SDID 2 picks the door
                    // tagged 2.
                    if ((doorNode.ObjectInfo as Door).Tag == cardInfo.SDID || cardInfo.SDID == 255)
                    {
                        door = doorNode;
                        break;
                    }
                }
            }

            if (door != null)
            {
                cardInfo.DevLocation = door.Location;
                cardInfo.DoorGuid = door.Identity;
                // A location longer than 190 characters keeps only its last 190, so a
                // 250-character path drops its first 60. PerLocation below uses the same limit.
                if (cardInfo.DevLocation.Length > 190)
                    cardInfo.DevLocation = cardInfo.DevLocation.Substring(cardInfo.DevLocation.Length - 190);

                // ServiceID is left unchanged when there is no cloud service connection or no
                // current service.
                if (CloudServiceManager.Single.Communication != null && CloudServiceManager.Single.Communication.CurrentService != null)
                    cardInfo.ServiceID = CloudServiceManager.Single.Communication.CurrentService.ID;

                // Cardholder details are looked up only when the record has a card number. Button,
                // sensor, alarm and system records therefore skip this block.
                if (!string.IsNullOrWhiteSpace(cardInfo.CardNo))
                {
                    var getPer = PersonnelTree.Single.GetBindingPersonnel(cardInfo.CardNo);
                    var getCard = CardHelper.Single.GetCardInfo(cardInfo.CardNo);

                    if (getPer != null)
                    {
                        var per = getPer.ObjectInfo as Personnel;
                        cardInfo.Name = per.Name;
                        cardInfo.PersonnelID = per.ID;
                        cardInfo.PhoneNumber = per.PhoneNumber;
                        cardInfo.CredentialsNum = per.CredentialsNum;
                        cardInfo.Sex = per.Sex;
                        // The native place name is filled only when the location dictionary
                        // contains the code; otherwise it stays unset.
                        if (LocationManager.Single.LocationDic.ContainsKey(per.NativePlace))
                            cardInfo.NativePlace = LocationManager.Single.LocationDic[per.NativePlace].Name;
                        cardInfo.Nation = LanguageManager.GetString(per.Nation);
                        cardInfo.PerLocation = getPer.Location;
                        if (cardInfo.PerLocation.Length > 190)
                            cardInfo.PerLocation = cardInfo.PerLocation.Substring(cardInfo.PerLocation.Length - 190);

                    }
                    // Card type comes from the card lookup whether or not a bound person was
                    // found.
                    if (getCard != null)
                    {
                        cardInfo.CardType = (getCard.ObjectInfo as Card).CardType;
                    }
                }
            }

            return door != null;
        }
    }
}
