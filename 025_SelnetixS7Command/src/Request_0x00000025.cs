namespace Selnetix.S7.Command
{
    /// <summary>
    /// OS-S7 0x25 (Msg0x00000025Handler): S7CommInfo.Name, as the handler adds it.
    /// </summary>
    class Request_0x00000025 : ASCIIRequest
    {
        public override int MsgID
        {
            get { return 0x25; }
        }
    }
}
