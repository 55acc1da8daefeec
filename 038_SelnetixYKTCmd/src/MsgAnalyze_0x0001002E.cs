/*
 * Carries a list of AuthorizeGroupManagerObject items as a Response message body. ToBytes takes it
 * from msgDataList[0] and writes it with WriteClassList. ToBody reads it back with ReadClassList,
 * moving offSet past it, and appends that one list.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.DataStructure;
namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 收到权限组切换
    /// </summary>
    public class MsgAnalyze_0x0001002E : IMsgAnalyze
    {

        public int MsgID
        {
            get
            {
                return 0x0001002E;
            }
        }

        public MsgType MsgType
        {
            get
            {
                return MsgType.Response;
            }
        }


        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            // The as cast turns any other element type into null, which is then handed to
            // WriteClassList unchanged.
            List<AuthorizeGroupManagerObject> groupList =
                msgDataList[0] as List<AuthorizeGroupManagerObject>;
            BaseParseUtility.WriteClassList<List<AuthorizeGroupManagerObject>, AuthorizeGroupManagerObject>(stream, groupList);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            List<AuthorizeGroupManagerObject> groupList =
                BaseParseUtility.ReadClassList<List<AuthorizeGroupManagerObject>, AuthorizeGroupManagerObject>(bytes, ref offSet);
            msgDataList.Add(groupList);
        }
    }
}
