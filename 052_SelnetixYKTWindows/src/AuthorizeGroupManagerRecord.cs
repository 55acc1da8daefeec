/*
 * Turns an authorization-group object into a bindable row: Create copies the group name and
 * resolves each door GUID to its device-tree node, and DoorsName and ControllerCount are computed
 * from that resolved list on every read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnetix.Comm;
using Selnetix.CustomControl;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// 授权组管理记录
    /// </summary>
    public class AuthorizeGroupManagerRecord : BaseNotifyPropertyChanged
    {
        #region Properties
        /// <summary>
        /// 当前对象
        /// </summary>
        public AuthorizeGroupManagerObject CurrentObject { get; set; }
        /// <summary>
        /// 授权组名称
        /// </summary>
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; OnPropertyChanged("Name"); }
        }
        /// <summary>
        /// 门列表
        /// </summary>
        public List<BaseViewNode> DoorList
        {
            get { return m_DoorList; }
            set
            {
                // Replacing the list raises notifications for DoorsName and ControllerCount as
                // well, since both are derived from it; adding items to the existing list through
                // Add raises none.
                m_DoorList = value;
                OnPropertyChanged("DoorList");
                OnPropertyChanged("DoorsName");
                OnPropertyChanged("ControllerCount");
            }
        }
        /// <summary>
        /// 门名称
        /// </summary>
        public string DoorsName
        {
            get
            {
                string tmpStr = string.Empty;
                if (DoorList.Count > 0)
                {
                    // For two doors located at A and B this builds "\nA\nB", then drops everything
                    // up to the first line break, giving "A\nB"; an empty list yields an empty
                    // string.
                    DoorList.ToList().ForEach(c =>
                    {
                        tmpStr += string.Format("\n{0}", c.Location);
                    });
                    tmpStr = tmpStr.Substring(tmpStr.IndexOf('\n') + 1);
                }
                return tmpStr;
            }
        }
        /// <summary>
        /// 门数量
        /// </summary>
        public int ControllerCount
        {
            // Counts the resolved door nodes, not the GUIDs held by CurrentObject.
            get { return DoorList.Count; }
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
        /// 门列表
        /// </summary>
        private List<BaseViewNode> m_DoorList;
        /// <summary>
        /// 是否选中
        /// </summary>
        private bool m_IsChecked;
        #endregion

        #region ctor
        /// <summary>
        /// 授权组管理记录
        /// </summary>
        public AuthorizeGroupManagerRecord()
        {
            // Set through the property so DoorList is not null after construction and the derived
            // properties can read Count.
            DoorList = new List<BaseViewNode>();
        }
        #endregion

        #region method
        /// <summary>
        /// 创建授权组管理记录
        /// </summary>
        /// <param name="groupObj">授权组管理对象</param>
        /// <returns></returns>
        public static AuthorizeGroupManagerRecord Create(AuthorizeGroupManagerObject groupObj)
        {
            AuthorizeGroupManagerRecord record = new AuthorizeGroupManagerRecord();
            record.CurrentObject = groupObj;
            record.Name = groupObj.Name;
            // GUIDs the device tree does not know are skipped, so a group with three GUIDs of
            // which one is unknown shows a ControllerCount of 2.
            foreach (IdentityGUID item in groupObj.DoorList)
            {
                BaseViewNode node = DeviceTreeHelper.Single.GetNode(item);
                if (node != null)
                {
                    record.DoorList.Add(node);
                }
            }
            return record;
        }
        #endregion
    }
}
