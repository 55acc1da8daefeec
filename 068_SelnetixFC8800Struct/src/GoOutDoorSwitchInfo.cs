using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;

namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// 出门开关信息
    /// </summary>
    public class GoOutDoorSwitchInfo: IStructSerializable
    {
        /// <summary>
        /// 初始化一个<see cref="GoOutDoorSwitchInfo"/>类型的实例
        /// </summary>
        public GoOutDoorSwitchInfo()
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
        /// 开关状态
        /// </summary>
        public bool Switch { get; set; }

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

            // Port, IsUse and Switch are always written, followed by exactly 56 slots; missing slots
            // are written as empty entries.
            ms.WriteByte(Port);
            ms.WriteByte(IsUse ? (byte)1 : (byte)0);
            ms.WriteByte(Switch ? (byte)1 : (byte)0);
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
            IsUse = (BaseParseUtility.ReadByte(buffer, ref offSet) != 0);
            // Only a value of 1 means on here, whereas IsUse accepts any non-zero value.
            this.Switch = BaseParseUtility.ReadByte(buffer, ref offSet)==1;
            // Exactly 56 slots are always read, as Write writes them.
            for (int index = 0; index < 56; index++)
            {
                TimeIntervalInfoV2 userInfo = BaseParseUtility.ReadClass<TimeIntervalInfoV2>(buffer, ref offSet, false);
                IntervalTimeInfoList.Add(userInfo);
            }

        }
    }
}
