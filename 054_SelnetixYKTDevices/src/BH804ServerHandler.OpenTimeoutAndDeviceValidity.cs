/*
 * Sends a command to a device, when the handler is connected, in a message bag built from the
 * device SN and password, and reports the outcome through a callback. The first method sends
 * command 158 with no payload, waits up to 12 seconds, and passes back the reply's first data item
 * as a ushort. The second sends command 156 carrying a day count, with a caller-chosen wait that
 * defaults to 3 seconds. When the device is not connected, both report DeviceOffline at once and
 * send nothing.
 */
using System;
using System.Linq;
using Selnetix.Communication;
using Selnetix.FC8800.Protocol;
using Selnetix.BM.Protocol;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Devices
{
    public partial class BH804ServerHandler : BaseDeviceServerHandler
    {
        public virtual void Msg0xBL80409EHandler(Action<Selnetix.YKT.Comm.YKTResultCode, ushort> resultAction)
        {
            MessageBagBM messageBag;
            if (IsConnect)
            {
                messageBag = new MessageBagBM(158, SN, Password);
                CmdHandler.SendMessageBag(messageBag, delegate(Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool timeout, object data)
                {
                    if (!timeout)
                    {
                        ushort num = 0;
                        // If the reply carries no data, the reported value stays 0.
                        if (Enumerable.Count<object>(msgRnd.MessageData) > 0)
                        {
                            // Unboxing needs the first item to be a boxed ushort, or the cast
                            // throws.
                            num = (ushort)Enumerable.First<object>(msgRnd.MessageData);
                        }
                        resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode), num);
                    }
                    else
                    {
                        // On timeout the value is always 0, so callers should check the code
                        // first.
                        resultAction(YKTResultCode.Timeout, 0);
                    }
                }, 12000, null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline, 0);
            }
        }

        public virtual void Msg0xBL8040FFHandler(ushort days, Action<Selnetix.YKT.Comm.YKTResultCode> resultAction, int timeOutMillSec = 3000)
        {
            MessageBagBM messageBag;
            if (IsConnect)
            {
                messageBag = new MessageBagBM(156, SN, Password);
                // The day count is the only payload item, kept as a ushort.
                messageBag.MessageData.Add(days);
                CmdHandler.SendMessageBag(messageBag, delegate(Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool timeout, object data)
                {
                    if (!timeout)
                    {
                        resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                    }
                    else
                    {
                        // Unlike the first method, a timeout maps the FC8800 code 无应答 through the
                        // converter instead of using YKTResultCode.Timeout.
                        resultAction(ResultCodeConverter.ToYKTResultCode(ResultCodeFC8800.无应答));
                    }
                }, timeOutMillSec, null);
            }
            else
            {
                resultAction(YKTResultCode.DeviceOffline);
            }
        }
    }
}
