/*
 * A bindable record of a user's card: department, name, card number, password and a result text.
 * Each setter stores the value and then raises PropertyChanged with the property's name, even when
 * the value is unchanged. This class does no serialization or database work.
 */
using Selnetix.Comm;
using Selnetix.Language;
using System;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// 用户卡记录
    /// </summary>
    public class UserCardRecord : BaseNotifyPropertyChanged
    {
        /// <summary>
        /// 部门
        /// </summary>
        private string m_Department;
        public string Department
        {
            get
            {
                return this.m_Department;
            }

            set
            {
                m_Department = value;
                // The notification name must match the property name exactly, or bound views will
                // not refresh.
                this.OnPropertyChanged("Department");
            }
        }

        /// <summary>
        /// 姓名
        /// </summary>
        private string m_Name;
        public string Name
        {
            get
            {
                return this.m_Name;
            }

            set
            {
                m_Name = value;
                this.OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// 卡号
        /// </summary>
        private UInt32 m_CardNo;
        public UInt32 CardNo
        {
            get
            {
                return this.m_CardNo;
            }

            set
            {
                m_CardNo = value;
                // The card number is an unsigned 32-bit value, while the password below is 64-bit.
                this.OnPropertyChanged("CardNo");
            }
        }

        /// <summary>
        /// 卡密码
        /// </summary>
        private UInt64 m_Password;
        public UInt64 Password
        {
            get
            {
                return this.m_Password;
            }

            set
            {
                m_Password = value;
                this.OnPropertyChanged("Password");
            }
        }

        /// <summary>
        /// 发布结果
        /// </summary>
        private string m_Result;
        public string Result
        {
            get
            {
                return this.m_Result;
            }

            set
            {
                m_Result = value;
                // Result is plain text that a caller can set after publishing, to show the
                // outcome.
                this.OnPropertyChanged("Result");
            }
        }
    }
}
