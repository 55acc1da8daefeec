/*
 * Carries a list of TypeEx items as a Response message body. ToBytes passes msgDataList[0] to
 * WriteClassList, and ToBody reads it back with ReadClassList, moving offSet forward, and appends
 * that list.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.DataStructure;
namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 收到下发楼层编号信息指令
    /// </summary>
    public class MsgAnalyze_0x00010028 : IMsgAnalyze
    {

        public int MsgID
        {
            get
            {
                return 0x00010028;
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
            // Any element that is not a List<TypeEx> becomes null here before it reaches
            // WriteClassList.
            List<TypeEx> typeList =
                msgDataList[0] as List<TypeEx>;
            BaseParseUtility.WriteClassList<List<TypeEx>, TypeEx>(stream, typeList);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            List<TypeEx> typeList =
                BaseParseUtility.ReadClassList<List<TypeEx>, TypeEx>(bytes, ref offSet);
            msgDataList.Add(typeList);
        }
    }
}
