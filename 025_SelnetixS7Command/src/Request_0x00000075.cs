namespace Selnetix.S7.Command
{
    /// <summary>
    /// OS-S7 0x75 (Msg0x00000075Handler): the UrgentType (end, close or open), as
    /// Response_0x00000075 reads it.
    /// </summary>
    class Request_0x00000075 : ByteRequest
    {
        public override int MsgID
        {
            get { return 0x75; }
        }
    }
}
