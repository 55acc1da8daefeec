/*
 * Handles message 0x00000017 with an empty body. Nothing is read, changed or sent back for any
 * request.
 */
using Selnetix.Cloud.Comm;
using Selnetix.Cloud.Protocol;
using Selnetix.Config;
using Selnetix.Communication;
using Selnetix.Cloud.DBManager;
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.DataBase;
using Selnetix.DataStructure;
using Selnetix.Language;

namespace Selnetix.Cloud.Handler.MessageBagProcessor.MBP0000_0001
{
    public class MsgHandler_0017 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return CloudMessageID.Cloud_0x00000017; }
        }

        public override string Descript
        {
            get { return "从一卡通服务同步数据库"; }
        }

        public override void ProcessMessageBag(YKTServiceHandler yktClientHandler, 
            CloudCommunication communicator, 
            CloudMessageBag messageBag, 
            OperatorLog operatorLog)
        {
            // Even with a non-null communicator the block is empty, so this request never gets a
            // reply.
            if (communicator != null)
            {
                #region 处理逻辑
                #endregion
            }
        }
    }
}
