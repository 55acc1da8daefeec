/*
 * Holds one authorization's validity window and per-weekday settings, and serializes them as
 * thirteen fields in a fixed layout. Write emits Week7 twice, once right after UseTimeInterval and
 * again as the final slot. Read consumes that final slot and discards it, so the offset still
 * moves past all thirteen fields. Copy produces a new instance with every property taken from the
 * source, or returns null for a null source.
 */
using System;
using System.IO;
using Selnetix.Comm;

namespace Selnetix.DataStructure
{
    public class F390AuthorizeParamsInfo : IStructSerializable
    {
        /// <summary>
        /// Leaves every property at its default: zero for the integers, false for the flags and
        /// DateTime.MinValue for both dates.
        /// </summary>
        public F390AuthorizeParamsInfo()
        {

        }
        /// <summary>
        /// 0没开功能 1时段通行权限 2时段常开权限 选择了常开后 双人验证权限不能设置
        /// </summary>
        public int FeatureType { get; set; }           
        /// <summary>
        /// 是否设置了有效期
        /// </summary>
        public bool UseValidity{ get; set; }
        /// <summary>
        /// 有效期开始日期时间 日压缩 
        /// </summary>
        public DateTime StartTime { get; set; }
        /// <summary>
        /// 有效期结束日期时间 日压缩 
        /// </summary>
        public DateTime EndTime { get; set; }


        /// <summary>
        /// 是否使用时段
        /// </summary>
        public bool UseTimeInterval { get; set; }
        /// <summary>
        /// 周日
        /// </summary>
        public int Week7 { get; set; }
        /// <summary>
        /// 周日开始时段
        /// </summary>
        public int Week1 { get; set; }
        /// <summary>
        /// 周一开始时段
        /// </summary>
        public int Week2 { get; set; }
        /// <summary>
        /// 周二开始时段
        /// </summary>
        public int Week3 { get; set; }
        /// <summary>
        /// 周三开始时段
        /// </summary>
        public int Week4 { get; set; }
        /// <summary>
        /// 周四开始时段
        /// </summary>
        public int Week5 { get; set; }
        /// <summary>
        /// 周五开始时段
        /// </summary>
        public int Week6 { get; set; }
        //周六开始时段= 周日
        public byte[] Write()
        {
            MemoryStream ms = new MemoryStream();
            BaseParseUtility.WriteObject(ms, FeatureType);
            BaseParseUtility.WriteObject(ms, UseValidity);
            // Both dates go through WriteObject's DateTime handling, so Read must call
            // ReadDateTime at the same two positions.
            BaseParseUtility.WriteObject(ms, StartTime);
            BaseParseUtility.WriteObject(ms, EndTime);
            BaseParseUtility.WriteObject(ms, UseTimeInterval);
            // The weekday block starts with Week7 and only then runs Week1 through Week6. Read
            // must follow this same order, not the numeric order of the names.
            BaseParseUtility.WriteObject(ms, Week7);
            BaseParseUtility.WriteObject(ms, Week1);
            BaseParseUtility.WriteObject(ms, Week2);
            BaseParseUtility.WriteObject(ms, Week3);
            BaseParseUtility.WriteObject(ms, Week4);
            BaseParseUtility.WriteObject(ms, Week5);
            BaseParseUtility.WriteObject(ms, Week6);
            // Repeating Week7 here fills the slot after Week6 with the same value as the first
            // weekday slot.
            BaseParseUtility.WriteObject(ms, Week7);

            return ms.ToArray();
        }
        /// <summary>
        /// Must mirror Write exactly. The weekday integers are read as Week7, then Week1 through
        /// Week6, and one final integer follows.
        /// </summary>
        public void Read(byte[] buffer, ref int offSet)
        {
            FeatureType = BaseParseUtility.ReadInt32(buffer, ref offSet);
            UseValidity = BaseParseUtility.ReadBoolean(buffer, ref offSet);
            StartTime = BaseParseUtility.ReadDateTime(buffer, ref offSet);
            EndTime = BaseParseUtility.ReadDateTime(buffer, ref offSet);
            UseTimeInterval = BaseParseUtility.ReadBoolean(buffer, ref offSet);
            Week7 = BaseParseUtility.ReadInt32(buffer, ref offSet);
            Week1 = BaseParseUtility.ReadInt32(buffer, ref offSet);
            Week2 = BaseParseUtility.ReadInt32(buffer, ref offSet);
            Week3 = BaseParseUtility.ReadInt32(buffer, ref offSet);
            Week4 = BaseParseUtility.ReadInt32(buffer, ref offSet);
            Week5 = BaseParseUtility.ReadInt32(buffer, ref offSet);
            // One more Int32 remains after Week6. It is read only to advance offSet, so if a
            // buffer's last slot differs from Week7, that value is dropped.
            Week6 = BaseParseUtility.ReadInt32(buffer, ref offSet);
            //周六开始时段= 周日
            BaseParseUtility.ReadInt32(buffer, ref offSet);
        }


        #region 辅助函数
        /// <summary>
        /// Returns null for a null source. Otherwise it returns a new instance whose twelve
        /// properties all equal the source's, so changing the copy afterward leaves the source's
        /// values untouched.
        /// </summary>
        public static F390AuthorizeParamsInfo Copy(F390AuthorizeParamsInfo source)
        {
            F390AuthorizeParamsInfo info = null;
            if (source != null)
            {
                info = new F390AuthorizeParamsInfo();
                info.FeatureType = source.FeatureType;
                info.UseValidity = source.UseValidity;
                info.StartTime = source.StartTime;
                info.EndTime = source.EndTime;
                info.UseTimeInterval = source.UseTimeInterval;
                info.Week7 = source.Week7;
                info.Week1 = source.Week1;
                info.Week2 = source.Week2;
                info.Week3 = source.Week3;
                info.Week4 = source.Week4;
                info.Week5 = source.Week5;
                info.Week6 = source.Week6;
            }
            return info;
        }
        #endregion
    }
}
