/*
 * Keeps a process-wide cache of card view nodes keyed by card ID, plus a per-person index of bound
 * cards that is derived from it. The index is built lazily from the node cache on first access and
 * is then kept in step incrementally by the add, remove and change methods as cards are bound,
 * unbound or rebound. Changes to the node cache run under one lock object, while the lookup
 * methods read both dictionaries without taking it. Card creation is handed to the personnel tree,
 * and its result is passed back through a callback.
 */
using Selnetix.Comm;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using System;
using System.Collections.Generic;
using System.Windows;

namespace Selnetix.YKT.Handler
{
    /// <summary>
    /// Access goes through the lazily created Single instance, whose getter also creates the empty
    /// card node dictionary.
    /// </summary>
    public class CardHelper
    {

        /// <summary>
        /// 全局唯一
        /// </summary>
        private static CardHelper m_Single;
        /// <summary>
        /// 全局唯一
        /// </summary>
        public static CardHelper Single
        {
            get
            {
                if (m_Single == null)
                {
                    m_Single = new CardHelper();
                    m_Single.CardNodeDic = new Dictionary<int, BaseViewNode>();
                }
                return m_Single;
            }
        }

        /// <summary>
        /// Card view nodes keyed by the card object's ID; each node's ObjectInfo is expected to be
        /// a Card.
        /// </summary>
        public Dictionary<int, BaseViewNode> CardNodeDic { get; set; }

        /// <summary>
        /// Lazily built from CardNodeDic and then maintained incrementally; maps PersonnelID to
        /// that person's bound cards.
        /// </summary>
        private Dictionary<int, List<Card>> m_BindRelationDic;

        public Dictionary<int, List<Card>> BindRelationDic
        {
            get
            {
                // Built only once: after the first access, later replacement of CardNodeDic does
                // not rebuild this index. Cards with PersonnelID 0 or less are treated as unbound
                // and skipped.
                if (m_BindRelationDic == null && CardNodeDic != null)
                {
                    m_BindRelationDic = new Dictionary<int, List<Card>>();
                    Card cardInfo;
                    foreach (var item in CardNodeDic)
                    {
                        cardInfo = item.Value.ObjectInfo as Card;
                        if (cardInfo.PersonnelID > 0)
                        {
                            if (!m_BindRelationDic.ContainsKey(cardInfo.PersonnelID))
                            {
                                m_BindRelationDic.Add(cardInfo.PersonnelID,
                                                        new List<Card>() { cardInfo });
                            }
                            else
                            {
                                m_BindRelationDic[cardInfo.PersonnelID].Add(cardInfo);
                            }
                        }
                    }
                }
                return m_BindRelationDic;
            }
        }

        /// <summary>
        /// 新建一个卡对象
        /// </summary>
        /// <param name="card"></param>
        /// <param name="resultAction"></param>
        public void CreateCardObject(Card card, Action<YKTResultCode, BaseObject> resultAction)
        {
            // The result code and created entity are forwarded unchanged; CardNodeDic is not
            // updated here, so the node must be added separately through AddCardInfo.
            PersonnelTree.Single.CreateObject(new IdentityGUID(ObjectType.CardManager, 1, 0),
                                              card,
                                              (createResultCode, createEntity) =>
                                              {
                                                  resultAction(createResultCode, createEntity);
                                              });
        }


        /// <summary>
        /// 添加卡节点
        /// </summary>
        /// <param name="node"></param>
        public void AddCardInfo(BaseViewNode node)
        {
            lock (NodeDicLock)
            {
                // A card ID already present is ignored, so the first node registered for an ID is
                // kept.
                if (!CardNodeDic.ContainsKey(node.ObjectInfo.ID))
                {
                    CardNodeDic.Add(node.ObjectInfo.ID, node);

                    //如果绑定了人，则添加绑定关系
                    Card card = node.ObjectInfo as Card;
                    // If this is the first access to BindRelationDic, the index is built from
                    // CardNodeDic, which already holds this card; AddBindingRelation then finds
                    // the same CardNo and does not add it twice.
                    if (card.PersonnelID > 0)
                    {
                        //添加绑定记录
                        AddBindingRelation(card);
                    }
                }
            }
        }

        /// <summary>
        /// 删除卡节点
        /// </summary>
        /// <param name="identity"></param>
        public void RemoveCardInfo(IdentityGUID identity)
        {
            lock (NodeDicLock)
            {
                if (CardNodeDic.ContainsKey(identity.ID))
                {
                    // The node is read before removal so that the card's PersonnelID is still
                    // available for unbinding.
                    var cardInfo = GetCardInfo(identity.ID);
                    CardNodeDic.Remove(identity.ID);

                    if (cardInfo != null)
                    {
                        RemoveBindingReletion(cardInfo.ObjectInfo as Card);
                    }
                }
            }
        }

        /// <summary>
        /// 更新卡
        /// </summary>
        /// <param name="oldCardInfo"></param>
        /// <param name="newCardInfo"></param>
        public void ChangedCardInfo(Card oldCardInfo, Card newCardInfo)
        {

            lock (NodeDicLock)
            {
                if (CardNodeDic.ContainsKey(oldCardInfo.ID))
                {
                    BaseViewNode node = CardNodeDic[oldCardInfo.ID];

                    // The existing node object is kept and only its payload is swapped, so
                    // references to the node held elsewhere stay valid.
                    node.ObjectInfo = newCardInfo;

                    // Bind, unbind and rebind transitions are handled; moving a card straight from
                    // one person to another lists it under the new person and not the old
                    // one.
                    if (oldCardInfo.PersonnelID != default(int) && newCardInfo.PersonnelID == default(int))//解绑
                    {
                        RemoveBindingReletion(oldCardInfo);
                    }
                    else if (oldCardInfo.PersonnelID == default(int) && newCardInfo.PersonnelID != default(int))//绑定
                    {
                        AddBindingRelation(newCardInfo);
                    }
                    else if (oldCardInfo.PersonnelID != default(int) && newCardInfo.PersonnelID != default(int) && oldCardInfo.PersonnelID != newCardInfo.PersonnelID)//换绑
                    {
                        RemoveBindingReletion(oldCardInfo);
                        AddBindingRelation(newCardInfo);
                    }
                }
            }
        }

        /// <summary>
        /// 添加绑定关系（可根据人对象ID查找对应卡对象集合）
        /// </summary>
        /// <param name="card"></param>
        public void AddBindingRelation(Card card)
        {
            // For example, cards 7 and 9 bound to person 5 give the entry 5 → [card 7, card 9]. A
            // second card with an existing CardNo is not added for that person.
            if (BindRelationDic.ContainsKey(card.PersonnelID))
            {
                //卡号和人绑定之后再修改卡号，此卡拥有两条绑定记录，先查询不存在再添加
                if (BindRelationDic[card.PersonnelID].Find(c => c.CardNo == card.CardNo) == null)
                {
                    BindRelationDic[card.PersonnelID].Add(card);
                }
            }
            else
            {
                BindRelationDic.Add(card.PersonnelID, new List<Card>() { card });
            }
        }

        /// <summary>
        /// 移除绑定关系（可根据人对象ID查找对应卡对象集合）
        /// </summary>
        /// <param name="card"></param>
        public void RemoveBindingReletion(Card card)
        {
            // Entries are matched by card ID, not by card number. A person's key is dropped once
            // their list is empty, so these methods keep a key only while it has at least one
            // card.
            if (card != null && BindRelationDic.ContainsKey(card.PersonnelID))
            {
                int removeIndex = BindRelationDic[card.PersonnelID].FindIndex(c => c.ID == card.ID);
                if (removeIndex != -1)
                {
                    BindRelationDic[card.PersonnelID].RemoveAt(removeIndex);
                }

                if (BindRelationDic[card.PersonnelID].Count == 0)
                {
                    BindRelationDic.Remove(card.PersonnelID);
                }
            }

        }

        /// <summary>
        /// 根据卡ID获取卡对象
        /// </summary>
        /// <param name="cardID"></param>
        /// <returns></returns>
        public BaseViewNode GetCardInfo(int cardID)
        {
            // Returns null when the ID is unknown.
            BaseViewNode cardInfo = null;
            if (CardNodeDic.ContainsKey(cardID))
            {
                return CardNodeDic[cardID];
            }
            return cardInfo;
        }

        /// <summary>
        /// 根据个人编号获取绑定的卡对象
        /// </summary>
        /// <param name="personnelCode"></param>
        /// <returns></returns>
        public List<Card> GetBindingCardInfo(string personnelCode)
        {
            List<Card> cardInfos = null;
            // The person is resolved by code through the personnel tree. The stored list itself is
            // returned, not a copy, or null when the person is unknown or has no bound cards.
            var personnel = PersonnelTree.Single.GetNode(personnelCode);
            if (personnel != null && BindRelationDic.ContainsKey(personnel.ObjectInfo.ID))
            {
                cardInfos = BindRelationDic[personnel.ObjectInfo.ID];
            }
            return cardInfos;
        }


        /// <summary>
        /// 根据卡号获取卡对象
        /// </summary>
        /// <param name="cardNo"></param>
        /// <returns></returns>
        public BaseViewNode GetCardInfo(string cardNo)
        {
            BaseViewNode cardInfo = null;

            ulong cardNoNums;
            // Numbers are compared as unsigned integers, so "00123" matches a stored "123". Input
            // that does not parse returns null, and stored card numbers that do not parse never
            // match. The first match in dictionary order is returned.
            if (ulong.TryParse(cardNo, out cardNoNums))
            {
                foreach (var item in CardNodeDic)
                {
                    var card = item.Value.ObjectInfo as Card;
                    ulong nums;
                    if (ulong.TryParse(card.CardNo, out nums) && nums == cardNoNums)
                    {
                        return item.Value;
                    }
                }
            }
            return cardInfo;
        }

        /// <summary>
        /// 根据个人ID获取绑定的卡对象
        /// </summary>
        /// <param name="personnelID"></param>
        /// <returns></returns>
        public List<Card> GetBindingCardInfo(int personnelID)
        {
            // Returns the live list held in BindRelationDic, or null when the ID has no bound
            // cards.
            List<Card> cardInfos = null;
            var personnel = PersonnelTree.Single.GetNode(personnelID);
            if (BindRelationDic.ContainsKey(personnelID))
            {
                cardInfos = BindRelationDic[personnelID];
            }
            return cardInfos;
        }

        /// <summary>
        /// Guards the mutating methods on CardNodeDic and the binding updates they make.
        /// </summary>
        private object NodeDicLock = new object();
    }
}
