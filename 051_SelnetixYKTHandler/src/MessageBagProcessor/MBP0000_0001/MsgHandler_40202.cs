/*
 * Revokes one card authorization on a DK402 controller and then deletes the matching database
 * record. The request carries a Device and a CardAuthorize. The device type picks the controller
 * handler: the network one is found by IP and the serial-port one by the device object. Both
 * branches run the same chain: send the revocation to the controller, and only if the controller
 * reports OK, call CardAuthorize.RemoveCardAuthorize. The client is then answered with reply ID
 * 0x50202 under the request's OrderID. Nothing is sent when the client is not logged in.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Selnetix.DataStructure;
using Selnetix.YKT.Protocol;
using Selnetix.Communication;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Devices;
using Selnetix.Comm;
using Selnetix.Language;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    public class MsgHandler_40202 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return YKTMessageID.YKT_0x00040202; }
        }

        public override string Descript
        {
            // Looked up again on every read rather than cached.
            get { return LanguageManager.GetString(CommKey.Comm_Key2109); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            // Every reply needs both the communicator and messageBag.Head.OrderID, so a null for
            // either ends processing without any reply.
            if (communicator != null && messageBag != null)
            {
                // Every reply from this handler uses this one ID, whether it reports success or
                // failure; the outcome travels in the result code.
                int rndMsgID = 0x50202;
                // MessageData is read by position: slot 0 is the target Device and slot 1 the
                // CardAuthorize to revoke. The as casts give null for any other type.
                Device device = messageBag.MessageData[0] as Device;
                CardAuthorize m_CardAuthorize = messageBag.MessageData[1] as CardAuthorize;
                if (yktClientHandler.HasLogin)
                {
                    #region 网络设备
                    // Types derived from DK402 take the network branch; every other type falls to
                    // the serial-port branch below.
                    if (BaseObject.IsSubclassOf(device.ObjectType, ObjectType.DK402))
                    {
                        // The IP is read through an MJNetDevice cast, so a DK402-derived device is
                        // expected to be one.
                        DK402ServerHandler dk402 = DeviceServerManager.Single.GetServerHander<DK402ServerHandler>((device as MJNetDevice).IP);
                        if (dk402 != null && dk402.Device != null)
                        {
                            // The log detail is filled whenever a handler with a device is found,
                            // before the connection check, so an offline attempt still records
                            // which controller was targeted.
                            operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), dk402.Device.Name, dk402.Device.ObjectType, dk402.Device.ID);
                        }
                        // A missing handler and a disconnected one are both answered with
                        // DeviceOffline.
                        if (dk402 != null && dk402.IsConnect)
                        {
                            // All replies for a connected device are sent from this callback, not
                            // from ProcessMessageBag directly.
                            dk402.Msg0x00040202Handler(m_CardAuthorize, resultCode =>
                            {
                                if (YKTResultCodeHelper.IsOK(resultCode))
                                {
                                    // If this removal fails, the controller has already accepted
                                    // the revocation. The client then receives
                                    // DBError rather than the device's result.
                                    CardAuthorize.RemoveCardAuthorize(m_CardAuthorize,
                                        isDelete =>
                                        {
                                            // isDelete reports whether the database removal
                                            // succeeded.
                                            if (isDelete)
                                            {
                                                // Only a full success sends the revoked
                                                // CardAuthorize back as the reply payload.
                                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>() { m_CardAuthorize });
                                            }
                                            else
                                            {
                                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DBError, messageBag.Head.OrderID, operatorLog);
                                            }

                                        }
                                        );
                                }
                                else
                                {
                                    // A device-side failure is passed through with the
                                    // controller's own result code and no payload, and the
                                    // database record is not touched.
                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog);
                                }
                            });
                        }
                        else
                        {
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
                        }

                    }
                    #endregion

                    #region 串口设备
                    else
                    {
                        // The serial handler is looked up by the MJSerialPortDevice object itself
                        // rather than by an address.
                        SP_DK402ServerHandler dk402 = DeviceServerManager.Single.GetServerHander<SP_DK402ServerHandler>(device as MJSerialPortDevice);
                        if (dk402 != null && dk402.Device != null)
                        {
                            operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), dk402.Device.Name, dk402.Device.ObjectType, dk402.Device.ID);
                        }

                        // From here on, this branch has the same reply rules as the network
                        // branch: DeviceOffline, the device's own error code, DBError or OK with
                        // payload.
                        if (dk402 != null && dk402.IsConnect)
                        {
                            dk402.Msg0x00040202Handler(m_CardAuthorize, resultCode =>
                            {
                                if (YKTResultCodeHelper.IsOK(resultCode))
                                {
                                    // The database record is removed only after the serial
                                    // controller confirms the revocation. A database failure is
                                    // reported as DBError, even though the
                                    // device-side change has already happened.
                                    CardAuthorize.RemoveCardAuthorize(m_CardAuthorize,
                                        isDelete =>
                                        {
                                            if (isDelete)
                                            {
                                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>() { m_CardAuthorize });
                                            }
                                            else
                                            {
                                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DBError, messageBag.Head.OrderID, operatorLog);
                                            }

                                        }
                                        );
                                }
                                else
                                {
                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog);
                                }
                            });
                        }
                        else
                        {
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
                        }

                    }
                    #endregion
                }
            }
        }
    }
}
