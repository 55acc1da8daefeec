/*
 * Row model for one client session in the connection browser, holding the remote IP, the
 * operator's account name and the login time. Create fills it from a session and returns null when
 * the session has no current operator.
 */
using Selnetix.Comm;
using Selnetix.Communication;
using Selnetix.YKT.Protocol;
using System;

namespace Selnetix.YKT.Service
{
    public class ClientInfoRecord : BaseNotifyPropertyChanged
    {
        public ClientInfoRecord()
        {
            // This default is replaced with the session's own login time when the record comes
            // from Create.
            this.LoginTime = DateTime.Now;
        }

        public YKTCommunication Comm { get; set; }

        private string m_IP;
        public string IP
        {
            get
            {
                return m_IP;
            }
            set
            {
                m_IP = value;
                OnPropertyChanged("IP");
            }
        }


        private string m_Account;
        public string Account
        {
            get
            {
                return m_Account;
            }
            set
            {
                m_Account = value;
                OnPropertyChanged("Account");
            }
        }

        private DateTime m_LoginTime;
        public DateTime LoginTime
        {
            get
            {
                return m_LoginTime;
            }
            set
            {
                m_LoginTime = value;
                OnPropertyChanged("LoginTime");
                // LoginTimeDes is derived from LoginTime, so it is notified together with it.
                OnPropertyChanged("LoginTimeDes");
            }
        }

        public string LoginTimeDes
        {
            get { return this.LoginTime.ToString("yyyy-MM-dd HH:mm:ss"); }
        }


        /// <summary>
        /// This value is computed on each read and no change notification is raised for it. For 1
        /// day, 2 hours, 3 minutes and 4 seconds online it gives "1天 2：3：4", with no zero padding.
        /// </summary>
        public string OnlineTimeByIdDes
        {
            get
            {
                TimeSpan onlineTimeSpan = DateTime.Now - this.LoginTime;
                return string.Format("{0}天 {1}：{2}：{3}", onlineTimeSpan.Days, onlineTimeSpan.Hours, onlineTimeSpan.Minutes, onlineTimeSpan.Seconds);
            }
        }

        public static ClientInfoRecord Create(YKTCommunication comm)
        {
            if (comm.CurrentOperator != null)
                return new ClientInfoRecord() { Comm = comm, IP = comm.RemoteEndPointIP, Account = comm.CurrentOperator.Name,LoginTime = comm.LoginTime };
            return null;
        }
    }
}
