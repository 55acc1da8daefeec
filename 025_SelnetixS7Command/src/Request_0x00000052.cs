namespace Selnetix.S7.Command
{
    /// <summary>
    /// OS-S7 0x52 (Msg0x00000052Handler): the serial number, written as StateInfo writes it.
    /// </summary>
    class Request_0x00000052 : ASCIIRequest
    {
        public override int MsgID
        {
            get { return 0x52; }
        }
    }
}
