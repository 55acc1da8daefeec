/*
 * Handles a request to query an S7 server's communication settings and sends the answer back as a
 * series of replies. ProcessMessageBag reads the S7CommInfo from the request's first data slot,
 * finds the server handler registered under that device's IP and passes the info to
 * Msg0x00000030Handler. That handler's callback carries an isFinish flag, so it may run several
 * times. Each OK call sends one reply holding a copy of that batch, and a failing code sends a
 * reply without data. Without a connected handler the reply is DeviceOffline, and a client that is
 * not logged in gets no reply.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.HCC;
using Selnetix.Language;
using Selnetix.S7.Struct;
using Selnetix.YKT.Comm;
using Selnetix.YKT.DBManager;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Protocol;
using System;
using System.Collections.Generic;
using System.Text;

namespace Selnetix.YKT.Handler.MessageBagProcessor.S7
{
    /// <summary>
    /// 2.8.1 查询S7服务器所有通信设定
    /// </summary>
    public class MsgHandler_0008 : BaseMessageBagProcessor
    {
        #region BaseMessageBagProcessor Members

        /// <summary>
        /// Request ID this processor answers; the reply ID set below differs from it only in the
        /// second-highest byte (0x06 here, 0x07 there).
        /// </summary>
        public override int MsgID
        {
            get { return 0x00060208; }
        }

        /// <summary>
        /// Looked up through LanguageManager on every read rather than stored.
        /// </summary>
        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2205); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                // Every reply from this method uses this ID and echoes the request's own OrderID.
                int rndMsgID = 0x00070208;
                S7CommInfo s7Info = messageBag.MessageData[0] as S7CommInfo;
                if (yktClientHandler.HasLogin)
                {
                    // Counts OK batches; the callback lambda captures this local, so the count
                    // carries over from one callback call to the next.
                    int orderID = 0;

                    MJNetDevice mjNetDevice = s7Info.Device as MJNetDevice;
                    OS_S7ServerHandler s7Handler = DeviceServerManager.Single.GetServerHander<OS_S7ServerHandler>(mjNetDevice.IP);

                    if (s7Handler != null && s7Handler.Device != null)
                    {
                        // Set only when a handler with a device was found.
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), s7Handler.Device.Name, s7Handler.Device.ObjectType, s7Handler.Device.ID);
                    }

                    if (s7Handler != null && s7Handler.IsConnect)
                    {
                        s7Handler.Msg0x00000030Handler(s7Info, (resultCode, resultInfo, isFinish) =>
                        {
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                orderID++;
                                if (isFinish)
                                {
                                    orderID = 0;
                                }

                                // The reply gets a new list of Clone() results instead of
                                // resultInfo itself.
                                List<S7CommInfo> tmpResultList = new List<S7CommInfo>();
                                resultInfo.ForEach(c =>
                                {
                                    tmpResultList.Add(c.Clone());
                                });

                                // Trace for three OK callbacks with isFinish false, false, true:
                                // orderID goes 1, 2, then 0, so the last argument is 0x80000001,
                                // then 0x80000002 (both negative after the int cast), then 0. The
                                // top bit is thus set on every OK batch except the finishing one.
                                yktClientHandler.SendRespondMessageBag(
                                    communicator,
                                    rndMsgID, 
                                    resultCode, 
                                    messageBag.Head.OrderID,
                                    operatorLog, new List<object>() { tmpResultList }, 
                                    (orderID > 0) ? (int)(orderID | 0x80000000L) : orderID);
                            }
                            else
                            {
                                // A failing call sends no data and leaves orderID as it was.
                                yktClientHandler.SendRespondMessageBag(
                                    communicator, 
                                    rndMsgID, 
                                    resultCode, 
                                    messageBag.Head.OrderID,
                                    operatorLog);
                            }
                        });
                    }
                    else
                    {
                        // Covers both a missing handler for this IP and a handler whose IsConnect
                        // is false; no server request is made in either case.
                        yktClientHandler.SendRespondMessageBag(
                            communicator,
                            rndMsgID,
                           YKTResultCode.DeviceOffline, messageBag.Head.OrderID,
                            operatorLog);
                    }
                }
            }
        }

        #endregion
    }
}
