/*
 * Protocol codes; the config file gives them as decimal integers.
 */
namespace Selnetix.BaseProtocol
{
    public enum ProtocolType : int
    {
        Mellatro = 0x1000,//4096
        S7 = 0x1001,//4097
        DK808 = 0x1002,//4098
        FC8800 = 0x1003,//4099
    }
}
