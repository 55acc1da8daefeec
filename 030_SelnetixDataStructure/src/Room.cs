/*
 * Room is a serializable Container tagged with the Room object type. It adds no data of its own,
 * so Container handles all of its serialization.
 */
using System.IO;
using Selnetix.Comm;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// 房间
    /// </summary>
    [System.SerializableAttribute()]
    public class Room : Container
    {
        public override ObjectType ObjectType
        {
            get
            {
                return DataStructure.ObjectType.Room;
            }
        }

        protected override void WriteRestData(Stream stream)
        {
            base.WriteRestData(stream);
        }

        protected override void ReadRestData(byte[] fullData, ref int offSet)
        {
            base.ReadRestData(fullData, ref offSet);
        }
    }
}
