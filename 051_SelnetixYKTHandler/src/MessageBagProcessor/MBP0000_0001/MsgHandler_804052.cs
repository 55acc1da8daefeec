/*
 * Removes one card number's authorization from a list of BH804 devices for a logged-in client and
 * answers under YKT_0x00904052. Slot 0 holds the devices, slot 1 the card number, and slot 2 a
 * personnel-tree node ID used only to word the log entry. Devices are handled one at a time
 * through CommFunction.AsynForeachList. For each device, the server handler is asked to drop the
 * card, then the CardAuthorize row is deleted with SQL, then CardAuthorize.RemoveCardAuthorize
 * runs. Only after that does nextAction move on. The completion action sends OK; an offline
 * device, a device error or an SQL failure sends its own code instead.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Selnetix.YKT.Protocol;
using Selnetix.YKT.Comm;
using Selnetix.Comm;
using Selnetix.Language;
using Selnetix.YKT.DBManager;
using Selnetix.YKT.Devices;
using Selnetix.DataStructure;
using Selnetix.CustomControl;
using Selnetix.YKT.Handler;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    public class MsgHandler_804052 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                return 0x804052;//8405074
            }
        }

        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2064);
            }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null || messageBag == null) return;

            int rndMsgID = YKTMessageID.YKT_0x00904052;

            var devices = messageBag.MessageData[0] as List<BHCommDevice>;
            string cardNo = (string)messageBag.MessageData[1];
            // A direct unboxing cast, so slot 2 must hold a boxed int.
            int selectNodeId = (int)messageBag.MessageData[2];

            if (yktClientHandler.HasLogin)
            {
                string names = string.Empty;
                // When the node is not found, the log uses Comm_Key2241, which leaves out the node
                // name, instead of Comm_Key2240.
                BaseViewNode viewNode = PersonnelTree.Single.GetNode(selectNodeId);

                // For devices named A and B, names becomes "A，B，". The Substring below cuts the
                // final full-width comma to give "A，B".
                foreach (var item in devices)
                {
                    names += string.Format("{0}，", item.Name);
                }
                // With an empty device list, names stays empty and DetailContent is left unset.
                if (!string.IsNullOrWhiteSpace(names))
                {
                    var devNames = names.Substring(0, names.Length - 1);
                    if (viewNode != null)
                    {
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key2240),
                                            cardNo, viewNode.NodeName, devNames);
                    }
                    else
                    {
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key2241),
                                            cardNo, devNames);
                    }
                }

                //删除授权的设备

                CommFunction.AsynForeachList(devices, (dev, nextAction) =>
                {
                    // The handler is looked up by device IP. A null handler or one that is not
                    // connected leads to the DeviceOffline reply below, without calling
                    // nextAction.
                    BH804ServerHandler bl804ServerHander = DeviceServerManager.Single.GetServerHander<BH804ServerHandler>(dev.IP);
                    if (bl804ServerHander != null && bl804ServerHander.IsConnect)
                    {
                        // The card number is sent as a one-element list. The database steps run
                        // only after the device reports a non-error code.
                        bl804ServerHander.Msg0xBL804061Handler(new List<string>() { cardNo }, (resultCode) =>
                        {
                            //操作结束
                            if (YKTResultCodeHelper.IsError(resultCode))
                            {
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object>());
                                Log.WriteLog(string.Format("删除卡号：{0} 的授权失败 原因：{1}", cardNo, LanguageManager.GetString(resultCode)));
                            }
                            else
                            {
                                // Doubles backslashes and single quotes so the card number stays
                                // inside the quoted SQL literal, e.g. O'B becomes O''B. A null
                                // card number becomes an empty string here. The unescaped cardNo
                                // is still used for logging and for RemoveCardAuthorize.
                                string safeCardNo = (cardNo ?? string.Empty).Replace("\\", "\\\\").Replace("'", "''");
                                // Matches only this card on this device, by device ID and the
                                // numeric value of its ObjectType.
                                string deleteCardAuthrityObjectSql = string.Format(
                                                @"delete from CardAuthorize where cardNo = '{0}' and DeviceID = {1} and DeviceTypeID = {2}",
                                                safeCardNo, dev.ID, (int)dev.ObjectType);

                                // Only the exception is checked, so a delete that matched zero
                                // rows still counts as success.
                                DBHandler.Single.DBService.ExcuteSqlNonQuery(deleteCardAuthrityObjectSql, (count, exception) =>
                                {
                                    if (exception == null)
                                    {
                                        // nextAction is called whether or not this removal
                                        // succeeds; a failure here is only logged.
                                        CardAuthorize.RemoveCardAuthorize(dev.Identity, cardNo, (isOK, errstr) =>
                                        {
                                            if (!isOK)
                                            {
                                                Log.WriteLog(string.Format("移除授权时删除数据库授权对象记录失败 卡号：{0}", cardNo));
                                            }
                                            nextAction();
                                        });
                                    }
                                    else
                                    {
                                        Log.WriteLog(string.Format("删除指定卡号的所有授权（数据库）失败,设备ID：{0} 类型：{1} 名称：{2} 原因: {3}",
                                            dev.ID, dev.ObjectType, dev.Name, exception.Message));

                                        // The SQL failure is logged and answered with DBError, and
                                        // nextAction is not called for this device.
                                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DBError,
                                               messageBag.Head.OrderID, operatorLog, new List<object>());
                                    }
                                });
                            }
                        });
                    }
                    else
                    {
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline,
                            messageBag.Head.OrderID, operatorLog, new List<object>());
                    }
                }, () =>
                {
                    // Sent when the list has been walked to its end; the data list is empty.
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK,
                                    messageBag.Head.OrderID, operatorLog, new List<object>());
                });
            }
        }
    }
}
