/*
 * A password entry for display: the password text, a remark and a time. Setting DTime also raises
 * DTimeDes, which formats the time as yyyy-MM-dd HH:mm:ss.
 */
using Selnetix.Comm;
using System;

namespace Selnetix.YKT.Windows
{
    public class PasswordRecord : BaseNotifyPropertyChanged
    {
        private string m_Password;
        public string Password
        {
            get { return m_Password; }
            set { m_Password = value; OnPropertyChanged("Password"); }
        }

        private string m_Remark;
        public string Remark
        {
            get { return m_Remark; }
            set { m_Remark = value; OnPropertyChanged("Remark"); }
        }

        private DateTime m_DTime;
        public DateTime DTime
        {
            get { return m_DTime; }
            set { m_DTime = value; OnPropertyChanged("DTime"); OnPropertyChanged("DTimeDes"); }
        }

        public string DTimeDes
        {
            get { return DTime.ToString("yyyy-MM-dd HH:mm:ss"); }
        }
    }
}
