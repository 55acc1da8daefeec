/*
 * Replies to a logged-in client with LocationManager.Single.LocationDic as the only payload item,
 * under response ID 0x0001000E. A request from a client that is not logged in, or with a null
 * communicator or message, gets no reply at all.
 */
using System;
using System.Collections.Generic;
using Selnetix.Cloud.Comm;
using Selnetix.Cloud.Protocol;
using Selnetix.Config;
using Selnetix.Communication;
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.DataBase;
using Selnetix.DataStructure;
using Selnetix.Language;

namespace Selnetix.Cloud.Handler.MessageBagProcessor.MBP0000_0001
{
    public class MsgHandler_000E : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return CloudMessageID.Cloud_0x0000000E; }
        }

        public override string Descript
        {
            get { return ""; }
        }

        public override void ProcessMessageBag(YKTServiceHandler yktClientHandler, 
            CloudCommunication communicator, 
            CloudMessageBag messageBag, 
            OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                #region 处理逻辑
                //构造响应消息包
                int rndMsgID = CloudMessageID.Cloud_0x0001000E;

                // An early return here means the client receives nothing, not an error code.
                if (!yktClientHandler.HasLogin)
                {
                    return;
                }

                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, CloudResultCode.OK, messageBag.Head.OrderID,
                        operatorLog,
                        new List<object>() { LocationManager.Single.LocationDic }, 0);
                #endregion
            }
        }
    }
}
