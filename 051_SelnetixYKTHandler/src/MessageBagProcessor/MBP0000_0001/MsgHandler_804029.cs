/*
 * Handles a request naming a device and a door. It finds the BH804 server handler registered under
 * the device's IP, notes that server in the operator log, and has it run Msg0xBL804044Handler for
 * the door. The reply carries reply ID 9453609 and the request's OrderID. It is OK with an empty
 * data list, the server's failure code, or DeviceOffline when no connected handler exists.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.HCC;
using Selnetix.Http;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.DBManager;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Protocol;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    /// <summary>
    /// MsgID:804029门禁服务器删除单个权限
    /// </summary>
    public class MsgHandler_804029 : BaseMessageBagProcessor
    {
        /// <summary>
        /// 消息ID
        /// </summary>
        public override int MsgID
        {
            // Request ID this processor answers to; replies carry rndMsgID instead, so the two
            // numbers are not interchangeable.
            get { return 8405033; }
        }
        /// <summary>
        /// 描述
        /// </summary>
        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2026); }
        }
        /// <summary>
        /// 消息包处理
        /// </summary>
        /// <param name="yktClientHandler"></param>
        /// <param name="communicator"></param>
        /// <param name="messageBag"></param>
        /// <param name="operatorLog"></param>
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            // With no communicator there is nothing to reply through, and with no message bag
            // there is no OrderID, so both cases return without any reply.
            if (communicator == null || messageBag == null)
            {
                return;
            }
            // Reply message ID shared by every response this method sends, always paired with the
            // request's OrderID.
            const int rndMsgID = 9453609;
            
            // MessageData is positional: slot 0 is the device whose IP picks the server, and slot
            // 1 is the door passed on to it. The as casts yield null on a type mismatch instead of
            // throwing.
            var dev = messageBag.MessageData[0] as MJNetDevice;
            var door = messageBag.MessageData[1] as BHCommDoor;

            // Checked only after the payload is read; a client that has not logged in gets no
            // reply at all.
            if (!yktClientHandler.HasLogin)
            {
                return;
            }

            // A null handler for this IP falls through to the DeviceOffline branch below.
            BH804ServerHandler server = DeviceServerManager.Single.GetServerHander<BH804ServerHandler>(dev.IP);
            // Logging needs only a handler with a Device, not a live connection, so even an
            // offline reply leaves the device's name, type and ID in the log.
            if (server != null && server.Device != null)
            {
                operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989),
                    server.Device.Name, server.Device.ObjectType, server.Device.ID);
            }

            if (server != null && server.IsConnect)
            {
                // The result arrives through this callback, so for a connected server the reply is
                // sent from inside it. Success adds an empty List<object> as data; failure omits
                // it and forwards the code unchanged.
                server.Msg0xBL804044Handler( door, resultCode =>
                                                       {
                                                           if (YKTResultCodeHelper.IsOK(resultCode))
                                                           {
                                                               yktClientHandler.SendRespondMessageBag(communicator,
                                                                                                      rndMsgID,
                                                                                                      YKTResultCode
                                                                                                          .OK,
                                                                                                      messageBag.
                                                                                                          Head.
                                                                                                          OrderID,
                                                                                                      operatorLog,new List<object>());
                                                           }
                                                           else
                                                           {
                                                               yktClientHandler.SendRespondMessageBag(communicator,
                                                                                                      rndMsgID,
                                                                                                      resultCode,
                                                                                                      messageBag.
                                                                                                          Head.
                                                                                                          OrderID,
                                                                                                      operatorLog);
                                                           }
                                                       });

            }
            else
            {

                // Covers both a missing handler and one whose IsConnect is false; the server is
                // not contacted on this path.
                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);

            }
        }
    }
}
