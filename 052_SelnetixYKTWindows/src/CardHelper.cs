/*
 * Caches card view nodes by card ID, keeps an index from personnel ID to the cards bound to that
 * person, and asks the server to create new cards. The single lazily created instance starts with
 * both dictionaries empty. AddCardInfo, RemoveCardInfo and ChangedCardInfo update the node cache
 * under NodeDicLock and keep the binding index in step through AddBindingRelation and
 * RemoveBindingReletion. They raise CardInfoAdded, CardInfoRemove or CardInfoChanged while still
 * holding that lock. The CreateCardObject overloads only send the create command and hand the
 * reply to a callback; they touch neither dictionary.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Selnetix.YKT.Comm;
using Selnetix.DataStructure;
using Selnetix.YKT.Protocol;
using Selnetix.Language;
using Selnetix.Comm;
using Selnetix.CustomControl;
using Selnetix.Config;
using System.IO;
using System.Windows;
using Selnetix.Communication;

namespace Selnetix.YKT.Windows
{
    public class CardHelper
    {
        #region 声明变量
        /// <summary>
        /// Set on the first read of Single, which also creates the empty CardNodeDic and
        /// BindRelationDic.
        /// </summary>
        private static CardHelper m_Single = null;

        public static CardHelper Single
        {
            get
            {
                if (m_Single == null)
                {
                    m_Single = new CardHelper();
                    m_Single.CardNodeDic = new Dictionary<int, BaseViewNode>();
                    m_Single.BindRelationDic = new Dictionary<int, List<Card>>();
                }
                return m_Single;
            }
        }

        /// <summary>
        /// Held around every add, remove, change and card-number scan of CardNodeDic. Event
        /// handlers run on the raising thread while it is held. Monitor re-entry lets those
        /// handlers call back into these methods on the same thread.
        /// </summary>
        private object NodeDicLock = new object();
        private object GetLock = new object();
        #endregion


        #region 属性
        /// <summary>
        /// 卡集合
        /// </summary>
        public Dictionary<int, BaseViewNode> CardNodeDic { get; set; }

        /// <summary>
        /// 卡与人员绑定集合
        /// </summary>
        public Dictionary<int, List<Card>> BindRelationDic { get; set; }
        #endregion

        #region 创建卡对象


        /// <summary>
        /// Builds a new Card whose name and number both come from the swipe record and sends it
        /// with Cmd0x0003 under the card manager identity. The callback always runs, receiving the
        /// reply's result code and either the returned Card or null when the command failed or the
        /// reply carried no data. A failure is also written to the log.
        /// </summary>
        public void CreateCardObject(SwingCardRecord record, Action<YKTResultCode, Card> resultAction)
        {
            Card resultObj = null;
            Card card = BaseObject.Create(ObjectType.Card) as Card;
            card.Name = record.CardNo;
            card.CardNo = record.CardNo;
            card.CardType = 1;
            card.CardState = 1;
            YKTCmdHelper.Cmd0x0003((messageBag) =>
            {
                if (messageBag.Head.IsFailed)
                {
                    Log.WriteLog(string.Format("添加卡失败 原因：{0}", LanguageManager.GetString(messageBag.Head.ResultCode)));
                }
                else if (messageBag.MessageData.Count > 0)
                {
                    resultObj = messageBag.MessageData[0] as Card;
                }
                resultAction(messageBag.Head.ResultCode, resultObj);
                
            }, card, new IdentityGUID(ObjectType.CardManager, 1, 0));
        }

        /// <summary>
        /// Same flow as the swipe-record overload, but the card number is taken from an
        /// authorization record.
        /// </summary>
        public void CreateCardObject(AuthorizeRecord record, Action<YKTResultCode, Card> resultAction)
        {
            Card resultObj = null;
            Card card = BaseObject.Create(ObjectType.Card) as Card;
            card.Name = record.CardNo;
            card.CardNo = record.CardNo;
            card.CardType = 1;
            card.CardState = 1;
            YKTCmdHelper.Cmd0x0003((messageBag) =>
            {
                if (messageBag.Head.IsFailed)
                {
                    Log.WriteLog(string.Format("添加卡失败 原因：{0}", LanguageManager.GetString(messageBag.Head.ResultCode)));
                }
                else if (messageBag.MessageData.Count > 0)
                {
                    resultObj = messageBag.MessageData[0] as Card;
                }
                resultAction(messageBag.Head.ResultCode, resultObj);
            }, card, new IdentityGUID(ObjectType.CardManager, 1, 0));
        }

        /// <summary>
        /// Sends a card the caller has already built, without setting any fields. The caller is
        /// responsible for CardType, CardState and the rest.
        /// </summary>
        public void CreateCardObject(Card card, Action<YKTResultCode, Card> resultAction)
        {
            Card resultObj = null;
            YKTCmdHelper.Cmd0x0003((messageBag) =>
            {
                if (messageBag.Head.IsFailed)
                {
                    Log.WriteLog(string.Format("添加卡失败 原因：{0}", LanguageManager.GetString(messageBag.Head.ResultCode)));
                }
                else if (messageBag.MessageData.Count > 0)
                {
                    resultObj = messageBag.MessageData[0] as Card;
                }
                resultAction(messageBag.Head.ResultCode, resultObj);

            }, card, new IdentityGUID(ObjectType.CardManager, 1, 0));
        }
        #endregion

        #region 方法
        /// <summary>
        /// 卡添加
        /// </summary>
        /// <param name="node"></param>
        public void AddCardInfo(BaseViewNode node)
        {
            // Keyed by the card's ID; a node whose ID is already cached is dropped without raising
            // an event.
            Card card;
            lock (NodeDicLock)
            {
                if (!CardNodeDic.ContainsKey(node.ObjectInfo.ID))
                {
                    CardNodeDic.Add(node.ObjectInfo.ID, node);
                    // Requires node.ObjectInfo to be a Card. A PersonnelID of zero or less means
                    // the card is unbound, so it gets no binding entry.
                    card = node.ObjectInfo as Card;
                    //添加绑定关系
                    if (card.PersonnelID > 0)
                    {
                        AddBindingRelation(card);
                    }

                    #region 事件
                    OnCardInfoAdded(new CardInfoEventArgs(node.ObjectInfo as Card));
                    #endregion
                }
            }
        }

        /// <summary>
        /// 卡删除
        /// </summary>
        /// <param name="identity"></param>
        public void RemoveCardInfo(IdentityGUID identity)
        {
            // An ID that is not cached does nothing and raises no event.
            Card card;
            lock (NodeDicLock)
            {
                if (CardNodeDic.ContainsKey(identity.ID))
                {
                    card = CardNodeDic[identity.ID].ObjectInfo as Card;
                    //删除绑定关系
                    RemoveBindingReletion(card);

                    #region 事件
                    // The event fires before the node leaves CardNodeDic, so handlers can still
                    // look the card up by ID. Its binding entry, however, is already gone.
                    OnCardInfoRemove(new CardInfoEventArgs(card));
                    #endregion
                    CardNodeDic.Remove(identity.ID);
                }
            }
        }

        /// <summary>
        /// 卡更新
        /// </summary>
        /// <param name="oldCardInfo"></param>
        /// <param name="newCardInfo"></param>
        public void ChangedCardInfo(Card oldCardInfo, Card newCardInfo)
        {
            BaseViewNode node;
            lock (NodeDicLock)
            {
                // The node's ObjectInfo is replaced; a change of PersonnelID (bind, unbind or
                // rebind) moves the card in BindRelationDic from the old person to the new one.
                if (CardNodeDic.ContainsKey(oldCardInfo.ID))
                {
                    // The same node object stays in the dictionary, so anything already holding it
                    // sees the new card at once.
                    node = CardNodeDic[oldCardInfo.ID];
                    node.ObjectInfo = newCardInfo;
                    if (oldCardInfo.PersonnelID != newCardInfo.PersonnelID)
                    {
                        RemoveBindingReletion(oldCardInfo);
                        if (newCardInfo.PersonnelID > 0)
                        {
                            AddBindingRelation(newCardInfo);
                        }
                    }
                    // Raised for every change to a cached card, not only for binding changes.
                    OnCardInfoChanged(new CardInfoChangedEventArgs(oldCardInfo, newCardInfo));
                }
            }
        }

        /// <summary>
        /// 添加卡与人员的绑定关系
        /// </summary>
        /// <param name="card"></param>
        public void AddBindingRelation(Card card)
        {
            // Takes no lock itself; the callers in this class call it under NodeDicLock.
            // Duplicates are judged by CardNo, so a second card with the same number is not added
            // to that person's list. The first card for a person creates that person's list.
            if (BindRelationDic.ContainsKey(card.PersonnelID))
            {
                List<Card> cardList = BindRelationDic[card.PersonnelID];
                if (cardList.Find(c => c.CardNo == card.CardNo) == null)
                {
                    BindRelationDic[card.PersonnelID].Add(card);
                }
            }
            else
            {
                BindRelationDic.Add(card.PersonnelID, new List<Card> { card });
            }
        }

        /// <summary>
        /// 删除卡与人员的绑定关系
        /// </summary>
        /// <param name="card"></param>
        public void RemoveBindingReletion(Card card)
        {
            int index;
            // Matches cards by ID rather than CardNo and drops the person's key once the list is
            // empty. For example, if person 7 holds cards with IDs 3 and 4, removing 3 leaves [4],
            // and removing 4 deletes key 7, so GetBindingCardInfo(7) then returns null.
            if (card != null && BindRelationDic.ContainsKey(card.PersonnelID))
            {
                index = BindRelationDic[card.PersonnelID].FindIndex(c => c.ID == card.ID);
                if (index != -1)
                {
                    BindRelationDic[card.PersonnelID].RemoveAt(index);
                }
                if (BindRelationDic[card.PersonnelID].Count == 0)
                {
                    BindRelationDic.Remove(card.PersonnelID);
                }
            }
        }

        /// <summary>
        /// 根据卡ID获取卡模型
        /// </summary>
        /// <param name="cardID"></param>
        /// <returns></returns>
        public BaseViewNode GetCardInfo(int cardID)
        {
            BaseViewNode value = null;
            // Returns null for an unknown ID.
            if (CardNodeDic.ContainsKey(cardID))
            {
                value = CardNodeDic[cardID];
            }
            return value;
        }

        public BaseViewNode GetCardInfo(string cardNo)
        {
            ulong cardNoInt;
            ulong cardNoTem;
            BaseViewNode value = null;
            Card card;
            // Both sides are compared as ulong, so leading zeros do not matter: "00123" matches a
            // card stored as "123". Input that does not parse returns null, and cached cards whose
            // number does not parse are skipped.
            if (ulong.TryParse(cardNo, out cardNoInt))
            {
                // Linear scan over every cached card, returning the first match. The scan holds
                // the node lock, as adds and removes do.
                lock (NodeDicLock)
                {
                    foreach (var item in CardNodeDic)
                    {
                        card = item.Value.ObjectInfo as Card;
                        if (ulong.TryParse(card.CardNo, out cardNoTem) && cardNoTem == cardNoInt)
                        {
                            value = item.Value;
                            break;
                        }
                    }
                }
            }
            return value;
        }

        /// <summary>
        /// 根据人员ID获取已经绑定的卡
        /// </summary>
        /// <param name="personnelID"></param>
        /// <returns></returns>
        public List<Card> GetBindingCardInfo(int personnelID)
        {
            // Returns the stored list itself, so changing it changes the index. Because
            // RemoveBindingReletion deletes emptied lists, a person with no bound cards gives
            // null.
            List<Card> value = null;
            if (BindRelationDic.ContainsKey(personnelID))
            {
                value = BindRelationDic[personnelID];
            }
            return value;
        }
        #endregion



        public event EventHandler<CardInfoEventArgs> CardInfoAdded;

        public event EventHandler<CardInfoEventArgs> CardInfoRemove;

        public event EventHandler<CardInfoChangedEventArgs> CardInfoChanged;

        /// <summary>
        /// All three raisers run handlers synchronously, and their callers in this class invoke
        /// them inside NodeDicLock.
        /// </summary>
        protected virtual void OnCardInfoAdded(CardInfoEventArgs e)
        {
            if (CardInfoAdded != null)
            {
                CardInfoAdded(this, e);
            }
        }

        protected virtual void OnCardInfoRemove(CardInfoEventArgs e)
        {
            if (CardInfoRemove != null)
            {
                CardInfoRemove(this, e);
            }
        }
        protected virtual void OnCardInfoChanged(CardInfoChangedEventArgs e)
        {
            if (CardInfoChanged != null)
            {
                CardInfoChanged(this, e);
            }
        }
    }
}
