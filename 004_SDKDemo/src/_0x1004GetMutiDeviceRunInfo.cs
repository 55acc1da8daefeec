/*
 * Requests run-state information for a list of devices, built here from the selected device alone,
 * and passes the reply unchanged to resultAction without touching the window.
 */
using Selnetix.DataStructure;
using Selnetix.YKT.Protocol;
using Selnetix.YKT.Windows;
using System;
using System.Collections.Generic;

namespace SDKDemo
{
	public class _0x1004GetMutiDeviceRunInfo : BaseCommand
	{
		public override string CmdDescript
		{
			get
			{
				return "<0x1004>获取多个设备状态信息";
			}
		}

		public override int CmdNum
		{
			get
			{
				// 4100 is 0x1004 in hex.
				return 4100;
			}
		}

		public override void Invoke(Action<YKTMessageBag> sendCallbak, Action<bool, YKTMessageBag, YKTMessageBag> resultAction, params object[] objects)
		{
			MainWindow mainWindow = objects[0] as MainWindow;
			YKTMessageBag bag = new YKTMessageBag(this.CmdNum);
			// The payload is a List<IdentityGUID> rather than a bare identifier as in 0x1002, so
			// even one device is sent wrapped in a single-element list.
			bag.MessageData.Add(new List<IdentityGUID> { mainWindow.SelectedDevice });
			sendCallbak(bag);//收到回调。

			YKTCmdHelper.Communication.SendMessageBag(bag, delegate (Selnetix.Communication.Communicator<YKTMessageHead, YKTMessageBag> comm, YKTMessageBag msgRnd, YKTMessageBag msgRst, bool timeout, object data)
			{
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
