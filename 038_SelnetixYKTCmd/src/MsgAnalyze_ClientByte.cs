/*
 * Encodes and decodes message bodies for a set of message IDs that all report MsgType.Response.
 * Each class pairs a numeric MsgID with ToBytes, which takes values out of msgDataList by position
 * and writes them to a Stream through BaseParseUtility. Its ToBody reads the same values back from
 * a byte array and appends them to the list at the same positions. ToBody moves the shared offSet
 * forward by reference, so each read starts where the previous one stopped and the reads must
 * follow the write order exactly. Four IDs carry no body at all, and several share an identical
 * layout.
 */
using System;
using System.Data;
using System.IO;
using System.Collections.Generic;
using Selnetix.DataStructure;
using Selnetix.Comm;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 同步数据
    /// </summary>
    public class MsgAnalyze_0x00010008 : IMsgAnalyze
    {
        /// <summary>
        /// Each class in these files returns a different MsgID; here ToBytes and ToBody carry a
        /// single DataTable as the whole body.
        /// </summary>
        public int MsgID { get { return 0x00010008; } }

        public MsgType MsgType { get { return MsgType.Response; } }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            // Direct cast: index 0 must hold a DataTable or null, and any other type throws
            // InvalidCastException before anything is written.
            DataTable refInfo = (DataTable)msgDataList[0];
            BaseParseUtility.WriteObject(stream, refInfo);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // Passing offSet by ref lets the read move the position forward, so whatever is read
            // after this body starts at the right place.
            DataTable refInfo = BaseParseUtility.ReadDataTable(bytes, ref offSet);
            msgDataList.Add(refInfo);
        }
    }

    public class MsgAnalyze_0x00010009 : IMsgAnalyze
    {
        public int MsgID { get { return 0x00010009; } }

        public MsgType MsgType { get { return MsgType.Response; } }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            // The as cast yields null instead of throwing when index 0 is not a Dictionary<int,
            // LocationInfo>.
            Dictionary<int, LocationInfo> dictionary = msgDataList[0] as Dictionary<int, LocationInfo>;
            BaseParseUtility.WriteDictionary<Dictionary<int, LocationInfo>, int, LocationInfo>(stream, dictionary);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // The three type arguments give the dictionary type to build and its key and value
            // types; they are the same three given to WriteDictionary in ToBytes.
            Dictionary<int, LocationInfo> dictionary = BaseParseUtility.ReadDictionary<Dictionary<int, LocationInfo>, int, LocationInfo>(bytes, ref offSet);
            msgDataList.Add(dictionary);
        }
    }

    /// <summary>
    /// 获得卡信息
    /// </summary>
    public class MsgAnalyze_0x0001000A : IMsgAnalyze
    {
        public int MsgID { get { return 0x0001000A; } }

        public MsgType MsgType { get { return MsgType.Response; } }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            List<CardAuthorize> infoList = msgDataList[0] as List<CardAuthorize>;
            // The Ex list writer is used here, and ToBody uses the Ex list reader, so both sides
            // handle the list the same way.
            BaseParseUtility.WriteClassListEx<List<CardAuthorize>, CardAuthorize>(stream, infoList);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // The Ex reader is handed CreateInstance<CardAuthorize> as a factory delegate for the
            // elements it builds.
            List<CardAuthorize> infoList = BaseParseUtility.ReadClassListEx<List<CardAuthorize>, CardAuthorize>(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<CardAuthorize>);
            msgDataList.Add(infoList);
        }
    }

    #region F370
    public class MsgAnalyze_0x0005022E : IMsgAnalyze
    {
        public int MsgID { get { return 0x0005022E; } }

        public MsgType MsgType { get { return MsgType.Response; } }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            List<DK402CommInfo> dk402CommInfo = msgDataList[0] as List<DK402CommInfo>;
            // Index 1 must hold a boxed bool: unboxing throws NullReferenceException on null and
            // InvalidCastException on any other type, and a list with only one element throws
            // ArgumentOutOfRangeException here.
            Boolean isMark = (Boolean)msgDataList[1];

            // The list is written before the flag, and ToBody reads them in this same order.
            BaseParseUtility.WriteClassList<List<DK402CommInfo>, DK402CommInfo>(stream, dk402CommInfo);
            BaseParseUtility.WriteObject(stream, isMark);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            List<DK402CommInfo> dk402CommInfo = BaseParseUtility.ReadClassList<List<DK402CommInfo>, DK402CommInfo>(bytes, ref offSet);
            // The flag read has to come after the list read, because it starts at the offSet where
            // ReadClassList left it.
            Boolean isMark = BaseParseUtility.ReadObject<Boolean>(bytes, ref offSet);
            // Nothing is added until both reads have returned, so a read that throws leaves no
            // part of this body in msgDataList.
            msgDataList.Add(dk402CommInfo);
            msgDataList.Add(isMark);
        }
    }

    public class MsgAnalyze_0x00050230 : IMsgAnalyze
    {
        public int MsgID { get { return 0x00050230; } }

        public MsgType MsgType { get { return MsgType.Response; } }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            // Same layout as 0x0005022E (a class list followed by a Boolean), but the element type
            // is the Mellatro CardInfo.
            List<Selnetix.Mellatro.Struct.CardInfo> cardInfos = msgDataList[0] as List<Selnetix.Mellatro.Struct.CardInfo>;
            Boolean isMark = (Boolean)msgDataList[1];
            BaseParseUtility.WriteClassList<List<Selnetix.Mellatro.Struct.CardInfo>, Selnetix.Mellatro.Struct.CardInfo>(stream, cardInfos);
            BaseParseUtility.WriteObject(stream, isMark);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            List<Selnetix.Mellatro.Struct.CardInfo> cardInfos = BaseParseUtility.ReadClassList<List<Selnetix.Mellatro.Struct.CardInfo>, Selnetix.Mellatro.Struct.CardInfo>(bytes, ref offSet);
            // As in 0x0005022E, the Boolean is read only after the whole list has been consumed
            // from bytes.
            Boolean isMark = BaseParseUtility.ReadObject<Boolean>(bytes, ref offSet);

            // The list goes to index 0 and the flag to index 1, the same positions ToBytes reads
            // from, so a decoded list can be passed back to ToBytes as is.
            msgDataList.Add(cardInfos);
            msgDataList.Add(isMark);
        }
    }

    public class MsgAnalyze_0x0005022F : IMsgAnalyze
    {
        public int MsgID { get { return 0x0005022F; } }

        public MsgType MsgType { get { return MsgType.Response; } }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            // Same two-part layout as the two classes above, with VisitorCardInfo elements: list
            // at index 0, flag at index 1.
            List<Selnetix.Mellatro.Struct.VisitorCardInfo> visitorCardInfos = msgDataList[0] as List<Selnetix.Mellatro.Struct.VisitorCardInfo>;
            Boolean isMark = (Boolean)msgDataList[1];
            BaseParseUtility.WriteClassList<List<Selnetix.Mellatro.Struct.VisitorCardInfo>, Selnetix.Mellatro.Struct.VisitorCardInfo>(stream, visitorCardInfos);
            BaseParseUtility.WriteObject(stream, isMark);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            List<Selnetix.Mellatro.Struct.VisitorCardInfo> visitorCardInfos = BaseParseUtility.ReadClassList<List<Selnetix.Mellatro.Struct.VisitorCardInfo>, Selnetix.Mellatro.Struct.VisitorCardInfo>(bytes, ref offSet);
            // The flag is read from the offSet that ReadClassList left, right after the last
            // visitor entry.
            Boolean isMark = BaseParseUtility.ReadObject<Boolean>(bytes, ref offSet);
            msgDataList.Add(visitorCardInfos);
            msgDataList.Add(isMark);
        }
    }

    public class MsgAnalyze_0x000502FE : IMsgAnalyze
    {
        public int MsgID { get { return 0x000502FE; } }

        public MsgType MsgType { get { return MsgType.Response; } }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            DK402CommInfo dk402CommInfo = msgDataList[0] as DK402CommInfo;
            // The true passed here matches the true passed to ReadClass in ToBody, so the reader
            // expects the layout the writer produced.
            BaseParseUtility.WriteClass(stream, dk402CommInfo, true);

        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // Reads one DK402CommInfo with the same flag the writer used and appends it as the
            // only element.
            DK402CommInfo dk402CommInfo = BaseParseUtility.ReadClass<DK402CommInfo>(bytes, ref offSet, true);
            msgDataList.Add(dk402CommInfo);

        }
    }

    public class MsgAnalyze_0x000502FF : IMsgAnalyze
    {
        public int MsgID { get { return 0x000502FF; } }

        public MsgType MsgType { get { return MsgType.Response; } }

        /// <summary>
        /// Writes nothing and ignores msgDataList, so this message has an empty body.
        /// </summary>
        public void ToBytes(Stream stream, List<object> msgDataList)
        {

        }

        /// <summary>
        /// Reads nothing and leaves offSet where it was, matching the empty ToBytes.
        /// </summary>
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {

        }
    }

    /// <summary>
    /// Agent返回查询。
    /// </summary>
    public class MsgAnalyze_0x00050203 : IMsgAnalyze
    {
        public int MsgID { get { return 0x00050203; } }

        public MsgType MsgType { get { return MsgType.Response; } }

        /// <summary>
        /// The body layout is the same as for 0x000502FE, 0x00050204 and 0x00050205: one
        /// DK402CommInfo written with WriteClass and true.
        /// </summary>
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            DK402CommInfo info = msgDataList[0] as DK402CommInfo;
            BaseParseUtility.WriteClass(stream, info, true);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            DK402CommInfo info = BaseParseUtility.ReadClass<DK402CommInfo>(bytes, ref offSet, true);
            msgDataList.Add(info);
        }
    }

    public class MsgAnalyze_0x00050204 : IMsgAnalyze
    {
        public int MsgID { get { return 0x00050204; } }

        public MsgType MsgType { get { return MsgType.Response; } }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            DK402CommInfo info = msgDataList[0] as DK402CommInfo;
            BaseParseUtility.WriteClass(stream, info, true);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            DK402CommInfo info = BaseParseUtility.ReadClass<DK402CommInfo>(bytes, ref offSet, true);
            msgDataList.Add(info);
        }
    }

    public class MsgAnalyze_0x00050205 : IMsgAnalyze
    {
        public int MsgID { get { return 0x00050205; } }

        public MsgType MsgType { get { return MsgType.Response; } }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            DK402CommInfo info = msgDataList[0] as DK402CommInfo;
            BaseParseUtility.WriteClass(stream, info, true);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            DK402CommInfo info = BaseParseUtility.ReadClass<DK402CommInfo>(bytes, ref offSet, true);
            msgDataList.Add(info);
        }
    }

    public class MsgAnalyze_0x00050206 : IMsgAnalyze
    {
        public int MsgID { get { return 0x00050206; } }

        public MsgType MsgType { get { return MsgType.Response; } }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            // Unlike 0x0005022E, this body carries only the list, with no Boolean after it, so
            // ToBody reads one value and adds one element.
            List<DK402CommInfo> dk402Infos = msgDataList[0] as List<DK402CommInfo>;
            BaseParseUtility.WriteClassList<List<DK402CommInfo>, DK402CommInfo>(stream, dk402Infos);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            List<DK402CommInfo> dk402Infos = BaseParseUtility.ReadClassList<List<DK402CommInfo>, DK402CommInfo>(bytes, ref offSet);
            msgDataList.Add(dk402Infos);
        }
    }

    public class MsgAnalyze_0x00050228 : IMsgAnalyze
    {
        public int MsgID { get { return 0x00050228; } }

        public MsgType MsgType { get { return MsgType.Response; } }

        /// <summary>
        /// Empty body: nothing is written, and ToBody reads nothing.
        /// </summary>
        public void ToBytes(Stream stream, List<object> msgDataList)
        {

        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {

        }
    }

    public class MsgAnalyze_0x00050229 : IMsgAnalyze
    {
        public int MsgID { get { return 0x00050229; } }

        public MsgType MsgType { get { return MsgType.Response; } }

        /// <summary>
        /// Empty body on both sides, like 0x00050228.
        /// </summary>
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
        }
    }

    public class MsgAnalyze_0x0005022A : IMsgAnalyze
    {
        public int MsgID { get { return 0x0005022A; } }

        public MsgType MsgType { get { return MsgType.Response; } }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            // Direct cast to string: index 0 may be null, but any non-string throws
            // InvalidCastException.
            String pwDKCode = (string)msgDataList[0];
            BaseParseUtility.WriteObject(stream, pwDKCode);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // ReadString is the reader paired with WriteObject of a string in ToBytes.
            string pwDKCode = BaseParseUtility.ReadString(bytes, ref offSet);
            msgDataList.Add(pwDKCode);
        }
    }

    public class MsgAnalyze_0x0005022B : IMsgAnalyze
    {
        public int MsgID { get { return 0x0005022B; } }

        public MsgType MsgType { get { return MsgType.Response; } }

        /// <summary>
        /// Empty body: nothing is written, and ToBody consumes no bytes.
        /// </summary>
        public void ToBytes(Stream stream, List<object> msgDataList)
        {

        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {

        }
    }
    #endregion
}
