/*
 * Keeps an in-memory cache of attendance rules keyed by rule ID and keeps it in step with add,
 * delete and modify messages that arrive on the shared communication channel. A single instance is
 * created lazily. When it is built, it subscribes to that channel's MessageBagReceived event, but
 * only if the communication object already exists at that moment. The message handler turns each
 * relevant message into a call to Add, Remove or Update, each of which takes RuleLock, and then
 * raises RuleChanged so listeners can refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnetix.YKT.Comm;
using Selnetix.DataStructure;
using Selnetix.YKT.Protocol;
using Selnetix.Communication;

namespace Selnetix.YKT.Windows
{
    public class AttendanceRuleHelper
    {
        #region 声明变量
        private static AttendanceRuleHelper m_Single = null;

        /// <summary>
        /// The first read creates the instance and gives it an empty RuleDic before returning it.
        /// Every later read returns that same instance.
        /// </summary>
        public static AttendanceRuleHelper Single
        {
            get
            {
                if (m_Single == null)
                {
                    m_Single = new AttendanceRuleHelper();
                    m_Single.RuleDic = new Dictionary<int, AttendanceRule>();
                }
                return m_Single;
            }
        }

        /// <summary>
        /// Taken by Add, Remove and Update around each check-then-write on RuleDic.
        /// </summary>
        private object RuleLock = new object();
        #endregion

        /// <summary>
        /// Runs once, on the first read of Single, so DeviceTreeHelper.Single.Communication must
        /// already be set by then. If it is null at that moment, this instance never hears rule
        /// changes made by other clients.
        /// </summary>
        private AttendanceRuleHelper()
        {
            if (DeviceTreeHelper.Single.Communication != null)
            {
                DeviceTreeHelper.Single.Communication.MessageBagReceived += new EventHandler<MessageBagEventArgs<YKTMessageHead, YKTMessageBag>>(Communication_MessageBagReceived);
            }
        }

        #region 属性
        /// <summary>
        /// 考勤规则集合
        /// </summary>
        public Dictionary<int, AttendanceRule> RuleDic { get; set; }
        #endregion

        #region 方法
        /// <summary>
        /// Ignores null and any rule whose ID is already cached, so a repeated add message keeps
        /// the first instance in place.
        /// </summary>
        public void Add(AttendanceRule rule)
        {
            lock (RuleLock)
            {
                if (rule != null && !RuleDic.ContainsKey(rule.ID))
                {
                    RuleDic.Add(rule.ID, rule);
                }
            }
        }

        public void Remove(AttendanceRule rule)
        {
            lock (RuleLock)
            {
                if (rule != null && RuleDic.ContainsKey(rule.ID))
                {
                    RuleDic.Remove(rule.ID);
                }
            }
        }

        /// <summary>
        /// Replaces only an existing entry; a rule whose ID is not yet cached is not inserted.
        /// </summary>
        public void Update(AttendanceRule rule)
        {
            lock (RuleLock)
            {
                if (rule != null && RuleDic.ContainsKey(rule.ID))
                {
                    RuleDic[rule.ID] = rule;
                }
            }
        }

        /// <summary>
        /// Returns null when no rule has the given ID.
        /// </summary>
        public AttendanceRule GetRule(int ruleID)
        {
            AttendanceRule value = null;
            if (RuleDic.ContainsKey(ruleID))
            {
                value = RuleDic[ruleID];
            }
            return value;
        }
        #endregion

        #region 事件
        public event EventHandler RuleChanged;
        /// <summary>
        /// Add, Remove and Update do not call this. The message handler calls it after applying a
        /// change, and local callers must call it themselves if listeners are to refresh.
        /// </summary>
        public void OnRuleChanged()
        {
            if (RuleChanged != null)
            {
                RuleChanged(this, new EventArgs());
            }
        }
        #endregion

        /// <summary>
        /// 监控其他客户端的消息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Communication_MessageBagReceived(object sender, MessageBagEventArgs<YKTMessageHead, YKTMessageBag> e)
        {
            if (e.MessageBag != null)
            {
                // Only the add, delete and modify message IDs are acted on; every other message is
                // left untouched.
                switch (e.MessageBag.Head.MsgID)
                {
                    case 0XF001:  //添加
                        if (e.MessageBag.MessageData.Count > 0)
                        {
                            BaseObject boj = e.MessageBag.MessageData[0] as BaseObject;
                            BaseObject parent = e.MessageBag.MessageData[1] as BaseObject;
                            // Messages for other object types use the same IDs, so this type check
                            // keeps them out of the rule cache. RuleChanged fires even when Add
                            // ignores a duplicate ID.
                            if (boj.ObjectType == ObjectType.AttendanceRule)
                            {
                                Add(boj as AttendanceRule);
                                OnRuleChanged();
                            }
                        }
                        break;
                    case 0XF002:  //删除
                        if (e.MessageBag.MessageData.Count > 0)
                        {
                            IdentityGUID deleteIdentity = (IdentityGUID)e.MessageBag.MessageData[0];
                            if (deleteIdentity.TypeID == ObjectType.AttendanceRule)
                            {
                                // A delete message carries only an identity, so the cached rule is
                                // found by comparing Identity values and is then removed by its
                                // ID.
                                AttendanceRule model = RuleDic.Values.ToList().Find(c => c.Identity == deleteIdentity);
                                if (model != null)
                                {
                                    Remove(model);
                                    OnRuleChanged();

                                }
                            }
                        }
                        break;
                    case 0XF003:  //修改
                        if (e.MessageBag.MessageData.Count > 1)
                        {
                            BaseObject oldObject = e.MessageBag.MessageData[0] as BaseObject;
                            BaseObject newObject = e.MessageBag.MessageData[1] as BaseObject;
                            if (oldObject.ObjectType == ObjectType.AttendanceRule)
                            {
                                // The rule must already be cached under the new object's Identity.
                                // Update then replaces the entry with the same ID by the new
                                // object.
                                AttendanceRule model = RuleDic.Values.ToList().Find(c => c.Identity == newObject.Identity);
                                if (model != null)
                                {
                                    Update(newObject as AttendanceRule);
                                    OnRuleChanged();
                                }
                            }
                        }

                        break;
                    default:
                        break;
                }
            }
        }
    }
}
