/*
 * Requests door-state information for one device by sending SelectedDevice directly as the only
 * payload item, then forwards the timeout flag and both message bags to resultAction.
 */
using Selnetix.YKT.Protocol;
using Selnetix.YKT.Windows;
using System;

namespace SDKDemo
{
	public class _0x1006GetDeviceToDoorStateInfo : BaseCommand
	{
		public override string CmdDescript
		{
			get
			{
				return "<0x1006>获取指定设备的门状态信息";
			}
		}

		public override int CmdNum
		{
			get
			{
				// 4102 is 0x1006 in hex.
				return 4102;
			}
		}

		public override void Invoke(Action<YKTMessageBag> sendCallbak, Action<bool, YKTMessageBag, YKTMessageBag> resultAction, params object[] objects)
		{
			MainWindow mainWindow = objects[0] as MainWindow;
			YKTMessageBag bag = new YKTMessageBag(this.CmdNum);
			// This is a bare identifier, not a list; compare 0x1005, which wraps the same value in
			// a List<IdentityGUID>.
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
