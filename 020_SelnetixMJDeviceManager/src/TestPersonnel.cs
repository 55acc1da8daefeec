/*
 * Holds one test person's name, face data and per-key finger and palm-vein data. Read and Write
 * map these to a flat byte buffer through BaseParseUtility, in this order: name, face bytes,
 * finger count with key/data pairs, then palm-vein count with key/data pairs. Because Read
 * consumes fields in the same order that Write emits them, a change to one must be mirrored in the
 * other.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnetix.Comm;
using System.IO;

namespace Selnetix.MJDeviceManager
{
    /// <summary>
    /// 指纹测试人员
    /// </summary>
    public class TestPersonnel : BaseNotifyPropertyChanged, IStructSerializable
    {
        /// <summary>
        /// 自定义工号
        /// </summary>
        private string m_Name = null;
        /// <summary>
        /// 无参构造
        /// </summary>
        public TestPersonnel()
        {
            // Both dictionaries are created up front so Read can add entries without null checks.
            FingerData = new Dictionary<int, byte[]>();
            PalmveinData = new Dictionary<int, byte[]>();
        }
        /// <summary>
        /// 自定义工号属性
        /// </summary>
        public string Name { get => m_Name; set { m_Name = value; OnPropertyChanged("Name"); } }
        /// <summary>
        /// 人脸数据
        /// </summary>
        public byte[] FaceData { get; set; }
        /// <summary>
        /// 指纹数据
        /// </summary>
        public Dictionary<int, byte[]> FingerData { get; set; }
        /// <summary>
        /// 掌静脉数据
        /// </summary>
        public Dictionary<int, byte[]> PalmveinData { get; set; }
        /// <summary>
        /// 读
        /// </summary>
        /// <param name="buffer" />结构数据
        /// <param name="offSet" />偏移量
        public void Read(byte[] buffer, ref int offSet)
        {
            // Each call advances offSet past what it consumed, so the reads must follow Write's
            // order exactly.
            Name = BaseParseUtility.ReadString(buffer, ref offSet);
            FaceData = BaseParseUtility.ReadByteArray(buffer, ref offSet);
            int fingerCount = BaseParseUtility.ReadInt32(buffer, ref offSet);
            for (int i = 0; i < fingerCount; i++)
            {
                int type = BaseParseUtility.ReadInt32(buffer, ref offSet);
                byte[] data = BaseParseUtility.ReadByteArray(buffer, ref offSet);
                // Entries are added to whatever the dictionary already holds. A repeated key, or a
                // key already present, keeps its existing data and the new bytes are dropped,
                // although they are still consumed from the buffer.
                if (!FingerData.ContainsKey(type))
                {
                    FingerData.Add(type, data);
                }
            }

            int palmveinCount = BaseParseUtility.ReadInt32(buffer, ref offSet);
            for (int i = 0; i < palmveinCount; i++)
            {
                int type = BaseParseUtility.ReadInt32(buffer, ref offSet);
                byte[] data = BaseParseUtility.ReadByteArray(buffer, ref offSet);
                if (!PalmveinData.ContainsKey(type))
                {
                    PalmveinData.Add(type, data);
                }
            }

        }
        /// <summary>
        /// 写
        /// </summary>
        /// <returns>结构data数组</returns>
        public byte[] Write()
        {
            var mStream = new MemoryStream();
            BaseParseUtility.WriteObject(mStream, Name);
            BaseParseUtility.WriteByteArray(mStream, FaceData);

            // The count goes first so Read knows how many key/data pairs follow. For example, {1:
            // x, 3: y} writes 2, then 1, x, 3, y.
            BaseParseUtility.WriteObject<int>(mStream, FingerData.Count);
            foreach (KeyValuePair<int, byte[]> kv in FingerData)
            {
                BaseParseUtility.WriteObject<int>(mStream, kv.Key);
                BaseParseUtility.WriteByteArray(mStream, kv.Value);
            }

            BaseParseUtility.WriteObject<int>(mStream, PalmveinData.Count);
            foreach (KeyValuePair<int, byte[]> kv in PalmveinData)
            {
                BaseParseUtility.WriteObject<int>(mStream, kv.Key);
                BaseParseUtility.WriteByteArray(mStream, kv.Value);
            }
            return mStream.ToArray();
        }
    }
}
