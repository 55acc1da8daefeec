namespace Selnetix.S7.Command
{
    /// <summary>
    /// OS-S7 0x2A (Msg0x0000002AHandler, after 0x71 with OperatorTag.AllUserCard): the card type
    /// to remove, S7SysInfo.ParamTag (a RemoveCardType value, 48 to 50).
    /// </summary>
    class Request_0x0000002A : ByteRequest
    {
        public override int MsgID
        {
            get { return 0x2A; }
        }
    }
}
