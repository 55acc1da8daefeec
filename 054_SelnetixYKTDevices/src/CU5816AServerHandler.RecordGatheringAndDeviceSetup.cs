/*
 * Wraps request and reply exchanges with a CU5816 controller over the FC8864 message protocol:
 * record gathering and acknowledgement, cache export, device initialisation and status reads.
 * Almost every public method first checks IsConnect and answers DeviceOffline through its callback
 * without sending anything. Otherwise it builds a MessageBagFC8864 from a command number plus the
 * handler's current SN and Password, appends arguments in a fixed order and passes it to
 * CmdHandler. Most replies arrive asynchronously and are mapped to YKTResultCode for the caller.
 * The initialisation overload instead sends a chain of blocking requests and may replace the
 * shared Password. The cache export shares the IsBusy flag and collects several reply messages
 * into one result.
 */
using Selnetix.Comm;
using Selnetix.Communication;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using Selnetix.FC8864.Protocol;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using System;
using System.Collections.Generic;

namespace Selnetix.YKT.Devices
{
    /// <summary>
    /// 指挥平台-CU5816A设备处理
    /// </summary>
    public partial class CU5816AServerHandler : BaseDeviceServerHandler
    {
        #region 处理报文相关操作定义

        /// <summary>
        /// 设备记录处理[0x0000580 固定为CU5816]0xCU5816042
        /// </summary>
        public void Msg0xCU5816042Handler(Action<YKTResultCode, List<RecordHandleInfo>> resultAction)
        {
            // When offline the callback runs synchronously with a null list, so callers must
            // handle null as well as an empty list.
            if (IsConnect)
            {
                // Starting from an empty list means the timeout path hands the caller an empty
                // list rather than null.
                List<RecordHandleInfo> handleInfoList = new List<RecordHandleInfo>();
                // Command 99 carries no payload; SN and Password are read once, when the bag is
                // built.
                MessageBagFC8864 msgAsk = new MessageBagFC8864(99, SN, Password);

                // The lambda runs once a reply arrives or once the wait runs out; 12000 sits where
                // the status read passes TimeOutMillSec, so it is the wait in milliseconds.
                CmdHandler.SendMessageBag(msgAsk, new MessageBagResponseCallback<MessageHeadFC8864, MessageBagFC8864>((comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (!timeout)
                    {
                        if (msgRnd.MessageData.Count > 0)
                        {
                            // Only the first data element is used; the as cast yields null if that
                            // element is not a List<RecordHandleInfo>.
                            handleInfoList = msgRnd.MessageData[0] as List<RecordHandleInfo>;
                        }

                        // The result code comes from the reply head even when no data came back,
                        // so a success code can arrive with an empty list.
                        resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode), handleInfoList);
                    }
                    else
                    {
                        resultAction(YKTResultCode.Timeout, handleInfoList);
                    }
                }), 12000, null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        /// <summary>
        /// 处理记录上抛[0x00000580固定为CU5816]0xCU5816043
        /// </summary>
        public void Msg0xCU5816043Handler(Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                // Command 100 with no payload; the overload below sends a different command (101)
                // and adds a module type.
                MessageBagFC8864 msgAsk = new MessageBagFC8864(100, SN, Password);

                CmdHandler.SendMessageBag(msgAsk, new MessageBagResponseCallback<MessageHeadFC8864, MessageBagFC8864>((comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (!timeout)
                    {
                        resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                    }
                    else
                    {
                        resultAction(YKTResultCode.Timeout);
                    }
                }), 12000, null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// 处理记录上抛[0x00000580固定为CU5816, [1]上传模块类型0x01 继电器控制.0x02 门禁控制 ， 0x03-消防报警控制]0xCU5816043
        /// </summary>
        public void Msg0xCU5816043Handler(RecordModuleType moduleType, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                MessageBagFC8864 msgAsk = new MessageBagFC8864(101, SN, Password);
                // The module type is the only payload item.
                msgAsk.MessageData.Add(moduleType);

                CmdHandler.SendMessageBag(msgAsk, new MessageBagResponseCallback<MessageHeadFC8864, MessageBagFC8864>((comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (!timeout)
                    {
                        resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                    }
                    else
                    {
                        resultAction(YKTResultCode.Timeout);
                    }
                }), 12000, null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// 处理记录上抛[ 0x00000580固定为CU5816, [1]上传模块类型0x01 继电器控制.0x02 门禁控制 ， 0x03-消防报警控制],[2] 发送处理消息RP_V2_RecordCacheProcessInfo]0xCU5816044
        /// </summary>
        public void Msg0xCU5816044Handler(RecordModuleType moduleType, RecordHandleInfoV2 handleInfo, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                // Payload order matters: module type first, then the handling info, as the
                // receiving side reads the items in sequence.
                MessageBagFC8864 msgAsk = new MessageBagFC8864(102, SN, Password);
                msgAsk.MessageData.Add(moduleType);
                msgAsk.MessageData.Add(handleInfo);

                CmdHandler.SendMessageBag(msgAsk, new MessageBagResponseCallback<MessageHeadFC8864, MessageBagFC8864>((comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (!timeout)
                    {
                        resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                    }
                    else
                    {
                        resultAction(YKTResultCode.Timeout);
                    }
                }), 12000, null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// 执行操作[0x0000580固定为CU5816, [1]RP_V2_OperationProcInfo数据内容为空或消息头为未响应，则清空所有；不为空，则仅清除本次操作一条记录]
        /// </summary>
        public void Msg0xCU5816045Handler(RecordHandleInfoV2 handleInfo, Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                // Command 103 carries only the handling info, with no module type.
                MessageBagFC8864 msgAsk = new MessageBagFC8864(103, SN, Password);
                msgAsk.MessageData.Add(handleInfo);

                CmdHandler.SendMessageBag(msgAsk, new MessageBagResponseCallback<MessageHeadFC8864, MessageBagFC8864>((comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (!timeout)
                    {
                        resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                    }
                    else
                    {
                        resultAction(YKTResultCode.Timeout);
                    }
                }), 12000, null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }

        /// <summary>
        /// 导出缓存指令[0x00000580固定为CU5816，[1]导出缓存序号,从0开始计数，取全部设置为-1;[2]导出内容,小于序号传分页,大于等于序号不考虑
        /// </summary>
        public void Msg0xCU5816046Handler(RecordModuleType moduleType,int order,int count, Action<YKTResultCode,List<BaseRecordHandle>,bool>resultAction)
        {
            if (IsConnect)
            {
                // IsBusy is raised before sending and lowered on every path that calls
                // resultAction; replies with an unknown MsgID leave it raised.
                IsBusy = true;
                // Never reassigned, so every call of resultAction in this method passes true as
                // the third argument.
                bool isReceiveFinish = true;//是否缓存里的数据全部获取完毕
                List<BaseRecordHandle> resultList = new List<BaseRecordHandle>();
                MessageBagFC8864 msgAsk = new MessageBagFC8864(104, SN, Password);
                msgAsk.MessageData.Add(moduleType);
                // order and count travel as separate payload items after the module type.
                msgAsk.MessageData.Add(order);
                msgAsk.MessageData.Add(count);

                // The same callback may be invoked for several replies: each reply carrying MsgID
                // 4200 appends to the captured resultList, and 4201 finishes. Example: replies
                // 4200 with 3 records, 4200 with 2 records, then 4201 hand the caller 5 records.
                CmdHandler.SendMessageBag(msgAsk, new MessageBagResponseCallback<MessageHeadFC8864, MessageBagFC8864>((comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (!timeout)
                    {
                        // A failed head is checked before MsgID, so a failure ends the export
                        // whatever its message ID.
                        if (msgRnd.Head.IsSucceeded)
                        {
                            switch (msgRnd.Head.MsgID)
                            {
                                case 4200://读取记录
                                    if (msgRnd.MessageData.Count > 0)
                                    {
                                        var recordList = msgRnd.MessageData[0] as List<BaseRecordHandle>;
                                        // AddRange throws if the first element is not a
                                        // List<BaseRecordHandle>, since the as cast then yields
                                        // null.
                                        resultList.AddRange(recordList);
                                    }

                                    // Returning without calling resultAction keeps the caller
                                    // waiting until 4201, a failure or a timeout.
                                    return;
                                case 4201://数据接收结束
                                    IsBusy = false;
                                    // The result code comes from the closing 4201 message, not
                                    // from the earlier record batches.
                                    resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode), resultList, true);
                                    return;
                                default:
                                    // Any other MsgID is ignored silently; no callback runs and
                                    // IsBusy stays set.
                                    return;
                            }
                        }
                        else
                        {
                            IsBusy = false;
                            // A failure reports a null list, discarding any records already
                            // gathered from earlier 4200 batches.
                            resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode), null, isReceiveFinish);
                           
                        }
                    }
                    else
                    {
                        IsBusy = false;
                        // A timeout likewise reports null rather than the partial list.
                        resultAction(YKTResultCode.Timeout, null, isReceiveFinish);
                    }
                }), 12000, null);
            }
            else
            {
                IsBusy = false;
                resultAction(YKTResultCode.DeviceOffline, null, true);
            }
        }
        #endregion

        #region 设备信息设置
        /// <summary>
        /// 设备开门
        /// </summary>
        public void Msg0xCU5816047Handler(Action<YKTResultCode> resultAction)
        {
            if (IsConnect)
            {
                // Command 42 with no payload; the initialisation overload sends the same command
                // as its optional first step.
                MessageBagFC8864 msgAsk = new MessageBagFC8864(42, SN, Password);

                CmdHandler.SendMessageBag(msgAsk, new MessageBagResponseCallback<MessageHeadFC8864, MessageBagFC8864>((comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (!timeout)
                    {
                        resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                    }
                    else
                    {
                        resultAction(YKTResultCode.Timeout);
                    }
                }), 12000, null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }
        /// <summary>
        /// 设备初始化设置
        /// </summary>
        public void Msg0xCU5816047Handler(CU5816InitDeviceInfo m_CU5816InitDeviceInfo, Action<YKTResultCode> resultAction)
        {
            // Each step below uses SendMessageBagWait, which blocks for up to 5000 ms per request,
            // so a full run can block for many seconds.
            if (IsConnect)
            {
                if (m_CU5816InitDeviceInfo != null) {
                    // A failed reply is only logged and the sequence continues; a null reply (no
                    // answer) is not logged at all.
                    if (m_CU5816InitDeviceInfo.UseInit)
                    {
                        MessageBagFC8864 msgAsk42 = new MessageBagFC8864(42, SN, Password);

                        var ask42 = CmdHandler.SendMessageBagWait(msgAsk42, 5000, true);
                        if (ask42 != null && ask42.Head.ResultCode.IsError())
                        {
                            Log.WriteLog("预初始化CU5816设备失败 原因：" + LanguageManager.GetString(ask42.Head.ResultCode), LogLevel.Error);
                        }
                    }
                    if (m_CU5816InitDeviceInfo.UseDefaultPwd)
                    {
                        // Built with the current Password, so the request authenticates with the
                        // old value while asking for FFFFFFFF.
                        MessageBagFC8864 msgAsk2 = new MessageBagFC8864(2, SN, Password);
                        msgAsk2.MessageData.Add("FFFFFFFF");
                        var ask2 = CmdHandler.SendMessageBagWait(msgAsk2, 5000, true);
                        if (ask2 != null && ask2.Head.ResultCode.IsOK())
                        {
                            // The shared Password changes only on an OK reply. Every bag built
                            // after this point, here and in later calls, carries the new value, so
                            // this step must come before the others.
                            Password = "FFFFFFFF";
                        }
                        
                    }
                    if (m_CU5816InitDeviceInfo.UseValidTime)
                    {
                        MessageBagFC8864 msgAsk48 = new MessageBagFC8864(48, SN, Password);
                        // Sends the host's local clock as it is when this bag is built.
                        msgAsk48.MessageData.Add(DateTime.Now);

                        var ask48 = CmdHandler.SendMessageBagWait(msgAsk48, 5000, true);
                        if (ask48 != null && ask48.Head.ResultCode.IsError())
                        {
                            Log.WriteLog("预设置CU5816设备校准时间失败 原因：" + LanguageManager.GetString(ask48.Head.ResultCode), LogLevel.Error);
                        }
                    }
                    // The remaining commands run whatever the flags are, and their replies are
                    // discarded.
                    MessageBagFC8864 msgAsk22 = new MessageBagFC8864(22, SN, Password);
                    msgAsk22.MessageData.Add(m_CU5816InitDeviceInfo.ReadCardType);
                    CmdHandler.SendMessageBagWait(msgAsk22, 5000, true);

                    MessageBagFC8864 msgAsk8 = new MessageBagFC8864(8, SN, Password);
                    msgAsk8.MessageData.Add(m_CU5816InitDeviceInfo.SaveRecordMode);
                    CmdHandler.SendMessageBagWait(msgAsk8, 5000, true);

                    List<RelayOutputType> relayOutputTypeList = new List<RelayOutputType>();

                        // Builds 65 entries that all share the single RelayOutputType from the
                        // settings.
                        for (int i = 0; i < 65; i++)
                        {
                        relayOutputTypeList.Add(m_CU5816InitDeviceInfo.RelayOutputType);
                    }
                    //64个继电器，一个火警
                    MessageBagFC8864 msgAsk52 = new MessageBagFC8864(52, SN, Password);
                    msgAsk52.MessageData.Add(relayOutputTypeList);
                    CmdHandler.SendMessageBagWait(msgAsk52, 5000, true);

                    MessageBagFC8864 msgAsk12 = new MessageBagFC8864(12, SN, Password);
                    msgAsk12.MessageData.Add(m_CU5816InitDeviceInfo.FireFightingAlarmType);
                    CmdHandler.SendMessageBagWait(msgAsk12, 5000, true);

                    MessageBagFC8864 msgAsk10 = new MessageBagFC8864(10, SN, Password);
                    msgAsk10.MessageData.Add(m_CU5816InitDeviceInfo.UseKeyboardManager);
                    CmdHandler.SendMessageBagWait(msgAsk10, 5000, true);

                    MessageBagFC8864 msgAsk45 = new MessageBagFC8864(45, SN, Password);
                    msgAsk45.MessageData.Add(m_CU5816InitDeviceInfo.UseKeyboardPwd);
                    msgAsk45.MessageData.Add(m_CU5816InitDeviceInfo.KeyboardPwd);
                    CmdHandler.SendMessageBagWait(msgAsk45, 5000, true);

                    List<ushort> tmpList = new List<ushort>();
                    // ExpanderList must not be null. Each expander contributes its SelectedTime
                    // converted to ushort, and both branches produce the same value for zero.
                    m_CU5816InitDeviceInfo.ExpanderList.ForEach(c =>
                    {
                        if (c.SelectedTime == 0)
                        {
                            tmpList.Add(0);//Word
                        }
                        else {
                            tmpList.Add((ushort)c.SelectedTime);
                        }
                    });

                    var devList = m_CU5816InitDeviceInfo.ExpanderList;

                    // Pads with 2 for every index from devList.Count up to 65 inclusive. Example:
                    // 3 expanders give 3 entries plus 63 padding entries, 66 in all. Any count up
                    // to 66 ends with 66 entries; a larger count adds no padding.
                    for (int i = devList.Count; i <= 65; i++)
                    {
                        tmpList.Add(0x2);//Word
                    }

                    MessageBagFC8864 msgAsk64 = new MessageBagFC8864(64, SN, Password);
                    msgAsk64.MessageData.Add(tmpList);
                    CmdHandler.SendMessageBagWait(msgAsk64, 5000, true);
                    // OK is reported without checking any reply in the sequence; only the 42 and
                    // 48 failures leave a trace, in the log.
                    resultAction(YKTResultCode.OK);

                }
                else {
                    // A null settings object sends nothing.
                    resultAction(YKTResultCode.ParamsError);
                }
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }
        /// <summary>
        /// 获取门磁及出口按钮设备状态
        /// </summary>
        public void Msg0xCU5816048Handler(Action<YKTResultCode,PortStatusInfo64,List<ushort>> resultAction)
        {
            if (IsConnect)
            {
                // The read takes two requests: command 41 for port status, then command 63, sent
                // only after 41 has answered with data.
                MessageBagFC8864 msgAsk = new MessageBagFC8864(41, SN, Password);

                // The first request waits TimeOutMillSec, while the nested one waits 12000.
                CmdHandler.SendMessageBag(msgAsk, new MessageBagResponseCallback<MessageHeadFC8864, MessageBagFC8864>((comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (!timeout)
                    {
                        if (msgRnd.MessageData.Count > 0)
                        {

                            // Sent from inside the first callback, so the caller's callback fires
                            // only after both replies, or after a timeout on the second.
                            MessageBagFC8864 msgAsk2 = new MessageBagFC8864(63, SN, Password);


                            CmdHandler.SendMessageBag(msgAsk2, new MessageBagResponseCallback<MessageHeadFC8864, MessageBagFC8864>((comm2, msgRnd2, msgRst2, isTimeout2, userData2) =>
                            {
                                // Created afresh for each reply, so a timeout or an error reply
                                // yields an empty list rather than null.
                                List<ushort> result = new List<ushort>();
                                if (isTimeout2)
                                {
                                    // Even on a second-request timeout, the status from the first
                                    // reply is still passed on.
                                    resultAction(ResultCodeConverter.ToYKTResultCode(ResultCodeFC8864.无应答), msgRnd.MessageData[0] as PortStatusInfo64, result);
                                    return;
                                }
                                // Once a reply has arrived, its result code alone decides
                                // between logging and reading.
                                if (msgRnd2.Head.ResultCode.IsError())
                                {
                                    Log.WriteLog(string.Format("获取开锁时长失败 原因：{0}", LanguageManager.GetString(msgRnd2.Head.ResultCode)), LogLevel.Error);
                                }
                                else
                                {
                                    foreach (var item in msgRnd2.MessageData)
                                    {
                                        // Each item is unboxed to ushort; an item boxed as any
                                        // other type throws InvalidCastException.
                                        result.Add((ushort)item);
                                    }
                                }
                                // The result code reported is the second reply's, even though the
                                // status object comes from the first.
                                resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd2.Head.ResultCode), msgRnd.MessageData[0] as PortStatusInfo64, result);
                            }), 12000, null);

                        }
                        else
                        {
                            Log.WriteLog(string.Format("未获取设备状态信息 IP：{0}", (Device as MJNetDevice).IP), LogLevel.Error);
                            // Reports OK with null status and null list, so callers must treat OK
                            // with null data as "no status received".
                            resultAction(YKTResultCode.OK, null, null);
                        }
                    }
                    else
                    {
                        // The timeout is mapped from the FC8864 timeout code, unlike the other
                        // handlers, which pass Timeout directly.
                        resultAction(ResultCodeConverter.ToYKTResultCode(ResultCodeFC8864.无应答), null, null);
                    }
                }), TimeOutMillSec, null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null, null);
            }
        }

        /// <summary>
        /// Sends nothing and ignores device: when connected it reports the mapped code for
        /// ResultCodeFC8864.一切正确 with a null device.
        /// </summary>
        public void Msg0xCU5816049Handler(CU5816A device, Action<YKTResultCode,CU5816A> resultAction)
        {
            if (IsConnect)
            {
                resultAction(ResultCodeConverter.ToYKTResultCode(ResultCodeFC8864.一切正确), null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, null);
            }
        }

        /// <summary>
        /// Runs the callback at once with an empty dictionary, with no connection check and no
        /// message sent.
        /// </summary>
        public void Msg0xCU5816050Handler(CU5816A device, Action<Dictionary<int, YKTResultCode>> resultAction)
        {
            resultAction(new Dictionary<int, YKTResultCode>());
        }

        /// <summary>
        /// 获取CU5816设备状态[使用此指令]
        /// </summary>
        public void Msg0xCU5816051Handler(Action<AllFunctionInfo64> resultAction)
        {
            if (IsConnect)
            {
                // Command 7, the only request here whose callback carries no result code.
                MessageBagFC8864 msgAsk = new MessageBagFC8864(7, SN, Password);

                CmdHandler.SendMessageBag(msgAsk, new MessageBagResponseCallback<MessageHeadFC8864, MessageBagFC8864>((comm, msgRnd, msgRst, timeout, data) =>
                {
                    if (!timeout)
                    {
                        // null is passed for an empty reply or for a first element that is not
                        // AllFunctionInfo64. Offline and timeout also give null, so callers cannot
                        // tell these cases apart.
                        var info = msgRnd.MessageData.Count > 0 ? msgRnd.MessageData[0] as AllFunctionInfo64 : null;

                        resultAction(info);
                    }
                    else
                    {
                        resultAction(null);
                    }
                   
                }), 12000, null);
            }
            else
            {
                resultAction(null);
            }
        }
        #endregion
    }
}
