namespace Selnetix.PersonnelManager
{
    /// <summary>
    /// 国籍编码 (Personnel.Nationality): Other is the code 8 that the client's other placeholder-person
    /// paths (BLAuthorize, S7Authorize, F398Authorize) write for a person created from a card.
    /// </summary>
    public enum NationCode
    {
        Other = 8,
    }
}
