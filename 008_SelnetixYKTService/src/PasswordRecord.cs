/*
 * Name/password row shown in the password grid. Each setter raises a change notification, so edits
 * made in EditPasswordDialog on the same object appear in the grid at once.
 */
using Selnetix.Comm;

namespace Selnetix.YKT.Service
{
    public class PasswordRecord : BaseNotifyPropertyChanged
    {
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
                this.OnPropertyChanged("Name");
            }
        }

        private string m_Password;
        public string Password
        {
            get
            {
                return m_Password;
            }
            set
            {
                m_Password = value;
                this.OnPropertyChanged("Password");
            }
        }
    }
}
