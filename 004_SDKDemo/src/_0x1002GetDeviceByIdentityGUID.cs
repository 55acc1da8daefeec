/*
 * Requests one device by sending the main window's SelectedDevice as the bag's only payload item;
 * the reply goes straight to resultAction and the window is not updated.
 */
using Selnetix.DataStructure;
using Selnetix.YKT.Protocol;
using Selnetix.YKT.Windows;
using System;

namespace SDKDemo
{
	public class _0x1002GetDeviceByIdentityGUID : BaseCommand
	{
		public override string CmdDescript
		{
			get
			{
				return "<0x1002>根据设备标识获取某个设备";
			}
		}

		public override int CmdNum
		{
			get
			{
				// 4098 is 0x1002 in hex.
				return 4098;
			}
		}

		public override void Invoke(Action<YKTMessageBag> sendCallbak, Action<bool, YKTMessageBag, YKTMessageBag> resultAction, params object[] objects)
		{
			MainWindow mainWindow = objects[0] as MainWindow;

			YKTMessageBag bag = new YKTMessageBag(this.CmdNum);
			// SelectedDevice is read when Invoke runs, so it holds whatever 0x1001 or the user
			// last set.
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
