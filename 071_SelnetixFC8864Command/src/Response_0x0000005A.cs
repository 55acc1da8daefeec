namespace Selnetix.FC8864.Command
{
    /// <summary>
    /// Decodes one part of the authorization read reply to request 90: a reversed 32-bit count,
    /// then that many AuthorizeCardInfo64, as 0x105D. The closing part 0x105B carries no cards.
    /// </summary>
    internal class Response_0x0000005A : Response_0x0000005D
    {
        public override int MsgID
        {
            get { return 0x105A; }
        }
    }
}
