/*
 * Holds one privilege type with a display name and four switches (browse, add, delete, modify),
 * each starting as true, and notifies bindings of every change through the base class. Each switch
 * setter also announces Result, so any view bound to the combined value recomputes it whenever a
 * single switch flips. Result folds the four switches into one PrivilegeTag flag set on each read.
 */
using System;
using Selnetix.Comm;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// 权限类型记录
    /// </summary>
    public class PrivilegeTypeRecord : BaseNotifyPropertyChanged
    {
        /// <summary>
        /// 权限类型
        /// </summary>
        public PrivilegeType Type { get; set; }

        /// <summary>
        /// 权限类型名称
        /// </summary>
        private string m_Name;
        public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                m_Name = value;
                // Only Name is announced here, because the name plays no part in Result.
                OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// 浏览权限
        /// </summary>
        private bool m_Browse=true;
        public bool Browse
        {
            get
            {
                return m_Browse;
            }
            set
            {
                m_Browse = value;
                OnPropertyChanged("Browse");
                // Result has no field or setter of its own, so each switch setter must raise its
                // notification; without it, bound views keep showing the old combined value.
                OnPropertyChanged("Result");
            }
        }

        /// <summary>
        /// 添加权限
        /// </summary>
        private bool m_Add = true;
        public bool Add
        {
            get
            {
                return m_Add;
            }
            set
            {
                m_Add = value;
                OnPropertyChanged("Add");
                OnPropertyChanged("Result");
            }
        }

        /// <summary>
        /// 删除权限
        /// </summary>
        private bool m_Delete = true;
        public bool Delete
        {
            get
            {
                return m_Delete;
            }
            set
            {
                m_Delete = value;
                OnPropertyChanged("Delete");
                OnPropertyChanged("Result");
            }
        }

        /// <summary>
        /// 修改权限
        /// </summary>
        private bool m_Modify = true;
        public bool Modify
        {
            get
            {
                return m_Modify;
            }
            set
            {
                m_Modify = value;
                OnPropertyChanged("Modify");
                OnPropertyChanged("Result");
            }
        }

        /// <summary>
        /// 计算结果
        /// </summary>
        public PrivilegeTag Result
        {
            get
            {
                // Starts from None and adds one bit for each switch that is true; for example,
                // Browse and Modify true with Add and Delete false yields Browse | Modify.
                PrivilegeTag res = PrivilegeTag.None;
                if (Browse)
                {
                    res |= PrivilegeTag.Browse;
                }
                else
                {
                    // A false switch clears its bit, so that bit never appears in the result.
                    res &= (~PrivilegeTag.Browse);
                }
                if (Add)
                {
                    res |= PrivilegeTag.Add;
                }
                else
                {
                    res &= (~PrivilegeTag.Add);
                }
                if (Delete)
                {
                    res |= PrivilegeTag.Delete;
                }
                else
                {
                    res &= (~PrivilegeTag.Delete);
                }
                if (Modify)
                {
                    res |= PrivilegeTag.Modify;
                }
                else
                {
                    res &= (~PrivilegeTag.Modify);
                }
                // The value is rebuilt from the four switches on every read and never stored.
                return res;
            }
        }
    }
}
