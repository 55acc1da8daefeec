/*
 * Holds the schedule settings of an F390-series door (restricted time intervals, interval groups,
 * open-door combinations and bells) and appends them to the base Door serialization. The
 * constructor fills each list with default rows. WriteRestData writes the base data and then the
 * four lists. ReadRestData must read them back in exactly that order and replaces the
 * constructor's lists with whatever the stream contains.
 */
using Selnetix.Comm;
using System;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// F390系列（F371、F372、F392）的门：禁行时段、时段组、开门组合与响铃
    /// </summary>
    [Serializable]
    public class F390CommDoor : Door
    {
        #region 构造函数

        /// <summary>
        /// The lists start with the rows the door panel shows (50 time intervals, 5 groups
        /// numbered 1 to 5, 10 open-door combinations, 24 bells), so the panel can copy row by row.
        /// </summary>
        public F390CommDoor()
        {
            TimeIntervalList = new List<F390TimeInterval>();
            for (int i = 0; i < 50; i++)
            {
                TimeIntervalList.Add(new F390TimeInterval());
            }
            TimeIntervalGroupList = new List<F390TimeIntervalGroup>();
            for (int i = 1; i <= 5; i++)
            {
                TimeIntervalGroupList.Add(new F390TimeIntervalGroup() { Index = (byte)i });
            }
            OpenDoorAssemble = new List<int>();
            for (int i = 0; i < 10; i++)
            {
                OpenDoorAssemble.Add(0);
            }
            BellInfoList = new List<F390BellInfo>();
            for (int i = 0; i < 24; i++)
            {
                BellInfoList.Add(new F390BellInfo());
            }
        }
        #endregion

        #region 属性

        /// <summary>
        /// 禁行时段（每个时段7天）
        /// </summary>
        public List<F390TimeInterval> TimeIntervalList { get; set; }

        /// <summary>
        /// 时段组
        /// </summary>
        public List<F390TimeIntervalGroup> TimeIntervalGroupList { get; set; }

        /// <summary>
        /// 开门时段组合（组合号为选中时段号按升序拼成的数）
        /// </summary>
        public List<int> OpenDoorAssemble { get; set; }

        /// <summary>
        /// 响铃
        /// </summary>
        public List<F390BellInfo> BellInfoList { get; set; }

        #endregion

        #region override

        /// <summary>
        /// 返回门类型
        /// </summary>
        public override ObjectType ObjectType
        {
            get { return ObjectType.F390CommDoor; }
        }

        /// <summary>
        /// 设备的类型
        /// </summary>
        public override ObjectType DeviceType
        {
            get { return ObjectType.F390CommDevice; }
        }

        /// <summary>
        /// 将数据写入流
        /// </summary>
        /// <param name="stream">需要写入的流</param>
        protected override void WriteRestData(Stream stream)
        {
            // The base fields go first so the Door part of the layout stays at the front.
            // ReadRestData calls its base at the same point to match.
            base.WriteRestData(stream);
            BaseParseUtility.WriteClassList<List<F390TimeInterval>, F390TimeInterval>(stream, TimeIntervalList);
            BaseParseUtility.WriteClassList<List<F390TimeIntervalGroup>, F390TimeIntervalGroup>(stream, TimeIntervalGroupList);
            // The combinations are not written with WriteClassList. Their count goes first,
            // because ReadRestData reads it to know how many Int32 values follow.
            BaseParseUtility.WriteObject(stream, OpenDoorAssemble.Count);
            BaseParseUtility.WriteObject(stream, OpenDoorAssemble.ToArray());
            BaseParseUtility.WriteClassList<List<F390BellInfo>, F390BellInfo>(stream, BellInfoList);
        }

        /// <summary>
        /// 将数据读取出来（与 WriteRestData 顺序一致）
        /// </summary>
        /// <param name="fullData">流中的全部数据</param>
        /// <param name="offSet">读取数据的起始位置</param>
        protected override void ReadRestData(byte[] fullData, ref int offSet)
        {
            base.ReadRestData(fullData, ref offSet);
            // These lists replace the constructor's defaults, so a door read from a stream has
            // exactly the rows that were written, whether that is more or fewer than 50 intervals
            // or 5 groups.
            TimeIntervalList = BaseParseUtility.ReadClassList<List<F390TimeInterval>, F390TimeInterval>(fullData, ref offSet);
            TimeIntervalGroupList = BaseParseUtility.ReadClassList<List<F390TimeIntervalGroup>, F390TimeIntervalGroup>(fullData, ref offSet);
            int count = BaseParseUtility.ReadInt32(fullData, ref offSet);
            // A new list is built here instead of appending to the 10 default zeros, so reading
            // does not add to the default slots.
            OpenDoorAssemble = new List<int>();
            for (int i = 0; i < count; i++)
            {
                OpenDoorAssemble.Add(BaseParseUtility.ReadInt32(fullData, ref offSet));
            }
            // Bells come last, as in WriteRestData.
            BellInfoList = BaseParseUtility.ReadClassList<List<F390BellInfo>, F390BellInfo>(fullData, ref offSet);
        }
        #endregion
    }
}
