/*
 * Wraps a CU5816A device's area, card-authorization and clock commands as asynchronous
 * request/reply exchanges over CmdHandler. Each public method first checks IsConnect, then builds
 * a MessageBagFC8864 from an opcode plus the device's SN and Password. It sends the message with a
 * timeout and maps the reply head's result code through ResultCodeConverter into a YKTResultCode
 * for the caller's callback, or reports Timeout or DeviceOffline instead. The authorization
 * downloads split the card list into three-card frames and pass them to
 * CommFunction.AsynForeachList with a nextAction continuation. The group download also sends
 * opening and closing messages around its frames.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnetix.Comm;
using Selnetix.FC8864.Protocol;
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;
using Selnetix.FC8800.Struct;
using Selnetix.Communication;

namespace Selnetix.YKT.Devices
{
    // CU5816A产品对接
    public partial class CU5816AServerHandler : BaseDeviceServerHandler
    {
        #region 工作需要对接的工作

        // 添加区域
        public void Msg0xCU5816033Handler(AreaType areaType, Action<YKTResultCode> resultAction)
        {
            // When disconnected nothing is sent, and the matching callback runs synchronously with
            // DeviceOffline before the method returns; every handler below follows this pattern.
            if (IsConnect)
            {
                // Opcode 0x59 carries the AreaType as its only payload item, and the reply is
                // judged only by its head result code.
                MessageBagFC8864 sndMsgBag = new MessageBagFC8864(0x59, SN, Password);
                sndMsgBag.MessageData.Add(areaType);
                CmdHandler.SendMessageBag(sndMsgBag, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (!timeout)
                    {
                        // A reply that arrives in time is always reported through the translated
                        // device code, so a device-side refusal reaches the caller as a non-OK
                        // YKTResultCode rather than as Timeout.
                        resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                    }
                    else
                    {
                        // 超时
                        resultAction(YKTResultCode.Timeout);
                    }

                }, TimeOutMillSec);
            }
            else
            {
                // 调用DLL失败
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        // 查询区域的所有卡授权数据
        public void Msg0xCU5816034Handler(AreaType areaType, Action<YKTResultCode, List<AuthorizeCardInfo64>> resultAction)
        {
            if (IsConnect)
            {
                // authorizeList is captured by the reply callback, which can run once per reply
                // part for this one request, so it gathers the cards of every part until the last
                // reply.
                List<AuthorizeCardInfo64> authorizeList = new List<AuthorizeCardInfo64>();

                MessageBagFC8864 sndMsgBag = new MessageBagFC8864(0x5A, SN, Password);
                sndMsgBag.MessageData.Add(areaType);

                int index = 0;
                CmdHandler.SendMessageBag(sndMsgBag, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    // 查询下索引0开始
                    if (!timeout)
                    {
                        if ((msgRnd != null) && ((msgRnd.MessageData.Count > 0)))
                        {
                            // The first payload item is cast directly rather than with as, so it
                            // must be a List<AuthorizeCardInfo64> here.
                            List<AuthorizeCardInfo64> tmpList = (List<AuthorizeCardInfo64>)msgRnd.MessageData[0];
                            authorizeList.AddRange(tmpList);    
                        }
                        // Each 0x105A part adds its cards (the closing 0x105B decodes to nothing), and
                        // resultAction runs once, at the closing reply (no follow message), with every part's cards.
                        if (!msgRnd.HasFollowMsg)
                            resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode), authorizeList);
                    }
                    else
                    {
                        // On a timeout, cards already gathered from earlier parts are not handed
                        // over; the caller receives null instead.
                        resultAction(YKTResultCode.Timeout, null);
                    }
                }, TimeOutMillSec);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        // 门禁平台不存在授权数据，会返回错误码DR_RD无效卡号或者会返回0，ARG实际需要获取的数量，表示卡号无效
        // 处理方法，根据那两个返回码分别处理即可
        // 查询卡号授权数据
        public void Msg0xCU5816035Handler(string cardNo, Action<YKTResultCode, AuthorizeCardInfo64> resultAction)
        {
            if (IsConnect)
            {
                // Opcode 0x5C carries the single card number as a string payload item.
                MessageBagFC8864 sndMsgBag = new MessageBagFC8864(0x5C, SN, Password);
                sndMsgBag.MessageData.Add(cardNo);
                
                CmdHandler.SendMessageBag(sndMsgBag, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (!timeout)
                    {
                        // The as cast yields null instead of throwing when the first payload item
                        // is not an AuthorizeCardInfo64, and that null is passed along with the
                        // device's code.
                        AuthorizeCardInfo64 authorizeInfo = msgRnd.MessageData[0] as AuthorizeCardInfo64;
                        resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode), authorizeInfo);
                    }
                    else
                    {
                        // A timed-out query passes null for the authorization info.
                        resultAction(YKTResultCode.Timeout, null);
                    }
                }, TimeOutMillSec);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        // 下载授权数据， 存在未上传的删除数据时，调用该接口，会失败
        // 授权数据是分段下发的 用多少段下发多少段,该接口处理过，一包3条数据
        /// <param name="sourceList">原始的未经过处理的要下发的名单列表, 为了将下载失败的卡记录与原始的卡区域权限关系对应上</param>
        /// <param name="authorizeList">要下发的名单列表</param>
        /// <param name="resultAction">处理一帧授权数据后的动作</param>
        /// <param name="finishedAction">完成下发后的动作</param>
        public void Msg0xCU5816036HandlerV2(List<CardAuthorize> sourceList,List<AuthorizeCardInfo64> authorizeList, Action<YKTResultCode, List<AuthorizeCardInfo64>, List<AuthorizeCardInfo64>> resultAction, Action<YKTResultCode,List<AuthorizeCardInfo64>> finishedAction)
        {
            if (IsConnect)
            {
                // tmpAuthorizeCardList holds the frames in input order, while errorList is shared
                // by all frames, so each resultAction call sees every card failed so far, not only
                // the current frame's.
                List<List<AuthorizeCardInfo64>> tmpAuthorizeCardList = new List<List<AuthorizeCardInfo64>>();
                List<AuthorizeCardInfo64> errorList = new List<AuthorizeCardInfo64>();
                
                // skipNum is the exclusive end of the current frame, and Take(skipNum).Skip(i)
                // yields elements i to skipNum-1. With 7 cards: i=0 gives cards 0-2, i=3 gives
                // 3-5, i=6 gives card 6 alone, and an empty list gives no frames.
                int skipNum = 3;
                for (int i = 0; i < authorizeList.Count; i += 3)
                {
                    List<AuthorizeCardInfo64> item3AuthorizeList = new List<AuthorizeCardInfo64>();
                    item3AuthorizeList = authorizeList.Take(skipNum).Skip(i).ToList();
                    skipNum += 3;
                    tmpAuthorizeCardList.Add(item3AuthorizeList);
                }
                // Every path of the reply callback below calls nextAction, including a null reply
                // and a timeout. The final lambda reports OK with the accumulated errorList, so
                // failures are visible only through that list, not through the code.
                CommFunction.AsynForeachList<List<AuthorizeCardInfo64>>(tmpAuthorizeCardList, (item3AuthorizeList, nextAction) =>
                {
                    MessageBagFC8864 sndMsgBag = new MessageBagFC8864(0x5D, SN, Password);
                    sndMsgBag.MessageData.Add(item3AuthorizeList);

                    CmdHandler.SendMessageBag(sndMsgBag, (comm, msgRnd, msgRst, timeout, data) =>
                    {
                        // The thread running this callback is blocked for 50 ms before the reply
                        // is handled.
                        System.Threading.Thread.Sleep(50);
                        if (!timeout)
                        {
                            if (msgRnd != null)
                            {
                                List<AuthorizeCardInfo64> tmpErrorAuthorizeInfoList = null;
                                if (msgRnd.MessageData.Count > 0)
                                {
                                    // When the reply carries a payload, its first item is read as
                                    // a card list and appended to the shared errorList.
                                    tmpErrorAuthorizeInfoList = msgRnd.MessageData[0] as List<AuthorizeCardInfo64>;
                                    errorList.AddRange(tmpErrorAuthorizeInfoList);
                                }

                                List<CardAuthorize> successtList = new List<CardAuthorize>();
                                item3AuthorizeList.ForEach(c =>
                                {
                                    // FindAll returns every sourceList record with this card
                                    // number, so duplicated source records for one card are all
                                    // collected.
                                    List<CardAuthorize> items = sourceList.FindAll(d => d.CardNo == c.CardNo);  // 原始的可能存在相同的记录
                                    if (items != null)
                                    {
                                        successtList.AddRange(items);
                                    }
                                });
                                // resultAction receives the device's code, the frame just sent and
                                // the cumulative errorList.
                                resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode), item3AuthorizeList, errorList);
                                nextAction();
                            }
                            else
                            {
                                // A null reply without a timeout moves to the next frame without
                                // calling resultAction, so that frame is neither reported nor
                                // counted as failed.
                                nextAction();
                            }
                        }
                        else
                        {
                            // On a timeout the whole frame counts as failed, and the log shows the
                            // cumulative failure count across all frames so far.
                            errorList.AddRange(item3AuthorizeList);
                            Log.WriteLog(string.Format("授权失败个数 {0}", errorList.Count), LogLevel.Error);
                            // 下发授权数据超时
                            resultAction(YKTResultCode.Timeout, item3AuthorizeList, errorList);
                            nextAction();
                        }
                    }, TimeOutMillSec);

                }, () =>
                {
                    // 返回所有包的处理结果
                    finishedAction(YKTResultCode.OK, errorList);
                });
            }
            else
            {
                // 调用DLL失败
                finishedAction(YKTResultCode.DeviceOffline, null);
            }
        }

        // 下载授权数据， 存在未上传的删除数据时，调用该接口，会失败
        // 授权数据是分段下发的 用多少段下发多少段,该接口处理过，一包3条数据
        public void Msg0xCU5816036Handler(List<AuthorizeCardInfo64> authorizeList, Action<YKTResultCode, List<AuthorizeCardInfo64>> resultAction)
        {
            if (IsConnect)
            {
                // Frames are built with the same three-card split as Msg0xCU5816036HandlerV2, but
                // here there is no per-frame callback and only the final resultAction sees the
                // outcome.
                List<List<AuthorizeCardInfo64>> tmpAuthorizeCardList = new List<List<AuthorizeCardInfo64>>();
                List<AuthorizeCardInfo64> errorList = new List<AuthorizeCardInfo64>();

                int skipNum = 3;
                for (int i = 0; i < authorizeList.Count; i += 3)
                {
                    List<AuthorizeCardInfo64> authorizeCardInfoList = new List<AuthorizeCardInfo64>();
                    authorizeCardInfoList = authorizeList.Take(skipNum).Skip(i).ToList();
                    skipNum += 3;
                    tmpAuthorizeCardList.Add(authorizeCardInfoList);
                }

                // After the last frame, resultAction gets OK with errorList even if every frame
                // timed out, so callers must inspect errorList to learn about failures.
                CommFunction.AsynForeachList<List<AuthorizeCardInfo64>>(tmpAuthorizeCardList, (authorizeCardInfoList, nextAction) =>
                {
                    MessageBagFC8864 sndMsgBag = new MessageBagFC8864(0x5D, SN, Password);
                    sndMsgBag.MessageData.Add(authorizeCardInfoList);

                    CmdHandler.SendMessageBag(sndMsgBag, (comm, msgRnd, msgRst, timeout, data) =>
                    {
                        if (!timeout)
                        {
                            // Clearing empties the frame list held in tmpAuthorizeCardList once
                            // its reply has arrived; the reply's own card list is read separately
                            // below.
                            authorizeCardInfoList.Clear();
                            if ((msgRnd != null) && (msgRnd.MessageData.Count > 0))
                            {
                                List<AuthorizeCardInfo64> tmpAuthorizeCardInfoList = msgRnd.MessageData[0] as List<AuthorizeCardInfo64>;
                                errorList.AddRange(tmpAuthorizeCardInfoList);
                            }

                            nextAction();
                        }
                        else
                        {
                            // List.AddRange copies the frame's card references into errorList, so
                            // the Clear on the next line does not remove them from errorList.
                            errorList.AddRange(authorizeCardInfoList);
                            authorizeCardInfoList.Clear();
                            Log.WriteLog(string.Format("授权失败个数 {0}", errorList.Count), LogLevel.Error);
                            // 下发授权数据超时
                            nextAction();
                        }

                    }, TimeOutMillSec);

                }, () =>
                {
                    // 返回所有包的处理结果
                    resultAction(YKTResultCode.OK, errorList);
                });
            }
            else
            {
                // 调用DLL失败
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        // 从门禁平台删除授权数据
        public void Msg0xCU5816037Handler(List<string> cardList, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {

                // The whole card-number list travels as one payload item in a single 0x5E message,
                // without the three-card framing used by the downloads.
                MessageBagFC8864 sndMsgBag = new MessageBagFC8864(0x5E, SN, Password);
                sndMsgBag.MessageData.Add(cardList);
                
                CmdHandler.SendMessageBag(sndMsgBag, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (!timeout)
                    {
                        resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                    }
                    else
                    {
                        resultAction(YKTResultCode.Timeout);
                    }
                }, TimeOutMillSec);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        // 下载组卡授权数据， 挤压数据的发送，发完所有的数据后一并处理结果
        // 授权数据是分段下发的 用多少段下发多少段
        public void Msg0xCU5816038Handler(List<AuthorizeCardInfo64> authorizeList, Action<YKTResultCode, List<AuthorizeCardInfo64>, List<AuthorizeCardInfo64>> resultAction, Action<YKTResultCode> finishedAction)
        {
            if(IsConnect)
            {
                // 每 3 个数据一帧
                List<List<AuthorizeCardInfo64>> tmpAuthorizeList = new List<List<AuthorizeCardInfo64>>();
                // 按卡号排序
                authorizeList.Sort((a1, a2) => {
                    // Card numbers are compared as uint values when both parse, so "9" sorts
                    // before "10", unlike string order. If either fails to parse, the pair counts
                    // as equal. The sort reorders the caller's list in place.
                    uint u1 = 0;
                    uint u2 = 0;
                    bool r1 = uint.TryParse(a1.CardNo, out u1);
                    bool r2 = uint.TryParse(a2.CardNo, out u2);
                    if (r1 && r2)
                    {
                        if (u1 > u2)
                        {
                            return 1;
                        }
                        else if (u1 < u2)
                        {
                            return -1;
                        }
                        else
                        {
                            return 0;
                        }
                    }
                    else
                    {
                        return 0;
                    }
                
                });
                // The three-card frames are cut from the sorted list, so addresses below are
                // assigned in ascending card-number order.
                int skipNum = 3;
                for (int i = 0; i < authorizeList.Count; i += 3)
                {
                    List<AuthorizeCardInfo64> item3List = new List<AuthorizeCardInfo64>();
                    item3List = authorizeList.Take(skipNum).Skip(i).ToList();
                    skipNum += 3;
                    tmpAuthorizeList.Add(item3List);
                }

                // 0x5F opens the group download with no payload; only a timeout stops the frames,
                // and the reply's result code is not examined.
                MessageBagFC8864 sndMsgBag = new MessageBagFC8864(0x5F, SN, Password);
                CmdHandler.SendMessageBag(sndMsgBag, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (!timeout)
                    {
                        // index is the card address sent with each frame for its first card,
                        // starting at 1.
                        int index = 1;
                        CommFunction.AsynForeachList<List<AuthorizeCardInfo64>>(tmpAuthorizeList, (item3AuthorizeList, nextAction) =>
                        {
                            // errorAuthorizeList is created fresh for each frame, so each
                            // resultAction call here sees only the current frame's failures,
                            // unlike the cumulative list in Msg0xCU5816036HandlerV2.
                            List<AuthorizeCardInfo64> errorAuthorizeList = new List<AuthorizeCardInfo64>();
                            //1. 组卡下发区域规则数据开始
                            //2. index为起始卡地址码（置为1），每帧下发后按卡数递增
                            MessageBagFC8864 sndMsgBag2 = new MessageBagFC8864(0x60, SN, Password);
                            sndMsgBag2.MessageData.Add(index);
                            sndMsgBag2.MessageData.Add(item3AuthorizeList);
                            CmdHandler.SendMessageBag(sndMsgBag2, (comm2, msgRnd2, msgRst2, timeout2, data2) =>
                            {
                                // index advances before the timeout check, so a timed-out frame
                                // still uses up its addresses: frames of 3, 3 and 1 cards are sent
                                // at 1, 4 and 7.
                                index += item3AuthorizeList.Count;
                                if (!timeout2)
                                {
                                    // 没有数据的情况下为空包
                                    if (msgRnd2 != null && msgRnd2.MessageData.Count > 0)
                                    {
                                        // A reply with no payload adds nothing, so the frame is
                                        // reported with an empty failure list.
                                        List<AuthorizeCardInfo64> errorAuthorizeInfo = msgRnd2.MessageData[0] as List<AuthorizeCardInfo64>;
                                        errorAuthorizeList.AddRange(errorAuthorizeInfo);
                                    }

                                    resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd2.Head.ResultCode), item3AuthorizeList, errorAuthorizeList);
                                    nextAction();
                                }
                                else
                                {
                                    // On a timeout every card of the frame is reported as failed
                                    // with Timeout.
                                    errorAuthorizeList.AddRange(item3AuthorizeList);
                                    resultAction(YKTResultCode.Timeout, item3AuthorizeList, errorAuthorizeList);
                                    nextAction();
                                }

                            }, TimeOutMillSec);
                        }, () =>
                        {
                            //3. 组卡下发区域规则数据结束
                            MessageBagFC8864 sndMsgBag2 = new MessageBagFC8864(0x62, SN, Password);
                            // 0x62 closes the group download after the last frame. The result of
                            // SendMessageBagWait is not checked, and finishedAction reports OK in
                            // either case.
                            CmdHandler.SendMessageBagWait(sndMsgBag2, 5 * 1000, true);
                            // 返回所有包的处理结果
                            finishedAction(YKTResultCode.OK);
                        });
                        
                    }
                    else
                    {
                        // If the opening 0x5F times out, no frames are sent, resultAction never
                        // runs, and only finishedAction is told.
                        finishedAction(YKTResultCode.Timeout);
                    }
                }, TimeOutMillSec, null);

            }
            else
            {
                finishedAction(YKTResultCode.DeviceOffline);
            }

        }

        // 读取控制模块的系统时间
        public void Msg0xCU5816039Handler(Action<YKTResultCode, DateTime> resultAction)
        {
            if (IsConnect)
            {
                // Opcode 0x2F has no payload; this handler waits 2 seconds for the reply instead
                // of TimeOutMillSec.
                MessageBagFC8864 sndMsgBag = new MessageBagFC8864(0x2F, SN, Password);
                CmdHandler.SendMessageBag(sndMsgBag, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (!timeout) // 没超时
                    {
                        if (msgRnd.MessageData.Count > 0)
                        {
                            // The first payload item is unboxed as a DateTime, so it must hold
                            // exactly that type.
                            DateTime macTime = (DateTime)msgRnd.MessageData[0];
                            resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode), macTime);
                        }
                        else
                        {
                            // DateTime.MinValue marks that no time was read. Here it comes with
                            // the device's own code, and below with Timeout or DeviceOffline, so
                            // callers should judge by the code.
                            resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode), DateTime.MinValue);
                        }
                    }
                    else // 超时
                    {
                        resultAction(YKTResultCode.Timeout, DateTime.MinValue);                    
                    }
                }, 2 * 1000);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, DateTime.MinValue); 
            }
        }

        // 根据系统时间设置控制模块的时间
        public void Msg0xCU5816040Handler(Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                // Opcode 0x30 carries the time to set as its only payload item.
                MessageBagFC8864 sndMsgBag = new MessageBagFC8864(0x30, SN, Password);
                // DateTime.Now is this host's local time, taken when the message is built, not
                // when it is sent.
                sndMsgBag.MessageData.Add(DateTime.Now);
                CmdHandler.SendMessageBag(sndMsgBag, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (!timeout) // 没超时
                    {
                        resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                    }
                    else // 超时
                    {
                        resultAction(YKTResultCode.Timeout);
                    }
                }, TimeOutMillSec);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        // 创建区域中的所有控制模块
        public void Msg0xCU5816041Handler(Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                // Opcode 0x58 carries no payload, and success is judged only from the reply head's
                // result code.
                MessageBagFC8864 sndMsgBag = new MessageBagFC8864(0x58, SN, Password);
                CmdHandler.SendMessageBag(sndMsgBag, (comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (!timeout) // 没超时
                    {
                        resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                    }
                    else // 超时
                    {
                        resultAction(YKTResultCode.Timeout);
                    }
                }, TimeOutMillSec);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        #endregion
    }
}
