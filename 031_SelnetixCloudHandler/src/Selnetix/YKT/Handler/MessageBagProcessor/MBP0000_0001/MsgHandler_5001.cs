/*
 * Logs an operator in on a connection. It reads the user name, password and login type from the
 * first three message data slots and refuses a second login on a handler that is already logged
 * in. It then looks the operator up by full name and compares the supplied password with the
 * decrypted stored one. Only after every check passes does it record the operator and login type
 * on both the handler and the communicator, then reply OK with the user name, the operator and the
 * current database type.
 */
using System;
using System.Collections.Generic;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    public class MsgHandler_5001 : Cloud.Handler.MessageBagProcessor.BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return 327681; }
        }

        public override string Descript
        {
            get { return "流口登录云服务"; }
        }

        public override void ProcessMessageBag(Cloud.Handler.YKTServiceHandler lkClientHandler, Cloud.Protocol.CloudCommunication communicator,
            Cloud.Protocol.CloudMessageBag messageBag, Comm.OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                int rndMsgID = 0x060001;
                // The "as string" casts yield null for a non-string slot, whereas the cast on slot
                // 2 throws if that slot is not a CloudLoginType.
                string userName = messageBag.MessageData[0] as string;
                string password = messageBag.MessageData[1] as string;
                Cloud.Comm.CloudLoginType loginType = (Cloud.Comm.CloudLoginType)messageBag.MessageData[2];

                operatorLog.DetailContent = string.Format("用户：{0}，类型：{1}", userName, loginType);

                // This check comes before the lookup, so a repeat login never touches the
                // database.
                if (lkClientHandler.HasLogin)
                {
                    lkClientHandler.SendRespondMessageBag(communicator, rndMsgID, Cloud.Comm.CloudResultCode.LoginTooMuch,
                        messageBag.Head.OrderID, operatorLog);
                    return;
                }
                DataStructure.Operator.GetOperatorByFullName(userName, (result, opt) =>
                {
                    // A false result means the lookup itself failed and the reply is DBError; a
                    // true result with a null operator means no such account.
                    if (result)
                    {
                        if (opt != null)
                        {
                            // On a mismatch the method returns before any login state is assigned.
                            if (password != Comm.Helper.EncryptDecryptHelper.Decrypt(opt.Password))
                            {
                                lkClientHandler.SendRespondMessageBag(communicator, rndMsgID, Cloud.Comm.CloudResultCode.PasswordError,
                                    messageBag.Head.OrderID, operatorLog);
                                return;
                            }

                            var messageData = new List<object>();
                            messageData.Add(userName);
                            messageData.Add(opt);
                            // The database type is sent as its int value.
                            messageData.Add((int)Cloud.DBManager.DBHandler.Single.CurrentDBType);

                            lkClientHandler.LoginOperator = opt;
                            lkClientHandler.LoginType = loginType;
                            communicator.LoginType = loginType;
                            communicator.CurrentOperator = opt;

                            lkClientHandler.SendRespondMessageBag(communicator, rndMsgID, Cloud.Comm.CloudResultCode.OK,
                                    messageBag.Head.OrderID, operatorLog, messageData);
                        }
                        else
                        {
                            lkClientHandler.SendRespondMessageBag(communicator, rndMsgID, Cloud.Comm.CloudResultCode.AccountNotFound,
                                    messageBag.Head.OrderID, operatorLog);
                        }
                    }
                    else
                    {
                        lkClientHandler.SendRespondMessageBag(communicator, rndMsgID, Cloud.Comm.CloudResultCode.DBError,
                                    messageBag.Head.OrderID, operatorLog);
                    }
                });
            }
        }
    }
}
