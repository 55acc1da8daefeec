/*
 * Keeps an in-memory index of card tree nodes, keyed by service ID and then card ID, and a second
 * index of card bindings, keyed by service ID and then personnel ID, both reached through one
 * lazily created shared instance. Adding, removing and changing nodes updates the node index under
 * a lock and raises the matching event. The binding index is built from the node index on its
 * first read. After that it changes only through AddBindingRelation and RemoveBindingReletion, not
 * through the node methods. Lookups read both indexes without taking the lock.
 */
using System;
using System.Collections.Generic;
using Selnetix.Cloud.Protocol;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.YKT.Protocol;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// 卡片信息处理类
    /// </summary>
    public class LKCardHelper
    {
        public event EventHandler<CardInfoEventArgs> CardInfoAdded;
        public event EventHandler<CardInfoEventArgs> CardInfoRemove;
        public event EventHandler<CardInfoChangedEventArgs> CardInfoChanged;
        /// <summary>
        /// Taken only by AddCardInfo, RemoveCardInfo and ChangedCardInfo; the lookups and the
        /// binding methods read and write without it.
        /// </summary>
        private object NodeDicLock = new object();
        private static LKCardHelper m_Single;
        public static LKCardHelper Single
        {
            get
            {
                // The first read creates the instance with an empty node dictionary, and later
                // reads return that same object.
                if (m_Single == null)
                {
                    m_Single = new LKCardHelper();
                    m_Single.CardNodeDic = new Dictionary<int, Dictionary<int, BaseViewNode>>();
                }
                return m_Single;
            }
        }

        /// <summary>
        /// 保存当前树中的卡片节点，按照服务编号和卡片编号存储树节点 
        /// CardNodeDic[key0][key1]==[服务编号][卡片编号]
        /// </summary>
        public Dictionary<int, Dictionary<int, BaseViewNode>> CardNodeDic { get; set; }

        /// <summary>
        /// Stays null until BindRelationDic is first read, which builds it from the node index.
        /// </summary>
        private Dictionary<int, Dictionary<int, Card>> m_BindRelationDic = null;
        /// <summary>
        /// 保存当前绑定关系
        /// [服务编号][人员编号]=[卡片]
        /// </summary>
        public Dictionary<int, Dictionary<int, Card>> BindRelationDic
        {
            get
            {
                //第一次获取时初始化绑定关系
                if (m_BindRelationDic == null && CardNodeDic != null)
                {
                    m_BindRelationDic = new Dictionary<int, Dictionary<int, Card>>();
                    foreach (var item in CardNodeDic)
                    {
                        Dictionary<int, Card> bindingDic = new Dictionary<int, Card>();
                        foreach (var cardnode in item.Value)
                        {
                            // Each stored node's ObjectInfo is expected to be a Card, because the
                            // PersonnelID read below is not null-checked.
                            Card card = cardnode.Value.ObjectInfo as Card;
                            // A PersonnelID of 0 or less counts as unbound. If two cards in one
                            // service share a person, the first one enumerated wins; for example,
                            // cards 3 and 5 both with person 7 give [service][7] = whichever comes
                            // first.
                            if (card.PersonnelID > 0 && !bindingDic.ContainsKey(card.PersonnelID))
                            {
                                bindingDic.Add(card.PersonnelID, card);
                            }
                        }
                        if (!m_BindRelationDic.ContainsKey(item.Key))
                        {
                            m_BindRelationDic.Add(item.Key, bindingDic);
                        }
                    }
                }
                return m_BindRelationDic;
            }
        }

        public void AddCardInfo(BaseViewNode node)
        {
            lock (NodeDicLock)
            {
                Dictionary<int, BaseViewNode> cardDic;
                IdentityGUID id = node.Identity;
                // Nodes with a non-positive identity ID are dropped silently, with no event.
                if (id.ID <= 0)
                {
                    return;
                }
                // The inner key is ObjectInfo.ID, while RemoveCardInfo looks up by Identity.ID, so
                // a node can only be removed when the two IDs are equal.
                if (CardNodeDic.TryGetValue(node.Identity.ServiceID, out cardDic))
                {
                    if (!cardDic.ContainsKey(node.ObjectInfo.ID))
                    {
                        cardDic.Add(node.ObjectInfo.ID, node);
                    }
                }
                else
                {
                    cardDic = new Dictionary<int, BaseViewNode>();
                    cardDic.Add(node.ObjectInfo.ID, node);
                    CardNodeDic.Add(node.Identity.ServiceID, cardDic);
                }
                // Raised even when a node with the same card ID was already present and this one
                // was skipped. Handlers run while NodeDicLock is held.
                OnCardInfoAdded(new CardInfoEventArgs(node.ObjectInfo as Card));
            }
        }

        public void RemoveCardInfo(IdentityGUID identity)
        {
            lock (NodeDicLock)
            {
                Dictionary<int, BaseViewNode> cardDic;
                if (CardNodeDic.TryGetValue(identity.ServiceID, out cardDic))
                {
                    if (cardDic.ContainsKey(identity.ID))
                    {
                        // Raised before the entry is removed, so handlers still find the card in
                        // CardNodeDic.
                        OnCardInfoRemove(new CardInfoEventArgs(CardNodeDic[identity.ServiceID][identity.ID].ObjectInfo as Card));
                        CardNodeDic[identity.ServiceID].Remove(identity.ID);
                    }
                }
            }
        }

        /// <summary>
        /// 变更卡片信息
        /// </summary>
        /// <param name="oldCardInfo">原卡片信息</param>
        /// <param name="newCardInfo">新卡片信息</param>
        public void ChangedCardInfo(Card oldCardInfo, Card newCardInfo)
        {
            lock (NodeDicLock)
            {
                BaseViewNode node;
                // The node keeps its old key, so if newCardInfo has a different ID or ServiceID,
                // later lookups must still use the old pair.
                if (CardNodeDic.ContainsKey(oldCardInfo.ServiceID) && CardNodeDic[oldCardInfo.ServiceID].ContainsKey(oldCardInfo.ID))
                {
                    node = CardNodeDic[oldCardInfo.ServiceID][oldCardInfo.ID];
                    node.ObjectInfo = newCardInfo;// 此处不能通过修改值进行同步，新旧对象的属性很有可能不一样。
                    OnCardInfoChanged(new CardInfoChangedEventArgs(oldCardInfo, newCardInfo));
                }
            }
        }

        #region 根据人员信息查找是否绑定卡片
        /// <summary>
        /// 增加人员与卡片的绑定信息
        /// </summary>
        /// <param name="card"></param>
        public void AddBindingRelation(Card card)
        {
            // An existing binding for this person is overwritten. Otherwise the service bucket is
            // created if missing and the card is added. Reading BindRelationDic here builds the
            // snapshot first if it does not exist yet.
            if (BindRelationDic.ContainsKey(card.ServiceID) && BindRelationDic[card.ServiceID].ContainsKey(card.PersonnelID))
            {
                BindRelationDic[card.ServiceID][card.PersonnelID] = card;
            }
            else
            {
                if (!BindRelationDic.ContainsKey(card.ServiceID))
                {
                    BindRelationDic.Add(card.ServiceID, new Dictionary<int, Card>());
                }
                BindRelationDic[card.ServiceID].Add(card.PersonnelID, card);
            }
        }
        /// <summary>
        /// 移除人员与卡片的绑定信息
        /// </summary>
        /// <param name="card"></param>
        public void RemoveBindingReletion(Card card)
        {
            // A null card is ignored. The entry is removed by person alone, whichever card is
            // currently stored for that person.
            if (card != null && BindRelationDic.ContainsKey(card.ServiceID) && BindRelationDic[card.ServiceID].ContainsKey(card.PersonnelID))
            {
                BindRelationDic[card.ServiceID].Remove(card.PersonnelID);
            }
        }
        #endregion

        #region 根据卡片编号和服务编号查找
        /// <summary>
        /// 根据卡片编号和服务编号查找卡片是否存在
        /// </summary>
        /// <param name="cardID"></param>
        /// <param name="serviceID"></param>
        /// <returns></returns>
        public BaseViewNode GetCardInfo(int cardID, int serviceID)
        {
            BaseViewNode card = null;
            // Returns null when either the service or the card ID is missing.
            if (CardNodeDic.ContainsKey(serviceID) && CardNodeDic[serviceID].ContainsKey(cardID))
            {
                return CardNodeDic[serviceID][cardID];
            }
            return card;
        }

        /// <summary>
        /// 根据卡号和服务编号查找卡片是否存在
        /// </summary>
        /// <param name="cardNo"></param>
        /// <param name="serviceID"></param>
        /// <returns></returns>
        public BaseViewNode GetCardInfo(string cardNo, int serviceID)
        {
            BaseViewNode card = null;
            if (CardNodeDic.ContainsKey(serviceID))
            {
                // Linear scan of the service's cards, returning the first node whose card number
                // matches exactly; null when none match or the service is unknown.
                foreach (var item in CardNodeDic[serviceID])
                {
                    Card cardInfo = item.Value.ObjectInfo as Card;
                    if (cardInfo.CardNo == cardNo)
                    {
                        return item.Value;
                    }
                }
            }
            return card;
        }
        #endregion

        /// <summary>
        /// 通过人员编号与服务编号获取绑定的卡片信息
        /// </summary>
        /// <param name="personnelID"></param>
        /// <param name="serviceID"></param>
        /// <returns></returns>
        public Card GetBindingCardInfo(int personnelID, int serviceID)
        {
            Card card = null;
            if (BindRelationDic.ContainsKey(serviceID))
            {
                LKPersonnelTreeHelper.Single.GetNode(personnelID, serviceID);
                // Returns null when the person has no binding in that service.
                if (BindRelationDic[serviceID].ContainsKey(personnelID))
                {
                    card = BindRelationDic[serviceID][personnelID];
                }
            }
            return card;
        }
        /// <summary>
        /// Handlers run synchronously on the caller's thread. The add, remove and change paths call
        /// these inside NodeDicLock, so a handler that calls back into those methods on another
        /// thread would wait for the lock.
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
