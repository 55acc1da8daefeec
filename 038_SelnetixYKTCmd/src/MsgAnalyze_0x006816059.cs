/*
 * Serializes a response body made of a PortStatusInfo64 object followed by a list of ushort
 * values. msgDataList order matches wire order: index 0 holds the object and index 1 the list.
 * ToBody rebuilds the list in the same order, so ToBytes and ToBody mirror each other.
 */
namespace Selnetix.YKT.Cmd
{
    using Selnetix.Comm;
    using Selnetix.FC8800.Struct;
    using System.Collections.Generic;
    using System.IO;

    public class MsgAnalyze_0x006816059 : IMsgAnalyze
    {
        /// <summary>
        /// 0x006816059 模块端口属性列表
        /// </summary>
        public int MsgID {
            get {
                return 0x006816059;
            }
        }

        public MsgType MsgType {
            get {
                return MsgType.Response;
            }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            PortStatusInfo64 objPara = msgDataList[0] as PortStatusInfo64;
            List<ushort> CommonPara = msgDataList[1] as List<ushort>;
            BaseParseUtility.WriteClass(stream, objPara, true);
            // The ushort list must be written after the object, because ToBody reads both from one
            // shared offset in that order.
            BaseParseUtility.WriteObject<List<ushort>, ushort>(stream, CommonPara);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            PortStatusInfo64 objPara = BaseParseUtility.ReadClass<PortStatusInfo64>(bytes, ref offSet);
            // Starts at the offset ReadClass left behind, so swapping these two reads would
            // misalign both values.
            List<ushort> CommonPara = BaseParseUtility.ReadObject<List<ushort>, ushort>(bytes, ref offSet);
            msgDataList.Add(objPara);
            msgDataList.Add(CommonPara);
        }
    }
}
