/*
 * Answers request 0x5007 for one U20C device. It finds the device's serial-port server handler,
 * marks it busy and calls Msg0x000U20C00BHandler, then replies with 0x6007 carrying the result
 * code and the returned sn. A client that is not logged in gets no reply, and a missing or
 * disconnected handler gets DeviceOffline with 0.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Selnetix.Communication;
using Selnetix.DataStructure;
using Selnetix.YKT.DBManager;
using Selnetix.Comm;
using Device = Selnetix.DataStructure.Device;
using Operator = Selnetix.DataStructure.Operator;
using Selnetix.Communication.SerialPorts;
using Selnetix.CustomControl;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;
using Selnetix.Language;
namespace Selnetix.YKT.Handler.MessageBagProcessor.F390
{
    using U20C = Selnetix.DataStructure.U20C;
    /// <summary>
    /// 获取U20C最新的序列号
    /// </summary>
    public class MsgHandler_5007 : BaseMessageBagProcessor
    {
        public override int MsgID { get { return 0x5007; } }

        public override string Descript { get { return LanguageManager.GetString(CommKey.Comm_Key2704); } }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {

            if (communicator != null && messageBag != null)
            {
                // The reply ID is the request ID plus 0x1000, so 0x5007 gives 0x6007.
                int rndMsgID = 0x6007;
                // The first payload item must be a U20C; the cast throws on anything else.
                U20C tmpU20C = (U20C)messageBag.MessageData[0];
                if (yktClientHandler.HasLogin)
                {
                    SP_U20CServerHandler tmpDev = DeviceServerManager.Single.GetServerHander<SP_U20CServerHandler>(tmpU20C);
                    if (tmpDev != null && tmpDev.Device != null)
                    {
                        // The log detail is filled only when a device record exists; otherwise
                        // operatorLog keeps what it had.
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989),
                            tmpDev.Device.Name, tmpDev.Device.ObjectType, tmpDev.Device.ID);
                    }
                    if (tmpDev != null && tmpDev.IsConnect)
                    {
                        // IsBusy stays true from here until the device callback runs, which clears
                        // it before replying.
                        tmpDev.IsBusy = true;
                        tmpDev.Msg0x000U20C00BHandler((resultCode, sn) =>
                        {
                            tmpDev.IsBusy = false;
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object> { sn });
                        });
                        // Returning here keeps the DeviceOffline reply below from also being sent,
                        // since the real reply goes out from the callback.
                        return;
                    }
                    else if (tmpDev != null)
                    {
                        tmpDev.IsBusy = false;
                    }
                    // Reached when no handler is found or it is not connected; the payload is a
                    // single 0 in place of the sn.
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog, new List<object> { 0 });
                }
            }
        }
    }
}
