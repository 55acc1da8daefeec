/*
 * Creates a device object under a given parent for a logged-in client and returns the created
 * entity. The message carries the object, its parent IdentityGUID and a BLInitDeviceInfo, in that
 * order. The object is linked to the parent, described in the operator log and checked for a name.
 * It is then handed to YKTClientHandler.CreateObjectForBHDevice, whose callback sends the reply
 * with ID 0x0001002D. The operator log's Content is set in two steps: a generic text first, then
 * an object-specific one once the name has passed the check.
 */
using System.Collections.Generic;
using System.Text;
using Selnetix.Comm;
using Selnetix.Config;
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;
using Selnetix.Communication;
using Selnetix.YKT.DBManager;
using System.Data;
using Selnetix.Language;
using Selnetix.YKT.Devices;
using Selnetix.HCC;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    public class MsgHandler_002D : BaseMessageBagProcessor
    {
        #region BaseMessageBagProcessor 成员

        public override int MsgID
        {
            get
            {
                return 45;
            }
        }

        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2107);
            }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null)
                return;

            int respondMsgID = 0x0001002D;

            // This is set before the login check, so the log entry already carries a generic text
            // if the call returns at that check.
            operatorLog.Content = string.Format(LanguageManager.GetString(CommKey.Comm_Key2252));

            if (yktClientHandler.HasLogin == false)
                return;

            var parentGUID = IdentityGUID.Empty;

            var baseObj = (BaseObject)messageBag.MessageData[0];

            parentGUID = ((IdentityGUID)messageBag.MessageData[1]);
            var initDeviceInfo = ((BLInitDeviceInfo)messageBag.MessageData[2]);

            baseObj.Parent = parentGUID;

            // The detail text is built before the name check, so a request that is rejected for a
            // missing name still records its object type and the parent's TypeID and ID.
            operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key2247), baseObj.ObjectType, baseObj.Name ?? "", parentGUID.TypeID, parentGUID.ID);

            if (string.IsNullOrEmpty(baseObj.Name))
            {
                yktClientHandler.SendRespondMessageBag(communicator, respondMsgID, YKTResultCode.NameIsNull, messageBag.Head.OrderID, operatorLog);
                return;
            }

            operatorLog.Content = string.Format(LanguageManager.GetString(CommKey.Comm_Key2253), LanguageManager.GetString(baseObj.ObjectType), baseObj.Name);

            // On success the reply carries the created entity handed to the callback, not the
            // object that came in the message.
            yktClientHandler.CreateObjectForBHDevice(parentGUID, baseObj as BHCommDevice, initDeviceInfo, (createResultCode, createEntity) =>
            {
                if (YKTResultCodeHelper.IsOK(createResultCode))
                {
                    yktClientHandler.SendRespondMessageBag(communicator, respondMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>()
                    {
                        createEntity,
                    });
                }
                else
                {
                    // The creation result code is passed to the client as is, rather than turned
                    // into DBError.
                    yktClientHandler.SendRespondMessageBag(communicator, respondMsgID, createResultCode, messageBag.Head.OrderID, operatorLog);
                }
            });
        }



        #endregion
    }
}
