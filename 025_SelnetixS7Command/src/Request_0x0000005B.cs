namespace Selnetix.S7.Command
{
    /// <summary>
    /// OS-S7 0x5B (Msg0x0000005BHandler): the new password, the 6 ASCII characters
    /// Response_0x0000005B reads.
    /// </summary>
    class Request_0x0000005B : ASCIIRequest
    {
        public override int MsgID
        {
            get { return 0x5B; }
        }
    }
}
