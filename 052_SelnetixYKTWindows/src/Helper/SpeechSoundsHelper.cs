/*
 * Keeps a process-wide list of active door alarms and can read them aloud. CheckSwingCard maps a
 * card event's monitor type and state to AddAlarm or RemoveAlarm. These keep, under AlarmLock, a
 * dictionary of spoken texts keyed by door and a list of display records, and raise
 * AlarmListNotify on each change. A ten-second timer started by StartAlarmTime speaks every text
 * in the dictionary on each tick and then re-arms itself. ShowNotifyDialog opens a single popup
 * that is given the record list.
 */
using Selnetix.Comm;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using System;
using System.Collections.Generic;
using System.Speech.Synthesis;
using System.Threading;
using System.Timers;
using System.Windows;

namespace Selnetix.YKT.Windows.Helper
{
    public class SpeechSoundsHelper
    {
        static SpeechSoundsHelper m_Single;

        private NotifyPopupDialog m_NotifyPopupDialog;

        private System.Timers.Timer m_AlarmTime;

        public static SpeechSoundsHelper Single
        {
            get
            {
                // Created lazily on first access, along with the synthesizer, the lock object and
                // the empty collections that the other members use without null checks.
                if (m_Single == null)
                {
                    m_Single = new SpeechSoundsHelper();
                    m_Single.Speech = new SpeechSynthesizer();
                    m_Single.AlarmLock = new object();
                    m_Single.AlarmRecordList = new List<AlarmDescriptRecord>();
                    m_Single.AlarmDic = new Dictionary<IdentityGUID, string>();
                }
                return m_Single;
            }
        }

        /// <summary>
        /// Once set, the next timer tick returns without re-arming, so speech stops until
        /// StartAlarmTime is called again.
        /// </summary>
        public bool NoLongerRemind
        {
            get;
            set;
        }

        public object AlarmLock
        {
            get;
            set;
        }

        public SpeechSynthesizer Speech
        {
            get;
            private set;
        }

        public Dictionary<IdentityGUID, string> AlarmDic
        {
            get;
            set;
        }

        public List<AlarmDescriptRecord> AlarmRecordList
        {
            get;
            set;
        }

        public void CheckSwingCard(Selnetix.DataStructure.SwingCardInfo swingCard)
        {
            // Only the listed states act, and every other state is ignored. For example, a
            // DoorSensor card with state 5 adds an alarm, state 4 clears that door, and state 6
            // does nothing. Under Software, state 9 clears, but under Alarm, state 9 adds a Black
            // alarm.
            switch (swingCard.MonitorType)
            {
                case MonitorType.DoorSensor:
                    if (swingCard.State == 5 || swingCard.State == 3)
                    {
                        AddAlarm(swingCard, SpeechSoundType.DoorSensor);
                    }
                    if (swingCard.State == 4 || swingCard.State == 2)
                    {
                        RemoveAlarm(swingCard.DoorGuid);
                    }
                    break;
                case MonitorType.Software:
                    if (swingCard.State == 12 || swingCard.State == 10 || swingCard.State == 8)
                    {
                        AddAlarm(swingCard, SpeechSoundType.Lock);
                    }
                    if (swingCard.State == 13 || swingCard.State == 11 || swingCard.State == 9)
                    {
                        RemoveAlarm(swingCard.DoorGuid);
                    }
                    break;
                case MonitorType.Alarm:
                    if (swingCard.State == 1)
                    {
                        AddAlarm(swingCard, SpeechSoundType.OpenDoorTimeout);
                    }
                    if (swingCard.State == 9)
                    {
                        AddAlarm(swingCard, SpeechSoundType.Black);
                    }
                    if (swingCard.State == 7)
                    {
                        AddAlarm(swingCard, SpeechSoundType.Smog);
                    }
                    if (swingCard.State == 8)
                    {
                        AddAlarm(swingCard, SpeechSoundType.GuardAgainstTheft);
                    }
                    if (swingCard.State == 3 || swingCard.State == 6)
                    {
                        AddAlarm(swingCard, SpeechSoundType.FireAlarm);
                    }
                    if (swingCard.State == 5)
                    {
                        AddAlarm(swingCard, SpeechSoundType.Coerce);
                    }
                    // For Alarm, any of these cancel states clears the door's current alarm.
                    if (swingCard.State == 17 ||
                        swingCard.State == 17 ||
                        swingCard.State == 33 ||
                        swingCard.State == 19 ||
                        swingCard.State == 35 ||
                        swingCard.State == 25 ||
                        swingCard.State == 41 ||
                        swingCard.State == 23 ||
                        swingCard.State == 39 ||
                        swingCard.State == 24 ||
                        swingCard.State == 40 ||
                        swingCard.State == 20 ||
                        swingCard.State == 36 ||
                        swingCard.State == 21 ||
                        swingCard.State == 37)
                    {
                        RemoveAlarm(swingCard.DoorGuid);
                    }
                    break;
            }
        }

        public void AddAlarm(Selnetix.DataStructure.SwingCardInfo swingCard, SpeechSoundType type)
        {
            lock (AlarmLock)
            {
                // A door holds at most one alarm: while it is in AlarmDic, new alarms of any type
                // for it are ignored, so the first type stays until RemoveAlarm clears it.
                if (!AlarmDic.ContainsKey(swingCard.DoorGuid))
                {
                    string str = GetSoundStr(type, swingCard.DoorGuid);
                    // A null text means the door is not in the device tree or the type has no case
                    // in GetSoundStr, so nothing is recorded.
                    if (str != null)
                    {
                        // The dictionary entry is added before the record is created, so a null
                        // record leaves the text in AlarmDic and spoken by the timer, with no list
                        // row and no notification.
                        AlarmDic.Add(swingCard.DoorGuid, str);
                        AlarmDescriptRecord record = AlarmDescriptRecord.Create(swingCard, str, type);
                        if (record != null)
                        {
                            AlarmRecordList.Add(record);
                            // Notification runs inside the lock, so subscribers execute while
                            // AlarmLock is held, on the caller's thread.
                            OnAlarmListNotify();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// A door not in AlarmDic is ignored. Otherwise the first list record whose node identity
        /// matches is removed, and AlarmListNotify is raised only if such a record is found.
        /// </summary>
        public void RemoveAlarm(IdentityGUID tagNode)
        {
            lock (AlarmLock)
            {
                if (AlarmDic.ContainsKey(tagNode))
                {
                    AlarmDic.Remove(tagNode);
                    int index = AlarmRecordList.FindIndex(m => m.Node.Identity == tagNode);
                    if (index != -1)
                    {
                        AlarmRecordList.RemoveAt(index);
                        OnAlarmListNotify();
                    }
                }
            }
        }

        public string GetSoundStr(SpeechSoundType soundType, IdentityGUID tagIdentity)
        {
            // The text is a language resource with the node's display name formatted in. For
            // example, Smog reads the Comm_Key3166 string and passes tag.NodeName as the format
            // argument. Types with no case return null.
            BaseViewNode tag = DeviceTreeHelper.Single.GetNode(tagIdentity);
            if (tag == null) return null;
            string alarmString = null;
            switch (soundType)
            {
                case SpeechSoundType.Black:
                    alarmString = string.Format(LanguageManager.GetString(CommKey.Comm_Key3167), tag.NodeName);
                    break;
                case SpeechSoundType.Smog:
                    alarmString = string.Format(LanguageManager.GetString(CommKey.Comm_Key3166), tag.NodeName);
                    break;
                case SpeechSoundType.GuardAgainstTheft:
                    alarmString = string.Format(LanguageManager.GetString(CommKey.Comm_Key3168), tag.NodeName);
                    break;
                case SpeechSoundType.DoorSensor:
                    alarmString = string.Format(LanguageManager.GetString(CommKey.Comm_Key3156), tag.NodeName);
                    break;
                case SpeechSoundType.Lock:
                    alarmString = string.Format(LanguageManager.GetString(CommKey.Comm_Key3157), tag.NodeName);
                    break;
                case SpeechSoundType.OpenDoorTimeout:
                    alarmString = string.Format(LanguageManager.GetString(CommKey.Comm_Key3169), tag.NodeName);
                    break;
                case SpeechSoundType.Coerce:
                    alarmString = string.Format(LanguageManager.GetString(CommKey.Comm_Key3153), tag.NodeName);
                    break;
                case SpeechSoundType.FireAlarm:
                    alarmString = string.Format(LanguageManager.GetString(CommKey.Comm_Key3155), tag.NodeName);
                    break;
            }
            return alarmString;
        }

        public void ShowNotifyDialog()
        {
            // Queued asynchronously on the UI thread. The field check makes repeat calls no-ops
            // while a popup is open, and Closing clears it so the next call opens a new one.
            Application.Current.Dispatcher.BeginInvoke((Action)(() =>
              {
                  if (m_NotifyPopupDialog == null)
                  {
                      m_NotifyPopupDialog = new NotifyPopupDialog(AlarmRecordList);
                      m_NotifyPopupDialog.Closing += (sender2, args) =>
                          {
                              m_NotifyPopupDialog = null;
                          };
                      m_NotifyPopupDialog.Show();
                  }
              }));
        }

        public void StartAlarmTime()
        {
            // Stops any running timer first and creates the timer only once, so repeated calls
            // reuse one instance. 10000 ms gives a ten-second interval.
            StopKeepAliveTime();
            if (m_AlarmTime == null)
            {
                m_AlarmTime = new System.Timers.Timer();
                m_AlarmTime.Elapsed += new ElapsedEventHandler(m_Alarm_Elapsed);
                m_AlarmTime.Interval = 10000;
            }
            m_AlarmTime.Start();
        }

        public void StopKeepAliveTime()
        {
            if (m_AlarmTime != null)
            {
                m_AlarmTime.Stop();
            }
        }

        private void m_Alarm_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // The timer is stopped before speaking because Speak is synchronous and a pass over
            // several texts can take longer than the interval. Both the normal and the exception
            // path restart it afterwards.
            StopKeepAliveTime();
            if (NoLongerRemind) return;
            // Speaking happens under AlarmLock, so AddAlarm and RemoveAlarm block until the whole
            // pass finishes, and the dictionary cannot change during the foreach.
            lock (AlarmLock)
            {
                try
                {
                    if (YKTCmdHelper.SysConfig != null && YKTCmdHelper.SysConfig.UseTTSAlarm && AlarmDic != null && AlarmDic.Count > 0)
                    {
                        foreach (var item in AlarmDic)
                        {
                            Speech.Speak(item.Value);
                        }
                    }
                    StartAlarmTime();
                }
                catch (Exception ex)
                {
                    Log.WriteLog("执行告警异常 原因：" + ex.Message, LogLevel.Error);
                    StartAlarmTime();
                }
            }
        }

        public event EventHandler AlarmListNotify;
        public void OnAlarmListNotify()
        {
            if (AlarmListNotify != null)
                AlarmListNotify(this, new EventArgs());
        }
    }
}
