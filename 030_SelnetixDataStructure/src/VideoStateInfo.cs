/*
 * Holds a video device's connection state and login ID and converts them to and from bytes, state
 * first.
 */
using System.Linq;
using Selnetix.Comm;
using System.IO;

namespace Selnetix.DataStructure
{
    public class VideoStateInfo : IStructSerializable
    {
        public VideoStateInfo()
        {
            // A new instance reports Offline until a state is set or read.
            this.State = DeviceState.Offline;
        }

        public DeviceState State
        {
            get;
            set;
        }

        public int LoginID
        {
            get;
            set;
        }


        public byte[] Write()
        {
            MemoryStream m = new MemoryStream();
            m.WriteObject(State);
            m.WriteObject(LoginID);

            return m.ToArray();
        }

        public void Read(byte[] buffer, ref int offSet)
        {
            // State is read back as an Int32 and cast to DeviceState, then LoginID follows.
            State = (DeviceState)buffer.ReadInt32(ref offSet);
            LoginID = buffer.ReadInt32(ref offSet);
        }
    }
}
