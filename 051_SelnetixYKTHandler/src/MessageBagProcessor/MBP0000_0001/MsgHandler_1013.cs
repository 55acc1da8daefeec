/*
 * Opens doors for the person whose phone number arrives in the request, on the devices listed by
 * ID, and answers with 0x2013. After checking the SDK switch and the input, it resolves the person
 * node and device nodes and loads the person's bound cards. It then walks the devices, and the
 * cards inside each device, through asynchronous callbacks. For each card it reads the
 * authorization from the BH804 handler and, when IsRead is set, sends an open-door command. The
 * first successful open sets a shared flag that makes every later card step skip, and one final
 * reply reports OK or the default NOPrivilege.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Selnetix.YKT.DBManager;
using Selnetix.DataStructure;
using Selnetix.CustomControl;
using Selnetix.Language;
using Selnetix.Config;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;
using Selnetix.Comm;
using IdentityGUID = Selnetix.DataStructure.IdentityGUID;
using Selnetix.YKT.Devices;
using Selnetix.FC8800.Struct;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    /// <summary>
    /// 根据人员手机号开门
    /// </summary>
    public class MsgHandler_1013 : BaseMessageBagProcessor
    {
        public override int MsgID { get { return 0x1013; } }

        public override string Descript { get { return "根据人员手机号开门"; } }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null || messageBag == null) return;
            // When the SDK setting is off, only an error is logged and the client gets no reply.
            if (!SystemSettingConfig.Single.UseSDK)
            {
                Log.WriteLog("未开启SDK功能", LogLevel.Error);
                return;
            }
            int rndMsgID = 0x2013;
            if (messageBag.MessageData.Count <= 0)
            {
                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DevNotExist, messageBag.Head.OrderID, operatorLog, new List<object>());
                return;
            }
            string phone = (string)messageBag.MessageData[0];
            // The as cast yields null when the second item is not a List<string>, and the check
            // below turns that into ParamsError.
            List<string> devIDS = messageBag.MessageData[1] as List<string>;
            if (string.IsNullOrWhiteSpace(phone) || devIDS == null || devIDS.Count <= 0)
            {
                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.ParamsError, messageBag.Head.OrderID, operatorLog, new List<object>());
                return;
            }
            List<BaseViewNode> devNodes = new List<BaseViewNode>();
            // An unknown phone number ends the request with PersonnelNoExist before any device is
            // looked up.
            BaseViewNode personnelNode = PersonnelTree.Single.GetNodeByPhone(phone);
            if (personnelNode == null)
            {
                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.PersonnelNoExist, messageBag.Head.OrderID, operatorLog, new List<object>());
                return;
            }
            BaseViewNode tmpNode;
            // Unknown device IDs are dropped silently; if all of them are unknown, the reply
            // becomes NOPrivilege below.
            foreach (string id in devIDS)
            {
                tmpNode = DeviceTree.Single.GetNode(id);
                if (tmpNode == null) continue;
                devNodes.Add(tmpNode);
            }
            Personnel personnel = personnelNode.ObjectInfo as Personnel;
            // Stays NOPrivilege unless an open-door call succeeds, and it becomes the code of the
            // single final reply.
            YKTResultCode tmpResultCode = YKTResultCode.NOPrivilege;
            // Shared by both loops: once it is set, every card step that follows, on this device
            // or later ones, skips without calling the device.
            bool alreadyAction = false;
            List<Card> getCardList = CardHelper.Single.GetBindingCardInfo(personnel.ID);
            if (getCardList == null || getCardList.Count <= 0)
            {
                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.NoBindError, messageBag.Head.OrderID, operatorLog, new List<object>());
                return;
            }
            if (devNodes.Count <= 0)
            {
                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.NOPrivilege, messageBag.Head.OrderID, operatorLog, new List<object>());
                return;
            }
            CommFunction.AsynForeachList(devNodes, (dev, nextAction) =>
            {
                MJNetDevice devItem = dev.ObjectInfo as MJNetDevice;
                BaseDeviceServerHandler baseDevHandler = null;
                // Only BHCommDoor entries get a handler, looked up by device IP; other door types
                // leave it null and are skipped.
                if (devItem.DoorType == ObjectType.BHCommDoor)
                {
                    baseDevHandler = DeviceServerManager.Single.GetServerHander<BH804ServerHandler>(devItem.IP) as BaseDeviceServerHandler;
                }
                if (baseDevHandler == null || baseDevHandler.Device == null)
                {
                    nextAction();
                    return;
                }
                BH804ServerHandler bhHandler = baseDevHandler as BH804ServerHandler;
                // Each path in the card callback calls nextAction2 once, which advances to the
                // next card; when the card list ends, nextAction moves on to the next device.
                CommFunction.AsynForeachList(getCardList, (cardItem, nextAction2) =>
                {
                    if (alreadyAction)
                    {
                        nextAction2();
                        return;
                    }
                    // Reads this card's authorization from the device; a failed read and an
                    // authorization with IsRead unset are each logged, and the next card is tried.
                    bhHandler.Msg0xBL804059Handler(cardItem.CardNo, (isOK, authorize) =>
                    {
                        if (YKTResultCodeHelper.IsOK(isOK))
                        {
                            if (authorize != null && authorize.IsRead)
                            {
                                bhHandler.Msg0xBL804055Handler(DoorAction.OpenDoor, new List<byte> { 1, 1, 1, 1 }, devItem as BHCommDevice, (resultCode) =>
                                {
                                    if (YKTResultCodeHelper.IsError(resultCode))
                                    {
                                        Log.WriteLog(string.Format("根据人员手机号开门 卡号：{0} 开门失败，原因：{1}", cardItem.CardNo, LanguageManager.GetString(resultCode)), LogLevel.Error);
                                    }
                                    else
                                    {
                                        // Example: with devices A and B and cards 1 and 2, if card
                                        // 1 lacks authorization on A and card 2 opens A, the flag
                                        // makes both cards skip on B and the reply is OK.
                                        tmpResultCode = YKTResultCode.OK;
                                        alreadyAction = true;
                                    }
                                    nextAction2();
                                });
                                return;
                            }
                            Log.WriteLog(string.Format("根据人员手机号开门 卡号：{0} 未授权", cardItem.CardNo), LogLevel.Error);
                            nextAction2();
                            return;
                        }
                        Log.WriteLog(string.Format("根据人员手机号开门 卡号：{0} 读取授权失败", cardItem.CardNo), LogLevel.Error);
                        nextAction2();
                    });
                }, () =>
                {
                    nextAction();
                });
            }, () =>
            {
                // Runs after every device has been walked and sends whichever result code the
                // loops left.
                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, tmpResultCode, messageBag.Head.OrderID, operatorLog, new List<object>(), 0);
            });
        }
    }
}
