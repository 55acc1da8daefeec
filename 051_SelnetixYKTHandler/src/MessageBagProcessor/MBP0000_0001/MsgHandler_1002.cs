/*
 * Looks up one device by the GUID in the request's first data item and replies with it as a
 * Device_SDK. Each reply uses the same reply ID: OK with the device, ObjectNotFound with a single
 * null, or ParamsError with a single null when the request carries no data. A null communicator or
 * message, or SDK use switched off, sends nothing.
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
    /// 获取单个设备信息
    /// </summary>
    public class MsgHandler_1002 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return 0x1002; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2231); }
        }

        /// <summary>
        /// 获取单个设备信息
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
                int replyID = YKTMessageID.SDK_0x00010002;//得到单个设备 广播通信  
                if (messageBag.MessageData.Count > 0)
                {
                    // The cast throws if the first item is not boxed as an IdentityGUID; only the
                    // first item is read, and any extra items are ignored.
                    IdentityGUID identity = (IdentityGUID)messageBag.MessageData[0];//设备GUID                
                    BaseViewNode belonNode = DeviceTree.Single.GetNode(identity);
                    if (belonNode != null)
                    {
                        // Only the converted device is sent; unlike the full list in message
                        // 0x1001, no tree location is copied onto it.
                        Device_SDK device = Device_SDK.FillObject(belonNode.ObjectInfo as MJNetDevice);

                        yktClientHandler.SendRespondMessageBag(communicator, replyID, YKTResultCode.OK,
                                       ((MessageBagHead)messageBag.Head).OrderID, operatorLog, new List<object> { device });
                    }
                    else
                    {
                        // The payload still holds one element, a null, so the reply keeps the same
                        // shape as a successful one.
                        yktClientHandler.SendRespondMessageBag(communicator, replyID, YKTResultCode.ObjectNotFound,
                                        ((MessageBagHead)messageBag.Head).OrderID, operatorLog, new List<object> { null });
                    }
                    return;
                }
                else
                {
                    yktClientHandler.SendRespondMessageBag(communicator, replyID, YKTResultCode.ParamsError,
                        ((MessageBagHead)messageBag.Head).OrderID, operatorLog, new List<object> { null });
                }
            }
        }
    }
}
