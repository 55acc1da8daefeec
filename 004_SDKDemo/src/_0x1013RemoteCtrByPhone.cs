/*
 * Sends command 0x1013 through the shared communicator and reports the outcome through two
 * callbacks; its description string reads as opening a door by a person's phone number. Invoke
 * builds a message bag with fixed data and passes it to sendCallbak before sending. When the
 * communicator calls back, Invoke forwards the timeout flag, the sent bag and the reply bag to
 * resultAction.
 */
using Selnetix.Comm;
using Selnetix.Communication;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Protocol;
using Selnetix.YKT.Windows;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SDKDemo
{
    public class _0x1013RemoteCtrByPhone : BaseCommand
    {
        public override string CmdDescript
        {
            get { return "<0x1013>根据人员手机号开门"; }
        }

        public override int CmdNum
        {
            get { return 0x1013; }
        }

        public override void Invoke(Action<YKTMessageBag> sendCallbak, Action<bool, YKTMessageBag, YKTMessageBag> resultAction, params object[] objects)
        {
            // objects[0] must be the MainWindow: any other type makes mw null, and the next line
            // then throws.
            var mw = objects[0] as MainWindow;
            var device = mw.SelectedDevice;
            var isManagerApp = false;

            var devGuids = mw.DeviceList.Select(kvp => kvp.Key).ToList();

            var msg = new YKTMessageBag(this.CmdNum);
            // The payload is two fixed entries in this order: a string, then a one-item list of
            // strings.
            msg.MessageData.Add("123456789");
            msg.MessageData.Add(new List<string> { "47070271" });

            sendCallbak(msg);

            YKTCmdHelper.Communication.SendMessageBag(msg,
                (Communicator<YKTMessageHead, YKTMessageBag> comm, YKTMessageBag msgRnd, YKTMessageBag msgRst, bool timeout, object data) =>
                {
                    // The communicator's timeout flag becomes resultAction's bool argument.
                    resultAction(timeout, msgRnd, msgRst);
                }, 8000, null);
        }

        protected override Type ParamType
        {
            get { return typeof(BaseNotifyPropertyChanged); }
        }

        protected override Type ResultType
        {
            get { return typeof(BaseNotifyPropertyChanged); }
        }
    }
}
