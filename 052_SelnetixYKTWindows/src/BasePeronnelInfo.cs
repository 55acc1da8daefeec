/*
 * Holds a person's display details (name, card number, department and job) as bindable properties,
 * and each setter raises a change notification so bound views refresh. Init fills these from a
 * Personnel object. It looks up the person's first bound card and their node in the personnel tree
 * to find the department.
 */
using System;
using Selnetix.Comm;
using Selnetix.CustomControl;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Windows
{
    public class BasePeronnelInfo : BaseNotifyPropertyChanged
    {
        /// <summary>
        /// Name, Department and Job start as a dash placeholder, which a view shows until Init
        /// assigns a value; CardNo starts null.
        /// </summary>
        private string m_Name = "——";
        /// <summary>
        /// 姓名
        /// </summary>
        public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                m_Name = value;
                this.OnPropertyChanged("Name");
            }
        }

        private string m_CardNo;
        /// <summary>
        /// 卡号
        /// </summary>
        public string CardNo
        {
            get
            {
                return m_CardNo;
            }
            set
            {
                m_CardNo = value;
                this.OnPropertyChanged("CardNo");
            }
        }

        private string m_Department = "——";
        /// <summary>
        /// 部门
        /// </summary>
        public string Department
        {
            get
            {
                return m_Department;
            }
            set
            {
                m_Department = value;
                this.OnPropertyChanged("Department");
            }
        }


        private string m_Job = "——";

        /// <summary>
        /// 职位
        /// </summary>
        public string Job
        {
            get
            {
                return m_Job;
            }
            set
            {
                m_Job = value;
                this.OnPropertyChanged("Job");
            }
        }

        /// <summary>
        /// Does nothing when personnel is null. Name is always copied. Card number, department and
        /// job are set only when at least one bound card exists, so a person without a card keeps
        /// the placeholders for those fields.
        /// </summary>
        public void Init(Personnel personnel)
        {
            if (personnel==null)
            {
                return;
            }

            this.Name = personnel.Name;
            var card = CardHelper.Single.GetBindingCardInfo(personnel.ID);

            if (card!=null && card.Count>0)
            {
                // Only the first card in the list is shown.
                this.CardNo = card[0].CardNo;
                var node = PersonnelTreeHelper.Single.GetNode(personnel.ID);

                // The department is the name of the node's parent in the personnel tree; with no
                // node or no parent the placeholder remains.
                if (node!=null && node.Parent!=null)
                {
                    this.Department = node.Parent.NodeName;
                }

                this.Job = personnel.Job;
            }
        }
    }
}
