namespace Selnetix.S7.Command
{
    /// <summary>
    /// OS-S7 0x73 (Msg0x00000073Handler): the ReadInfoType asked for.
    /// </summary>
    class Request_0x00000073 : ByteRequest
    {
        public override int MsgID
        {
            get { return 0x73; }
        }
    }
}
