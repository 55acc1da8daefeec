/*
 * Event-argument classes for CloudServiceManager's events, each carrying the communicator
 * involved. LoginEventArgs adds the server name, result and, on success, the service and database
 * type. LogoutEventArgs adds server name, user name and result.
 */
namespace Selnetix.YKT.Handler
{
    using System;
    using Selnetix.Cloud.Comm;
    using Selnetix.DataStructure;
    using Selnetix.Cloud.Protocol;
    using Selnetix.DataBase;

    /// <summary>
    /// 底层通讯对象的事件参数类
    /// </summary>
    public class CommunicationEventArgs : EventArgs
    {
        /// <summary>
        /// 底层通讯对象
        /// </summary>
        public CloudCommunication Communicator { get; private set; }

        /// <summary>
        /// 建构函数
        /// </summary>
        /// <param name="communicator">底层通讯对象</param>
        public CommunicationEventArgs(CloudCommunication communicator)
        {
            // Set only here, so the communicator cannot be swapped after the event is raised.
            Communicator = communicator;
        }
    }

    /// <summary>
    /// 登录事件参数类
    /// </summary>
    public class LoginEventArgs : CommunicationEventArgs
    {
        /// <summary>
        /// 服务器名
        /// </summary>
        public string ServerName { get; private set; }

        public CloudResultCode ResultCode { get; set; }

        /// <summary>
        /// LoginCore passes null here and fills it in only when the login result is OK.
        /// </summary>
        public YKTService CurrentService { get; set; }

        /// <summary>
        /// Assigned only on a successful login; after a failure it keeps the enum's default value.
        /// </summary>
        public DataBaseType DBType { get; set; }

        /// <summary>
        /// 建构函数
        /// </summary>
        /// <param name="serverName">服务器名</param>
        /// <param name="currentOperator">当前服务</param>
        /// <param name="maxResultCode">登录结果</param>
        /// <param name="maxCommunicator">当前底层通讯对话</param>
        public LoginEventArgs(string serverName, YKTService currentOperator, CloudResultCode maxResultCode, 
                              CloudCommunication maxCommunicator) :
                        base(maxCommunicator)
        {
            // LoginCore passes the service identifier here, not a host name.
            ServerName = serverName;
            CurrentService = currentOperator;
            ResultCode = maxResultCode;
        }      
    }

    /// <summary>
    /// 退出事件参数类
    /// </summary>
    public class LogoutEventArgs : CommunicationEventArgs
    {
        /// <summary>
        /// 服务器名
        /// </summary>
        public string ServerName { get; private set; }

        /// <summary>
        /// 用户名
        /// </summary>
        public string UserName { get; private set; }

        public CloudResultCode ResultCode { get; set; }

        /// <summary>
        /// 建构函数
        /// </summary>
        /// <param name="serverName">服务器名</param>
        /// <param name="userName">用户名</param>
        /// <param name="resultCode">结果</param>
        /// <param name="maxCommunicator">当前底层通讯对话</param>
        public LogoutEventArgs(string serverName, string userName, CloudResultCode resultCode, 
                               CloudCommunication maxCommunicator) : 
                        base(maxCommunicator)
        {
            // LogoutCore passes the communicator's server name and user name and always reports
            // OK.
            ServerName = serverName;
            UserName = userName;
            ResultCode = resultCode;
        }
    }
}
