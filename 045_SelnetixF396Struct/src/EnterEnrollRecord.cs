/*
 * Carries a user ID and an enrollment feature kind as a binary record: the ID is written as a
 * string and then the feature as a 32-bit integer, and Read takes them back in that order.
 */
using System.IO;
using Selnetix.Comm;
namespace Selnetix.F396.Struct
{
    public class EnterEnrollRecord : BaseNotifyPropertyChanged, IStructSerializable
    {
        public string UserId { get; set; }
        public EnterEnrollType Feature { get; set; }

        public void Read(byte[] buffer, ref int offSet)
        {
            UserId= BaseParseUtility.ReadString(buffer, ref offSet);
            Feature = (EnterEnrollType) BaseParseUtility.ReadInt32(buffer, ref offSet);
        }

        public byte[] Write()
        {
            var stream = new MemoryStream();
            BaseParseUtility.WriteObject(stream, UserId);
            BaseParseUtility.WriteObject(stream, (int)Feature);
            return stream.ToArray();
        }
    }
}
