namespace Selnetix.S7.Command
{
    /// <summary>
    /// OS-S7 0x71, sent before 0x2A, 0x38, 0x39, 0x5E and 0x5F: the OperatorTag, as
    /// Response_0x00000071 reads it.
    /// </summary>
    class Request_0x00000071 : ByteRequest
    {
        public override int MsgID
        {
            get { return 0x71; }
        }
    }
}
