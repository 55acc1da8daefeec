/*
 * Bindable holder for one IP string that raises IP's change notification on every set.
 */
using Selnetix.Comm;
using Selnetix.Language;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Service
{
    public class IPRecord : BaseNotifyPropertyChanged
    {
        private string m_IP;
        public string IP
        {
            get { return m_IP; }
            set { m_IP = value; OnPropertyChanged("IP"); }
        }
    }
}
