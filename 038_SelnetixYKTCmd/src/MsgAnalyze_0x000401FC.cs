/*
 * Encodes and decodes messages 0x00040202 and 0x00040201, which share one body: a BaseObject
 * followed by a CardAuthorize, both handled through the Ex write and read routines. ToBytes takes
 * list items 0 and 1. ToBody reads in the same order and appends both, so their positions match
 * the ones ToBytes uses.
 */
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 0x00040202 is declared before 0x00040201, and the two classes differ only in the ID they
    /// return.
    /// </summary>
    public class MsgAnalyze_0x00040202 : global::Selnetix.Comm.IMsgAnalyze
    {

        public int MsgID
        {
            get { return 0x00040202; }
        }
        public global::Selnetix.Comm.MsgType MsgType
        {
            get { return global::Selnetix.Comm.MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            BaseObject baseData = msgDataList[0] as BaseObject;
            CardAuthorize card = msgDataList[1] as CardAuthorize;
            global::Selnetix.Comm.BaseParseUtility.WriteClassEx(stream, baseData);
            global::Selnetix.Comm.BaseParseUtility.WriteClassEx(stream, card);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            BaseObject baseData = global::Selnetix.Comm.BaseParseUtility.ReadClassEx<BaseObject>(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);
            // CardAuthorize is created through the same BaseObject.InstanceCreator.CreateInstance
            // method used for the leading BaseObject, with only the type argument changed.
            CardAuthorize card = global::Selnetix.Comm.BaseParseUtility.ReadClassEx<CardAuthorize>(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<CardAuthorize>);
            msgDataList.Add(baseData);
            msgDataList.Add(card);

        }
    }

    public class MsgAnalyze_0x00040201 : global::Selnetix.Comm.IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x00040201; }
        }
        public global::Selnetix.Comm.MsgType MsgType
        {
            get { return global::Selnetix.Comm.MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            BaseObject baseData = msgDataList[0] as BaseObject;
            // Either item that is not the expected type becomes null at the as cast and is passed
            // on to WriteClassEx.
            CardAuthorize card = msgDataList[1] as CardAuthorize;
            global::Selnetix.Comm.BaseParseUtility.WriteClassEx(stream, baseData);
            global::Selnetix.Comm.BaseParseUtility.WriteClassEx(stream, card);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            BaseObject baseData = global::Selnetix.Comm.BaseParseUtility.ReadClassEx<BaseObject>(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);
            // This read starts where the BaseObject ended, because offSet is shared by ref between
            // the two calls.
            CardAuthorize card = global::Selnetix.Comm.BaseParseUtility.ReadClassEx<CardAuthorize>(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<CardAuthorize>);
            msgDataList.Add(baseData);
            msgDataList.Add(card);
        }
    }
}
