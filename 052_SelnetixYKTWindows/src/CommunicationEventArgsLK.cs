/*
 * Event arguments for the cloud (LK) service: the base class carries the CloudCommunication, and
 * the login and logout classes add a server name, a result code and either the current operator or
 * the user name. ServerName, UserName and Communicator are set only by the constructors, while
 * ResultCode, CurrentOperator and DBType can be changed afterwards.
 */
using System;
using Selnetix.Cloud.Comm;
using Selnetix.Cloud.Protocol;
using Selnetix.DataBase;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// 云服务(LK)连接事件参数：携带新建的云通讯对象
    /// </summary>
    public class CommunicationEventArgsLK : EventArgs
    {
        public CommunicationEventArgsLK(CloudCommunication communicator)
        {
            this.Communicator = communicator;
        }

        public CloudCommunication Communicator { get; private set; }
    }

    /// <summary>
    /// 云服务(LK)登录结果；登录成功时带当前操作员和数据库类型
    /// </summary>
    public class LoginEventArgsLK : CommunicationEventArgsLK
    {
        public LoginEventArgsLK(string serverName, Operator currentOperator, CloudResultCode resultCode, CloudCommunication communicator) : base(communicator)
        {
            this.ServerName = serverName;
            this.CurrentOperator = currentOperator;
            this.ResultCode = resultCode;
        }

        /// <summary>
        /// DBType is not a constructor parameter, so it keeps the default DataBaseType value until
        /// it is assigned.
        /// </summary>
        public DataBaseType DBType { get; set; }

        public Operator CurrentOperator { get; set; }

        public string ServerName { get; private set; }

        /// <summary>
        /// A public setter lets the result code be changed after construction.
        /// </summary>
        public CloudResultCode ResultCode { get; set; }
    }

    /// <summary>
    /// 云服务(LK)注销结果
    /// </summary>
    public class LogoutEventArgsLK : CommunicationEventArgsLK
    {
        public LogoutEventArgsLK(string serverName, string userName, CloudResultCode resultCode, CloudCommunication communicator) : base(communicator)
        {
            this.ServerName = serverName;
            this.UserName = userName;
            this.ResultCode = resultCode;
        }

        public string ServerName { get; private set; }

        public CloudResultCode ResultCode { get; set; }

        public string UserName { get; private set; }
    }
}
