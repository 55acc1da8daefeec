using Selnetix.DataStructure;
using Selnetix.YKT.Protocol;
using Selnetix.YKT.Windows;
using System;

namespace SDKDemo
{
	/// <summary>
	/// Reads records for the selected device over a fixed date range.
	/// </summary>
	public class _0x1007GetDeviceDBRecord : BaseCommand
	{
		public override string CmdDescript
		{
			get
			{
				return "<0x1007>从数据库读取设备记录";
			}
		}

		public override int CmdNum
		{
			get
			{
				return 4103;
			}
		}

		public override void Invoke(Action<YKTMessageBag> sendCallbak, Action<bool, YKTMessageBag, YKTMessageBag> resultAction, params object[] objects)
		{
			MainWindow mainWindow = objects[0] as MainWindow;
			YKTMessageBag bag = new YKTMessageBag(this.CmdNum);
			bag.MessageData.Add(mainWindow.SelectedDevice);
			// The two byte flags, the reserved text and both time strings are positional, so their
			// order must stay as it is. The service reads the reserved text as 10 characters.
			bag.MessageData.Add((byte)1);
			bag.MessageData.Add((byte)0);
			bag.MessageData.Add("0000000000");
			// The range runs from the start of 2019 to the start of 2020 and is sent as plain
			// text.
			bag.MessageData.Add("2019-01-01 00:00:00");
			bag.MessageData.Add("2020-01-01 00:00:00");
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
