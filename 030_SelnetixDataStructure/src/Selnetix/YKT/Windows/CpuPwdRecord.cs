/*
 * A CPU card password entry with its creation time. Its setters raise change notifications for
 * data binding. It serializes to binary as Pwd followed by CreateTime.
 */
using Selnetix.Comm;
using System;
using System.Linq;
using System.IO;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// CPu卡密码记录
    /// </summary>
    public class CpuPwdRecord : BaseNotifyPropertyChanged, IStructSerializable
    {
        public CpuPwdRecord()
        {
            // A new record is stamped with the current local time; Read overwrites it with the
            // stored value.
            this.CreateTime = DateTime.Now;
        }

        /// <summary>
        /// CPU卡密码
        /// </summary>
        private UInt64 m_Pwd;
        public UInt64 Pwd
        {
            get
            {
                return this.m_Pwd;
            }

            set
            {
                m_Pwd = value;
                this.OnPropertyChanged("Pwd");
            }
        }

        /// <summary>
        /// 创建时间
        /// </summary>
        private DateTime m_CreateTime;
        public DateTime CreateTime
        {
            get
            {
                return this.m_CreateTime;
            }

            set
            {
                m_CreateTime = value;
                this.OnPropertyChanged("CreateTime");
                // CreateTimeDes is derived from CreateTime, so its change is raised here too;
                // otherwise bound views would keep showing the old text.
                this.OnPropertyChanged("CreateTimeDes");
            }
        }

        /// <summary>
        /// 创建时间描述
        /// </summary>
        public string CreateTimeDes
        {
            get
            {
                // Formats the time on a 24-hour clock with seconds and no fractional part.
                return this.CreateTime.ToString("yyyy-MM-dd HH:mm:ss");
            }
        }

        #region 序列化反序列化

        /// <summary>
        /// 反系列化
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offSet"></param>
        public void Read(byte[] buffer, ref int offSet)
        {
            // Assigns through the setters, so decoding raises change notifications for Pwd,
            // CreateTime and CreateTimeDes.
            this.Pwd = BaseParseUtility.ReadUInt64(buffer, ref offSet);
            this.CreateTime = BaseParseUtility.ReadDateTime(buffer, ref offSet);
        }

        /// <summary>
        /// 序列化
        /// </summary>
        /// <returns></returns>
        public byte[] Write()
        {
            MemoryStream stream = new MemoryStream();
            BaseParseUtility.WriteObject(stream, this.Pwd);
            BaseParseUtility.WriteObject(stream, this.CreateTime);
            return stream.ToArray();
        }

        #endregion
    }
}
