/*
 * Fetches every person and fills two parallel collections on the main window. QueryPersonnelList
 * gets an ID and a display label for the picker, and PersonnelList gets the full records. Both are
 * cleared before the request goes out. The reply delegate refills them in one loop, selects the
 * first ID and then calls resultAction.
 */
using Selnetix.DataStructure;
using Selnetix.YKT.Protocol;
using Selnetix.YKT.Windows;
using System;
using System.Collections.Generic;

namespace SDKDemo
{
	public class _0x100AGetPersonnelList : BaseCommand
	{
		public override string CmdDescript
		{
			get
			{
				return "<0x100A>获取所有人员";
			}
		}

		public override int CmdNum
		{
			get
			{
				return 4106;
			}
		}

		public override void Invoke(Action<YKTMessageBag> sendCallbak, Action<bool, YKTMessageBag, YKTMessageBag> resultAction, params object[] objects)
		{
			MainWindow tmpWindow = objects[0] as MainWindow;
			YKTMessageBag bag = new YKTMessageBag(this.CmdNum);
			sendCallbak(bag);//收到回调
			// These are cleared before sending, unlike 0x1001 and 0x1003, which clear inside the
			// reply delegate; a timeout still leaves both lists empty.
			tmpWindow.QueryPersonnelList.Clear();
			tmpWindow.PersonnelList.Clear();

			YKTCmdHelper.Communication.SendMessageBag(bag, delegate (Selnetix.Communication.Communicator<YKTMessageHead, YKTMessageBag> comm, YKTMessageBag msgRnd, YKTMessageBag msgRst, bool timeout, object data)
			{
				if (!timeout && msgRnd.MessageData.Count > 0)
				{
					if (msgRnd.MessageData[0] is List<Personnel_SDK>)
					{
						List<Personnel_SDK> lstPerson = msgRnd.MessageData[0] as List<Personnel_SDK>;
						if (lstPerson.Count > 0)
						{
							foreach (var item in lstPerson)
							{
								tmpWindow.QueryPersonnelList.Add(new KeyValuePair<int, string>(item.ID, string.Format("姓名：{0}，ID：{1}，工号：{2}", item.Name, item.ID, item.PCode)));
								tmpWindow.PersonnelList.Add(item);
							}
							// This line is only reached when there is at least one person, so
							// index 0 exists; the key is the person's int ID.
							tmpWindow.SelectedPersonnel = tmpWindow.QueryPersonnelList[0].Key;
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
