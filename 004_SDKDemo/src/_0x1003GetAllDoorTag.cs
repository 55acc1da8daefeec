/*
 * Lists the door identifiers of the selected device and loads them into the main window's door
 * picker. The request carries SelectedDevice. The reply delegate clears QueryDoorList, adds one
 * labelled entry per door ID and selects the first one before calling resultAction.
 */
using Selnetix.DataStructure;
using Selnetix.YKT.Protocol;
using Selnetix.YKT.Windows;
using System;
using System.Collections.Generic;

namespace SDKDemo
{
	public class _0x1003GetAllDoorTag : BaseCommand
	{
		public override string CmdDescript
		{
			get
			{
				return "<0x1003>获取设备下的所有门标识";
			}
		}

		public override int CmdNum
		{
			get
			{
				// 4099 is 0x1003 in hex.
				return 4099;
			}
		}

		public override void Invoke(Action<YKTMessageBag> sendCallbak, Action<bool, YKTMessageBag, YKTMessageBag> resultAction, params object[] objects)
		{
			MainWindow tmpWindow = objects[0] as MainWindow;
			YKTMessageBag Msg = new YKTMessageBag(this.CmdNum);
			Msg.MessageData.Add(tmpWindow.SelectedDevice);
			sendCallbak(Msg);//收到回调

			YKTCmdHelper.Communication.SendMessageBag(Msg, delegate (Selnetix.Communication.Communicator<YKTMessageHead, YKTMessageBag> comm, YKTMessageBag msgRnd, YKTMessageBag msgRst, bool timeout, object data)
			{
				// This is cleared before the checks, so a timeout or a reply of another type
				// leaves no doors listed, while SelectedDoor keeps its previous value.
				tmpWindow.QueryDoorList.Clear();
				if (!timeout && msgRnd.MessageData.Count > 0)
				{
					if (msgRnd.MessageData[0] is List<IdentityGUID>)
					{
						List<IdentityGUID> lst = msgRnd.MessageData[0] as List<IdentityGUID>;
						if (lst.Count > 0)
						{
							foreach (var item in lst)
							{
								tmpWindow.QueryDoorList.Add(new KeyValuePair<IdentityGUID, string>(item, string.Format("门ID：{0}", item.ID)));
							}
							tmpWindow.SelectedDoor = tmpWindow.QueryDoorList[0].Key;
						}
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
