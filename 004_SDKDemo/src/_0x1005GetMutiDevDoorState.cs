/*
 * Requests door-state information for a list of devices, built here from SelectedDevice alone, and
 * forwards the reply to resultAction without touching the window.
 */
using Selnetix.DataStructure;
using Selnetix.YKT.Protocol;
using Selnetix.YKT.Windows;
using System;
using System.Collections.Generic;

namespace SDKDemo
{
	public class _0x1005GetMutiDevDoorState : BaseCommand
	{
		public override string CmdDescript
		{
			get
			{
				return "<0x1005>获取多个设备的门状态信息";
			}
		}

		public override int CmdNum
		{
			get
			{
				// 4101 is 0x1005 in hex.
				return 4101;
			}
		}

		public override void Invoke(Action<YKTMessageBag> sendCallbak, Action<bool, YKTMessageBag, YKTMessageBag> resultAction, params object[] objects)
		{
			MainWindow mainWindow = objects[0] as MainWindow;
			YKTMessageBag bag = new YKTMessageBag(this.CmdNum);
			// This is wrapped in a one-element list like 0x1004, while 0x1006 sends the same
			// device as a bare identifier.
			bag.MessageData.Add(new List<IdentityGUID> { mainWindow.SelectedDevice });
			sendCallbak(bag);//收到回调

			YKTCmdHelper.Communication.SendMessageBag(bag, delegate (Selnetix.Communication.Communicator<YKTMessageHead, YKTMessageBag> comm, YKTMessageBag msgRnd, YKTMessageBag msgRst, bool timeout, object data)
			{
				// Timeout and empty replies are not checked here; the caller decides from the
				// timeout flag.
				resultAction(timeout, msgRnd, msgRst);
			});
		}

		protected override Type ParamType
		{
			get
			{
				return typeof(Selnetix.Comm.BaseNotifyPropertyChanged);
			}
		}

		protected override Type ResultType
		{
			get
			{
				return typeof(Selnetix.Comm.BaseNotifyPropertyChanged);
			}
		}
	}
}
