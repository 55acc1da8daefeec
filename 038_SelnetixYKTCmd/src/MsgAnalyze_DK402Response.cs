using System.IO;
using System.Collections.Generic;
using Selnetix.DataStructure;
using Selnetix.Comm;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// DK402 回应 with one T (DK402CommInfo or DK402SysInfo), written and read as 0x00050203 does;
    /// the replies of this layout differ only in MsgID. The constructor is protected, so
    /// YKTMsgAnalyzeManager, which takes public constructors only, registers only the replies.
    /// </summary>
    public abstract class DK402InfoResponse<T> : IMsgAnalyze where T : class, IStructSerializable, new()
    {
        protected DK402InfoResponse() { }

        public abstract int MsgID { get; }

        public MsgType MsgType { get { return MsgType.Response; } }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            T info = msgDataList[0] as T;
            BaseParseUtility.WriteClass(stream, info, true);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            T info = BaseParseUtility.ReadClass<T>(bytes, ref offSet, true);
            msgDataList.Add(info);
        }
    }

    /// <summary>
    /// DK402 回应 with a list of DK402CommInfo, written and read as 0x00050206 does; the replies of
    /// this layout differ only in MsgID (protected constructor, as DK402InfoResponse).
    /// </summary>
    public abstract class DK402InfoListResponse : IMsgAnalyze
    {
        protected DK402InfoListResponse() { }

        public abstract int MsgID { get; }

        public MsgType MsgType { get { return MsgType.Response; } }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            List<DK402CommInfo> dk402Infos = msgDataList[0] as List<DK402CommInfo>;
            BaseParseUtility.WriteClassList<List<DK402CommInfo>, DK402CommInfo>(stream, dk402Infos);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            List<DK402CommInfo> dk402Infos = BaseParseUtility.ReadClassList<List<DK402CommInfo>, DK402CommInfo>(bytes, ref offSet);
            msgDataList.Add(dk402Infos);
        }
    }
}
