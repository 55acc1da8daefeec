/*
 * Message 0x00010035 is a response with an empty body. Serializing it writes no bytes, and parsing
 * it reads none, so offSet is unchanged and no values are added to pPostData.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.Search;
using Selnetix.F396.Struct;
using Selnetix.F370_390.SDK;
using Selnetix.Mellatro.Struct;
using Selnetix.HCC;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00010035 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x00010035; }
        }


        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBytes(System.IO.Stream pStream, System.Collections.Generic.List<object> pcp)
        {
        }

        public void ToBody(System.Collections.Generic.List<object> pPostData, byte[] pBodyByteArray, ref int offSet)
        {
        }

        #endregion
    }
}
