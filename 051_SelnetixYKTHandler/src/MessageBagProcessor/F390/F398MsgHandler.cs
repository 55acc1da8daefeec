/*
 * Dispatches client requests aimed at F398 face terminals. Each handler class reads its arguments
 * from the message's MessageData list, finds the terminal's F398ServerHandler by key through
 * DeviceServerManager, and hands the work to a Msg0x...Handler method on it. On the connected
 * path, the reply is sent from inside that method's callback, so it goes out whenever the terminal
 * answers. Every reply goes through YKTClientHandler.SendRespondMessageBag and carries the
 * request's Head.OrderID. A missing or disconnected terminal gets DevNotExist at once, and a
 * client that has not logged in gets no reply. The add and delete handlers update the
 * CardAuthorize database records only after the terminal reports success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Selnetix.Comm;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.F398.Struct;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.DBManager;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Protocol;

namespace Selnetix.YKT.Handler.MessageBagProcessor.F390
{
    /// <summary>
    /// Streams recognition records from a terminal to the client in batches. MessageData[0] is the
    /// terminal key, and MessageData[1] is an int count that is passed on to the terminal handler.
    /// </summary>
    public class MsgHandler_F398000A : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            // This is the request ID. The reply uses rndMsgID, which is this value plus
            // 0x00100000: 0x0039800A becomes 0x0049800A. Every handler in this file pairs its IDs
            // the same way.
            get { return 0x0039800A; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2473); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler,
            YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            // A null communicator or message is dropped silently, because without them there is no
            // channel to reply on and no OrderID to echo.
            if (communicator == null || messageBag == null) return;
            int rndMsgID = 0x0049800A;

            // These are direct casts, so a wrong type at either index throws before any reply is
            // sent.
            string retKey = (string)messageBag.MessageData[0];
            int hasFaceCount = (int)messageBag.MessageData[1];

            #region 客户端已经登陆时读取识别记录

            // If the client has not logged in, the method ends with no reply at all, not even
            // DevNotExist.
            if (yktClientHandler.HasLogin)
            {
                // The lookup uses the key string from MessageData[0]. A null result means no
                // server handler is registered under that key.
                F398ServerHandler faceServerHandler =
                    DeviceServerManager.Single.GetServerHander<F398ServerHandler>(retKey);

                // The log detail is filled whenever the handler and its Device exist, even if the
                // terminal is offline. That way a DevNotExist reply still records which device was
                // meant.
                if (faceServerHandler != null && faceServerHandler.Device != null)
                {
                    operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), faceServerHandler.Device.Name, faceServerHandler.Device.ObjectType, faceServerHandler.Device.ID);
                }

                if (faceServerHandler != null && faceServerHandler.IsConnect)
                {
                    // The callback below captures this counter, so its value carries over between
                    // batches of the same request. Each request gets a fresh counter.
                    int orderID = 0;
                    // The callback can run once per batch, and isFinish marks the last batch.
                    faceServerHandler.Msg0x0000000AHandlerV2(hasFaceCount, delegate(List<FaceRecord> recordList, bool isFinish)
                    {
                        //如果传输结束，那么归零序号
                        orderID++;
                        // The counter drops to zero on the last batch, so that batch is sent with
                        // sequence 0 while earlier batches carry the high bit.
                        if(isFinish)
                        {
                            orderID = 0;
                        }

                        // Non-final batches send orderID with bit 31 set, cast to a negative int.
                        // Example: batches 1 and 2 go out as 0x80000001 and 0x80000002, then the
                        // finishing batch goes out as 0. A request whose first batch is already
                        // final sends a single reply with 0.
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK,
                            messageBag.Head.OrderID, operatorLog, new List<object>() { recordList, isFinish }, 
                            orderID > 0 ? (int)(orderID | 0x80000000) : orderID);
                    });
                }
                else
                {
                    // Both an unknown key and a disconnected device give the same
                    // DevNotExist result.
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DevNotExist,
                        messageBag.Head.OrderID, operatorLog);
                }
            }

            #endregion
        }
    }

    /// <summary>
    /// 删除设备授权 0xF3980009
    /// <param name="MessageData.0"> 设备标识 StirngGuid</param>
    /// <param name="MessageData.1"> 人员标识 Dictionary<int, string>（Key: ID, Value: 姓名）</param>
    /// <param name="MessageData.3"> 设备标识 IdentityGUID</param>
    /// </summary>
    public class MsgHandler_F3980009 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return 0x00398009; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2472); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler,
            YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null || messageBag == null) return;
            int rndMsgID = 0x00498009;

            // Index 2 is never read; the device identity for the database step comes from index 3.
            // personnelDic uses an 'as' cast, so a payload of the wrong type becomes null here
            // rather than throwing.
            string retKey = (string)messageBag.MessageData[0];
            Dictionary<int, string> personnelDic = messageBag.MessageData[1] as Dictionary<int, string>;
            // This is a direct cast, so index 3 must hold an IdentityGUID or the method throws
            // before replying.
            IdentityGUID dev = (IdentityGUID)messageBag.MessageData[3];

            #region 客户端已经登陆时发送消息

            if (yktClientHandler.HasLogin)
            {
                F398ServerHandler faceServerHandler =
                    DeviceServerManager.Single.GetServerHander<F398ServerHandler>(retKey);

                if (faceServerHandler != null && faceServerHandler.Device != null)
                {
                    operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), faceServerHandler.Device.Name, faceServerHandler.Device.ObjectType, faceServerHandler.Device.ID);
                }

                if (faceServerHandler != null && faceServerHandler.IsConnect)
                {
                    // Only the names, the dictionary values, go to the terminal. The int keys are
                    // kept for the database removal afterwards.
                    faceServerHandler.Msg0x00000009Handler(personnelDic.Values.ToList(), delegate(YKTResultCode  resultCode)
                    {
                        // The database is touched only after the terminal reports success. On any
                        // other code, the terminal's code is returned and no CardAuthorize records
                        // are changed.
                        if (resultCode.IsOK())
                        {
                            // An empty dictionary takes the RemoveCardAuthorize overload that
                            // receives only the device, with no personnel ID list.
                            if(personnelDic.Count == 0)
                            {
                                CardAuthorize.RemoveCardAuthorize(dev, delegate(bool isOK, string errorStr)
                                {
                                    // Only a non-blank error string is logged. isOK is not
                                    // inspected, and the reply below is sent either way.
                                    if (!string.IsNullOrWhiteSpace(errorStr))
                                    {
                                        Log.WriteLog(string.Format("删除人员权限失败 设备标识：{0}，原因：{1}", dev.ToString(), errorStr),
                                            LogLevel.Error);
                                    }
                                    // This reply is sent after the database callback and carries
                                    // the terminal's result code, so a database error does not
                                    // change what the client sees. The payload echoes the request
                                    // dictionary with sequence 0.
                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode,
                            messageBag.Head.OrderID, operatorLog, new List<object>() { personnelDic }, 0);
                                } );
                            }
                            else
                            {
                                // The dictionary keys are the personnel IDs whose authorization
                                // records are removed for this device.
                                CardAuthorize.RemoveCardAuthorize(dev, personnelDic.Keys.ToList(), delegate(bool isOK, string errorStr)
                                {
                                    if (!string.IsNullOrWhiteSpace(errorStr))
                                    {
                                        Log.WriteLog(string.Format("删除人员权限失败 设备标识：{0}，原因：{1}", dev.ToString(), errorStr),
                                            LogLevel.Error);
                                    }
                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode,
                            messageBag.Head.OrderID, operatorLog, new List<object>() { personnelDic }, 0);
                                } );
                            }
                            
                        }
                        else
                        {
                            // The terminal refused the request, so the client gets the terminal's
                            // code and the same dictionary, with no database step.
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode,
                            messageBag.Head.OrderID, operatorLog, new List<object>() { personnelDic }, 0);
                        }
                    });
                }
                else
                {
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DevNotExist,
                        messageBag.Head.OrderID, operatorLog);
                }
            }

            #endregion
        }
    }


    /// <summary>
    /// 读取用户列表 0xF3980008
    /// <param name="MessageData.0"> 设备标识 StirngGuid</param>
    /// </summary>
    public class MsgHandler_F3980008 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return 0x00398008; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2471); }
        }

        /// <summary>
        /// Takes only the terminal key and returns the terminal's user list with its result code in
        /// a single reply with sequence 0.
        /// </summary>
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler,
            YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null || messageBag == null) return;
            int rndMsgID = 0x00498008;

            string retKey = (string)messageBag.MessageData[0];

            #region 客户端已经登陆时发送消息

            if (yktClientHandler.HasLogin)
            {
                F398ServerHandler faceServerHandler =
                    DeviceServerManager.Single.GetServerHander<F398ServerHandler>(retKey);

                if (faceServerHandler != null && faceServerHandler.Device != null)
                {
                    operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), faceServerHandler.Device.Name, faceServerHandler.Device.ObjectType, faceServerHandler.Device.ID);
                }

                if (faceServerHandler != null && faceServerHandler.IsConnect)
                {
                    // The list and the result code are passed straight from the terminal handler
                    // into the reply; nothing here filters or pages them.
                    faceServerHandler.Msg0x00000008Handler(delegate(YKTResultCode resultCode,
                        List<PersonnelInfo> personnelList)
                    {
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode,
                            messageBag.Head.OrderID, operatorLog, new List<object>() { personnelList }, 0);
                    });
                }
                else
                {
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DevNotExist,
                        messageBag.Head.OrderID, operatorLog);
                }
            }

            #endregion
        }
    }


    /// <summary>
    /// 读取用户 0xF3980007
    /// <param name="MessageData.0"> 设备标识 StirngGuid</param>
    /// <param name="MessageData.1"> 设备人员 ID string</param>
    /// </summary>
    public class MsgHandler_F3980007 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return 0x00398007; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2470); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler,
            YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null || messageBag == null) return;
            int rndMsgID = 0x00498007;

            string retKey = (string)messageBag.MessageData[0];
            // The user ID is a direct cast and is passed to the terminal unchanged as a string.
            string personnelID = (string)messageBag.MessageData[1];

            #region 客户端已经登陆时发送消息

            if (yktClientHandler.HasLogin)
            {
                F398ServerHandler faceServerHandler =
                    DeviceServerManager.Single.GetServerHander<F398ServerHandler>(retKey);

                if (faceServerHandler != null && faceServerHandler.Device != null)
                {
                    operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), faceServerHandler.Device.Name, faceServerHandler.Device.ObjectType, faceServerHandler.Device.ID);
                }

                if (faceServerHandler != null && faceServerHandler.IsConnect)
                {
                    // The reply carries the PersonnelInfo and the code that the terminal handler
                    // gives to this callback, in one message with sequence 0.
                    faceServerHandler.Msg0x00000007Handler(personnelID, delegate(YKTResultCode resultCode, 
                        PersonnelInfo resultPersonnel)
                    {
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode,
                            messageBag.Head.OrderID, operatorLog, new List<object>() { resultPersonnel }, 0);
                    });
                }
                else
                {
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DevNotExist,
                        messageBag.Head.OrderID, operatorLog);
                }
            }

            #endregion
        }
    }


    /// <summary>
    /// 添加授权用户 0xF3980006
    /// <param name="MessageData.0"> 设备标识 StirngGuid</param>
    /// <param name="MessageData.1"> 人员信息 PersonnelInfo</param>
    /// <param name="MessageData.2"> 授权信息 Authorize</param>
    /// </summary>
    public class MsgHandler_F3980006 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return 0x00398006; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2469); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler,
            YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null || messageBag == null) return;
            int rndMsgID = 0x00498006;

            string retKey = (string)messageBag.MessageData[0];
            // Both use 'as' casts, so a payload of the wrong type becomes null instead of throwing
            // here.
            PersonnelInfo personnelInfo = messageBag.MessageData[1] as PersonnelInfo;
            CardAuthorize cardAuthorize = messageBag.MessageData[2] as CardAuthorize;

            #region 客户端已经登陆时发送消息

            if (yktClientHandler.HasLogin)
            {
                F398ServerHandler faceServerHandler = DeviceServerManager.Single.GetServerHander<F398ServerHandler>(retKey);
                if (faceServerHandler != null && faceServerHandler.Device != null)
                {
                    operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), faceServerHandler.Device.Name, faceServerHandler.Device.ObjectType, faceServerHandler.Device.ID);
                }

                if (faceServerHandler != null && faceServerHandler.IsConnect)
                {
                    // A photo string shorter than 100 characters triggers a lookup of the stored
                    // head image. Example: a 40-character value goes through the tree lookup,
                    // while a 5000-character Base64 photo skips it and reaches the send at the
                    // bottom.
                    if (personnelInfo.photo.Length < 100)
                    {
                        // The tree node is found by personnelInfo.id, and its ObjectInfo.ID is the
                        // key for the picture query. If no node is found, execution falls through
                        // and the short photo is sent as it is.
                        Selnetix.CustomControl.BaseViewNode perNode = PersonnelTree.Single.GetNodeFaceID(personnelInfo.id);
                        if (perNode != null)
                        {
                            // The picture query is asynchronous. Both the terminal call and the
                            // client reply happen inside its callback.
                            Personnel.GetPersonnelHeadByID(new List<int>() { perNode.ObjectInfo.ID }, delegate (Dictionary<int, byte[]> resultDic)
                            {
                                if (resultDic != null && resultDic.ContainsKey(perNode.ObjectInfo.ID))
                                {
                                    // The stored bytes replace the photo as Base64, so the
                                    // terminal receives the full picture and the reply echoes this
                                    // updated personnelInfo.
                                    personnelInfo.photo = Convert.ToBase64String(resultDic[perNode.ObjectInfo.ID]);

                                    faceServerHandler.Msg0x00000006Handler(personnelInfo, delegate (YKTResultCode resultCode)
                                    {
                                        if (resultCode.IsOK())
                                        {
                                            // The authorization record is added only when the
                                            // terminal reports success, and a failure to insert it
                                            // is only logged.
                                            CardAuthorize.AddCardAuthorizeV2(cardAuthorize, delegate (bool isOK)
                                            {
                                                if (!isOK)
                                                {
                                                    Log.WriteLog(string.Format("插入F398授权记录失败 设备：{0}，人员：{1}", cardAuthorize.DeviceGuid.ToString(), cardAuthorize.PersonnelName), Selnetix.Comm.LogLevel.Error);
                                                }
                                            });
                                        }
                                        // The reply is sent without waiting for
                                        // AddCardAuthorizeV2. The client can therefore see OK
                                        // before the database record exists, or even when
                                        // inserting it fails.
                                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode,
                                            messageBag.Head.OrderID, operatorLog, new List<object>() { personnelInfo }, 0);
                                    });
                                }
                                else
                                {
                                    // If no stored picture is found, the short photo string goes
                                    // to the terminal as it is. The database authorization is added
                                    // only if the terminal accepts the user.
                                    faceServerHandler.Msg0x00000006Handler(personnelInfo, delegate (YKTResultCode resultCode)
                                    {
                                        if (resultCode.IsOK())
                                        {
                                            CardAuthorize.AddCardAuthorizeV2(cardAuthorize, delegate (bool isOK)
                                            {
                                                if (!isOK)
                                                {
                                                    Log.WriteLog(string.Format("插入F398授权记录失败 设备：{0}，人员：{1}", cardAuthorize.DeviceGuid.ToString(), cardAuthorize.PersonnelName), Selnetix.Comm.LogLevel.Error);
                                                }
                                            });
                                        }
                                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode,
                                            messageBag.Head.OrderID, operatorLog, new List<object>() { personnelInfo }, 0);
                                    });
                                }
                            });

                            // This return is needed. Without it, execution would also reach the
                            // send below, so the user would go to the terminal twice and the
                            // client would get two replies.
                            return;
                        }
                    }

                    // Reached when the photo is 100 characters or longer, or when no tree node
                    // matches the id.
                    faceServerHandler.Msg0x00000006Handler(personnelInfo, delegate (YKTResultCode resultCode)
                    {
                        if (resultCode.IsOK())
                        {
                            CardAuthorize.AddCardAuthorizeV2(cardAuthorize, delegate (bool isOK)
                            {
                                if (!isOK)
                                {
                                    Log.WriteLog(string.Format("插入F398授权记录失败 设备：{0}，人员：{1}", cardAuthorize.DeviceGuid.ToString(), cardAuthorize.PersonnelName), Selnetix.Comm.LogLevel.Error);
                                }
                            });
                        }
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode,
                            messageBag.Head.OrderID, operatorLog, new List<object>() { personnelInfo }, 0);
                    });
                }
                else
                {
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DevNotExist,
                        messageBag.Head.OrderID, operatorLog);
                }
            }

            #endregion
        }
    }


    /// <summary>
    /// 获取设备时间 0xF3980005
    /// <param name="MessageData.0"> 设备标识 StirngGuid</param>
    /// </summary>
    public class MsgHandler_F3980005 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return 0x00398005; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2468); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler,
            YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null || messageBag == null) return;
            int rndMsgID = 0x00498005;

            // Only the terminal key is needed, because the request asks the terminal for its
            // current clock.
            string retKey = (string)messageBag.MessageData[0];

            #region 客户端已经登陆时发送消息

            if (yktClientHandler.HasLogin)
            {
                F398ServerHandler faceServerHandler =
                    DeviceServerManager.Single.GetServerHander<F398ServerHandler>(retKey);

                if (faceServerHandler != null && faceServerHandler.Device != null)
                {
                    operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), faceServerHandler.Device.Name, faceServerHandler.Device.ObjectType, faceServerHandler.Device.ID);
                }

                if (faceServerHandler != null && faceServerHandler.IsConnect)
                {
                    // The reply carries the terminal's DateTime and result code in one message
                    // with sequence 0. The time is passed through as the handler returns it, with
                    // no conversion here.
                    faceServerHandler.Msg0x00000005Handler(delegate(YKTResultCode resultCode, DateTime dtime)
                    {
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode,
                            messageBag.Head.OrderID, operatorLog, new List<object>() { dtime }, 0);
                    });
                }
                else
                {
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DevNotExist,
                        messageBag.Head.OrderID, operatorLog);
                }
            }

            #endregion
        }
    }


}
