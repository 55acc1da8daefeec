/*
 * Keeps an in-memory store of attendance sign-card records, grouped by each record's Tag and kept
 * in step with messages from the shared device-tree communication channel. The single instance is
 * created on first access and subscribes to incoming messages in its constructor. Each matching
 * message carries a record list and a command, and every record is added, removed or replaced
 * under one lock. After each handled message, the change event fires so listeners can reread the
 * dictionary.
 */
using Selnetix.Communication;
using Selnetix.DataStructure;
using Selnetix.YKT.Protocol;
using System;
using System.Collections.Generic;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// 考勤签到刷卡记录
    /// </summary>
    public class AttendanceSignCardHelper
    {
        #region 单例

        /// <summary>
        /// Created lazily by Single on first access.
        /// </summary>
        private static AttendanceSignCardHelper m_Single;

        public static AttendanceSignCardHelper Single
        {
            get
            {
                if (m_Single == null)
                {
                    m_Single = new AttendanceSignCardHelper();
                    // Assigned right after construction and before Single returns; Add, Remove and
                    // Update depend on it being non-null.
                    m_Single.SignCardDic = new Dictionary<AttendanceSignCardType, List<BaseTagRecord>>();
                }

                return m_Single;
            }
        }

        #endregion

        /// <summary>
        /// 刷卡记录锁
        /// </summary>
        private object SignCardLock = new object();
        private AttendanceSignCardHelper()
        {
            // The subscription is made only if Communication exists when the instance is first
            // created; otherwise this instance never receives messages.
            if (DeviceTreeHelper.Single.Communication != null)
            {
                DeviceTreeHelper.Single.Communication.MessageBagReceived += new EventHandler<MessageBagEventArgs<YKTMessageHead, YKTMessageBag>>(Communication_MessageBagReceived);
            }
        }
        /// <summary>
        /// 刷卡记录集合
        /// </summary>
        public Dictionary<AttendanceSignCardType, List<BaseTagRecord>> SignCardDic { get; set; }

        /// <summary>
        /// 添加记录
        /// </summary>
        /// <param name="record"></param>
        public void Add(BaseTagRecord record)
        {
            lock (SignCardLock)
            {
                if (record != null)
                {
                    // The first record for a Tag creates its list, and later ones are appended.
                    // IDs are not compared here, so a record whose ID is already present is
                    // appended again.
                    if (!SignCardDic.ContainsKey(record.Tag))
                    {
                        SignCardDic.Add(record.Tag, new List<BaseTagRecord> { record });
                    }
                    else
                    {
                        SignCardDic[record.Tag].Add(record);
                    }
                }
            }
        }
        /// <summary>
        /// 删除记录
        /// </summary>
        /// <param name="record"></param>
        public void Remove(BaseTagRecord record)
        {
            lock (SignCardLock)
            {
                if (record != null && SignCardDic.ContainsKey(record.Tag))
                {
                    // Records are matched by ID rather than by reference, and only the first match
                    // is removed. An unknown Tag or ID is ignored.
                    var item = SignCardDic[record.Tag].Find(c => c.ID == record.ID);
                    if (item != null)
                    {
                        SignCardDic[record.Tag].Remove(item);
                    }
                }
            }
        }

        /// <summary>
        /// 更新记录
        /// </summary>
        /// <param name="record"></param>
        public void Update(BaseTagRecord record)
        {
            lock (SignCardLock)
            {
                if (record != null && SignCardDic.ContainsKey(record.Tag))
                {
                    var item = SignCardDic[record.Tag].Find(c => c.ID == record.ID);
                    if (item != null)
                    {
                        var list = SignCardDic[record.Tag];
                        // Replaces the record at the same position, so list order is kept. For
                        // example, [A(ID 1), B(ID 2)] updated with B'(ID 2) becomes [A, B'].
                        list[list.IndexOf(item)] = record;
                    }
                }
            }
        }

        /// <summary>
        /// 刷卡记录更改事件
        /// </summary>
        public event EventHandler SignCardChanged;

        /// <summary>
        /// The null check means raising the event with no subscribers does nothing instead of
        /// throwing.
        /// </summary>
        public void OnSignCardChanged()
        {
            if (SignCardChanged != null)
            {
                SignCardChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// 消息解析
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Communication_MessageBagReceived(object sender, MessageBagEventArgs<YKTMessageHead, YKTMessageBag> e)
        {
            if (e.MessageBag != null)
            {
                var msgID = e.MessageBag.Head.MsgID;
                // Messages with any other ID are ignored by this handler.
                if (msgID != 61450)
                {
                    return;
                }

                if (e.MessageBag.MessageData.Count > 0)
                {
                    // MessageData is read by position: index 1 holds the record list and index 2
                    // holds the command.
                    var type = (AttendanceSignCardType)e.MessageBag.MessageData[0];
                    var LSRecordList = e.MessageBag.MessageData[1] as List<BaseTagRecord>;
                    var cmdType = (CmdType)e.MessageBag.MessageData[2];
                    // Commands other than Add, Delete and Modify change nothing, but the event
                    // below is still raised.
                    switch (cmdType)
                    {
                        case CmdType.Add:
                            LSRecordList.ForEach(c => Add(c));
                            break;
                        case CmdType.Delete:
                            LSRecordList.ForEach(c => Remove(c));
                            break;
                        case CmdType.Modify:
                            LSRecordList.ForEach(c => Update(c));
                            break;
                    }
                    // Raised once per message after all of its records are processed, outside the
                    // lock.
                    OnSignCardChanged();
                }
            }
        }
    }
}
