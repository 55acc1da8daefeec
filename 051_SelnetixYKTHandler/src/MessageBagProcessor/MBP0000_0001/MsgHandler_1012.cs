/*
 * Lists the doors directly under each requested device and returns a dictionary from device GUID
 * to Door_SDK list under reply ID 8210. Device GUIDs come from the first message item, and each is
 * resolved through DeviceTree. The node's child items whose object type derives from Door are
 * converted with Door_SDK.FillObject. The loop runs synchronously, and a single OK reply is sent
 * once it finishes.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;
using Selnetix.CustomControl;
using Selnetix.Language;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    /// <summary>
    /// 获取多个设备下的所有门信息
    /// </summary>
    public class MsgHandler_1012 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            // 4114 is 0x1012; the reply ID 8210 is 0x2012.
            get { return 4114; }
        }

        public override string Descript
        {
            // Unlike the other handlers, the description is a fixed Chinese string rather than a
            // LanguageManager lookup.
            get { return "获取多个设备下的所有门信息"; }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, Selnetix.Comm.OperatorLog operatorLog)
        {
            if (communicator == null || messageBag == null)
                return;

            if (!Selnetix.Config.SystemSettingConfig.Single.UseSDK)
            {
                Log.WriteLog("未开启SDK功能", LogLevel.Error);
                return;
            }

            int sendMsgID = 8210;

            Dictionary<IdentityGUID, List<Door_SDK>> retMsg = new Dictionary<IdentityGUID, List<Door_SDK>>();

            // An empty request gets ParamsError with an empty dictionary, not Success.
            if (messageBag.MessageData.Count > 0) { 
                var devGUIDList = (List<IdentityGUID>)messageBag.MessageData[0];
            
                foreach (var item in devGUIDList)
                {
                    var device = DeviceTree.Single.GetNode(item);
                    // Unknown GUIDs are skipped, so the dictionary can have fewer keys than the
                    // request had GUIDs; a device with no doors still gets an entry with an empty
                    // list.
                    if (device == null)
                        continue;

                    List<Door_SDK> doorList = new List<Door_SDK>();
                    // Only direct children in Items are examined; doors deeper in the tree are not
                    // collected.
                    foreach (var child in device.Items)
                    {
                        if (BaseObject.IsSubclassOf(child.ObjectInfo.ObjectType, ObjectType.Door))
                        {
                            var door = Door_SDK.FillObject(child.ObjectInfo as Door);
                            // Location is taken from the tree node rather than the Door object, so
                            // it is set after FillObject builds the SDK door.
                            door.Location = child.Location;
                            doorList.Add(door);
                        }
                    }
                    // A GUID repeated in the request keeps its first list; later duplicates are
                    // built and then discarded, which also avoids the exception Dictionary.Add
                    // throws on an existing key.
                    if (!retMsg.ContainsKey(device.Identity))
                    {
                        retMsg.Add(device.Identity, doorList);
                    }
                }

                yktClientHandler.SendRespondMessageBag(communicator, sendMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>{retMsg}, 0);
                return;
            }

            yktClientHandler.SendRespondMessageBag(communicator, sendMsgID, YKTResultCode.ParamsError, messageBag.Head.OrderID, operatorLog, new List<object>{retMsg}, 0);
        }
    }
}
