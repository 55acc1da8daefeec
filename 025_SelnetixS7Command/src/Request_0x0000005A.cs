namespace Selnetix.S7.Command
{
    /// <summary>
    /// OS-S7 0x5A (Msg0x0000005AHandler): the new password, the 6 ASCII characters
    /// Response_0x0000005A reads.
    /// </summary>
    class Request_0x0000005A : ASCIIRequest
    {
        public override int MsgID
        {
            get { return 0x5A; }
        }
    }
}
