/*
 * Handles one client connection by wrapping its DHCommunication. At setup it registers each
 * BaseMessageBagProcessor that AssemblyHelper.Reflex returns, under that processor's MsgID.
 * Outgoing bags go through the communicator held by the base class. Replies are built here, so
 * processors pass only the message ID, result code, request OrderID and payload. Login state is
 * read from the password that the login processor writes onto the communicator. A reply with
 * several payloads goes out as consecutive bags numbered through MsgOrder, with the top bit
 * flagging that more bags follow.
 */
using Selnetix.Communication;
using Selnetix.MelnoNex.Cmd;
using Selnetix.MelnoNex.Handler.MessageBagProcessor;
using Selnetix.MelnoNex.Protocol;
using System;
using System.Collections.Generic;
using System.Threading;
using Selnetix.Comm.Helper;

namespace Selnetix.MelnoNex.Handler
{
    public class DHClientHandler : CommunicationHandler
    {
        /// <summary>
        /// 是否已经登录
        /// </summary>
        public bool HasLogin
        {
            get
            {
                // True once a non-empty password is stored on the communicator; MsgHandler_0001
                // stores it only when the password is a key in the configured user table.
                return Communicator != null && !string.IsNullOrEmpty(Communicator.Password);
            }
        }



        public DHClientHandler(DHCommunication maxCommunicator)
            : base(maxCommunicator)
        {
            // maxCommunicator_Closed removes this subscription, so the communicator's Closed event
            // stops referring to this handler once the connection ends.
            maxCommunicator.Closed += maxCommunicator_Closed;
        }

        void maxCommunicator_Closed(object sender, EventArgs e)
        {
            DHCommunication communicaotr = sender as DHCommunication;
            communicaotr.Closed -= maxCommunicator_Closed;
        }

        protected override void RegisterMsgHandler()
        {
            var msgHandlers = AssemblyHelper.Reflex<BaseMessageBagProcessor>();
            msgHandlers.ForEach((c)=> 
            {
                RegisterMessageBagProcessor(c.MsgID, c);
            });
        }

        public int SendMessageBag(DHMessageBag bag, SendBagCallback callback)
        {
            int result = 0;
            // Reads Communicator once into a local so the null check and the send use the same
            // reference; with no communicator nothing is sent and 0 is returned.
            DHCommunication communicator = Communicator;
            if (communicator != null)
            {
                result = communicator.SendMessageBag(bag, callback);
            }

            return result;
        }

        public int SendMessageBag(DHMessageBag bag)
        {
            int result = 0;
            DHCommunication communicator = Communicator;
            if (communicator != null)
            {
                result = communicator.SendMessageBag(bag);
            }

            return result;
        }

        /// <summary>
        /// 响应服务器数据包
        /// </summary>
        /// <param name="communicator"></param>
        /// <param name="rndMsgID"></param>
        /// <param name="maxResultCode"></param>
        /// <param name="orderID"></param>
        /// <param name="messageData"></param>
        internal void SendRespondMessageBag(DHCommunication communicator, int rndMsgID, DHResultCode maxResultCode, int orderID, List<object> messageData = null, int msgOrderNO = 0)
        {

           

            if (communicator != null)
            {
                // The orderID goes to SendResponseMessageBag rather than into the head; a
                // single-bag reply keeps MsgOrder 0 by default.
                DHMessageBag outMessageBag = new DHMessageBag(rndMsgID);
                outMessageBag.Head.ResultCode = maxResultCode;
                outMessageBag.Head.MsgOrder = msgOrderNO;
                outMessageBag.MessageData = messageData;
                communicator.SendResponseMessageBag(outMessageBag, orderID);
            }
        }

        /// <summary>
        /// 响应服务器数据包
        /// </summary>
        /// <param name="communicator"></param>
        /// <param name="rndMsgID"></param>
        /// <param name="maxResultCode"></param>
        /// <param name="orderID"></param>
        /// <param name="messageData"></param>
        internal void SendRespondMessageBag(DHCommunication communicator, int rndMsgID, DHResultCode maxResultCode, int orderID, List<List<object>> messageDataList, bool hasFollow = false, int initMsgOrderNO = 0)
        {
            // A null or empty payload list sends nothing.
            if (communicator != null && messageDataList != null && messageDataList.Count > 0)
            {
                int msgOrderNo = initMsgOrderNO;

                for (int i = 0; i < messageDataList.Count; i++)
                {
                    // Numbering starts at initMsgOrderNO + 1. Example: initMsgOrderNO 0 and three
                    // payloads give order numbers 1, 2 and 3, with the top bit set on the first
                    // two; with hasFollow true the third is flagged as well.
                    msgOrderNo++;
                    int sendMsgOrderNO = msgOrderNo;
                    var itemList = messageDataList[i];
                    if (hasFollow || i < messageDataList.Count - 1)
                    {
                        // Setting bit 31 makes the int negative, while the low bits still hold the
                        // sequence number.
                        sendMsgOrderNO = (int)(sendMsgOrderNO | 0x80000000);
                    }
                    SendRespondMessageBag(communicator, rndMsgID, maxResultCode, orderID, itemList, sendMsgOrderNO);

                    if (i < messageDataList.Count - 1)
                    {
                        // Blocks the calling thread for 100 ms between bags, with no wait after
                        // the last one.
                        Thread.Sleep(100);
                    }
                }
            }
        }


        /// <summary>
        /// Cuts a list into chunks of subListItemCount items. Example: 45 items with the default 20
        /// give chunks of 20, 20 and 5. A list no longer than the chunk size, or a size of zero or
        /// less, comes back as one chunk that is the same list object. Null gives one empty list,
        /// so the result is never empty.
        /// </summary>
        private List<List<TItem>> SplitListIntoMulList<TItem>(List<TItem> list, int subListItemCount = 20)
        {
            List<List<TItem>> result = new List<List<TItem>>();
            if (list != null)
            {
                if (subListItemCount > 0 && list.Count > subListItemCount)
                {
                    List<TItem> curList = null;
                    foreach (TItem tItem in list)
                    {
                        if (curList == null)
                        {
                            curList = new List<TItem>();
                        }

                        curList.Add(tItem);

                        if (curList.Count >= subListItemCount)
                        {
                            result.Add(curList);
                            curList = null;
                        }

                    }

                    // Adds the partial last chunk; curList is null here when the count divides
                    // evenly.
                    if (curList != null)
                    {
                        result.Add(curList);
                    }
                }
                else
                {
                    result.Add(list);
                }

            }
            else
            {
                result.Add(new List<TItem>());
            }
            return result;
        }

    }
}
