namespace Selnetix.S7.Command
{
    /// <summary>
    /// OS-S7 0x4B (Msg0x0000004BHandler): S7CommInfo.State, a HolidayFuncType value, as
    /// Response_0x0000004B reads it.
    /// </summary>
    class Request_0x0000004B : ByteRequest
    {
        public override int MsgID
        {
            get { return 0x4B; }
        }
    }
}
