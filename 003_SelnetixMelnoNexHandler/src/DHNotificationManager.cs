/*
 * Turns device events into notification bags with message ID 61441 and IsNotifyMsg set, sent
 * through DHClientManager.SendMessageToClients. A swipe event is first matched against EventDic by
 * state and monitor type, and unmatched events are dropped. Nested asynchronous callbacks then
 * resolve the door, then the card's person and that person's group, each appending fields in a
 * fixed order. The bag is sent at the end of whichever branch runs. A device state change instead
 * produces one bag per door child of the device.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Selnetix.DataStructure;
using Selnetix.YKT.DBManager;
using Selnetix.DataBase;
using Selnetix.YKT.Devices;
using Selnetix.Language;
using System.Timers;
using Selnetix.Config;
using Selnetix.MelnoNex.Protocol;
using Selnetix.MelnoNex.Cmd;
using Selnetix.MelnoNex.Handler;
using Selnetix.Comm;

namespace Selnetix.MelnoNex.Handler
{
    public class DHNotificationManager
    {
        private static DHNotificationManager s_maxInfoNotificationManager = null;

      

        public static DHNotificationManager SingleInstance
        {
            get
            {
                if (s_maxInfoNotificationManager == null)
                {
                    s_maxInfoNotificationManager = new DHNotificationManager();
                }
                return s_maxInfoNotificationManager;
            }
        }


        /// <summary>
        /// Item1 is the state code compared with SwingCardInfo.State, and Item2 the monitor type it
        /// must also match. Item3 is the event code sent to clients, and Item4 the description sent
        /// with it.
        /// </summary>
        private List<Tuple<int, MonitorType, int, string>> m_EventDic;

        public List<Tuple<int, MonitorType, int, string>> EventDic
        {
            get
            {
                if (m_EventDic == null)
                {
                    // Built once, on first read. No two entries share both state and monitor type,
                    // so at most one matches. For state 1, Device gives 13, OutDoorSwitch 15 and
                    // Software 16.
                    m_EventDic = new List<Tuple<int, MonitorType, int, string>>();

                    m_EventDic.Add(new Tuple<int, MonitorType, int, string>(7, MonitorType.Device, 3, "合法刷卡"));
                    m_EventDic.Add(new Tuple<int, MonitorType, int, string>(12, MonitorType.Device, 5, "卡未注册"));
                    m_EventDic.Add(new Tuple<int, MonitorType, int, string>(13, MonitorType.Device, 12, "请求中心开门"));

                    m_EventDic.Add(new Tuple<int, MonitorType, int, string>(9, MonitorType.Device, 8, "卡已过期"));
                    m_EventDic.Add(new Tuple<int, MonitorType, int, string>(10, MonitorType.Device, 9, "无效时段"));

                    m_EventDic.Add(new Tuple<int, MonitorType, int, string>(17, MonitorType.Device, 10, "密码错误"));
                    m_EventDic.Add(new Tuple<int, MonitorType, int, string>(1, MonitorType.Device, 13, "合法卡开门"));

                    m_EventDic.Add(new Tuple<int, MonitorType, int, string>(1, MonitorType.OutDoorSwitch, 15, "手动开门"));
                    m_EventDic.Add(new Tuple<int, MonitorType, int, string>(1, MonitorType.Software, 16, "中心开门"));
                    // The only localized description; it is read from LanguageManager once, when
                    // the table is first built, so later language changes do not reach it.
                    m_EventDic.Add(new Tuple<int, MonitorType, int, string>(5, MonitorType.Alarm, 23, LanguageManager.GetString(CommKey.Comm_Key340)));

                    m_EventDic.Add(new Tuple<int, MonitorType, int, string>(8, MonitorType.Software, 26, "门锁死"));
                    m_EventDic.Add(new Tuple<int, MonitorType, int, string>(9, MonitorType.Software, 27, "门解除锁死"));
                    m_EventDic.Add(new Tuple<int, MonitorType, int, string>(5, MonitorType.DoorSensor, 35, "门未关好"));
                    m_EventDic.Add(new Tuple<int, MonitorType, int, string>(5, MonitorType.Device, 43, "首卡刷卡"));
                }
                return m_EventDic;
            }
        }

        //门
        public void NotifyActualTimeState( BaseObject mjNetDevice, IdentityGUID doorGuid, SwingCardInfo swingCardInfo)
        {
            // Created before the lookup and discarded if no event matches.
            DHMessageBag messageBag = new DHMessageBag(61441);
            messageBag.IsNotifyMsg = true;
         


           


            // Find returns the first tuple whose state and monitor type both equal the swipe's, or
            // null.
            var findEvent = EventDic.Find((c) =>
            {
                bool result = false;
                if (c.Item1 == swingCardInfo.State)
                {
                    result = true;
                    result = result && c.Item2 == swingCardInfo.MonitorType;
                }
                return result;
            });

            if (findEvent == null)
            {
                return;
            }

            // GetObject calls back only when a manager exists for the door's type; otherwise no
            // notice is sent.
            GetObject(doorGuid, (resultDoor) =>
            {
                int doorTag;
                // The cast expects a Door. If the object is not a Door, or is null, no notice is
                // sent.
                Door door = resultDoor as Door;
                if (door == null)
                {
                    return;
                }
                doorTag = door.Tag;
                // The door key is the numeric TypeID followed directly by the ID, the same form
                // MsgHandler_0003 builds from the Door table. For example, TypeID 5 and ID 12 give
                // "512".
                messageBag.MessageData.Add(((int)doorGuid.TypeID).ToString() + doorGuid.ID.ToString());

                //通道
                messageBag.MessageData.Add((mjNetDevice as MJNetDevice).IP);
                // The channel here is Tag minus 1, while the device-state notice sends Tag
                // unchanged.
                messageBag.MessageData.Add(doorTag - 1);

                messageBag.MessageData.Add(findEvent.Item3);//状态 DHAC_EVENT_MSG
                messageBag.MessageData.Add(swingCardInfo.CreateDateTime.ToString("yyyy-MM-dd HH:mm:ss"));//时间
                messageBag.MessageData.Add(findEvent.Item4);//事件描述
                messageBag.MessageData.Add(swingCardInfo.CardNo);
                // Example: device 3/7, door type 5 ID 12, Tag 2 and a swipe at 08:30:15 give
                // "3_7_5_12_2_083015.jpg". The ".jpg" is appended to the last argument before
                // formatting.
                string picName = string.Format("{0}_{1}_{2}_{3}_{4}_{5}", mjNetDevice.TypeID, mjNetDevice.ID, (int)doorGuid.TypeID, doorGuid.ID, doorTag, swingCardInfo.CreateDateTime.ToString("HHmmss") + ".jpg");
                // Holds the full UNC path of the picture file, not just its folder: the service
                // IP, Capture, the swipe date as yyyyMMdd, then picName.
                string remoteDirPath = string.Format(@"\\{0}\Capture\{1}\{2}", SystemSettingConfig.Single.ServiceIP, swingCardInfo.CreateDateTime.ToString("yyyyMMdd"), picName);


                ulong cardid;
                    //卡需要处理与人员的关系
                if (ulong.TryParse(swingCardInfo.CardNo, out cardid) && cardid > 0)
                {
                    // Reformatting the parsed number drops leading zeros, so "000123" is looked up
                    // as "123".
                    string cardNo = cardid.ToString();
                    Card.GetCardInfo(cardNo, (card, getPersonnel) =>
                    {
                        if (getPersonnel != null)
                        {
                            messageBag.MessageData.Add(getPersonnel.ID.ToString());
                            messageBag.MessageData.Add(getPersonnel.Name);

                            // The group name is resolved only when the person has a parent;
                            // otherwise an empty string takes its place.
                            if (getPersonnel.Parent != IdentityGUID.Empty)
                            {
                                this.GetObject(getPersonnel.Parent, (resultGroup) =>
                                {
                                    // If the group is not found, an empty string keeps the field
                                    // positions. If no manager handles the parent's type, this
                                    // callback does not run and nothing is sent.
                                    if (resultGroup != null)
                                    {
                                        messageBag.MessageData.Add(resultGroup.Name); 
                                    }
                                    else
                                    {
                                        messageBag.MessageData.Add(string.Empty);
                                    }
                                    messageBag.MessageData.Add(remoteDirPath); 
                                    // Each branch that reaches a send has appended four fields
                                    // after the card number: person ID, name, group and picture
                                    // path, with empty strings where unknown.
                                    DHClientManager.Single.SendMessageToClients(messageBag);
                                });
                            }
                            else
                            {
                                messageBag.MessageData.Add(string.Empty);
                                messageBag.MessageData.Add(remoteDirPath);
                                DHClientManager.Single.SendMessageToClients(messageBag);
                            }

                        }
                        else
                        {
                            messageBag.MessageData.Add(string.Empty);
                            messageBag.MessageData.Add(string.Empty);
                            messageBag.MessageData.Add(string.Empty);
                            messageBag.MessageData.Add(remoteDirPath);
                            DHClientManager.Single.SendMessageToClients(messageBag);
                        }
                    });
                }
                else
                {
                    messageBag.MessageData.Add(string.Empty);
                    messageBag.MessageData.Add(string.Empty);
                    messageBag.MessageData.Add(string.Empty);
                    messageBag.MessageData.Add(remoteDirPath);
                    DHClientManager.Single.SendMessageToClients(messageBag);
                }

            });
        }



       
        //设备
        public void NotifyActualTimeState(BaseObject mjNetDevice, DeviceState state)
        {
            // Treats the device as an MJNetDevice. Its Childs holds the identities of objects
            // under it, and only those whose type derives from Door produce a notice.
            var mjNetDeviceChilds = (mjNetDevice as MJNetDevice).Childs;

            // AsynForeachList gets a copy of the children. The non-door branch and each path
            // through a door's callback call nextAction to move on, and the final action does
            // nothing.
            CommFunction.AsynForeachList(mjNetDeviceChilds.ToList(), (doorGuid, nextAction) =>
            {
                if (BaseObject.IsSubclassOf(doorGuid.TypeID, ObjectType.Door))
                {
                    GetObject(doorGuid, (resultDoor) =>
                    {
                        DHMessageBag messageBag = new DHMessageBag(61441);
                        messageBag.IsNotifyMsg = true;

                        // A door that is no longer cached gets no notice, and the loop
                        // goes on to the next door.
                        Door door = resultDoor as Door;
                        if (door == null)
                        {
                            nextAction();
                            return;
                        }
                        int doorTag;
                        string unEvent = string.Empty;
                        doorTag = door.Tag;
                        int state_new;
                        if (state == DeviceState.Online)
                        {
                            // Online maps to 2 ("communication restored"). Every other state maps
                            // to 1 ("communication lost").
                            state_new = 2;
                            unEvent = "通讯恢复";
                        }
                        else
                        {
                            state_new = 1;
                            unEvent = "通讯中断";
                        }

                        messageBag.MessageData.Add(((int)doorGuid.TypeID).ToString() + doorGuid.ID.ToString());
                        //通道
                        messageBag.MessageData.Add((mjNetDevice as MJNetDevice).IP);
                        messageBag.MessageData.Add(doorTag);
                        messageBag.MessageData.Add(state_new);//设备状态
                        // The time is when the notice is built, not when the state changed.
                        messageBag.MessageData.Add(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));//时间
                        messageBag.MessageData.Add(unEvent);//状态描述
                        // Four empty strings stand where the swipe notice carries card and person
                        // data, giving ten fields in all.
                        messageBag.MessageData.Add(string.Empty);
                        messageBag.MessageData.Add(string.Empty);
                        messageBag.MessageData.Add(string.Empty);
                        messageBag.MessageData.Add(string.Empty);
                        DHClientManager.Single.SendMessageToClients(messageBag);
                        nextAction();

                    });
                }
                else
                {
                    nextAction();
                }
            }, () =>
            {

            });
        }


        #region//辅助方法

        /// <summary>
        /// Finds the manager for the identity's type and passes whatever object its cache returns
        /// to resultAction, ignoring the first callback argument. If TryGetInstanceManager fails,
        /// resultAction is never called, so callers that send or continue from inside it do
        /// nothing.
        /// </summary>
        internal void GetObject(IdentityGUID identityGuid, Action<BaseObject> resultAction)
        {
            BaseObjectManager _objManager;
            if (BaseObjectManager.TryGetInstanceManager(identityGuid.TypeID, out _objManager))
            {
                _objManager.TryGetCacheItem(identityGuid.TypeID, identityGuid.ID, (result, getObject) =>
                {
                    resultAction(getObject);
                });
            }
        }

        #endregion


    }
}
