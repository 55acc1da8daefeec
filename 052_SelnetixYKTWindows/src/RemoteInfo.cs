/*
 * Holds an IP, user name and password as settable strings; the empty constructor leaves all three
 * null.
 */
namespace Selnetix.YKT.Windows
{
    public class RemoteInfo
    {
        public RemoteInfo()
        { 
        }

        public RemoteInfo(string ip, string userName, string pwd)
        {
            IP = ip;
            UserName = userName;
            Password = pwd;
        }

        public string IP { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }
    }
}
