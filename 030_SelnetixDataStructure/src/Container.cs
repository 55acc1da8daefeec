/*
 * Stores an unordered set of child identities and writes that set as the trailing part of the
 * object's binary form.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;

namespace Selnetix.DataStructure
{
    [Serializable]
    public class Container : BaseObject
    {
        public Container()
        {
            // Starts empty rather than null, so a new container writes an empty set.
            Childs = new HashSet<IdentityGUID>();
        }

        public override ObjectType ObjectType
        {
            get { return DataStructure.ObjectType.Container; }
        }

        public HashSet<IdentityGUID> Childs { get; set; }

        protected override void WriteRestData(Stream stream)
        {
            BaseParseUtility.WriteClassList<HashSet<IdentityGUID>, IdentityGUID>(stream, Childs);
        }

        protected override void ReadRestData(byte[] fullData, ref  int offSet)
        {
            Childs = BaseParseUtility.ReadClassList<HashSet<IdentityGUID>, IdentityGUID>(fullData, ref offSet);
        }
    }
}
