/*
 * Carries one fingerprint-machine monitoring notification as event data, holding the machine,
 * port, person and time of the event along with the IP addresses and serial number that identify
 * its source.
 */
using System;

namespace Selnetix.F370_390.SDK
{
    /// <summary>
    /// 指纹机监控事件
    /// </summary>
    public class MonitoringNotifyEventArgs : EventArgs
    {
        /// <summary>
        /// Takes raw integers for the in/out and verify modes and casts them to their enums; a cast
        /// does not check the value, so an integer the enum does not define is stored as is, not
        /// rejected.
        /// </summary>
        public MonitoringNotifyEventArgs(int m_MachineID, int m_Port, int m_InOutMode, DateTime m_CreateTime, int m_PersonnelID,
            int m_VerifyMode, string m_IP, string m_RootIP, string m_SerialNo)
        {
            this.MachineID = m_MachineID;
            this.Port = m_Port;
            this.InOutMode = (InOutMode)m_InOutMode;
            this.CreateTime = m_CreateTime;
            this.PersonnelID = m_PersonnelID;
            this.VerifyMode = (VerifyMode)m_VerifyMode;
            this.IP = m_IP;
            this.RootIP = m_RootIP;
            this.SerialNo = m_SerialNo;
        }
        /// <summary>
        /// 机器标识
        /// </summary>
        public int MachineID { get; set; }
        /// <summary>
        /// 端口
        /// </summary>
        public int Port { get; set; }
        /// <summary>
        /// 进出模式
        /// </summary>
        public InOutMode InOutMode { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateTime { get; set; }

        /// <summary>
        /// 人员编号
        /// </summary>
        public int PersonnelID { get; set; }

        /// <summary>
        /// 认证模式
        /// </summary>
        public VerifyMode VerifyMode { get; set; }

        /// <summary>
        /// 机IP
        /// </summary>
        public string IP { get; set; }

        /// <summary>
        /// 表IP
        /// </summary>
        public string RootIP { get; set; }

        /// <summary>
        /// 序列号
        /// </summary>
        public string SerialNo { get; set; }
    }
}
