/*
 * Reports the state of video devices. The first payload item is read as a set of identifier
 * strings, and IPCameraManager resolves them into a dictionary of VideoStateInfo. That dictionary
 * is returned as the only payload item of the response, which echoes the request's OrderID.
 */
using System;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;
using Selnetix.YKT.Devices;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    /// <summary>
    /// 获取视频状态
    /// </summary>
    public class MsgHandler_0014 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return YKTMessageID.YKT_0x00000014; }
        }
        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2082); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                const int rndMsgID = YKTMessageID.YKT_0x00010014;
                // No reply is sent to a session that has not logged in.
                if (!yktClientHandler.HasLogin)
                    return;

                // The as cast yields null instead of throwing when the first payload item is some
                // other type.
                var Guids = messageBag.MessageData[0] as HashSet<string>;
                Dictionary<string, VideoStateInfo> states = IPCameraManager.Single.GetDeviceState(Guids);
                List<object> list = new List<object>();
                list.Add(states);
                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK,
                      messageBag.Head.OrderID, operatorLog, list, 0);
            }
        }
    }
}
