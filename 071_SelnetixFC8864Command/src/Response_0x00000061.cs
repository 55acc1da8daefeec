namespace Selnetix.FC8864.Command
{
    /// <summary>
    /// Decodes the sorted-area download reply to request 96: the cards the controller rejected, a
    /// reversed 32-bit count, then that many AuthorizeCardInfo64, as 0x105D.
    /// </summary>
    internal class Response_0x00000061 : Response_0x0000005D
    {
        public override int MsgID
        {
            get { return 0x1061; }
        }
    }
}
