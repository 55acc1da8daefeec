/*
 * Lists the devices placed directly under one tree node, named by a GUID in the request's first
 * data item. The node's immediate children are filtered to those whose object type derives from
 * Device, and only their identities are returned as a list. The payload is always that list, empty
 * when the node is missing or the request has no data; the result code tells these cases apart.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.Communication;
using Selnetix.Config;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    /// <summary>
    /// 获取某个设备类型某正副设备
    /// </summary>
    public class MsgHandler_1003 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return 0x1003; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2232); }
        }

        /// <summary>
        /// 获取某个设备类型某正副设备
        /// </summary>
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                if (SystemSettingConfig.Single.UseSDK == false)
                {
                    Log.WriteLog("未开启SDK功能", LogLevel.Info);
                    return;
                }
                int replyID = YKTMessageID.SDK_0x00010003;//得到某个设备类型     
                List<IdentityGUID> guidList = new List<IdentityGUID>();
                // A request with no data items is answered with ParamsError; only the first item
                // is read.
                if (messageBag.MessageData.Count > 0)
                {
                    IdentityGUID identity = (IdentityGUID)messageBag.MessageData[0];//设备类型GUID                
                    BaseViewNode belonNode = DeviceTree.Single.GetNode(identity);
                    if (belonNode != null)
                    {
                        // Only one level is scanned, so devices nested under a child node are not
                        // collected. For example, a node with three children, two devices and one
                        // sub-group, yields two GUIDs however many devices the sub-group holds.
                        foreach (BaseViewNode item in belonNode.Items)
                        {
                            // The test is on the child's object type, so any type derived from
                            // Device passes, not just one exact type.
                            if (BaseObject.IsSubclassOf(item.ObjectInfo.ObjectType, ObjectType.Device))
                            {
                                guidList.Add(item.ObjectInfo.Identity);
                            }
                        }
                        yktClientHandler.SendRespondMessageBag(communicator, replyID, YKTResultCode.OK,
                                       ((MessageBagHead)messageBag.Head).OrderID, operatorLog, new List<object> { guidList });
                    }
                    else
                    {
                        // An unknown node still gets a reply, carrying ObjectNotFound and an empty
                        // list.
                        yktClientHandler.SendRespondMessageBag(communicator, replyID, YKTResultCode.ObjectNotFound,
                                       ((MessageBagHead)messageBag.Head).OrderID, operatorLog, new List<object> { guidList });
                    }
                    return;
                }
                else
                {
                    yktClientHandler.SendRespondMessageBag(communicator, replyID, YKTResultCode.ParamsError,
                        ((MessageBagHead)messageBag.Head).OrderID, operatorLog, new List<object> { guidList });
                }
            }
        }
    }
}
