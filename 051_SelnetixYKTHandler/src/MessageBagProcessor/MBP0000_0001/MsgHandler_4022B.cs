/*
 * Handles request 0x4022B, which sends a card permission to a DK402 controller through the
 * handler's 0x40202 command and then deletes that permission on the server. The device and the
 * CardAuthorize come from the first two message items. The controller is reached through a network
 * handler found by IP or a serial-port handler found by device. Only after the controller reports
 * success does the code look the permission up by door and card, drop it from the object manager's
 * cache when found, and delete the stored record; the client reply waits for that delete. A
 * controller failure is relayed with its own code, and a missing or disconnected handler gives
 * DeviceOffline.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Selnetix.YKT.Protocol;
using Selnetix.YKT.DBManager;
using Selnetix.DataStructure;
using Selnetix.Communication;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Devices;
using Selnetix.Language;
using Selnetix.Comm;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    public class MsgHandler_4022B : BaseMessageBagProcessor
    {
        /// <summary>
        /// Request ID handled here; the reply is sent under rndMsgID.
        /// </summary>
        public override int MsgID
        {
            get { return 0x4022B; }
        }
        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2149); }
        }
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            // With no communicator or no message the method returns and no reply is sent.
            if (communicator != null && messageBag != null)
            {
                int rndMsgID = YKTMessageID.YKT_0x0005022B;
                // Item 0 must be the Device and item 1 the CardAuthorize; neither is null-checked
                // before use.
                Device device = messageBag.MessageData[0] as Device;
                // This same object is the payload sent to the controller, the record deleted
                // afterwards and the data returned on success.
                CardAuthorize m_CardAuthorize = messageBag.MessageData[1] as CardAuthorize;
                // Only logged-in clients are served; others get no reply and nothing is changed.
                if (yktClientHandler.HasLogin)
                {
                    // MJNetDevice and its subtypes use the IP-keyed network handler; all other
                    // devices use the serial-port handler.
                    if (BaseObject.IsSubclassOf(device.ObjectType, ObjectType.MJNetDevice))
                    {
                        DK402ServerHandler dkServerHandler = DeviceServerManager.Single.GetServerHander<DK402ServerHandler>((device as MJNetDevice).IP);
                        if (dkServerHandler != null && dkServerHandler.Device != null)
                        {
                            // The log detail is written only when the handler and its device are
                            // both present.
                            operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), dkServerHandler.Device.Name, dkServerHandler.Device.ObjectType, dkServerHandler.Device.ID);
                        }
                        if (dkServerHandler != null && dkServerHandler.IsConnect)
                        {
                            // The controller is driven through the handler's 0x40202 command with
                            // the CardAuthorize as payload; the server-side delete waits for its
                            // result code.
                            dkServerHandler.Msg0x00040202Handler(m_CardAuthorize, (resultCode) =>
                            {
                                if (YKTResultCodeHelper.IsOK(resultCode))
                                {
                                    // The lookup by DoorGuid and CardID only decides whether the
                                    // cache entry is removed; the record later deleted and
                                    // returned is still the one from the request.
                                    CardAuthorize.GetCardAuthorize(m_CardAuthorize.DoorGuid, m_CardAuthorize.CardID, (isGet, getObject) =>
                                    {
                                        BaseObjectManager instancManager;
                                        // If no manager is registered for the permission's
                                        // ObjectType, neither the cache removal nor the delete
                                        // runs, and no reply is sent.
                                        if (BaseObjectManager.TryGetInstanceManager(m_CardAuthorize.ObjectType, out instancManager))
                                        {
                                            if (isGet)
                                            {
                                                // The cache entry is keyed by the permission's
                                                // ObjectType and ID and is removed only when the
                                                // lookup found a stored record.
                                                instancManager.DeleteCacheItem<ObjectType, int, CardAuthorize>(m_CardAuthorize.ObjectType, m_CardAuthorize.ID, m_CardAuthorize);
                                            }
                                            // Delete runs whether or not the lookup found a
                                            // record, and the client's reply depends on its
                                            // outcome.
                                            m_CardAuthorize.Delete((isDelete, errorStr) =>
                                            {
                                                if (isDelete)
                                                {
                                                    // The reply uses code OK, not the controller's own
                                                    // code, and returns the deleted CardAuthorize as its
                                                    // single data item.
                                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
                                                    YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>() { m_CardAuthorize }, 0);
                                                }
                                                else
                                                {
                                                    // Here the controller has already dropped the
                                                    // permission but the database still holds it, and
                                                    // the client is told DBError.
                                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
                                                    YKTResultCode.DBError, messageBag.Head.OrderID, operatorLog);
                                                }
                                            });
                                        }
                                    });
                                }
                                else
                                {
                                    // When the controller rejects the request, its code is relayed
                                    // unchanged and neither the cache nor the stored record is
                                    // touched.
                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
                                            resultCode, messageBag.Head.OrderID, operatorLog);
                                }
                            });
                        }
                        else
                        {
                            // A missing handler and a disconnected one both report
                            // DeviceOffline.
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
                                YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
                        }
                    }
                    else
                    {
                        // The serial lookup is keyed by the device object; a device that is not an
                        // MJSerialPortDevice becomes null here.
                        SP_DK402ServerHandler spDKServerHandler = DeviceServerManager.Single.GetServerHander<SP_DK402ServerHandler>(device as MJSerialPortDevice);
                        if (spDKServerHandler != null && spDKServerHandler.Device != null)
                        {
                            operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), spDKServerHandler.Device.Name, spDKServerHandler.Device.ObjectType, spDKServerHandler.Device.ID);
                        }
                        if (spDKServerHandler != null && spDKServerHandler.IsConnect)
                        {
                            // The same sequence as the network branch: controller first, then the
                            // lookup, the cache removal and the delete.
                            spDKServerHandler.Msg0x00040202Handler(m_CardAuthorize, (resultCode) =>
                            {
                                if (YKTResultCodeHelper.IsOK(resultCode))
                                {
                                    CardAuthorize.GetCardAuthorize(m_CardAuthorize.DoorGuid, m_CardAuthorize.CardID, (isGet, getObject) =>
                                    {
                                        BaseObjectManager instancManager;
                                        // As in the network branch, an unregistered ObjectType
                                        // skips the cache removal and the delete, and no reply is
                                        // sent.
                                        if (BaseObjectManager.TryGetInstanceManager(m_CardAuthorize.ObjectType, out instancManager))
                                        {
                                            if (isGet)
                                            {
                                                instancManager.DeleteCacheItem<ObjectType, int, CardAuthorize>(m_CardAuthorize.ObjectType, m_CardAuthorize.ID, m_CardAuthorize);
                                            }
                                            m_CardAuthorize.Delete((isDelete, errorStr) =>
                                            {
                                                if (isDelete)
                                                {
                                                    // On a successful delete the reply is OK with the
                                                    // deleted permission attached.
                                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
                                                    YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>() { m_CardAuthorize }, 0);
                                                }
                                                else
                                                {
                                                    // A failed delete yields DBError even though the
                                                    // controller reported success.
                                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
                                                    YKTResultCode.DBError, messageBag.Head.OrderID, operatorLog);
                                                }
                                            });
                                        }
                                    });
                                }
                                else
                                {
                                    // The serial controller's failure code is passed back, and
                                    // nothing is deleted.
                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
                                            resultCode, messageBag.Head.OrderID, operatorLog);
                                }
                            });
                        }
                        else
                        {
                            // A missing or disconnected serial handler answers DeviceOffline, and
                            // nothing is removed on the server.
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
                                YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
                        }
                    }
                }
            }
        }
    }
}
