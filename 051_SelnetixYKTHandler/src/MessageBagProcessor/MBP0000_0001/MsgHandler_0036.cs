/*
 * Creates a CU5816A device object under a given parent for a logged-in client. Slots 0 to 2 of the
 * message data hold the object, the parent identity and the CU5816 init info. The object is
 * attached to the parent and logged, then passed to the client handler's creation call. The reply
 * under YKT_0x00010036 is sent from that call's callback. It carries the created entity on
 * success, or only the failing result code. An empty name is answered with NameIsNull before
 * creation is attempted.
 */
using System.Collections.Generic;
using System.Text;
using Selnetix.YKT.Protocol;
using Selnetix.YKT.Comm;
using Selnetix.Comm;
using Selnetix.Language;
using Selnetix.YKT.DBManager;
using Selnetix.YKT.Devices;
using Selnetix.DataStructure;
using Selnetix.CustomControl;
using Selnetix.YKT.Handler;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    public class MsgHandler_0036 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                // 54 equals 0x36, the same hex digits as the YKT_0x00010036 reply ID used below.
                return 54;
            }
        }

        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2875);
            }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null) return;

            int rndMsgID = YKTMessageID.YKT_0x00010036;

            operatorLog.Content = string.Format(LanguageManager.GetString(CommKey.Comm_Key2875));
            // A client without login gets no reply at all; setting operatorLog.Content above is
            // the only effect.
            if (yktClientHandler.HasLogin)
            {
                IdentityGUID parent = IdentityGUID.Empty;
                BaseObject obj = (BaseObject)messageBag.MessageData[0];
                parent = (IdentityGUID)messageBag.MessageData[1];
                CU5816InitDeviceInfo initInfo = (CU5816InitDeviceInfo)messageBag.MessageData[2];
                // The parent is set on the object before it is logged and created, so both steps
                // see the same parent.
                obj.Parent = parent;
                operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key2875), obj.ObjectType,
                    obj.Name == null ? "" : obj.Name, parent.TypeID, parent.ID);

                // A null or empty name returns here, so CreateObjectForCU5816ADevice is never
                // reached for a nameless object.
                if (string.IsNullOrEmpty(obj.Name))
                {
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.NameIsNull,
                         messageBag.Head.OrderID, operatorLog);
                    return;
                }

                operatorLog.Content = string.Format(LanguageManager.GetString(CommKey.Comm_Key2253), LanguageManager.GetString(obj.ObjectType), obj.Name);


                // The reply is sent from inside this callback rather than after the call. The
                // object is passed with as, so a non-CU5816A object arrives as null.
                yktClientHandler.CreateObjectForCU5816ADevice(parent, obj as CU5816A, initInfo,
                    (createResultCode, createEntity) =>
                    {
                        // On success the created entity is the only item in the reply data. On
                        // failure the reply carries the code with no data.
                        if (YKTResultCodeHelper.IsOK(createResultCode))
                        {
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK,
                                 messageBag.Head.OrderID, operatorLog, new List<object>() { createEntity });
                        }
                        else
                        {
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, createResultCode,
                                messageBag.Head.OrderID, operatorLog);
                        }
                    });
            }
        }
    }
}
