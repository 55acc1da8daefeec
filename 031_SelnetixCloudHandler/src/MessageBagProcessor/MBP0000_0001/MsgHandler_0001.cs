/*
 * Handles a client's login request by reading a service GUID from the first data item and refusing
 * the request if this connection's handler is already logged in. Otherwise it looks the service up
 * and replies with OK, NoRegister or DBError. Each reply uses the same response message ID and
 * echoes the request's order ID. On success the service and login type are recorded on both the
 * per-connection handler and the communicator before the reply is sent.
 */
using Selnetix.Cloud.Comm;
using Selnetix.Comm;
using Selnetix.DataStructure;
namespace Selnetix.Cloud.Handler.MessageBagProcessor.MBP0000_0001
{
    /// <summary>
    /// 客户端登录请求
    /// </summary>
    public class MsgHandler_0001 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                return CloudMessageID.Cloud_0x00000001;
            }
        }

        public override string Descript
        {
            get { return "登录云服务"; }
        }

        #region 实现虚方法

        public override void ProcessMessageBag(YKTServiceHandler yktServiceHandler, Protocol.CloudCommunication communicator, Protocol.CloudMessageBag messageBag, OperatorLog operatorLog)
        {
            // A null communicator or message means nothing is sent back at all, so the request is
            // silently dropped.
            if (communicator != null && messageBag != null)
            {
                var rndMsgID = CloudMessageID.Cloud_0x00010001;
                // The first data item carries the service GUID; `as` yields null instead of
                // throwing when that item has another type, and that null is passed on to the
                // lookup.
                var serviceGuid = messageBag.MessageData[0] as string;
                // A handler that has already logged in is refused with LoginTooMuch, so a second
                // login on the same connection never replaces the stored service.
                if(yktServiceHandler.HasLogin)
                {
                    yktServiceHandler.SendRespondMessageBag(communicator, rndMsgID, CloudResultCode.LoginTooMuch, 
                        messageBag.Head.OrderID, operatorLog);
                    return;
                }


                // The callback reports whether the lookup itself worked (result) separately from
                // whether a service matched (service), which selects among the three reply codes.
                YKTService.GetServiceByServiceGuid(serviceGuid, (result, service) =>
                {
                    if (result)
                    {
                        if (service != null)
                        {
                            // The payload is positional: index 0 is the service and index 1 is the
                            // current database type cast to int.
                            var lstData = new System.Collections.Generic.List<object>();
                            lstData.Add(service);

                            int iDBType = (int)DBManager.DBHandler.Single.CurrentDBType;
                            lstData.Add(iDBType);

                            // The login state is stored on both the handler and the communicator
                            // before the OK reply is sent.
                            yktServiceHandler.LoginService = service;
                            yktServiceHandler.LoginType = CloudLoginType.YKTService;

                            communicator.LoginType = CloudLoginType.YKTService;
                            communicator.CurrentService = service;

                            yktServiceHandler.SendRespondMessageBag(communicator, rndMsgID, CloudResultCode.OK, 
                                messageBag.Head.OrderID, operatorLog, lstData);
                        }
                        else
                        {
                            yktServiceHandler.SendRespondMessageBag(communicator, rndMsgID, 
                                CloudResultCode.NoRegister, messageBag.Head.OrderID, operatorLog);
                        }
                    }
                    else
                    {
                        yktServiceHandler.SendRespondMessageBag(communicator, rndMsgID, CloudResultCode.DBError, 
                            messageBag.Head.OrderID, operatorLog);
                    }
                });
            }
        }


        #endregion
    }
}
