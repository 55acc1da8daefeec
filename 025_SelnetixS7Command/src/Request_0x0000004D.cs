namespace Selnetix.S7.Command
{
    /// <summary>
    /// OS-S7 0x4D (Msg0x0000004DHandler): the holiday date to delete, as the ASCII "MMdd" the
    /// holiday replies (0x4C, 0x4E) read, written as 0x4C writes it.
    /// </summary>
    class Request_0x0000004D : Request_0x0000004C
    {
        public override int MsgID
        {
            get { return 0x4D; }
        }
    }
}
