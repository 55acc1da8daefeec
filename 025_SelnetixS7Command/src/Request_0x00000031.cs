namespace Selnetix.S7.Command
{
    /// <summary>
    /// OS-S7 0x31 (Msg0x00000030Handler): the page acknowledgement byte 0x31, or 0x32 when the
    /// event read times out and the same bag is sent again to end it; that bag keeps MsgID 0x31,
    /// so this class serves both.
    /// </summary>
    class Request_0x00000031 : ByteRequest
    {
        public override int MsgID
        {
            get { return 0x31; }
        }
    }
}
