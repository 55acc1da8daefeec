/*
 * Answers a request for every access-control network device. It walks all node types in the device
 * tree and keeps those derived from MJNetDevice. Each node is converted to a Device_SDK, and a
 * single reply carries a dictionary of them keyed by object identity. Nothing is sent when the
 * communicator or message is null or SDK use is switched off.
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
    /// 得到所有设备
    /// </summary>
    public class MsgHandler_1001 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return 0x1001; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2230); }
        }

        /// <summary>
        /// 得到所有设备
        /// </summary>
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                // With SDK use switched off, the request is only logged and the client receives no
                // reply, not even an error code.
                if (SystemSettingConfig.Single.UseSDK == false)
                {
                    Log.WriteLog("未开启SDK功能", LogLevel.Info);
                    return;
                }
                int replyID = YKTMessageID.SDK_0x00010001;
                Dictionary<IdentityGUID, Device_SDK> deviceDic = new Dictionary<IdentityGUID, Device_SDK>();

                foreach (ObjectType type in DeviceTree.Single.AllNodeDic.Keys)
                {
                    // Only node types derived from MJNetDevice are included; other device kinds in
                    // the tree are left out.
                    if (BaseObject.IsSubclassOf(type, ObjectType.MJNetDevice))
                    {
                        foreach (BaseViewNode baseView in DeviceTree.Single.AllNodeDic[type].Values)
                        {
                            // FillObject builds the object, and the location is then copied onto
                            // it from the tree node.
                            Device_SDK device = Device_SDK.FillObject(baseView.ObjectInfo as MJNetDevice);
                            device.Location = baseView.Location;
                            // Dictionary.Add throws on a repeated key, so each identity must
                            // appear at most once across all of the tree's node maps.
                            deviceDic.Add(baseView.ObjectInfo.Identity, device);
                        }
                    }
                }
                yktClientHandler.SendRespondMessageBag(communicator, replyID, YKTResultCode.OK,
                               ((MessageBagHead)messageBag.Head).OrderID, operatorLog, new List<object> { deviceDic });
            }
        }
    }
}
