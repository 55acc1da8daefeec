/*
 * Carries a list of BaseControllerParams items as a Response message body. ToBytes takes the list
 * from msgDataList[0] and writes it with WriteClassList. ToBody rebuilds it with ReadClassList,
 * which moves offSet past the list, and appends it as its only result.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.DataStructure;
namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 收到下发终端配置信息指令
    /// </summary>
    public class MsgAnalyze_0x0001002C : IMsgAnalyze
    {

        public int MsgID
        {
            get
            {
                return 0x0001002C;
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
            // If msgDataList[0] is not a List<BaseControllerParams>, the as cast gives null and
            // that null goes on to WriteClassList.
            List<BaseControllerParams> controllerList =
                msgDataList[0] as List<BaseControllerParams>;
            BaseParseUtility.WriteClassList<List<BaseControllerParams>, BaseControllerParams>(stream, controllerList);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            List<BaseControllerParams> controllerList =
                BaseParseUtility.ReadClassList<List<BaseControllerParams>, BaseControllerParams>(bytes, ref offSet);
            msgDataList.Add(controllerList);
        }
    }
}
