/*
 * Holds one alarm bell entry (an enabled flag, an index and a time of day) and raises change
 * notifications when its values are set. The instance Read and Write serialize one record as flag,
 * index, then time. The static Read and Write handle the whole bell table in a column layout: all
 * enabled flags, then all hours, then all minutes, one byte each, for the 24 entries that Create
 * builds.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Selnetix.Comm;
using System.Runtime.Serialization.Formatters.Binary;

namespace Selnetix.F370_390.SDK
{
    /// <summary>
    /// 指纹机响铃记录类
    /// </summary>
    public class AlarmClockF390Record : BaseNotifyPropertyChanged, IStructSerializable
    {
        private TimeSpan m_DTime = new TimeSpan(0, 0, 0);

        /// <summary>
        /// 是否开启
        /// </summary>
        private bool m_IsEnabled;
        public bool IsEnabled
        {
            get
            {
                return m_IsEnabled;
            }
            set
            {
                this.m_IsEnabled = value;
                this.OnPropertyChanged("IsEnabled");
            }
        }

        /// <summary>
        /// Only the single-record Read and Write carry Index; the table layout has no slot for it,
        /// so records from the static Read or from Create keep 0.
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// 响铃时间
        /// </summary>
        public TimeSpan DTime
        {
            get { return m_DTime; }
            set
            {
                this.m_DTime = value;
                this.OnPropertyChanged("Time");
            }
        }

        /// <summary>
        /// 生成列表
        /// </summary>
        /// <returns></returns>
        public static ObservableCollection<AlarmClockF390Record> Create()
        {
            ObservableCollection<AlarmClockF390Record> resultList = new ObservableCollection<AlarmClockF390Record>();
            for (int i = 1; i <= 24; i++)
            {
                AlarmClockF390Record record = new AlarmClockF390Record();
                resultList.Add(record);
            }
            return resultList;
        }

        #region IStructSerializable 成员

        /// <summary>
        /// Field order must match Write, since each call advances offSet past the previous field.
        /// </summary>
        public void Read(byte[] buffer, ref int offSet)
        {
            this.IsEnabled = BaseParseUtility.ReadBoolean(buffer, ref offSet);
            Index = BaseParseUtility.ReadInt32(buffer, ref offSet);
            this.DTime = BaseParseUtility.ReadObject<TimeSpan>(buffer, ref offSet);
        }

        public byte[] Write()
        {
            MemoryStream stream = new MemoryStream();
            BaseParseUtility.WriteObject(stream, this.IsEnabled);
            BaseParseUtility.WriteObject(stream, Index);
            BaseParseUtility.WriteObject(stream, this.DTime);
            return stream.ToArray();
        }

        #endregion

        #region 操作AlarmClockTime24表使用的方法

        public static List<AlarmClockF390Record> Read(byte[] buffer)
        {
            int offSet = 0;
            List<AlarmClockF390Record> resultList = new List<AlarmClockF390Record>();
            // Only a 72-byte buffer, three blocks of 24, is parsed; any other length returns an
            // empty list.
            if (buffer.Length == 72)
            {
                byte[] isEnableds = BaseParseUtility.ReadByteArray(buffer, ref offSet, 24);
                byte[] hours = BaseParseUtility.ReadByteArray(buffer, ref offSet, 24);
                byte[] minutes = BaseParseUtility.ReadByteArray(buffer, ref offSet, 24);
                for (int i = 0; i < 24; i++)
                {
                    AlarmClockF390Record record = new AlarmClockF390Record();
                    // Only a byte of 1 counts as enabled; any other value reads as disabled.
                    record.IsEnabled = isEnableds[i] == 1;
                    // Slot i pairs hours[i] with minutes[i]; for example hours[3] = 7 and
                    // minutes[3] = 30 gives 07:30 for the fourth bell.
                    record.DTime = new TimeSpan(hours[i], minutes[i], 0);
                    resultList.Add(record);
                }
            }
            return resultList;
        }

        public static byte[] Write(List<AlarmClockF390Record> recordList)
        {
            MemoryStream stream = new MemoryStream();
            // A null or empty list yields an empty array; otherwise the output is three bytes per
            // record, so 24 records give the 72 bytes the static Read accepts.
            if (recordList != null && recordList.Count > 0)
            {
                foreach (AlarmClockF390Record record in recordList)
                {
                    stream.WriteByte(record.IsEnabled ? (byte)1 : (byte)0);
                }

                foreach (AlarmClockF390Record record in recordList)
                {
                    stream.WriteByte((byte)record.DTime.Hours);
                }

                foreach (AlarmClockF390Record record in recordList)
                {
                    stream.WriteByte((byte)record.DTime.Minutes);
                }
            }

            return stream.ToArray();
        }

        #endregion
    }
}
