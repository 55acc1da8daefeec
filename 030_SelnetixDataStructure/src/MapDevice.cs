/*
 * Places a device identified by an IdentityGUID at X and Y coordinates on a map, with a visibility
 * flag, and converts these values to and from bytes in a fixed order.
 */
using System;
using System.Linq;
using Selnetix.Comm;
using System.IO;


namespace Selnetix.DataStructure
{
    [Serializable]
    public class MapDevice : BaseNotifyPropertyChanged, IStructSerializable
    {
        /// <summary>
        /// 门禁GUID
        /// </summary>
        public IdentityGUID Identity
        {
            get;
            set;
        }

        /// <summary>
        /// 地图X坐标
        /// </summary>
        public double PointX
        {
            get;
            set;
        }

        /// <summary>
        /// 地图y坐标
        /// </summary>
        public double PointY
        {
            get;
            set;
        }

        /// <summary>
        /// 图标 显示 与 隐藏
        /// </summary>
        public bool IsVisble
        {
            get;
            set;
        }

        public byte[] Write()
        {
            MemoryStream stream = new MemoryStream();
            // Identity is written first with the flag true, and Read passes the same true to
            // ReadClass. The two calls must agree for the following values to line up.
            stream.WriteClass(Identity, true);
            stream.WriteObject(PointX);
            stream.WriteObject(PointY);
            stream.WriteObject(IsVisble);

            return stream.ToArray();
        }

        public void Read(byte[] buffer, ref int offSet)
        {
            this.Identity = buffer.ReadClass<IdentityGUID>(ref offSet, true);
            this.PointX = buffer.ReadObject<Double>(ref offSet);
            this.PointY = buffer.ReadObject<Double>(ref offSet);
            this.IsVisble = buffer.ReadBoolean(ref offSet);
        }

        /// <summary>
        /// Two instances are equal only when Identity compares equal with == and both coordinates
        /// and the visibility flag match. The doubles are compared exactly, so 10.0 and 10.0000001
        /// differ. Null or any other type gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj != null && obj is MapDevice)
            {
                MapDevice temp = obj as MapDevice;
                return temp.Identity == this.Identity
                    && temp.PointX == this.PointX
                    && temp.PointY == this.PointY
                    && temp.IsVisble == this.IsVisble;
            }

            return false;
        }
    }
}
