/*
 * Removes a person's authorization from an F396 device, then from the card-authorization data for
 * that device. The device handler is found by GUID and written into the operator log. When the
 * device is connected, MsgF396005Handler is sent a one-item list holding the machine ID. Only if
 * the device reports success does CardAuthorize.RemoveCardAuthorize run for the device identity
 * and personnel ID, and its callback sends the final reply. If the device reports failure, the
 * reply goes out at once with the device's result list, and the stored authorization is left
 * untouched.
 */
namespace Selnetix.YKT.Handler.MessageBagProcessor.F396
{
    using Selnetix.Comm;
    using Selnetix.DataStructure;
    using Selnetix.YKT.Comm;
    using Selnetix.YKT.Devices;
    using Selnetix.YKT.Protocol;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// 处理删除人员授权
    /// </summary>
    public class MsgHandler_F3960005 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                return 0x396005;
            }
        }

        public override string Descript
        {
            get
            {
                return Selnetix.Language.LanguageManager.GetString(Language.CommKey.Comm_Key3209);
            }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null || messageBag == null)
            {
                return;
            }
            int rndMsgID = 0x496005;
            string deviceGUID = (string)messageBag.MessageData[0];
            // Items 0 and 1 must be strings or null, and item 2 must be a boxed int. Any other
            // type throws on these casts before the login check runs.
            string machineID = (string)messageBag.MessageData[1];
            // 人员ID，在设备中唯一
            int personnelID = (int)messageBag.MessageData[2];
            if (yktClientHandler.HasLogin == false)
            {
                return;
            }
            F396ServerHandler serverHandler = DeviceServerManager.Single.GetServerHander<F396ServerHandler>(deviceGUID);
            if (serverHandler != null && serverHandler.Device != null)
            {
                operatorLog.DetailContent = string.Format(Selnetix.Language.LanguageManager.GetString(Language.CommKey.Comm_Key1989), serverHandler.Device.Name, serverHandler.Device.ObjectType, serverHandler.Device.ID);
            }
            if (serverHandler != null && serverHandler.IsConnect == true)
            {
                // The device receives only the machine ID; the numeric personnel ID is used only
                // for the data-store removal.
                serverHandler.MsgF396005Handler(new List<string>() { machineID }, (resultCode, resultList) => {
                    if (resultCode.IsOK())
                    {
                        // 设备回复操作成功，这里可以开始真正的删除权限了
                        var identity = serverHandler.Device.Identity;
                        List<int> personnelIDList = new List<int>() { personnelID };
                        // Runs only after the device has confirmed, keyed by the device's identity
                        // and a single-item list holding the personnel ID.
                        DataStructure.CardAuthorize.RemoveCardAuthorize(identity, personnelIDList, (isOK, errorStr) => {

                            // A failed removal is logged and answered with DBError, so the
                            // client is not told the deletion succeeded.
                            if (!string.IsNullOrWhiteSpace(errorStr))
                            {
                                // Any non-blank error text is logged, even when isOK is true.
                                Log.WriteLog($"删除人员权限失败 设备标识：{serverHandler.Device.Identity.ToString()}，原因：{errorStr}", LogLevel.Error);
                            }
                            if (!isOK) resultCode = YKTResultCode.DBError;

                            // On this path the payload is the machine ID and the final result
                            // code. That code is the device's own unless the removal failed.
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object>() { machineID, resultCode } );
                        });
                    }
                    else
                    {
                        // The payload differs on this path: it carries the device's result list
                        // instead of the machine ID.
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object>() { resultList } );
                    }
                });
            }
            else
            {
                // An unknown GUID or a disconnected device ends here, with no device call and no
                // change to the data store.
                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
            }
        }
    }
}
