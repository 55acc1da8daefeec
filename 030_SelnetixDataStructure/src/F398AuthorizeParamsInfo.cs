/*
 * Holds one person's authorization entry: a visitor flag, several identity and card strings, a
 * remaining pass count, start and end timestamps and a Weekly schedule. Write and Read exchange
 * these values in one fixed order, with the Weekly value handled last through the class helpers.
 * Copy builds a new instance by assigning the source's properties one by one.
 */
using Selnetix.Comm;
using Selnetix.F398.Struct;
using System.IO;

namespace Selnetix.DataStructure
{
    public class F398AuthorizeParamsInfo : IStructSerializable
    {
        /// <summary>
        /// Leaves the strings and Weekly null and the numbers at zero until they are assigned or
        /// read.
        /// </summary>
        public F398AuthorizeParamsInfo()
        {

        }
        /// <summary>
        /// 是否为访客
        /// </summary>
        public bool UseVisitor { get; set; }
        /// <summary>
        /// 人脸识别
        /// </summary>
        public string FaceID { get; set; }
        /// <summary>
        /// 姓名
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// IC卡号
        /// </summary>
        public string IC_NO { get; set; }
        /// <summary>
        /// ID卡号
        /// </summary>
        public string ID_NO { get; set; }
        /// <summary>
        /// 照片
        /// </summary>
        public string Photo { get; set; }
        /// <summary>
        /// 访客剩余次数(1~255次)
        /// </summary>
        public int PassCount { get; set; }

        /// <summary>
        /// 开始时间
        /// </summary>
        public double StartTs { get; set; }
        /// <summary>
        /// 结束时间
        /// </summary>
        public double EndTs { get; set; }
        /// <summary>
        /// 访问快捷设置
        /// </summary>
        public Weekly Weekly { get; set; }
        #region 读写操作
        public byte[] Write()
        {
            MemoryStream ms = new MemoryStream();

            BaseParseUtility.WriteObject(ms, UseVisitor);
            BaseParseUtility.WriteObject(ms, FaceID);
            BaseParseUtility.WriteObject(ms, Name);

            BaseParseUtility.WriteObject(ms, IC_NO);
            BaseParseUtility.WriteObject(ms, ID_NO);
            BaseParseUtility.WriteObject(ms, Photo);

            // PassCount goes out as a full four-byte integer, and its value is not range-checked
            // here.
            BaseParseUtility.WriteObject(ms, PassCount);
            // The timestamps are doubles, so Read must call ReadDouble at the same positions.
            BaseParseUtility.WriteObject(ms, StartTs);
            BaseParseUtility.WriteObject(ms, EndTs);
            // Weekly is the last field. The true argument here matches the one Read passes to
            // ReadClass, and the two calls must keep matching arguments.
            BaseParseUtility.WriteClass<Weekly>(ms, Weekly, true);
            return ms.ToArray();
        }

        /// <summary>
        /// Consumes the ten fields from the shared offset in the same order Write emits them,
        /// ending with the Weekly value.
        /// </summary>
        public void Read(byte[] buffer, ref int offSet)
        {
            UseVisitor = BaseParseUtility.ReadBoolean(buffer, ref offSet);
            FaceID = BaseParseUtility.ReadString(buffer, ref offSet);
            Name = BaseParseUtility.ReadString(buffer, ref offSet);
            IC_NO = BaseParseUtility.ReadString(buffer, ref offSet);
            ID_NO = BaseParseUtility.ReadString(buffer, ref offSet);
            Photo = BaseParseUtility.ReadString(buffer, ref offSet);
            PassCount = BaseParseUtility.ReadInt32(buffer, ref offSet);
            StartTs = BaseParseUtility.ReadDouble(buffer, ref offSet);
            EndTs = BaseParseUtility.ReadDouble(buffer, ref offSet);
            Weekly = BaseParseUtility.ReadClass<Weekly>(buffer, ref offSet, true);
        }
        #endregion

        #region 辅助函数
        /// <summary>
        /// Returns null for a null source. Otherwise it assigns the nine scalar and string
        /// properties, then gives the copy the source's Weekly value as it stands.
        /// </summary>
        public static F398AuthorizeParamsInfo Copy(F398AuthorizeParamsInfo source)
        {
            F398AuthorizeParamsInfo info = null;
            if (source != null)
            {
                info = new F398AuthorizeParamsInfo();
                info.UseVisitor = source.UseVisitor;
                info.FaceID = source.FaceID;
                info.Name = source.Name;
                info.IC_NO = source.IC_NO;
                info.ID_NO = source.ID_NO;
                info.Photo = source.Photo;
                info.PassCount = source.PassCount;
                info.StartTs = source.StartTs;
                info.EndTs = source.EndTs;
                info.Weekly = source.Weekly;
            }
            return info;
        }
        #endregion
    }
}
