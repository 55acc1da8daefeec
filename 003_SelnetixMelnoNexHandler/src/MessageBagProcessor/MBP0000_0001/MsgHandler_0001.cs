/*
 * Handles login. The first payload item is taken as the password and looked up as a key in
 * MelnoNexConfig.Single.UserInfoDic. On a match it is stored on the communicator, which makes
 * DHClientHandler.HasLogin true for later requests such as MsgHandler_0003. Either way the reply
 * goes out under DH_0x00010001 with the request's OrderID.
 */
using Selnetix.Config;
using Selnetix.MelnoNex.Cmd;
using Selnetix.MelnoNex.Protocol;
using Selnetix.DataStructure;
using System;
using System.Collections.Generic;
using Selnetix.Comm;

namespace Selnetix.MelnoNex.Handler.MessageBagProcessor.MBP0000_0001
{
    //登录验证
    public class MsgHandler_0001 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return DHMessageID.DH_0x00000001; }
        }

        public override void ProcessMessageBag(DHClientHandler dhClientHandler, DHCommunication communicator, DHMessageBag messageBag)
        {
            if (communicator == null || messageBag == null)
            {
                return;
            }

            int rndMsgID = DHMessageID.DH_0x00010001;


            // Expects the first payload item to be a string; the password alone is the key, with
            // no user name.
            string password = (string)messageBag.MessageData[0];
            Log.WriteLog(string.Format("收到登录请求"));

            // With no user table configured, every login is rejected.
            if (MelnoNexConfig.Single.UserInfoDic != null
                && MelnoNexConfig.Single.UserInfoDic.ContainsKey(password))
            {

                communicator.Password = password;
                // Success and failure are both sent as OK. The payload tells them apart: 0
                // means accepted and 1 means rejected.
                dhClientHandler.SendRespondMessageBag(communicator, rndMsgID,
                    DHResultCode.OK,
                    messageBag.OrderID,
                    new List<object>() { 0 });
                Log.WriteLog(string.Format("登录成功"));
            }



            else
            {
                // The communicator's password is left as it was, so a client already logged in
                // stays logged in after a failed attempt.
                dhClientHandler.SendRespondMessageBag(communicator, rndMsgID,
                    DHResultCode.OK,
                    messageBag.OrderID,
                    new List<object>() { 1 });
                Log.WriteLog(string.Format("登录失败"));
            }

        }
    }
}
