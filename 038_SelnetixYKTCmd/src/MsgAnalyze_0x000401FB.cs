/*
 * Defines analyzers for Request message IDs 0x0004021B to 0x0004022D, each with a body of at most
 * one object. DK402CommInfo is used by 0x0004021B, 021C, 021D, 021F and 022C. DevBaseInfo is used
 * by 021E, 0226, 0227, 0228, 0229 and 022D. DK402SysInfo is used by 0220 to 0225 and by 022A,
 * while 0x0004022B has an empty body. In each of the others, ToBytes writes list item 0 with
 * WriteClass, and ToBody reads the same type with the three-argument ReadClass and appends it. The
 * classes share no state, so the value returned by MsgID is all that tells their matching layouts
 * apart.
 */
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// Message 0x0004021B carries one DK402CommInfo. The same layout is shared by 0x0004021C,
    /// 0x0004021D, 0x0004021F and 0x0004022C, so a change to how that type is written affects all
    /// five.
    /// </summary>
    public class MsgAnalyze_0x0004021B : global::Selnetix.Comm.IMsgAnalyze
    {



        public int MsgID
        {
            get { return 0x0004021B; }
        }
        public global::Selnetix.Comm.MsgType MsgType
        {
            get { return global::Selnetix.Comm.MsgType.Request; }
        }


        /// <summary>
        /// Only item 0 is used, and any further items in the list are ignored. An item that is not
        /// a DK402CommInfo becomes null at the as cast.
        /// </summary>
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            DK402CommInfo baseData = msgDataList[0] as DK402CommInfo;
            global::Selnetix.Comm.BaseParseUtility.WriteClass(stream, baseData);

        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // Like every non-empty ToBody in this file, this passes the extra true argument, and
            // offSet comes back to the caller moved past the object.
            DK402CommInfo baseData = global::Selnetix.Comm.BaseParseUtility.ReadClass<DK402CommInfo>(bytes, ref offSet, true);
            msgDataList.Add(baseData);
        }




    }

    /// <summary>
    /// 0x0004021C has the same single-DK402CommInfo body as 0x0004021B; only the value returned by
    /// MsgID differs.
    /// </summary>
    public class MsgAnalyze_0x0004021C : global::Selnetix.Comm.IMsgAnalyze
    {

        public int MsgID
        {
            get { return 0x0004021C; }
        }
        public global::Selnetix.Comm.MsgType MsgType
        {
            get { return global::Selnetix.Comm.MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            DK402CommInfo baseData = msgDataList[0] as DK402CommInfo;
            global::Selnetix.Comm.BaseParseUtility.WriteClass(stream, baseData);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            DK402CommInfo baseData = global::Selnetix.Comm.BaseParseUtility.ReadClass<DK402CommInfo>(bytes, ref offSet, true);
            msgDataList.Add(baseData);
        }
    }


    /// <summary>
    /// 0x0004021D again carries a lone DK402CommInfo, written from list item 0 and appended on
    /// decode.
    /// </summary>
    public class MsgAnalyze_0x0004021D : global::Selnetix.Comm.IMsgAnalyze
    {

        public int MsgID
        {
            get { return 0x0004021D; }
        }
        public global::Selnetix.Comm.MsgType MsgType
        {
            get { return global::Selnetix.Comm.MsgType.Request; }
        }
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            DK402CommInfo baseData = msgDataList[0] as DK402CommInfo;
            global::Selnetix.Comm.BaseParseUtility.WriteClass(stream, baseData);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            DK402CommInfo baseData = global::Selnetix.Comm.BaseParseUtility.ReadClass<DK402CommInfo>(bytes, ref offSet, true);
            msgDataList.Add(baseData);
        }
    }

    /// <summary>
    /// 0x0004021E switches the payload to DevBaseInfo. ToBytes casts item 0 with as, so an item
    /// that is not a DevBaseInfo becomes null there rather than failing at the cast.
    /// </summary>
    public class MsgAnalyze_0x0004021E : global::Selnetix.Comm.IMsgAnalyze
    {

        public int MsgID
        {
            get { return 0x0004021E; }
        }
        public global::Selnetix.Comm.MsgType MsgType
        {
            get { return global::Selnetix.Comm.MsgType.Request; }
        }


        /// <summary>
        /// Writing and reading both work on DevBaseInfo, so the bytes produced here are the ones
        /// ToBody below consumes.
        /// </summary>
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            DevBaseInfo baseData = msgDataList[0] as DevBaseInfo;
            global::Selnetix.Comm.BaseParseUtility.WriteClass(stream, baseData);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // offSet is passed by ref, so the caller sees it moved past the DevBaseInfo and can
            // keep reading from there.
            DevBaseInfo baseData = global::Selnetix.Comm.BaseParseUtility.ReadClass<DevBaseInfo>(bytes, ref offSet, true);
            msgDataList.Add(baseData);
        }
    }

    /// <summary>
    /// 0x0004021F returns to the DK402CommInfo body used by 0x0004021B.
    /// </summary>
    public class MsgAnalyze_0x0004021F : global::Selnetix.Comm.IMsgAnalyze
    {

        public int MsgID
        {
            get { return 0x0004021F; }
        }
        public global::Selnetix.Comm.MsgType MsgType
        {
            get { return global::Selnetix.Comm.MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            DK402CommInfo baseData = msgDataList[0] as DK402CommInfo;
            global::Selnetix.Comm.BaseParseUtility.WriteClass(stream, baseData);
        }

        /// <summary>
        /// Any failure while decoding comes from ReadClass, because this method adds nothing to the
        /// list until that read returns.
        /// </summary>
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            DK402CommInfo baseData = global::Selnetix.Comm.BaseParseUtility.ReadClass<DK402CommInfo>(bytes, ref offSet, true);
            msgDataList.Add(baseData);
        }
    }


    /// <summary>
    /// 0x00040220 is the first of the DK402SysInfo messages; 0x00040221 to 0x00040225 and
    /// 0x0004022A use identical encode and decode steps.
    /// </summary>
    public class MsgAnalyze_0x00040220 : global::Selnetix.Comm.IMsgAnalyze
    {

        public int MsgID
        {
            get { return 0x00040220; }
        }
        public global::Selnetix.Comm.MsgType MsgType
        {
            get { return global::Selnetix.Comm.MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            DK402SysInfo baseData = msgDataList[0] as DK402SysInfo;
            global::Selnetix.Comm.BaseParseUtility.WriteClass(stream, baseData);
        }

        /// <summary>
        /// The new DK402SysInfo is appended after whatever the list already holds, so a caller
        /// passing a non-empty list finds it at the end rather than at index 0.
        /// </summary>
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            DK402SysInfo baseData = global::Selnetix.Comm.BaseParseUtility.ReadClass<DK402SysInfo>(bytes, ref offSet, true);
            msgDataList.Add(baseData);
        }
    }

    /// <summary>
    /// 0x00040221 carries one DK402SysInfo, taken from list item 0 when encoding.
    /// </summary>
    public class MsgAnalyze_0x00040221 : global::Selnetix.Comm.IMsgAnalyze
    {

        public int MsgID
        {
            get { return 0x00040221; }
        }
        public global::Selnetix.Comm.MsgType MsgType
        {
            get { return global::Selnetix.Comm.MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            DK402SysInfo baseData = msgDataList[0] as DK402SysInfo;
            global::Selnetix.Comm.BaseParseUtility.WriteClass(stream, baseData);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            DK402SysInfo baseData = global::Selnetix.Comm.BaseParseUtility.ReadClass<DK402SysInfo>(bytes, ref offSet, true);
            msgDataList.Add(baseData);
        }
    }

    /// <summary>
    /// 0x00040222 uses the same DK402SysInfo layout, and decoding leaves offSet just past that
    /// object.
    /// </summary>
    public class MsgAnalyze_0x00040222 : global::Selnetix.Comm.IMsgAnalyze
    {

        public int MsgID
        {
            get { return 0x00040222; }
        }
        public global::Selnetix.Comm.MsgType MsgType
        {
            get { return global::Selnetix.Comm.MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            DK402SysInfo baseData = msgDataList[0] as DK402SysInfo;
            global::Selnetix.Comm.BaseParseUtility.WriteClass(stream, baseData);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            DK402SysInfo baseData = global::Selnetix.Comm.BaseParseUtility.ReadClass<DK402SysInfo>(bytes, ref offSet, true);
            msgDataList.Add(baseData);
        }

    }

    /// <summary>
    /// 0x00040223 carries one DK402SysInfo in both directions.
    /// </summary>
    public class MsgAnalyze_0x00040223 : global::Selnetix.Comm.IMsgAnalyze
    {

        public int MsgID
        {
            get { return 0x00040223; }
        }
        public global::Selnetix.Comm.MsgType MsgType
        {
            get { return global::Selnetix.Comm.MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            DK402SysInfo baseData = msgDataList[0] as DK402SysInfo;
            global::Selnetix.Comm.BaseParseUtility.WriteClass(stream, baseData);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            DK402SysInfo baseData = global::Selnetix.Comm.BaseParseUtility.ReadClass<DK402SysInfo>(bytes, ref offSet, true);
            msgDataList.Add(baseData);
        }

    }

    /// <summary>
    /// 0x00040224 carries one DK402SysInfo. An empty list makes ToBytes throw
    /// ArgumentOutOfRangeException at the index before anything is written.
    /// </summary>
    public class MsgAnalyze_0x00040224 : global::Selnetix.Comm.IMsgAnalyze
    {

        public int MsgID
        {
            get { return 0x00040224; }
        }
        public global::Selnetix.Comm.MsgType MsgType
        {
            get { return global::Selnetix.Comm.MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            DK402SysInfo baseData = msgDataList[0] as DK402SysInfo;
            global::Selnetix.Comm.BaseParseUtility.WriteClass(stream, baseData);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            DK402SysInfo baseData = global::Selnetix.Comm.BaseParseUtility.ReadClass<DK402SysInfo>(bytes, ref offSet, true);
            msgDataList.Add(baseData);
        }
    }

    /// <summary>
    /// 0x00040225 is the last of the consecutive DK402SysInfo IDs; the next ID, 0x00040226,
    /// switches to DevBaseInfo.
    /// </summary>
    public class MsgAnalyze_0x00040225 : global::Selnetix.Comm.IMsgAnalyze
    {

        public int MsgID
        {
            get { return 0x00040225; }
        }
        public global::Selnetix.Comm.MsgType MsgType
        {
            get { return global::Selnetix.Comm.MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            DK402SysInfo baseData = msgDataList[0] as DK402SysInfo;
            global::Selnetix.Comm.BaseParseUtility.WriteClass(stream, baseData);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            DK402SysInfo baseData = global::Selnetix.Comm.BaseParseUtility.ReadClass<DK402SysInfo>(bytes, ref offSet, true);
            msgDataList.Add(baseData);
        }
    }


    /// <summary>
    /// 0x00040226 carries one DevBaseInfo, with the same layout as 0x0004021E.
    /// </summary>
    public class MsgAnalyze_0x00040226 : global::Selnetix.Comm.IMsgAnalyze
    {

        public int MsgID
        {
            get { return 0x00040226; }
        }
        public global::Selnetix.Comm.MsgType MsgType
        {
            get { return global::Selnetix.Comm.MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            DevBaseInfo baseData = msgDataList[0] as DevBaseInfo;
            global::Selnetix.Comm.BaseParseUtility.WriteClass(stream, baseData);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            DevBaseInfo baseData = global::Selnetix.Comm.BaseParseUtility.ReadClass<DevBaseInfo>(bytes, ref offSet, true);
            msgDataList.Add(baseData);
        }
    }

    /// <summary>
    /// 0x00040228 carries one DevBaseInfo. Its class is declared out of numeric order, because
    /// 0x00040227 is defined at the end of the file.
    /// </summary>
    public class MsgAnalyze_0x00040228 : global::Selnetix.Comm.IMsgAnalyze
    {

        public int MsgID
        {
            get { return 0x00040228; }
        }
        public global::Selnetix.Comm.MsgType MsgType
        {
            get { return global::Selnetix.Comm.MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            DevBaseInfo baseData = msgDataList[0] as DevBaseInfo;
            global::Selnetix.Comm.BaseParseUtility.WriteClass(stream, baseData);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            DevBaseInfo baseData = global::Selnetix.Comm.BaseParseUtility.ReadClass<DevBaseInfo>(bytes, ref offSet, true);
            msgDataList.Add(baseData);
        }
    }

    /// <summary>
    /// 0x00040229 carries one DevBaseInfo, read with the same three-argument ReadClass as the
    /// others.
    /// </summary>
    public class MsgAnalyze_0x00040229 : global::Selnetix.Comm.IMsgAnalyze
    {

        public int MsgID
        {
            get { return 0x00040229; }
        }
        public global::Selnetix.Comm.MsgType MsgType
        {
            get { return global::Selnetix.Comm.MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            DevBaseInfo baseData = msgDataList[0] as DevBaseInfo;
            global::Selnetix.Comm.BaseParseUtility.WriteClass(stream, baseData);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            DevBaseInfo baseData = global::Selnetix.Comm.BaseParseUtility.ReadClass<DevBaseInfo>(bytes, ref offSet, true);
            msgDataList.Add(baseData);
        }
    }


    /// <summary>
    /// 0x0004022A goes back to a single DK402SysInfo body.
    /// </summary>
    public class MsgAnalyze_0x0004022A : global::Selnetix.Comm.IMsgAnalyze
    {

        public int MsgID
        {
            get { return 0x0004022A; }
        }
        public global::Selnetix.Comm.MsgType MsgType
        {
            get { return global::Selnetix.Comm.MsgType.Request; }
        }

        /// <summary>
        /// Because this uses the DK402SysInfo layout, list item 0 must be that type to be written
        /// as a non-null object.
        /// </summary>
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            DK402SysInfo baseData = msgDataList[0] as DK402SysInfo;
            global::Selnetix.Comm.BaseParseUtility.WriteClass(stream, baseData);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            DK402SysInfo baseData = global::Selnetix.Comm.BaseParseUtility.ReadClass<DK402SysInfo>(bytes, ref offSet, true);
            msgDataList.Add(baseData);
        }
    }

    /// <summary>
    /// 0x0004022B has no body: ToBytes writes nothing, and ToBody adds nothing and leaves offSet
    /// where it was, so any bytes remaining at offSet are left unread by this analyzer.
    /// </summary>
    public class MsgAnalyze_0x0004022B : global::Selnetix.Comm.IMsgAnalyze
    {

        public int MsgID
        {
            get { return 0x0004022B; }
        }
        public global::Selnetix.Comm.MsgType MsgType
        {
            get { return global::Selnetix.Comm.MsgType.Request; }
        }

        /// <summary>
        /// Neither msgDataList nor stream is touched, so an empty list or a null stream causes no
        /// error here.
        /// </summary>
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
         
        }
    }

    /// <summary>
    /// 0x0004022C carries one DK402CommInfo, as 0x0004021B does.
    /// </summary>
    public class MsgAnalyze_0x0004022C : global::Selnetix.Comm.IMsgAnalyze
    {

        public int MsgID
        {
            get { return 0x0004022C; }
        }
        public global::Selnetix.Comm.MsgType MsgType
        {
            get { return global::Selnetix.Comm.MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            DK402CommInfo baseData = msgDataList[0] as DK402CommInfo;
            global::Selnetix.Comm.BaseParseUtility.WriteClass(stream, baseData);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            DK402CommInfo baseData = global::Selnetix.Comm.BaseParseUtility.ReadClass<DK402CommInfo>(bytes, ref offSet, true);
            msgDataList.Add(baseData);
        }
    }

    /// <summary>
    /// 0x0004022D carries one DevBaseInfo.
    /// </summary>
    public class MsgAnalyze_0x0004022D : global::Selnetix.Comm.IMsgAnalyze
    {

        public int MsgID
        {
            get { return 0x0004022D; }
        }
        public global::Selnetix.Comm.MsgType MsgType
        {
            get { return global::Selnetix.Comm.MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            DevBaseInfo baseData = msgDataList[0] as DevBaseInfo;
            global::Selnetix.Comm.BaseParseUtility.WriteClass(stream, baseData);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            DevBaseInfo baseData = global::Selnetix.Comm.BaseParseUtility.ReadClass<DevBaseInfo>(bytes, ref offSet, true);
            msgDataList.Add(baseData);
        }
    }

    /// <summary>
    /// 0x00040227 carries one DevBaseInfo, filling the ID gap between 0x00040226 and 0x00040228.
    /// </summary>
    public class MsgAnalyze_0x00040227 : global::Selnetix.Comm.IMsgAnalyze
    {

        public int MsgID
        {
            get { return 0x00040227; }
        }
        public global::Selnetix.Comm.MsgType MsgType
        {
            get { return global::Selnetix.Comm.MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            // As in every DevBaseInfo analyzer here, item 0 is cast with as and passed to
            // WriteClass unchanged.
            DevBaseInfo baseData = msgDataList[0] as DevBaseInfo;
            global::Selnetix.Comm.BaseParseUtility.WriteClass(stream, baseData);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // The object is appended last in msgDataList, and offSet ends just past the decoded
            // DevBaseInfo.
            DevBaseInfo baseData = global::Selnetix.Comm.BaseParseUtility.ReadClass<DevBaseInfo>(bytes, ref offSet, true);
            msgDataList.Add(baseData);
        }
    }
}
