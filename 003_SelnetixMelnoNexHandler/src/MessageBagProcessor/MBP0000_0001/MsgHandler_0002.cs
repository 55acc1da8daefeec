/*
 * Answers a request with an empty OK reply under its paired response message ID, echoing the
 * request's order ID. Clients that have not logged in, and calls with a null communicator or
 * message bag, get no reply at all.
 */
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.DataBase;
using Selnetix.DataStructure;
using Selnetix.MelnoNex.Cmd;
using Selnetix.MelnoNex.Protocol;
using Selnetix.YKT.Comm;
using Selnetix.YKT.DBManager;
using System.Collections.Generic;

namespace Selnetix.MelnoNex.Handler.MessageBagProcessor.MBP0000_0001
{
    public class MsgHandler_0002 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                return DHMessageID.DH_0x00000002;
            }
        }

        #region 【重写父类方法】

        public override void ProcessMessageBag(DHClientHandler dhClientHandler, DHCommunication communicator, DHMessageBag messageBag)
        {
            if (communicator != null && messageBag != null)
            {
                int rndMsgID = DHMessageID.DH_0x00010002;

                // A logged-out client is not answered, not even with an error code.
                if (dhClientHandler.HasLogin)
                {
                    dhClientHandler.SendRespondMessageBag(communicator, rndMsgID, DHResultCode.OK, messageBag.Head.OrderID, new List<object>());
                }
            }
        }
        #endregion
    }
}
