/*
 * Lists the devices currently held by BHClientManager and G7ClientManager for a logged-in client,
 * without touching the database. Both managers' DeviceClientList collections are copied into one
 * list of BaseControllerParams, with BH devices first and G7 devices after. The list is sent in a
 * single OK reply with ID 0x0001002C.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Selnetix.Comm;
using Selnetix.Config;
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;
using Selnetix.Communication;
using Selnetix.Language;
using Selnetix.HCC;
using Selnetix.YKT.Devices;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    public class MsgHandler_002C : BaseMessageBagProcessor
    {
        #region BaseMessageBagProcessor 成员

        public override int MsgID
        {
            get
            {
                return 44;
            }
        }

        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2106);
            }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null || messageBag == null)
                return;

            int respondMsgID = 0x0001002C;

            if (yktClientHandler.HasLogin == false)
                return;

            List<BaseControllerParams> resList = new List<BaseControllerParams>();

            // A manager whose list is null simply adds nothing, so with both lists null the client
            // still gets OK with an empty list.
            if (BHClientManager.Single.DeviceClientList != null)
            {
                resList.AddRange(BHClientManager.Single.DeviceClientList);
            }

            if (G7ClientManager.Single.DeviceClientList != null)
            {
                resList.AddRange(G7ClientManager.Single.DeviceClientList);
            }

            // Unlike the database handlers, this one replies synchronously and has no failure
            // path.
            yktClientHandler.SendRespondMessageBag(communicator, respondMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>()
            {
                resList,
            });
        }



        #endregion
    }
}
