/*
 * LocalPolice is a Container that also carries a set of bound service IDs, serialized after the
 * Container data. The constructor creates an empty set, so a new instance can be written straight
 * away.
 */
using System.IO;
using Selnetix.Comm;
using System.Collections.Generic;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// 本地警务站
    /// </summary>
    [System.SerializableAttribute()]
    public class LocalPolice : Container
    { 
        public LocalPolice()
        {
            this.BindServiceHash = new HashSet<int>();
        }

        public override ObjectType ObjectType
        {
            get
            {
                return DataStructure.ObjectType.LocalPolice;
            }
        }

        public HashSet<int> BindServiceHash { get; set; }

        protected override void WriteRestData(Stream stream)
        {
            base.WriteRestData(stream);
            // The set is written after the base fields, and ReadRestData reads it back at the same
            // position.
            BaseParseUtility.WriteObject<HashSet<int>, int>(stream, this.BindServiceHash);
        }

        protected override void ReadRestData(byte[] fullData, ref int offSet)
        {
            base.ReadRestData(fullData, ref offSet);
            // Replaces the current set with the one read from the buffer; the two are not merged.
            this.BindServiceHash = BaseParseUtility.ReadObject<HashSet<int>, int>(fullData, ref offSet);
        }
    }
}
