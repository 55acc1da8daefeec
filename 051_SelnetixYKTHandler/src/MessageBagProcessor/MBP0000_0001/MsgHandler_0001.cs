/*
 * Handles a login request. It reads the user name, password and login type from MessageData
 * indices 0 to 2 and refuses a connection that is already logged in. It then looks up the operator
 * by full name through a callback and checks the sent password against the decrypted stored one.
 * On success it records the operator on both the client handler and the communicator and replies
 * with a data list. Every outcome sends one reply with the same reply ID and the request's
 * OrderID, so the client can pair each answer with its request.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.Comm.Helper;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Protocol;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Selnetix.YKT.DBManager;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    /// <summary>
    /// 处理注册报文
    /// </summary>
    public class MsgHandler_0001 : BaseMessageBagProcessor
    {
        /// <summary>
        /// 报文命令ID
        /// </summary>
        public override int MsgID
        {
            // Fixed ID of the incoming message this processor handles; the reply goes out under a
            // separate ID, set in rndMsgID below.
            get { return 1; }
        }

        /// <summary>
        /// 报文名称
        /// </summary>
        public override string Descript
        {
            // Looked up through LanguageManager each time the getter runs, so the text follows the
            // currently loaded language strings.
            get { return LanguageManager.GetString(CommKey.Comm_Key2067); }
        }

        /// <summary>
        /// 处理接收到的消息
        /// </summary>
        /// <param name="communicator"></param>
        /// <param name="messageBag"></param>
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            // If the communicator or the message is missing, nothing is sent and the caller gets
            // no reply at all.
            if (communicator != null && messageBag != null)
            {
                // Every reply below, success or failure, is sent under this one message ID; only
                // the result code tells the outcomes apart.
                int rndMsgID = YKTMessageID.YKT_0x00010001;
                string userName = messageBag.MessageData[0] as string;
                string password = messageBag.MessageData[1] as string;
                // Cast straight from object, so index 2 must hold a YKTLoginType value. The log
                // detail is filled before any check, so each reply path carries the user name and
                // login type.
                YKTLoginType loginType = (YKTLoginType)messageBag.MessageData[2];
                operatorLog.DetailContent = string.Format("IP：{2}，用户：{0}，类型：{1}", userName, loginType, NetHelper.GetIP());
                //当前链接是否已登录
                if (yktClientHandler.HasLogin)
                {
                    // A connection that has already logged in is answered with LoginTooMuch, and
                    // no account lookup is made.
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.LoginTooMuch, messageBag.Head.OrderID, operatorLog);
                    return;
                }
                //系统账户登录
                Operator.GetOperatorByFullName(userName, (bool result, Operator opt) =>
                {
                    // A false result means the lookup itself failed (DBError). True with a null
                    // operator means no such account (AccountNotFound).
                    if (result)
                    {
                        if (opt != null)
                        {
                            // The stored password is decrypted and compared with the sent string
                            // by plain equality, which is case-sensitive.
                            var clientPwd = EncryptDecryptHelper.Decrypt(opt.Password);
                            //验证密码是否正确
                            if (password != clientPwd)
                            {
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.PasswordError, messageBag.Head.OrderID, operatorLog);
                                return;
                            }
                            #region 发送登录结果
                            // The client reads this list by position: 0 user name, 1 operator
                            // object, 2 database type as int, 3 server time.
                            var messageData = new List<object>();
                            //发送登录返回的数据
                            messageData.Add(userName);
                            messageData.Add(opt);
                            messageData.Add((int)DBHandler.Single.CurrentDBType);    //报文0x10001的MessageData下标2
                            //发送服务器时间
                            messageData.Add(DateTime.Now);//报文0x10001的MessageData下标3

                            //记录此登录的通讯口已登录的操作员
                            yktClientHandler.LoginOperator = opt;
                            // The operator and login type are stored on both the client handler
                            // and the communicator before the OK reply goes out.
                            yktClientHandler.LoginType = loginType;
                            communicator.LoginType = loginType;
                            communicator.CurrentOperator = opt;
                            communicator.LoginTime = DateTime.Now;
                            // The operator name and ID are put on the log only on success, so
                            // failed attempts are logged without them.
                            operatorLog.OperatorName = userName;
                            operatorLog.OperatorID = opt.ID;

                            //发送回应结果
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, messageData);
                            #endregion
                            return;
                        }
                        else
                        {
                            // The lookup succeeded but returned no operator for this name.
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.AccountNotFound, messageBag.Head.OrderID, operatorLog);
                            return;
                        }
                    }
                    else
                    {
                        // The lookup reported failure, so the reply is DBError and no password
                        // check is made.
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DBError, messageBag.Head.OrderID, operatorLog);
                        return;
                    }
                });


            }
        }
    }
}
