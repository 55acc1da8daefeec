/*
 * Sends a logged-in client three values from SystemSettingConfig.Single as a positional list under
 * response ID 0x00010015. Requests from clients that are not logged in, or with a null
 * communicator or message, get no reply.
 */
using System;
using System.Collections.Generic;
using Selnetix.Cloud.Comm;
using Selnetix.Cloud.Protocol;
using Selnetix.Config;
using Selnetix.Communication;
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.DataBase;
using Selnetix.DataStructure;
using Selnetix.Language;

namespace Selnetix.Cloud.Handler.MessageBagProcessor.MBP0000_0001
{
    public class MsgHandler_0015 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return CloudMessageID.Cloud_0x00000015; }
        }

        public override string Descript
        {
            get { return "获取远程登录信息"; }
        }

        public override void ProcessMessageBag(YKTServiceHandler yktClientHandler, 
            CloudCommunication communicator, 
            CloudMessageBag messageBag, 
            OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                //构造响应消息包
                int rndMsgID = CloudMessageID.Cloud_0x00010015;

                if (!yktClientHandler.HasLogin)
                {
                    return;
                }

                // The list order is fixed: index 0 is ServiceIP, index 1 is UserName and index 2
                // is ComputerPwd. A reader must use the same order.
                List<object> valueList = new List<object>();
                valueList.Add(SystemSettingConfig.Single.ServiceIP);
                valueList.Add(SystemSettingConfig.Single.UserName);
                valueList.Add(SystemSettingConfig.Single.ComputerPwd);

                yktClientHandler.SendRespondMessageBag(communicator, 
                    rndMsgID, 
                    CloudResultCode.OK, 
                    messageBag.Head.OrderID,
                    operatorLog, 
                    valueList, 0);
            }
        }
    }
}
