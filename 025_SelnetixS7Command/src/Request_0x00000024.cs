namespace Selnetix.S7.Command
{
    /// <summary>
    /// OS-S7 0x24 (Msg0x00000024Handler): the start card number, padded by the handler with '?'
    /// to the 10 characters the card replies read.
    /// </summary>
    class Request_0x00000024 : ASCIIRequest
    {
        public override int MsgID
        {
            get { return 0x24; }
        }
    }
}
