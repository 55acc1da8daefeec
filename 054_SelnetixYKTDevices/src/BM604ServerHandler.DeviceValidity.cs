/*
 * Sends a message carrying a day count to the device and reports the outcome to the caller as a
 * YKTResultCode through resultAction, or reports DeviceOffline without sending when not connected.
 */
using Selnetix.BM.Protocol;
using Selnetix.Comm;
using Selnetix.Communication;
using Selnetix.DataStructure;
using Selnetix.FC8800.Protocol;
using Selnetix.FC8800.Struct;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using System;

namespace Selnetix.YKT.Devices
{
    public partial class BM604ServerHandler : BH804ServerHandler
    {
        /// <summary>
        /// The default timeout of 1000 * 3 evaluates to 3000 milliseconds.
        /// </summary>
        public override void Msg0xBL8040FFHandler(ushort days, Action<YKTResultCode> resultAction, int timeOutMillSec = 1000 * 3)
        {
            if (IsConnect)
            {
                // The message is built with code 156 plus this handler's SN and Password, and the
                // ushort days value is its only data item.
                MessageBagBM baseMsg = new MessageBagBM(156, SN, Password);
                baseMsg.MessageData.Add(days);
                CmdHandler.SendMessageBag(baseMsg, (comm, msgRnd, msgRst, isTimeout, userData) =>
                 {
                     if (!isTimeout)
                     {
                         // A reply's head result code is converted to the YKT code set before it
                         // reaches the caller.
                         resultAction.Invoke(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
                     }
                     else
                     {
                         // On timeout there is no reply to read, so msgRnd is not used and the
                         // converted 无应答 (no answer) code is reported instead.
                         resultAction.Invoke(ResultCodeConverter.ToYKTResultCode(ResultCodeFC8800.无应答));
                     }
                 }, timeOutMillSec);
            }
            else
            {
                // Invoked synchronously on the calling thread, before this method returns.
                resultAction.Invoke(YKTResultCode.DeviceOffline);
            }
        }
    }
}
