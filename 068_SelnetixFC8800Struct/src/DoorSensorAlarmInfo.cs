using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;

namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// 门磁报警信息
    /// </summary>
    public class DoorSensorAlarmInfo : IStructSerializable
    {
        /// <summary>
        /// 初始化一个<see cref="DoorSensorAlarmInfo"/>类型的实例
        /// </summary>
        public DoorSensorAlarmInfo()
        {
            IntervalTimeInfoList = new List<TimeIntervalInfoV2>();
        }

        /// <summary>
        /// 端口号
        /// </summary>
        public byte Port { get; set; }

        /// <summary>
        /// 是否启用
        /// </summary>
        public bool IsUse { get; set; }

        /// <summary>
        /// 时段列表
        /// </summary>
        public List<TimeIntervalInfoV2> IntervalTimeInfoList { get; set; }

        /// <summary>
        /// 将结构转换为字节
        /// </summary>
        /// <returns>字节</returns>
        public byte[] Write()
        {
            var ms = new MemoryStream();

            // Port and IsUse are always written, followed by exactly 56 slots; missing slots are
            // written as empty entries.
            ms.WriteByte(Port);
            ms.WriteByte(IsUse ? (byte)1 : (byte)0);
            for (int index = 0; index < 56; index++)
            {
                var item = (IntervalTimeInfoList != null && index < IntervalTimeInfoList.Count) ? IntervalTimeInfoList[index] : new TimeIntervalInfoV2();
                ms.WriteClass(item, false);
            }

            return ms.ToArray();
        }

        /// <summary>
        /// 读取字节转成此结构
        /// </summary>
        /// <param name="buffer">字节</param>
        /// <param name="offSet">偏移量</param>
        public void Read(byte[] buffer, ref int offSet)
        {
            IntervalTimeInfoList = new List<TimeIntervalInfoV2>();

            Port = BaseParseUtility.ReadByte(buffer, ref offSet);
            // Any non-zero byte counts as enabled.
            IsUse = (BaseParseUtility.ReadByte(buffer, ref offSet) != 0);
            // Exactly 56 time slots are read after the port and enable bytes.
            for (int index = 0; index < 56; index++)
            {
                TimeIntervalInfoV2 userInfo = BaseParseUtility.ReadClass<TimeIntervalInfoV2>(buffer, ref offSet, false);
                IntervalTimeInfoList.Add(userInfo);
            }

        }
    }
}
