/*
 * Door description with identity, parent, name, index and location that converts to and from bytes
 * and can be built from a Door. Read and Write handle the five values in one fixed order, with the
 * int Index between the two strings, so both methods must change together.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using System;
using System.IO;
using System.Linq;

namespace Selnetix.YKT.Handler
{
    [Serializable]
    public class Door_Http : Selnetix.Comm.IStructSerializable
    {
        /// <summary>
        /// 门ID
        /// </summary>
        public IdentityGUID DoorGuid
        {
            get;
            set;
        }
        /// <summary>
        /// 父级ID
        /// </summary>
        public IdentityGUID Parent
        {
            get;
            set;
        }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get;
            set;
        }
        /// <summary>
        /// 序号
        /// </summary>
        public int Index
        {
            // Holds the source door's Tag when built by FillObject, and is serialized as a 32-bit
            // integer between Name and Location.
            get;
            set;
        }
        /// <summary>
        /// 设备位置
        /// </summary>
        public string Location
        {
            get;
            set;
        }

        public void Read(byte[] buffer, ref int offSet)
        {
            DoorGuid = buffer.ReadClass<IdentityGUID>(ref offSet);
            Parent = buffer.ReadClass<IdentityGUID>(ref offSet);
            Name = buffer.ReadString(ref offSet);
            Index = buffer.ReadInt32(ref offSet);
            Location = buffer.ReadString(ref offSet);
        }

        public byte[] Write()
        {
            MemoryStream ms = new MemoryStream();
            ms.WriteClass(DoorGuid);
            ms.WriteClass(Parent);
            ms.WriteObject(Name);
            ms.WriteObject(Index);
            ms.WriteObject(Location);
            return ms.ToArray();
        }
        /// <summary>
        /// 门
        /// </summary>
        /// <param name="door"></param>
        /// <returns></returns>
        public static Door_Http FillObject(Door door)
        {
            // The door's Tag becomes Index, Location is not copied and stays null, and door must
            // not be null since its members are read unchecked.
            Door_Http mjNetDoor = new Door_Http()
            {
                DoorGuid = door.Identity,
                Parent = door.Parent,
                Name = door.Name,
                Index = door.Tag
            };
            return mjNetDoor;
        }
    }
}
