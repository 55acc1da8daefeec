/*
 * Records where one queued packet sits in a BufferManager, by offset and length.
 */
namespace Selnetix.Communication.Sockets.SAEA
{
    public class PacketState
    {
        public int OffSet { get; set; }
        public int Length { get; set; }
    }
}
