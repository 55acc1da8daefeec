/*
 * Handles message 0x00000003, which creates an object under a parent given in the request. It
 * reads the new object and the parent identity, rejects an empty name, and for personnel fills in
 * a missing machine ID and rejects a personnel code already held by a node in PersonnelTree. The
 * creation call is held in a delegate that runs only after every check passes, and each rejection
 * returns early with its own reply. YKTClientHandler.CreateObject's callback sends the final
 * reply, carrying the created entity on success.
 */
using System;
using System.Linq;
using Selnetix.Communication;
using Selnetix.Comm;
using Selnetix.DataStructure;
using System.Collections.Generic;
using Selnetix.YKT.Protocol;
using Selnetix.YKT.Comm;
using Selnetix.CustomControl;
using Selnetix.Language;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    public class MsgHandler_0003 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return 0x00000003; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key62); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null) return;
            int rndMsgID = 0x00010003;

            operatorLog.Content = string.Format(LanguageManager.GetString(CommKey.Comm_Key62));

            // A client without a login gets no reply; the method just returns.
            if (!yktClientHandler.HasLogin) return;
            IdentityGUID parentIdentity = IdentityGUID.Empty;
            BaseObject addObject = (BaseObject)messageBag.MessageData[0];
            parentIdentity = (IdentityGUID)messageBag.MessageData[1];
            // The parent identity from the request replaces whatever Parent the sent object
            // carried.
            addObject.Parent = parentIdentity;
            // The detail text is filled before the name check, so the log holds the type and
            // parent even when the request is rejected.
            operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key2242), addObject.ObjectType, addObject.Name ?? "", parentIdentity.TypeID, parentIdentity.ID);
            if (string.IsNullOrEmpty(addObject.Name))
            {
                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.NameIsNull
                    , messageBag.Head.OrderID, operatorLog);
                return;
            }
            operatorLog.Content = string.Format(LanguageManager.GetString(CommKey.Comm_Key2249), LanguageManager.GetString(addObject.ObjectType), addObject.Name);

            // Nothing is created until this delegate is invoked. Its callback chooses the reply:
            // OK with the created entity, or the failing code with no data.
            Action excuteAction = () =>
            {
                yktClientHandler.CreateObject(parentIdentity, addObject,
                    delegate(YKTResultCode createResultCode, BaseObject createEntity)
                    {
                        if (YKTResultCodeHelper.IsOK(createResultCode))
                        {
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>() { createEntity });
                        }
                        else
                        {
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, createResultCode, messageBag.Head.OrderID, operatorLog);
                        }
                    });
            };

            if (addObject.ObjectType == ObjectType.Personnel)
            {
                Personnel tmpPersonnel = addObject as Personnel;
                // A MachineID of 0 is treated as unset, and PersonnelTree is asked for one before
                // the code check.
                if (tmpPersonnel.MachineID == 0)
                    tmpPersonnel.MachineID = PersonnelTree.Single.TryGetMachineID(tmpPersonnel);

                Dictionary<int, BaseViewNode> personnelDic;
                // If the tree has no node map or no personnel entry, the duplicate check is
                // skipped and creation goes ahead.
                if (PersonnelTree.Single.AllNodeDic != null && PersonnelTree.Single.AllNodeDic.TryGetValue(ObjectType.Personnel, out personnelDic))
                {
                    string newPCode = (addObject as Personnel).PCode;
                    // Collects the code of every personnel node; the Cast expects each node's
                    // ObjectInfo to be a Personnel.
                    List<string> pCodeLst = personnelDic.Values.Select(c => c.ObjectInfo).Cast<Personnel>().Select(c => c.PCode).ToList();
                    // A blank or whitespace code is never checked for duplicates, so such
                    // personnel pass this step.
                    if (!string.IsNullOrWhiteSpace(newPCode) && pCodeLst.Contains(newPCode))
                    {
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.PersonnelCodeIsExist, messageBag.Head.OrderID, operatorLog);
                        return;
                    }
                }
            }

            excuteAction.Invoke();

        }
    }
}
