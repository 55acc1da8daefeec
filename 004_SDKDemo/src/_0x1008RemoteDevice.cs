/*
 * Sends a remote-control request for the selected device and forwards the reply to resultAction
 * unchanged, without updating the window.
 */
using Selnetix.YKT.Protocol;
using Selnetix.YKT.Windows;
using System;
using System.Collections.Generic;

namespace SDKDemo
{
	public class _0x1008RemoteDevice : BaseCommand
	{
		public override string CmdDescript
		{
			get
			{
				return "<0x1008>远程控制";
			}
		}

		public override int CmdNum
		{
			get
			{
				// 4104 is 0x1008 in hex.
				return 4104;
			}
		}

		public override void Invoke(Action<YKTMessageBag> sendCallbak, Action<bool, YKTMessageBag, YKTMessageBag> resultAction, params object[] objects)
		{
			MainWindow mainWindow = objects[0] as MainWindow;
			YKTMessageBag bag = new YKTMessageBag(this.CmdNum);
			// The device identifier goes third here, after an int and a four-byte list, whereas
			// the other commands put it first.
			bag.MessageData.Add(1);
			// The list holds four bytes, each 0x01.
			bag.MessageData.Add(new List<byte>() { 0x01, 0x01, 0x01, 0x01 });
			bag.MessageData.Add(mainWindow.SelectedDevice);
			sendCallbak(bag);//收到回调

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
