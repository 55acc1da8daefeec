/*
 * Carries one IdentityGUID for the Identity command. ToBytes writes msgDataList[0] with
 * WriteClass, and ToBody reads it back with ReadClass and appends it as the only entry.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x0000001F : IMsgAnalyze
    {
        #region IMsgAnalyze Members

        public int MsgID
        {
            get
            {
                return (int)CmdData.Identity;
            }
        }

        public MsgType MsgType
        {
            get
            {
                return MsgType.Request;
            }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            // This is a hard cast, so an entry of another type throws instead of becoming null.
            IdentityGUID oIdentityGUID = (IdentityGUID)msgDataList[0];
            // The true flag here is mirrored in the ReadClass call in ToBody; keep the two in
            // step.
            BaseParseUtility.WriteClass(stream, oIdentityGUID,true);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            IdentityGUID guid = BaseParseUtility.ReadClass<IdentityGUID>(bytes, ref offSet,true);
            msgDataList.Add(guid);
        }
      
        #endregion
    }
}
