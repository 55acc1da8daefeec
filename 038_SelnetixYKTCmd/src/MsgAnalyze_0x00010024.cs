/*
 * Carries a list of AreaManagerObject items as a Response message body. ToBytes hands
 * msgDataList[0] to WriteClassList, and ToBody rebuilds the list with ReadClassList, which moves
 * offSet forward, then appends the list as the only item it adds.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.DataStructure;
namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 收到梯控下发添加区域指令
    /// </summary>
    public class MsgAnalyze_0x00010024 : IMsgAnalyze
    {

        public int MsgID
        {
            get
            {
                return 0x00010024;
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
            // The as cast gives null when msgDataList[0] is not a List<AreaManagerObject>, and
            // that null goes on to WriteClassList.
            List<AreaManagerObject> groupList =
                msgDataList[0] as List<AreaManagerObject>;
            BaseParseUtility.WriteClassList<List<AreaManagerObject>, AreaManagerObject>(stream, groupList);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            List<AreaManagerObject> groupList =
                BaseParseUtility.ReadClassList<List<AreaManagerObject>, AreaManagerObject>(bytes, ref offSet);
            msgDataList.Add(groupList);
        }
    }
}
