/*
 * Defines a bindable row for one person in attendance binding. It carries name, card number,
 * department, portrait, a checked flag, a set of door identities and a list of door location
 * strings. Both collections are created in the constructor, so they are non-null unless replaced.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Media;

using Selnetix.Comm;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Windows
{
	/// <summary>
	/// Only the display properties call OnPropertyChanged. DoorGuidList and PersonnelID are plain
	/// auto-properties, so changing them signals nothing.
	/// </summary>
	public class AttendanceBindingRecord : BaseNotifyPropertyChanged
    {
        /// <summary>
        /// 是否选中
        /// </summary>
        private bool m_IsChecked;

        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsChecked
        {
            get
            {
                return this.m_IsChecked;
            }
            set
            {
                this.m_IsChecked = value;
                this.OnPropertyChanged("IsChecked");
            }
        }
        /// <summary>
        /// 门集合
        /// </summary>
        public HashSet<IdentityGUID> DoorGuidList { get; set; }
        /// <summary>
        /// 人员ID
        /// </summary>
        public int PersonnelID { get; set; }
        /// <summary>
        /// 人员姓名
        /// </summary>
        private string m_PerName;
        /// <summary>
        /// 人员姓名
        /// </summary>
        public string PerName
        {
            get { return this.m_PerName; }
            set { this.m_PerName = value; this.OnPropertyChanged("PerName"); }
        }
        /// <summary>
        /// 卡号
        /// </summary>
        private string m_CardNo;
        /// <summary>
        /// 卡号
        /// </summary>
        public string CardNo
        {
            get { return this.m_CardNo; }
            set { this.m_CardNo = value; this.OnPropertyChanged("CardNo"); }
        }
        /// <summary>
        /// 部门
        /// </summary>
        private string m_Department;
        /// <summary>
        /// 部门
        /// </summary>
        public string Department
        {
            get { return this.m_Department; }
            set { this.m_Department = value; this.OnPropertyChanged("Department"); }
        }

        /// <summary>
        /// 门列表
        /// </summary>
        private ObservableCollection<string> m_LocationList;
        public ObservableCollection<string> LocationList
        {
            get
            {
                return this.m_LocationList;
            }
            set
            {
                this.m_LocationList = value;
                this.OnPropertyChanged("LocationList");
            }
        }

        /// <summary>
        /// 头像
        /// </summary>
        private ImageSource m_HeadPortrait;
        /// <summary>
        /// 头像
        /// </summary>
        public ImageSource HeadPortrait
        {
            get { return m_HeadPortrait; }
            set
            {
                m_HeadPortrait = value;
                OnPropertyChanged("HeadPortrait");
            }
        }

        public AttendanceBindingRecord()
        {
            // LocationList holds display strings and is separate from DoorGuidList; nothing here
            // keeps the two in step.
            this.LocationList = new ObservableCollection<string>();
            // A HashSet, so a door identity that IdentityGUID's equality treats as a duplicate is
            // not stored twice.
            this.DoorGuidList = new HashSet<IdentityGUID>();
        }
    }
}
