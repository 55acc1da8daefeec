using System;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// 单个门泳道刷卡信息事件参数类
    /// </summary>
    public class CardInfoEventArgs : EventArgs
    {
        /// <summary>
        /// 刷卡的卡号
        /// </summary>
        Card m_CardInfo;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="card"></param>
        public CardInfoEventArgs(Card card)
        {
            // The card may be null; nothing here checks it.
            m_CardInfo = card;
        }

        /// <summary>
        /// 刷卡的卡号
        /// </summary>
        public Card CardInfo
        {
            get { return m_CardInfo; }
            set { m_CardInfo = value; }
        }
    }

    /// <summary>
    /// 单个门泳道刷卡信息发生改变的事件参数类
    /// </summary>
    public class CardInfoChangedEventArgs : EventArgs
    {
        /// <summary>
        /// 卡信息
        /// </summary>
        Card m_OldInfo;

        /// <summary>
        /// 卡信息
        /// </summary>
        Card m_NewInfo;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="oldCard"></param>
        /// <param name="newCard"></param>
        public CardInfoChangedEventArgs(Card oldCard, Card newCard)
        {
            // Goes through the properties so the stored fields are the same ones the getters
            // return.
            OldCardInfo = oldCard;
            NewCardInfo = newCard;
        }

        /// <summary>
        /// 旧卡信息
        /// </summary>
        public Card OldCardInfo
        {
            get { return m_OldInfo; }
            set { m_OldInfo = value; }
        }

        /// <summary>
        /// 新卡信息
        /// </summary>
        public Card NewCardInfo
        {
            get { return m_NewInfo; }
            set { m_NewInfo = value; }
        }
    }

    /// <summary>
    /// 单个门泳道刷卡状态信息事件参数类
    /// </summary>
    public class SwingCardInfoEventArgs : EventArgs
    {
        /// <summary>
        /// 目标设备
        /// </summary>
        MJNetDevice m_MJDevice;

        /// <summary>
        /// 门Guid
        /// </summary>
        IdentityGUID m_DoorGuid;

        /// <summary>
        /// 刷卡、出门请求的状态
        /// </summary>
        SwingCardInfo m_EventInfo;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="dev"></param>
        /// <param name="doorGuid"></param>
        /// <param name="swingCardInfo"></param>
        public SwingCardInfoEventArgs(MJNetDevice dev, IdentityGUID doorGuid, SwingCardInfo swingCardInfo)
        {
            MJDevice = dev;
            DoorGuid = doorGuid;
            // The swing-card state is exposed as ActualTimeState, not under its parameter name.
            ActualTimeState = swingCardInfo;
        }

        /// <summary>
        /// 目标设备
        /// </summary>
        public MJNetDevice MJDevice
        {
            get
            {
                return m_MJDevice;
            }
            set
            {
                m_MJDevice = value;
            }
        }

        /// <summary>
        /// 门上Guid
        /// </summary>
        public IdentityGUID DoorGuid
        {
            get
            {
                return m_DoorGuid;
            }
            set
            {
                m_DoorGuid = value;
            }
        }

        /// <summary>
        /// 刷卡、出门请求的状态
        /// </summary>
        public SwingCardInfo ActualTimeState
        {
            get
            {
                return m_EventInfo;
            }
            set
            {
                m_EventInfo = value;
            }
        }
    }
}
