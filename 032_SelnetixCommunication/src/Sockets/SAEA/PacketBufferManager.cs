/*
 * Queues outgoing packets in a BufferManager and hands them back one at a time in write order.
 * WritePacket stores the bytes and records their offset and length as a PacketState. GetFistPacket
 * copies the oldest packet into a reusable array, and RemoveFirstPacket drops it once sent. Clear
 * empties both the list and the store.
 */
using System.Collections.Generic;

namespace Selnetix.Communication.Sockets.SAEA
{
    public class PacketBufferManager
    {
        private BufferManager m_bufferManager;

        /// <summary>
        /// 数据包状态:偏移量+数据长度
        /// </summary>
        private List<PacketState> m_sendPacketStateList;

        /// <summary>
        /// The reusable array only grows. For example, a 10240-byte array and a 15000-byte packet
        /// give a new 15000-byte array that is kept for later calls.
        /// </summary>
        private byte[] m_dataBuffer;
        public byte[] DataBuffer
        {
            get { return m_dataBuffer; }
        }

        public PacketBufferManager(int bufferLength)
        {
            m_dataBuffer = new byte[bufferLength];
            m_bufferManager = new BufferManager(bufferLength);
            m_sendPacketStateList = new List<PacketState>();
        }

        /// <summary>
        /// With no packets, length is 0 and the current array comes back unchanged; the array can
        /// be longer than the packet, so callers go by length.
        /// </summary>
        public byte[] GetFistPacket(out int length)
        {
            byte[] buffer = DataBuffer;
            length = 0;
            if (m_sendPacketStateList.Count > 0)
            {
                PacketState packetState = m_sendPacketStateList[0];
                if (buffer.Length < packetState.Length)
                {
                    buffer = new byte[packetState.Length];
                    m_dataBuffer = buffer;
                }

                length = packetState.Length;
                m_bufferManager.GetBuffer(buffer, packetState.OffSet, packetState.Length);
            }

            return buffer;
        }

        public void RemoveFirstPacket()
        {
            if (m_sendPacketStateList.Count > 0)
            {
                m_sendPacketStateList.RemoveAt(0);
            }
        }

        public int PacketCount
        {
            get { return m_sendPacketStateList.Count; }
        }

        public void WritePacket(byte[] data)
        {
            int offset;
            m_bufferManager.WriteData(data, out offset);
            PacketState packetState = new PacketState { OffSet = offset, Length = data.Length };
            m_sendPacketStateList.Add(packetState);
        }


        public void Clear()
        {
            m_sendPacketStateList.Clear();
            m_bufferManager.Clear();
        }
    }
}
