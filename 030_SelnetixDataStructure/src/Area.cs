/*
 * Area is a Container that also carries a map as raw bytes and a dictionary of MapDevice entries
 * keyed by IdentityGUID. WriteRestData appends these after the base container data, and
 * ReadRestData consumes them in the same order, so the two methods must change together.
 * ComparentDevice checks whether a given dictionary holds the same devices as the area.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnetix.Comm;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// 区域
    /// </summary>
    [Serializable]
    public class Area : Container
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public Area()
        {
            // Both members start non-null so a newly built Area can be written at once, since
            // WriteRestData uses MapDeviceList.Count without a null check.
            MapBuff = new byte[0];
            MapDeviceList = new Dictionary<IdentityGUID, MapDevice>();
        }

        /// <summary>
        /// 对象类型
        /// </summary>
        public override ObjectType ObjectType
        {
            get
            {
                return ObjectType.Area;
            }
        }

        /// <summary>
        /// 地图文件
        /// </summary>
        public byte[] MapBuff { get; set; }

        /// <summary>
        /// 地图中的设备列表
        /// </summary>
        public Dictionary<IdentityGUID, MapDevice> MapDeviceList { get; set; }

        protected override void WriteRestData(System.IO.Stream stream)
        {
            base.WriteRestData(stream);
            BaseParseUtility.WriteByteArray(stream, MapBuff);
            // After the base data the layout is: map bytes, an entry count, then each key followed
            // by its value. ReadRestData reads the count back with ReadInt32.
            BaseParseUtility.WriteObject(stream, MapDeviceList.Count);
            foreach (var keyValue in MapDeviceList)
            {
                BaseParseUtility.WriteClassV2<IdentityGUID>(stream, keyValue.Key);
                BaseParseUtility.WriteClassV2<MapDevice>(stream, keyValue.Value);
            }
        }

        protected override void ReadRestData(byte[] fullData, ref Int32 offSet)
        {
            base.ReadRestData(fullData, ref offSet);
            MapBuff = BaseParseUtility.ReadByteArray(fullData, ref offSet);

            var mapDeviceListCount = BaseParseUtility.ReadInt32(fullData, ref offSet);
            for (int index = 0; index < mapDeviceListCount; index++)
            {
                var identity = BaseParseUtility.ReadClassV2<IdentityGUID>(fullData, ref offSet);
                var mapDevice = BaseParseUtility.ReadClassV2<MapDevice>(fullData, ref offSet);
                // If a key appears twice, the first value is kept. The duplicate's bytes are still
                // read, so the offset stays aligned for any data that follows. Entries are added
                // to whatever the dictionary already holds.
                if (!MapDeviceList.ContainsKey(identity))
                {
                    MapDeviceList.Add(identity, mapDevice);
                }
            }
        }

        /// <summary>
        /// 比较参数集合
        /// </summary>
        /// <param name="params1"></param>
        /// <returns></returns>
        public bool ComparentDevice(Dictionary<IdentityGUID, MapDevice> params1)
        {
            List<MapDevice> params2 = MapDeviceList.Values.ToList<MapDevice>();
            // Dictionary keys are distinct, so equal counts plus every key of params1 being found
            // means both sides have the same key set. Two empty dictionaries compare true.
            if (params1 == null || params1.Count != params2.Count) { return false; }
            foreach (var kv in params1)
            {
                if (MapDeviceList.ContainsKey(kv.Key))
                {
                    if (!MapDeviceList[kv.Key].Equals(kv.Value)) { return false; }
                }
                else
                {
                    return false;
                }
            }
            return true;
        }
    }
}
