/*
 * Sends a list of RecordHandleInfo objects as the request body and reads it back with the paired
 * list reader, appending the result as the only decoded value.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.FC8800.Struct;
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x006816040 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员
        /// <summary>
        /// 直接设置记录处理信息（传入：记录处理信息集合-模块类型的反射构造记录处理DTO）
        /// </summary>
        public int MsgID
        {
            get { return 0x006816040; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            //解析参数
            List<RecordHandleInfo> infos = msgDataList[0] as List<RecordHandleInfo>;

            BaseParseUtility.WriteClassList<List<RecordHandleInfo>, RecordHandleInfo>(stream, infos);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            //获取设置结果
            List<RecordHandleInfo> infos = BaseParseUtility.ReadClassList<List<RecordHandleInfo>, RecordHandleInfo>(bytes, ref offSet);

            msgDataList.Add(infos);
        }
        #endregion
    }
}
