/*
 * Lists serial data-bit counts; each member's value equals its bit count.
 */
namespace Selnetix.BM.Protocol
{
    /// <summary>
    /// 数据位
    /// </summary>
    public enum SerialPortDatabits
    {
        FiveBits = 5,
        SixBits = 6,
        SeventBits = 7,
        EightBits = 8
    }

}
