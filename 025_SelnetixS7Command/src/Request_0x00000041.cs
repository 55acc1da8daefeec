namespace Selnetix.S7.Command
{
    /// <summary>
    /// OS-S7 0x41 (Msg0x00000041Handler): the group, S7CommInfo.Group (a GroupIndex value), as
    /// Response_0x00000041 reads it.
    /// </summary>
    class Request_0x00000041 : ByteRequest
    {
        public override int MsgID
        {
            get { return 0x41; }
        }
    }
}
