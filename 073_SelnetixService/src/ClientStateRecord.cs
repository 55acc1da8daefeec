/*
 * Records one client connection, storing its object, IP address, port, connect time and login user
 * name for display. LoginUserName and the connected duration raise change notifications, and the
 * duration is also kept as a days/hours/minutes/seconds text. ClientStateRecordEventArgs carries a
 * record in add and remove events.
 */
using System;


namespace Selnetix.Service
{
    public class ClientStateRecord : Selnetix.Comm.BaseNotifyPropertyChanged
    {
        string m_loginUserName;
        TimeSpan m_connectTimeLenght;
        string m_connectTimeLenghtText;

        public ClientStateRecord(object client, string ipAddress, int port, DateTime connectedTime)
        {
            this.Client = client;
            this.IPAddress = ipAddress;
            this.Port = port;

            // Starting from a null field, this first assignment of an empty string counts as a
            // change and raises a notification.
            this.LoginUserName = "";
            this.ConnectedTime = connectedTime;

            // The duration is set from the current time at construction; if it comes out as zero,
            // the setter's equality check skips it and the text stays null.
            this.ConnectTimeLenght = DateTime.Now - this.ConnectedTime;
        }

        #region 属性
        public object Client { get; private set; }

        public string IPAddress { get; private set; }

        public int Port { get; private set; }

        public string LoginUserName
        {
            get { return m_loginUserName; }
            set
            {
                if (m_loginUserName != value)
                {
                    m_loginUserName = value;
                    this.OnPropertyChanged("LoginUserName");
                }
            }
        }

        public DateTime ConnectedTime { get; private set; }

        public TimeSpan ConnectTimeLenght
        {
            get { return m_connectTimeLenght; }
            set
            {
                if (m_connectTimeLenght != value)
                {
                    m_connectTimeLenght = value;

                    // For example, a span of 1 day 2:03:04 becomes "1天2小时3分4秒"; whole days beyond
                    // the hours field are kept in Days.
                    m_connectTimeLenghtText = string.Format("{0}天{1}小时{2}分{3}秒", m_connectTimeLenght.Days, m_connectTimeLenght.Hours, m_connectTimeLenght.Minutes, m_connectTimeLenght.Seconds);
                    // Only the text property is announced; no notification is raised under the
                    // name ConnectTimeLenght.
                    this.OnPropertyChanged("ConnectTimeLenghtText");
                }
            }
        }

        public string ConnectTimeLenghtText
        {
            get { return m_connectTimeLenghtText; }
        }

        #endregion

    }

    public class ClientStateRecordEventArgs : EventArgs
    {
        public ClientStateRecord ClientStateRecord { get; private set; }

        public ClientStateRecordEventArgs(ClientStateRecord clientStateRecord)
        {
            this.ClientStateRecord = clientStateRecord;
        }
    }
}
