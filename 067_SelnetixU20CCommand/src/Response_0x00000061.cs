/*
 * Decodes the 0x61 response: one byte read at offSet is cast to ResultCode_U20C and appended, so
 * paramDatas receives the enum rather than a raw byte.
 */
using Selnetix.Comm;
using Selnetix.U20C.Protocol;
using System.Collections.Generic;
using System.IO;

//命令代码: 0x61
namespace Selnetix.U20C.Command
{
    class Response_0x00000061 : IMsgAnalyze
{
    public int MsgID
    {
        get { return 0x61; }
    }

    public MsgType MsgType
    {
        get { return MsgType.Response; }
    }

    public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
    {
        // A byte with no named member still casts without error and keeps its number.
        ResultCode_U20C ret = (ResultCode_U20C)BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
        paramDatas.Add(ret);
    }

    public void ToBytes(Stream stream, List<object> paramDatas)
    {
    }
}
}
