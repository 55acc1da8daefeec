/*
 * Builds one bindable row per personnel node for an authorization list, holding the person's name,
 * a checkbox state and how many faces, fingerprints, cards and palm-vein entries the person has.
 * CreateRecordList reads each node's Personnel object and asks the card helper for the cards bound
 * to that person's ID. Rows come out in the order of the input nodes.
 */
using System;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.CustomControl;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// 授权人员记录
    /// </summary>
    public class AuthorizePersonnelRecord : BaseNotifyPropertyChanged
    {
        #region Properties
        /// <summary>
        /// 当前人员
        /// </summary>
        public Personnel CurrentPersonnel { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; OnPropertyChanged("Name"); }
        }
        /// <summary>
        /// 人脸数量
        /// </summary>
        public int FaceCount
        {
            get { return m_FaceCount; }
            set { m_FaceCount = value; OnPropertyChanged("FaceCount"); }
        }
        /// <summary>
        /// 指纹数量
        /// </summary>
        public int FingerCount
        {
            get { return m_FingerCount; }
            set { m_FingerCount = value; OnPropertyChanged("FingerCount"); }
        }
        /// <summary>
        /// 卡数量
        /// </summary>
        public int CardCount
        {
            get { return m_CardCount; }
            set { m_CardCount = value; OnPropertyChanged("CardCount"); }
        }
        /// <summary>
        /// 掌静脉数量
        /// </summary>
        public int PalmveinCount
        {
            get { return m_PalmveinCount; }
            set { m_PalmveinCount = value; OnPropertyChanged("PalmveinCount"); }
        }
        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsChecked
        {
            get { return m_IsChecked; }
            set { m_IsChecked = value; OnPropertyChanged("IsChecked"); }
        }
        #endregion

        #region fields
        /// <summary>
        /// 名称
        /// </summary>
        private string m_Name;
        /// <summary>
        /// 人脸数量
        /// </summary>
        private int m_FaceCount;
        /// <summary>
        /// 指纹数量
        /// </summary>
        private int m_FingerCount;
        /// <summary>
        /// 卡数量
        /// </summary>
        private int m_CardCount;
        /// <summary>
        /// 掌静脉数量
        /// </summary>
        private int m_PalmveinCount;
        /// <summary>
        /// 是否选中
        /// </summary>
        private bool m_IsChecked;
        #endregion

        #region Fmw
        /// <summary>
        /// 创建授权人员记录列表
        /// </summary>
        /// <param name="personnelNodeList">人员节点列表</param>
        /// <returns></returns>
        public static List<AuthorizePersonnelRecord> CreateRecordList(List<BaseViewNode> personnelNodeList)
        {
            List<AuthorizePersonnelRecord> recordList = null;
            // Null or empty input returns null rather than an empty list, so callers must check
            // for null.
            if (personnelNodeList != null && personnelNodeList.Count > 0)
            {
                recordList = new List<AuthorizePersonnelRecord>();
                int index = 0;
                foreach (BaseViewNode node in personnelNodeList)
                {
                    index++;
                    AuthorizePersonnelRecord record = new AuthorizePersonnelRecord();
                    // Each node's ObjectInfo is expected to hold a Personnel; the values below are
                    // read from it directly.
                    Personnel p = node.ObjectInfo as Personnel;
                    // Cards come from the card helper's binding lookup by personnel ID, not from
                    // the node itself.
                    List<Card> cards = CardHelper.Single.GetBindingCardInfo(p.ID);
                    record.Name = p.Name;
                    // The face count is a flag rather than a tally: 1 when face recognition is
                    // enabled for the person, else 0.
                    record.FaceCount = p.UseFaceRecognition ? 1 : 0;
                    // Card, fingerprint and palm-vein counts fall back to 0 when the lookup result
                    // or the data list is null; with two bound cards CardCount is 2.
                    record.CardCount = cards != null ? cards.Count : 0;
                    record.FingerCount = p.FingerData != null ? p.FingerData.Count : 0;
                    // The Personnel object is kept on the row so later steps can reach the full
                    // record behind it.
                    record.CurrentPersonnel = p;
                    record.PalmveinCount = p.PalmveinData != null ? p.PalmveinData.Count : 0;
                    recordList.Add(record);
                }
            }
            return recordList;
        }
        #endregion
    }
}
