/*
 * Asks the service for every device with an empty request, then fills the main window's device
 * picker from the reply. Invoke hands the bag to sendCallbak before sending it. The reply delegate
 * then rebuilds QueryDeviceList, selects its first entry and stores the raw dictionary before
 * resultAction sees the outcome.
 */
using Selnetix.DataStructure;
using Selnetix.YKT.Protocol;
using Selnetix.YKT.Windows;
using System;
using System.Collections.Generic;

namespace SDKDemo
{
	public class _0x1001GetAllDevice : BaseCommand
	{
		public override string CmdDescript
		{
			get
			{
				return "<0x1001>获取所有设备";
			}
		}

		public override int CmdNum
		{
			get
			{
				// 4097 is 0x1001 in hex, matching the tag in CmdDescript.
				return 4097;
			}
		}

		public override void Invoke(Action<YKTMessageBag> sendCallbak, Action<bool, YKTMessageBag, YKTMessageBag> resultAction, params object[] objects)
		{
			YKTMessageBag bag = new YKTMessageBag(this.CmdNum);
			sendCallbak(bag);//收到回调

			YKTCmdHelper.Communication.SendMessageBag(bag, delegate (Selnetix.Communication.Communicator<YKTMessageHead, YKTMessageBag> comm, YKTMessageBag msgRnd, YKTMessageBag msgRst, bool timeout, object data)
			{
				MainWindow tmpWindow = objects[0] as MainWindow;
				// The list is cleared even on timeout, so a failed query leaves the picker empty
				// while DeviceList keeps its old value.
				tmpWindow.QueryDeviceList.Clear();
				if (!timeout && msgRnd.MessageData.Count > 0)
				{
					if (msgRnd.MessageData[0] is Dictionary<IdentityGUID, Device_SDK>)
					{
						Dictionary<IdentityGUID, Device_SDK> dic = msgRnd.MessageData[0] as Dictionary<IdentityGUID, Device_SDK>;
						if (dic.Count > 0)
						{
							foreach (var kv in dic)
							{
								tmpWindow.QueryDeviceList.Add(new KeyValuePair<IdentityGUID, string>(kv.Key, string.Format("型号：{0}，IP：{1}", kv.Value.Model, kv.Value.IP)));
							}
							// This line is only reached when there is at least one entry, so index
							// 0 exists.
							tmpWindow.SelectedDevice = tmpWindow.QueryDeviceList[0].Key;
						}
						tmpWindow.DeviceList = dic;
					}
				}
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
