/*
 * Bundles a user's access-authorization settings: a privilege type, a validity window switched by
 * UseValidity and a time group switched by UseTimeInterval. These are serialized to and from a
 * flat binary record whose field order Write and Read must share. Copy gives a new outer object
 * but shares the time group.
 */
using Selnetix.Comm;
using Selnetix.F396.Struct;
using System;
using System.IO;
using System.Linq;

namespace Selnetix.DataStructure
{
    public class F396AuthorizeParamsInfo : IStructSerializable
    {
        public F396AuthorizeParamsInfo()
        {
            // Group starts as a new TimeGroupF396 rather than null.
            Group = new TimeGroupF396();
        }

        /// <summary>
        /// 授权类型
        /// </summary>
        public UserType Privilege
        {
            get;
            set;
        }

        public bool UseValidity
        {
            get;
            set;
        }

        public DateTime StartTime
        {
            get;
            set;
        }

        public DateTime EndTime
        {
            get;
            set;
        }

        public bool UseTimeInterval
        {
            get;
            set;
        }

        public TimeGroupF396 Group
        {
            get;
            set;
        }

        public byte[] Write()
        {
            var stream = new MemoryStream();

            // The enum goes out as its Int32 value and Read casts it back, so renumbering UserType
            // members changes what stored records mean.
            stream.WriteObject((Int32)this.Privilege);
            stream.WriteObject(this.UseValidity);
            stream.WriteObject(this.StartTime);
            stream.WriteObject(this.EndTime);
            stream.WriteObject(this.UseTimeInterval);
            stream.WriteClass(this.Group, true);
            return stream.ToArray();
        }

        /// <summary>
        /// Reads the fields in exactly Write's order, leaving offSet just past the time group.
        /// </summary>
        public void Read(byte[] buffer, ref int offSet)
        {
            this.Privilege = (UserType)BaseParseUtility.ReadInt32(buffer, ref offSet);
            this.UseValidity = BaseParseUtility.ReadBoolean(buffer, ref offSet);
            this.StartTime = BaseParseUtility.ReadDateTime(buffer, ref offSet);
            this.EndTime = BaseParseUtility.ReadDateTime(buffer, ref offSet);
            this.UseTimeInterval = BaseParseUtility.ReadBoolean(buffer, ref offSet);
            this.Group = BaseParseUtility.ReadClass<TimeGroupF396>(buffer, ref offSet);
        }


        /// <summary>
        /// Returns null for a null source. Group is assigned by reference, so copy and source share
        /// one TimeGroupF396, and a change to it shows through both.
        /// </summary>
        public static F396AuthorizeParamsInfo Copy(F396AuthorizeParamsInfo source)
        {
            F396AuthorizeParamsInfo result = null;
            if (source != null)
            {
                result = new F396AuthorizeParamsInfo();

                result.Privilege = source.Privilege;
                result.UseValidity = source.UseValidity;
                result.StartTime = source.StartTime;
                result.EndTime = source.EndTime;
                result.UseTimeInterval = source.UseTimeInterval;
                result.Group = source.Group;
            }
            return result;
        }
    }
}
