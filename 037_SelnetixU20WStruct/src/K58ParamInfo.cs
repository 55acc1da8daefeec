/*
 * Serializes a controller's parameter block in this order: machine code, location, door-open
 * seconds, Wiegand type, the time intervals and the output level. Read consumes nothing.
 */
using System.Collections.Generic;
using System.Linq;
using Selnetix.Comm;
using System.IO;

namespace Selnetix.U20W.Struct
{
    public class K58ParamInfo : IStructSerializable
    {
        public K58ParamInfo()
        {
            // Eight default intervals are created so that Write emits a full table even when the
            // caller sets none. Adding or removing entries changes how many intervals are written.
            this.TimeList = new List<TimeIntervalInfo>();
            for (int i = 0; i < 8; i++)
            {
                this.TimeList.Add(new TimeIntervalInfo());
            }
        }
        public byte MachineCode { get; set; }
        /// <summary>
        /// The constructor does not create this, so it stays null until it is assigned.
        /// </summary>
        public LocationInfo Location { get; set; }

        public byte OpenDoorSecond { get; set; }

        public WiegandType WGType { get; set; }

        public List<TimeIntervalInfo> TimeList { get; set; }

        public OpenDoorOutputType Output { get; set; }
        public byte[] Write()
        {

            MemoryStream ntMessage = new MemoryStream();

            BaseParseUtility.WriteObject(ntMessage, this.MachineCode);
            BaseParseUtility.WriteClassV2(ntMessage, this.Location);
            BaseParseUtility.WriteObject(ntMessage, this.OpenDoorSecond);
            BaseParseUtility.WriteObject(ntMessage, (byte)this.WGType);
            foreach (var item in TimeList)
            {
                BaseParseUtility.WriteClass(ntMessage, item, true);
            }
            BaseParseUtility.WriteObject(ntMessage, (byte)this.Output);

            return ntMessage.ToArray();
        }

        public void Read(byte[] buffer, ref int offSet)
        {

        }
    }
}
