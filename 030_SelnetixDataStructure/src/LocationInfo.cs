/*
 * Describes one node of a location tree, with names, a relation code, a sort order, a parent ID
 * and child Items of the same type, and serializes it with BaseParseUtility. Write emits the
 * scalar fields and then Items, and Read consumes them in that same order from a shared offset. A
 * new field must therefore go at the same position in both. Equality looks only at ID.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Selnetix.Comm;

namespace Selnetix.DataStructure
{
    public class LocationInfo : IStructSerializable
    {
        public LocationInfo()
        {
            // Items starts empty, so a new node can be written before any children are added.
            Items = new List<LocationInfo>();
        }

        public int ID { get; set; }

        public String Name { get; set; }

        public String EName { get; set; }

        public string RelationCode { get; set; }

        public int Sort { get; set; }

        public int ParentId { get; set; }

        /// <summary>
        /// 能够在树控件上显示的
        /// </summary>
        public string NameCode
        {
            get;
            set;
        }

        /// <summary>
        /// Location包含的Item
        /// </summary>
        public List<LocationInfo> Items { get; set; }

        public byte[] Write()
        {
            MemoryStream m = new MemoryStream();
            BaseParseUtility.WriteObject(m, ID);
            BaseParseUtility.WriteObject(m, Name);
            BaseParseUtility.WriteObject(m, EName);
            BaseParseUtility.WriteObject(m, RelationCode);
            BaseParseUtility.WriteObject(m, Sort);
            BaseParseUtility.WriteObject(m, ParentId);
            BaseParseUtility.WriteObject(m, NameCode);
            // Children go last through the class-list helper, paired with ReadClassList in Read.
            BaseParseUtility.WriteClassList<List<LocationInfo>, LocationInfo>(m, Items);
            return m.ToArray();
        }

        public void Read(byte[] buffer, ref int offSet)
        {
            // offSet advances past each field, leaving it at the end of this node for the caller.
            ID = BaseParseUtility.ReadInt32(buffer, ref offSet);
            Name = BaseParseUtility.ReadString(buffer, ref offSet);
            EName = BaseParseUtility.ReadString(buffer, ref offSet);
            RelationCode = BaseParseUtility.ReadString(buffer, ref offSet);
            Sort = BaseParseUtility.ReadInt32(buffer, ref offSet);
            ParentId = BaseParseUtility.ReadInt32(buffer, ref offSet);
            NameCode = BaseParseUtility.ReadString(buffer, ref offSet);
            Items = BaseParseUtility.ReadClassList<List<LocationInfo>, LocationInfo>(buffer, ref offSet);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            if (obj is LocationInfo)
            {
                LocationInfo temp = obj as LocationInfo;
                // Only ID counts, so two nodes with ID 5 but different names or children are
                // equal.
                return temp.ID == this.ID;
            }
            else
                return false;
        }
    }
}
