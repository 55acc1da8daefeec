/*
 * Handles request 0x39600B from a logged-in client, which carries a device ID and an
 * EnterEnrollRecord. It resolves the F396ServerHandler for that device and logs the target. When
 * the device is connected, it stamps the record's UserId with the machine ID from PersonnelTree
 * before handing the record to the handler. The handler's callback result code is sent back with
 * an empty payload under the request's OrderID. An unknown or disconnected device gets
 * DeviceOffline, and a client that is not logged in or null inputs get no reply.
 */
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Protocol;
using System;
using System.Collections.Generic;
using System.Text;

namespace Selnetix.YKT.Handler.MessageBagProcessor.F396
{
    /// <summary>
    /// 下发人员
    /// </summary>
    public class MsgHandler_F396000B : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                // The reply ID 0x49600B is this value plus 0x100000.
                return 0x39600B;
            }
        }

        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key3215);
            }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, Selnetix.Comm.OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)        //通讯包检验
            {
                var responseMsgID = 0x49600B;
                var deviceID = (String)messageBag.MessageData[0];
                // The as cast yields null if the second item is not an EnterEnrollRecord; the
                // UserId assignment below needs a non-null record.
                var enterEnrollRecord = messageBag.MessageData[1] as Selnetix.F396.Struct.EnterEnrollRecord;

                if (yktClientHandler.HasLogin)//检查用户是否登录
                {
                    ///获取对应设备服务类
                    var serverhandler = DeviceServerManager.Single.GetServerHander<F396ServerHandler>(deviceID);

                    // Set for any known device, even an offline one, so the DeviceOffline reply is
                    // logged with its target.
                    if (serverhandler != null && serverhandler.Device != null)
                    {
                        operatorLog.DetailContent = String.Format(LanguageManager.GetString(CommKey.Comm_Key1989), serverhandler.Device.Name, serverhandler.Device.ObjectType, serverhandler.Device.ID);
                    }

                    if (serverhandler != null && serverhandler.IsConnect)
                    {
                        // Any UserId sent by the client is overwritten with the machine ID as a
                        // string, and this happens only on the connected path.
                        var machineID = PersonnelTree.Single.TryGetMachineID();
                        enterEnrollRecord.UserId = machineID.ToString();
                        // The reply is deferred until the server handler reports a result through
                        // this callback.
                        serverhandler.MsgF39600BHandler(enterEnrollRecord, (resultCode) =>
                        {
                            //回复消息
                            yktClientHandler.SendRespondMessageBag(communicator, responseMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<Object>());
                        });
                    }
                    else
                        yktClientHandler.SendRespondMessageBag(communicator, responseMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
                }
            }
        }
    }
}
