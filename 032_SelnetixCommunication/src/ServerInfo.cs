namespace Selnetix.Communication
{
    using SM = Selnetix.Config;

    public class ServerInfo
    {
        public string ServerName { get; set; }

        public string ServerAddress { get; set; }

        public int ServerPort { get; set; }

        /// <summary>
        /// With no arguments, the name is "未设置", the address is loopback and the port is 0.
        /// </summary>
        public ServerInfo()
            : this("未设置")
        {

        }

        public ServerInfo(string serverName)
            : this(serverName, "127.0.0.1", 0)
        {

        }

        /// <summary>
        /// These overloads take the name from the configured software name, and this one always
        /// uses loopback.
        /// </summary>
        public ServerInfo(int port)
        {
            ServerName = SM::OEMBaseConfig.Single.SoftwareName;
            ServerAddress = "127.0.0.1";
            ServerPort = port;
        }

        public ServerInfo(string ip, int port)
        {
            ServerName = SM::OEMBaseConfig.Single.SoftwareName;
            ServerAddress = ip;
            ServerPort = port;
        }

        public ServerInfo(string serverName, string serverAddress, int serverPort)
        {
            ServerName = serverName;
            ServerAddress = serverAddress;
            ServerPort = serverPort;
        }
    }
}
