/*
 * Takes one uploaded swipe record, stamps it with the sending connection's service ID, and passes
 * it to SwingCardInsetHelper.Single.Add. Only logged-in clients are handled, and no reply is sent
 * in any case.
 */
using System;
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
    public class MsgHandler_0019 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return CloudMessageID.Cloud_0x00000019; }
        }

        public override string Descript
        {
            get { return "上传刷卡记录"; }
        }

        public override void ProcessMessageBag(YKTServiceHandler yktClientHandler, 
            CloudCommunication communicator, 
            CloudMessageBag messageBag, 
            OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                #region 处理逻辑
                if (!yktClientHandler.HasLogin)
                {
                    return;
                }

                // Index 0 of MessageData is the swipe record.
                var swingCardInfo = messageBag.MessageData[0] as SwingCardInfo;
                // The service ID comes from the connection, not from the client's data, so the
                // record is tied to the service that uploaded it.
                swingCardInfo.ServiceID = communicator.CurrentService.ID;

                SwingCardInsetHelper.Single.Add(swingCardInfo);
                #endregion
            }
        }
    }
}
