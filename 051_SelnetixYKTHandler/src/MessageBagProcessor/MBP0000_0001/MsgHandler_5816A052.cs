/*
 * Removes one card number's authorization from a list of CU5816A devices for a logged-in client.
 * It first builds an operator-log entry naming the card, the personnel node when found, and the
 * devices. Then CommFunction.AsynForeachList walks the devices: each one is sent the card removal,
 * then its CardAuthorize database row is deleted, then the in-memory record is removed, and only
 * after that is nextAction called. The OK reply sits in the second callback given to
 * AsynForeachList, while each failure branch replies itself and returns without calling
 * nextAction.
 */
using Selnetix.Comm;
using Selnetix.Communication;
using Selnetix.DataBase;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.DBManager;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Protocol;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    public class MsgHandler_5816A052 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return 0x5816052;}
        }
        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2064); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                int rndMsgID = YKTMessageID.YKT_0x006816052;
                // MessageData slots: 0 is the device list, 1 the card number, 2 the personnel node
                // ID.
                List<CU5816A> listCU5816A = messageBag.MessageData[0] as List<CU5816A>;
                string cardNo = (string)messageBag.MessageData[1];
                int nodeID = (int)messageBag.MessageData[2];
                if (yktClientHandler.HasLogin)
                {
                    string recordContent = string.Empty;
                    // The node only shapes the log text; when it is missing, the format without a
                    // node name is used.
                    var node = PersonnelTree.Single.GetNode(nodeID);
                    // Each name gets a trailing full-width comma, so devices A and B give "A，B，",
                    // and the Substring below drops the last comma to leave "A，B".
                    foreach (var cu5816a in listCU5816A)
                    {
                        recordContent += string.Format("{0}，", cu5816a.Name);
                    }
                    // An empty device list, or one whose names are all blank, leaves the log
                    // detail unset.
                    if (!string.IsNullOrWhiteSpace(recordContent))
                    {
                        string content = recordContent.Substring(0, recordContent.Length - 1);
                        if (node != null)
                        {
                            operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key2240), cardNo, node.NodeName, content);
                        }
                        else
                        {
                            operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key2241), cardNo, content);
                        }
                    }
                    CommFunction.AsynForeachList(listCU5816A, (dev, nextAction) =>
                    {
                        CU5816AServerHandler serverHandler = DeviceServerManager.Single.GetServerHander<CU5816AServerHandler>(dev.IP);
                        if (serverHandler != null && serverHandler.IsConnect)
                        {
                            // The device is given a one-element list, so each call removes just
                            // this card.
                            serverHandler.Msg0xCU5816037Handler(new List<string> { cardNo }, (resultCode) =>
                            {
                                // A device-side error sends that device's code, logs the card and
                                // reason, and returns without nextAction, so devices later in the
                                // list are not sent the removal.
                                if (resultCode.IsError())
                                {
                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object>());
                                    Log.WriteLog(string.Format("删除卡号：{0} 的授权失败 原因：{1}", cardNo, LanguageManager.GetString(resultCode)), LogLevel.Error);
                                    return;
                                }
                                // Single quotes are doubled so the card number stays inside the
                                // quoted SQL literal, and a null card number becomes an empty
                                // string.
                                string safeCardNo = (cardNo ?? string.Empty).Replace("'", "''");
                                // The delete is limited to this device's ID and numeric type, so
                                // the card's rows for other devices are kept.
                                string bag = string.Format(string.Format("delete from CardAuthorize where cardNo = '{0}' and DeviceID = {1} and DeviceTypeID = {2}", safeCardNo, dev.ID, (int)dev.ObjectType));
                                // The affected-row count is not checked: deleting zero rows still
                                // counts as success, and only a non-null exception takes the
                                // DBError path.
                                DBHandler.Single.DBService.ExcuteSqlNonQuery(bag, (count, exception)=>{
                                    if (exception == null)
                                    {
                                        // The in-memory record is removed by device identity after
                                        // the database row; nextAction runs whether or not this
                                        // succeeds, so a failure here is only logged and the walk
                                        // goes on.
                                        CardAuthorize.RemoveCardAuthorize(dev.Identity, cardNo, (isOK, errstr) =>
                                        {
                                            if (!isOK)
                                            {
                                                Log.WriteLog(string.Format("移除授权时删除数据库授权对象记录失败 卡号：{0}", cardNo), LogLevel.Error);
                                            }
                                            nextAction();
                                        });
                                    }
                                    else
                                    {
                                        Log.WriteLog(string.Format("删除指定卡号的所有授权（数据库）失败,设备ID：{0} 类型：{1} 名称：{2} 原因: {3}", dev.ID, dev.ObjectType, dev.Name, exception.Message), LogLevel.Error);
                                        // A database failure answers DBError and does not
                                        // call nextAction from this branch.
                                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DBError, messageBag.Head.OrderID, operatorLog, new List<object>());
                                        return;
                                    }
                                }, false);
                            });
                        }
                        else
                        {
                            // A disconnected device answers DeviceOffline and ends the loop, so
                            // a partial removal can leave earlier devices already changed.
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog, new List<object>());
                            return;
                        }
                    }, () =>
                    {
                        // The single OK reply; device, database and connection failures send their
                        // own codes from the branches above.
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>());
                    });
                }
            }
        }
    }
}
