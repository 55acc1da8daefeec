/*
 * Handles the request that binds a service point to a police station. It reads a source object, a
 * target object and a YKTService from MessageData[0..2], and accepts the binding only when the
 * target's TypeID is ObjectType.Police. In that case the service's ParentID is set to the target's
 * ID and saved through Update. A successful save replies OK and then raises a bind notification
 * through LKNotificationManager; a failed save replies DBError, and a non-police target gets
 * ParamsError. All replies use 0x60009 with an empty payload list.
 */
using System.Collections.Generic;
using Selnetix.Cloud.Handler;
using Selnetix.Cloud.Protocol;
using Selnetix.Cloud.Comm;
using Selnetix.DataStructure;

namespace Selnetix.Cloud.Handler.MessageBagProcessor.MBP0000_0001
{
    public class MsgHandler_5009 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                return 0x50009;
            }
        }

        public override string Descript
        {
            get
            {
                return "绑定服务点到派出所";
            }
        }

        public override void ProcessMessageBag(YKTServiceHandler yktClientHandler, CloudCommunication communicator, CloudMessageBag messageBag, Selnetix.Comm.OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                int rndMsgID = 0x60009;

                operatorLog.Content = string.Format("绑定服务点到派出所");
                if (!yktClientHandler.HasLogin)
                {
                    return;
                }

                // The "as" casts give null instead of throwing on a type mismatch; targetObj is
                // read at once below and yktService inside the police branch.
                BaseObject sourceObj = messageBag.MessageData[0] as BaseObject;
                BaseObject targetObj = messageBag.MessageData[1] as BaseObject;
                YKTService yktService = messageBag.MessageData[2] as YKTService;
                // Only a police target may become the parent; any other type skips the update
                // entirely.
                if (targetObj.TypeID == (int)ObjectType.Police)
                {
                    // ParentID is changed on the service object before Update, which writes the
                    // change and reports back through the callback.
                    yktService.ParentID = targetObj.ID;
                    yktService.Update((isOK, errStr) => 
                    {
                        if (isOK)
                        {
                            yktClientHandler.SendRespondMessageBag(communicator,
                                                                   rndMsgID,
                                                                   CloudResultCode.OK,
                                                                   messageBag.Head.OrderID,
                                                                   operatorLog,
                                                                   new List<object>());
                            // The notification follows the OK reply and happens only on a
                            // successful update; sourceObj is used here and nowhere else.
                            LKNotificationManager.SingleInstance.NotifyBindService(sourceObj, targetObj);
                        }
                        else
                        {
                            // Every update failure maps to DBError; errStr is not passed on.
                            yktClientHandler.SendRespondMessageBag(communicator,
                                                                   rndMsgID,
                                                                   CloudResultCode.DBError,
                                                                   messageBag.Head.OrderID,
                                                                   operatorLog,
                                                                   new List<object>());
                        }
                    });
                }
                else
                {
                    // A target that is not a police object is rejected as ParamsError with no
                    // change made.
                    yktClientHandler.SendRespondMessageBag(communicator,
                                                           rndMsgID,
                                                           CloudResultCode.ParamsError,
                                                           messageBag.Head.OrderID,
                                                           operatorLog,
                                                           new List<object>());
                }
            }
        }
    }

}
