/*
 * Requests one person by ID, sending the main window's SelectedPersonnel, and forwards the reply
 * to resultAction without updating the window.
 */
using Selnetix.YKT.Protocol;
using Selnetix.YKT.Windows;
using System;

namespace SDKDemo
{
	public class _0x100CGetPersonnelByID : BaseCommand
	{
		public override string CmdDescript
		{
			get
			{
				return "<0x100C>根据ID获取人员";
			}
		}

		public override int CmdNum
		{
			get
			{
				// 4108 is 0x100C in hex.
				return 4108;
			}
		}

		public override void Invoke(Action<YKTMessageBag> sendCallbak, Action<bool, YKTMessageBag, YKTMessageBag> resultAction, params object[] objects)
		{
			MainWindow mainWindow = objects[0] as MainWindow;
			YKTMessageBag bag = new YKTMessageBag(this.CmdNum);
			// SelectedPersonnel holds an int ID, which 0x100A sets to the first listed person.
			bag.MessageData.Add(mainWindow.SelectedPersonnel);
			sendCallbak(bag);//收到回调

			YKTCmdHelper.Communication.SendMessageBag(bag, delegate (Selnetix.Communication.Communicator<YKTMessageHead, YKTMessageBag> comm, YKTMessageBag msgRnd, YKTMessageBag msgRst, bool timeout, object data)
			{
				// Neither the timeout flag nor the reply contents are checked here.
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
