/*
 * Pairs a parser assembly file name with its protocol type.
 */
namespace Selnetix.BaseProtocol
{
    public class ParserConfig
    {
        public ParserConfig(string fileName, int ptype)
        {
            FileName = fileName;
            // An undefined integer leaves ProtocolType at its default 0, which matches no member.
            if (System.Enum.IsDefined(typeof(ProtocolType), ptype))
            {
                this.ProtocolType = (ProtocolType)ptype;
            }
        }
        public ParserConfig(string fileName, ProtocolType ptype)
        {
            FileName = fileName;
            this.ProtocolType = ptype;
        }
        public string FileName { get; set; }
        public ProtocolType ProtocolType { get; set; }
    }
}
