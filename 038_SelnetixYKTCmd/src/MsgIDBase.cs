/*
 * A family of IMsgAnalyze implementations, one per message ID, turns a positional List<Object>
 * into bytes on a Stream (ToBytes) and rebuilds that list from a byte array (ToBody), moving a
 * shared offset passed by ref. Every class here reports MsgType.Request. ToBody reads fields in
 * the order ToBytes writes them and appends them to msgDataList in that same order, so index k on
 * the way out is index k on the way back. Several IDs have empty methods and carry no body. The
 * others reuse a few layouts: a single class object, a BHCommDoor through the Ex read/write pair,
 * a door-to-result-code map, or an index-to-time-interval map framed as a count followed by
 * key/list pairs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.YKT.Comm;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// Message 253 has no body: ToBytes writes zero bytes, and ToBody neither moves offSet nor adds
    /// anything to msgDataList.
    /// </summary>
    public class MsgAnalyze_0x000000FD: IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                // 253 is the decimal form of 0xFD from the class name; most classes below return
                // the hex literal directly.
                return 253;
            }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<Object> msgDataList)
        {           
        }

        public void ToBody(List<Object> msgDataList, byte[] bytes, ref int offSet)
        {
        }

    }

    /// <summary>
    /// Message 254 carries one list of ints, held at msgDataList[0].
    /// </summary>
    public class MsgAnalyze_0x000000FE : IMsgAnalyze
    {

        public int MsgID
        {
            get
            {
                return 254;
            }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<Object> msgDataList)
        {
            // The as cast yields null instead of throwing when element 0 holds some other type.
            List<int> doorMaxPwds = msgDataList[0] as List<int>;
            
            // The generic pair names both the collection type and the element type; ToBody reads
            // it back with the matching ReadObject<List<int>, int> pair.
            BaseParseUtility.WriteObject<List<int>, int>(stream, doorMaxPwds);

        }

        public void ToBody(List<Object> msgDataList, byte[] bytes, ref int offSet)
        {
            
 
            // offSet is passed by ref, so after this call it points just past the list, and any
            // data that follows in the same buffer can be read from there.
            List<int> doorMaxPwds = BaseParseUtility.ReadObject<List<int>, int>(bytes, ref offSet);

           
            // The list is appended at index 0, the same position ToBytes reads it from.
            msgDataList.Add(doorMaxPwds);
        }
    }

    /// <summary>
    /// This is the largest layout in this file. Indices 0 through 9 of msgDataList hold an
    /// AllFunctionInfo, seven booleans, an index-to-interval map and a holiday list, and the bytes
    /// follow that same order.
    /// </summary>
    public class MsgAnalyze_0x00904001 : IMsgAnalyze
    {

        public int MsgID
        {
            get
            {
                return 0x00904001;
            }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<Object> msgDataList)
        {
            AllFunctionInfo functionInfo = msgDataList[0] as AllFunctionInfo;
            // The seven flags use direct (bool) unboxing, which throws InvalidCastException for a
            // non-bool element and NullReferenceException for null. Elements 0, 8 and 9 use as
            // casts instead, which yield null.
            bool forbidFengned = (bool)msgDataList[1];
            bool forbidBuzzer = (bool)msgDataList[2];
            bool forbidVoice = (bool)msgDataList[3];
            bool forbidStatusLED = (bool)msgDataList[4];
            bool closeAC = (bool)msgDataList[5];
            bool closeDisplayNightAuto = (bool)msgDataList[6];
            bool multiCard = (bool)msgDataList[7];
            Dictionary<int, List<TimeIntervalInfoV2>> TimeIntervals = msgDataList[8] as Dictionary<int, List<TimeIntervalInfoV2>>;
            List<HolidayInfo> Holidays = msgDataList[9] as List<HolidayInfo>;
            // The third argument is true here, and ToBody passes the same true to ReadClass for
            // this object.
            BaseParseUtility.WriteClass(stream, functionInfo, true);
            // The flags are written one after another in list order. Reordering them here without
            // reordering the ReadBoolean calls in ToBody would shift every flag by one.
            BaseParseUtility.WriteObject(stream, forbidFengned);
            BaseParseUtility.WriteObject(stream, forbidBuzzer);
            BaseParseUtility.WriteObject(stream, forbidVoice);
            BaseParseUtility.WriteObject(stream, forbidStatusLED);
            BaseParseUtility.WriteObject(stream, closeAC);
            BaseParseUtility.WriteObject(stream, closeDisplayNightAuto);
            BaseParseUtility.WriteObject(stream, multiCard);

            // The map is framed as its entry count followed by key/list pairs, so the reader knows
            // how many pairs follow. Example: {1: [a, b], 3: [c]} writes 2, then 1 and [a, b],
            // then 3 and [c].
            BaseParseUtility.WriteObject(stream, TimeIntervals.Count);
            // Dictionary enumeration order is not specified, so the pairs may go out in any order.
            // ToBody rebuilds the map by key, so lookups do not depend on that order.
            foreach (var item in TimeIntervals)
            {
                BaseParseUtility.WriteObject(stream, item.Key);
                BaseParseUtility.WriteClassList<List<TimeIntervalInfoV2>, TimeIntervalInfoV2>(stream, item.Value);
            }
         
            // The holiday list comes last, after every interval pair, and ToBody reads it only
            // after it has consumed all timeCount pairs.
            BaseParseUtility.WriteClassList<List<HolidayInfo>, HolidayInfo>(stream, Holidays);
        }

        public void ToBody(List<Object> msgDataList, byte[] bytes, ref int offSet)
        {
            AllFunctionInfo functionInfo;
            bool forbidFengned, forbidBuzzer, forbidVoice, forbidStatusLED, closeAC, closeDisplayNightAuto, multiCard;
            // The map starts empty, so a count of zero yields an empty dictionary rather than
            // null.
            Dictionary<int, List<TimeIntervalInfoV2>> TimeIntervals = new Dictionary<int, List<TimeIntervalInfoV2>>();
            List<HolidayInfo> Holidays = new List<HolidayInfo>();
            functionInfo = BaseParseUtility.ReadClass<AllFunctionInfo>(bytes, ref offSet, true);
            forbidFengned = BaseParseUtility.ReadBoolean(bytes, ref offSet);
            forbidBuzzer = BaseParseUtility.ReadBoolean(bytes, ref offSet);
            forbidVoice = BaseParseUtility.ReadBoolean(bytes, ref offSet);
            forbidStatusLED = BaseParseUtility.ReadBoolean(bytes, ref offSet);
            closeAC = BaseParseUtility.ReadBoolean(bytes, ref offSet);
            closeDisplayNightAuto = BaseParseUtility.ReadBoolean(bytes, ref offSet);
            multiCard = BaseParseUtility.ReadBoolean(bytes, ref offSet);

            // The count is read as a 32-bit integer to pair with the int Count that ToBytes
            // writes. It sets how many key/list pairs follow.
            int timeCount = BaseParseUtility.ReadInt32(bytes, ref offSet);
            for (int i = 0; i < timeCount; i++)
            {
                int index = BaseParseUtility.ReadInt32(bytes, ref offSet);
                List<TimeIntervalInfoV2> lt = BaseParseUtility.ReadClassList<List<TimeIntervalInfoV2>, TimeIntervalInfoV2>(bytes, ref offSet);
                // For a repeated key, the first list wins and later ones are dropped silently
                // instead of making Dictionary.Add throw. The dropped list has already been read,
                // so offSet stays aligned for the holidays.
                if (!TimeIntervals.ContainsKey(index))
                {
                    TimeIntervals.Add(index, lt);
                }
            }

            // This read replaces the empty list created above with the decoded one.
            Holidays = BaseParseUtility.ReadClassList<List<HolidayInfo>, HolidayInfo>(bytes, ref offSet);

            // The ten values are appended in the same order that ToBytes reads indices 0 through
            // 9, so a round trip keeps every position.
            msgDataList.Add(functionInfo);
            msgDataList.Add(forbidFengned);
            msgDataList.Add(forbidBuzzer);
            msgDataList.Add(forbidVoice);
            msgDataList.Add(forbidStatusLED);
            msgDataList.Add(closeAC);
            msgDataList.Add(closeDisplayNightAuto);
            msgDataList.Add(multiCard);
            msgDataList.Add(TimeIntervals);
            msgDataList.Add(Holidays);

        }

    }

    /// <summary>
    /// Message 0x00904002 carries one RunInfo, written and read with the same true flag.
    /// </summary>
    public class MsgAnalyze_0x00904002 : IMsgAnalyze
    {

        public int MsgID
        {
            get
            {
                return 0x00904002;
            }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<Object> msgDataList)
        {
            // A null or wrongly typed element 0 reaches WriteClass as null, because the as cast
            // does not throw.
            RunInfo runInfo = msgDataList[0] as RunInfo;
            BaseParseUtility.WriteClass(stream, runInfo, true);
        }

        public void ToBody(List<Object> msgDataList, byte[] bytes, ref int offSet)
        {
            RunInfo runInfo = BaseParseUtility.ReadClass<RunInfo>(bytes, ref offSet, true);
            msgDataList.Add(runInfo);
        }
    }

    /// <summary>
    /// Message 0x00904003 carries one AllFunctionInfo, the same object that leads 0x00904001,
    /// without the flags and schedules.
    /// </summary>
    public class MsgAnalyze_0x00904003 : IMsgAnalyze
    {

        public int MsgID
        {
            get
            {
                return 0x00904003;
            }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<Object> msgDataList)
        {
            AllFunctionInfo functionInfo = msgDataList[0] as AllFunctionInfo;
            BaseParseUtility.WriteClass(stream, functionInfo, true);
        }

        public void ToBody(List<Object> msgDataList, byte[] bytes, ref int offSet)
        {
            // The true flag matches the one passed to WriteClass in ToBytes.
            AllFunctionInfo functionInfo = BaseParseUtility.ReadClass<AllFunctionInfo>(bytes, ref offSet, true);
            msgDataList.Add(functionInfo);
        }

    }

    /// <summary>
    /// No body for this ID: both methods are empty, so nothing is written, offSet stays put and
    /// msgDataList is unchanged.
    /// </summary>
    public class MsgAnalyze_0x0090400A : IMsgAnalyze
    {

        public int MsgID
        {
            get
            {
                return 0x0090400A;
            }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<Object> msgDataList)
        {

        }

        public void ToBody(List<Object> msgDataList, byte[] bytes, ref int offSet)
        {
        
        }
    }

    /// <summary>
    /// Same empty layout as 0x0090400A: no bytes written, none consumed, nothing added.
    /// </summary>
    public class MsgAnalyze_0x0090400B : IMsgAnalyze
    {

        public int MsgID
        {
            get
            {
                return 0x0090400B;
            }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<Object> msgDataList)
        {
            
        }

        public void ToBody(List<Object> msgDataList, byte[] bytes, ref int offSet)
        {
           
        }

    }

    /// <summary>
    /// No body: both methods are empty.
    /// </summary>
    public class MsgAnalyze_0x0090400C : IMsgAnalyze
    {

        public int MsgID
        {
            get
            {
                return 0x0090400C;
            }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<Object> msgDataList)
        {

        }

        public void ToBody(List<Object> msgDataList, byte[] bytes, ref int offSet)
        {

        }
    }

    /// <summary>
    /// Message 0x0090400D carries only the index-to-interval map, framed as in 0x00904001: a count,
    /// then a key and its list for each entry.
    /// </summary>
    public class MsgAnalyze_0x0090400D : IMsgAnalyze
    {

        public int MsgID
        {
            get
            {
                return 0x0090400D;
            }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<Object> msgDataList)
        {
            // Unlike the as casts that feed a write call directly, TimeIntervals.Count
            // dereferences the result, so a null or mismatched element 0 throws
            // NullReferenceException here.
            Dictionary<int, List<TimeIntervalInfoV2>> TimeIntervals = msgDataList[0] as Dictionary<int, List<TimeIntervalInfoV2>>;

            BaseParseUtility.WriteObject(stream, TimeIntervals.Count);
            foreach (var item in TimeIntervals)
            {
                BaseParseUtility.WriteObject(stream, item.Key);
                BaseParseUtility.WriteClassList<List<TimeIntervalInfoV2>, TimeIntervalInfoV2>(stream, item.Value);
            }

        }

        public void ToBody(List<Object> msgDataList, byte[] bytes, ref int offSet)
        {
            Dictionary<int, List<TimeIntervalInfoV2>> TimeIntervals = new Dictionary<int, List<TimeIntervalInfoV2>>();

            // When the count is zero, the loop never runs and an empty map is appended.
            int timeCount = BaseParseUtility.ReadInt32(bytes, ref offSet);
            for (int i = 0; i < timeCount; i++)
            {
                int index = BaseParseUtility.ReadInt32(bytes, ref offSet);
                List<TimeIntervalInfoV2> lt = BaseParseUtility.ReadClassList<List<TimeIntervalInfoV2>, TimeIntervalInfoV2>(bytes, ref offSet);
                // A duplicate index keeps its first list. The later list's bytes are still
                // consumed, so the offset stays correct.
                if (!TimeIntervals.ContainsKey(index))
                {
                    TimeIntervals.Add(index, lt);
                }
            }

            msgDataList.Add(TimeIntervals);
        }
    }


    /// <summary>
    /// Message 0x00904016 carries a door-to-result-code map: a count, then a door key and its
    /// result code for each entry.
    /// </summary>
    public class MsgAnalyze_0x00904016 : IMsgAnalyze
    {

        public int MsgID
        {
            get
            {
                return 0x00904016;
            }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<Object> msgDataList)
        {
            // results.Count below dereferences this cast, so a null or wrongly typed element 0
            // throws NullReferenceException.
            Dictionary<int, YKTResultCode> results = msgDataList[0] as Dictionary<int, YKTResultCode>;

            BaseParseUtility.WriteObject(stream, results.Count);
            foreach (var item in results)
            {
                BaseParseUtility.WriteObject(stream, item.Key);
                // ToBody reads this value back with ReadInt32 and casts it to YKTResultCode.
                BaseParseUtility.WriteObject<YKTResultCode>(stream, item.Value);
            }
        }

        public void ToBody(List<Object> msgDataList, byte[] bytes, ref int offSet)
        {
            Dictionary<int, YKTResultCode> results = new Dictionary<int, YKTResultCode>();

            int resultCount = BaseParseUtility.ReadInt32(bytes, ref offSet);

            for (int i = 0; i < resultCount; i++)
            {
                int door = BaseParseUtility.ReadInt32(bytes, ref offSet);
                // The enum cast does no range check, so a number with no named YKTResultCode
                // member still becomes an enum value carrying that number.
                YKTResultCode result = (YKTResultCode)BaseParseUtility.ReadInt32(bytes, ref offSet);

                // Unlike the interval maps, Add throws ArgumentException on a repeated door, so a
                // body with a duplicate door key fails to parse.
                results.Add(door, result);
            }

            msgDataList.Add(results);

        }

    }

    /// <summary>
    /// No body: both methods are empty.
    /// </summary>
    public class MsgAnalyze_0x00904015 : IMsgAnalyze
    {

        public int MsgID
        {
            get
            {
                return 0x00904015;
            }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<Object> msgDataList)
        {
            
        }

        public void ToBody(List<Object> msgDataList, byte[] bytes, ref int offSet)
        {
            
        }
    }

    /// <summary>
    /// No body: both methods are empty.
    /// </summary>
    public class MsgAnalyze_0x00904018 : IMsgAnalyze
    {

        public int MsgID
        {
            get
            {
                return 0x00904018;
            }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<Object> msgDataList)
        {
         
        }

        public void ToBody(List<Object> msgDataList, byte[] bytes, ref int offSet)
        {
        
        }
    }

    /// <summary>
    /// Message 0x00904019 carries one BHCommDoor, encoded with the WriteClassEx/ReadClassEx pair
    /// rather than WriteClass/ReadClass.
    /// </summary>
    public class MsgAnalyze_0x00904019 : IMsgAnalyze
    {

        public int MsgID
        {
            get
            {
                return 0x00904019;
            }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<Object> msgDataList)
        {
            BHCommDoor doorCol = msgDataList[0] as BHCommDoor;
            // Unlike WriteClass elsewhere, this call takes no boolean flag.
            BaseParseUtility.WriteClassEx<BHCommDoor>(stream, doorCol);
        }

        public void ToBody(List<Object> msgDataList, byte[] bytes, ref int offSet)
        {
            // ReadClassEx receives InstanceCreator.CreateInstance<BHCommDoor> as a delegate, which
            // it is handed to produce the BHCommDoor it fills from the bytes.
            BHCommDoor doorCol = BaseParseUtility.ReadClassEx<BHCommDoor>(bytes, ref offSet, Selnetix.DataStructure.BaseObject.InstanceCreator.CreateInstance<BHCommDoor>);
            msgDataList.Add(doorCol);
        }
    }

    /// <summary>
    /// No body: both methods are empty.
    /// </summary>
    public class MsgAnalyze_0x0090401A : IMsgAnalyze
    {

        public int MsgID
        {
            get
            {
                return 0x0090401A;
            }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<Object> msgDataList)
        {
            
        }

        public void ToBody(List<Object> msgDataList, byte[] bytes, ref int offSet)
        {
        
        }
    }

    /// <summary>
    /// The layout is identical to 0x00904019: one BHCommDoor at msgDataList[0] through the Ex pair.
    /// </summary>
    public class MsgAnalyze_0x0090401B : IMsgAnalyze
    {

        public int MsgID
        {
            get
            {
                return 0x0090401B;
            }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<Object> msgDataList)
        {
            BHCommDoor doorCol = msgDataList[0] as BHCommDoor;
            BaseParseUtility.WriteClassEx<BHCommDoor>(stream, doorCol);
        }

        public void ToBody(List<Object> msgDataList, byte[] bytes, ref int offSet)
        {
            BHCommDoor doorCol = BaseParseUtility.ReadClassEx<BHCommDoor>(bytes, ref offSet, Selnetix.DataStructure.BaseObject.InstanceCreator.CreateInstance<BHCommDoor>);
            msgDataList.Add(doorCol);
        }
    }

    /// <summary>
    /// No body: both methods are empty.
    /// </summary>
    public class MsgAnalyze_0x0090401C : IMsgAnalyze
    {

        public int MsgID
        {
            get
            {
                return 0x0090401C;
            }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<Object> msgDataList)
        {

        }

        public void ToBody(List<Object> msgDataList, byte[] bytes, ref int offSet)
        {

        }
    }

    /// <summary>
    /// The layout is identical to 0x00904019: one BHCommDoor through WriteClassEx and ReadClassEx.
    /// </summary>
    public class MsgAnalyze_0x0090401D : IMsgAnalyze
    {

        public int MsgID
        {
            get
            {
                return 0x0090401D;
            }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<Object> msgDataList)
        {
            BHCommDoor doorCol = msgDataList[0] as BHCommDoor;
            BaseParseUtility.WriteClassEx<BHCommDoor>(stream, doorCol);
        }

        public void ToBody(List<Object> msgDataList, byte[] bytes, ref int offSet)
        {
            BHCommDoor doorCol = BaseParseUtility.ReadClassEx<BHCommDoor>(bytes, ref offSet, Selnetix.DataStructure.BaseObject.InstanceCreator.CreateInstance<BHCommDoor>);
            msgDataList.Add(doorCol);
        }
    }

    /// <summary>
    /// No body: both methods are empty.
    /// </summary>
    public class MsgAnalyze_0x0090401E : IMsgAnalyze
    {

        public int MsgID
        {
            get
            {
                return 0x0090401E;
            }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<Object> msgDataList)
        {
        }

        public void ToBody(List<Object> msgDataList, byte[] bytes, ref int offSet)
        {
        }
    }

    /// <summary>
    /// The layout is identical to 0x00904019: one BHCommDoor at index 0.
    /// </summary>
    public class MsgAnalyze_0x0090401F : IMsgAnalyze
    {

        public int MsgID
        {
            get
            {
                return 0x0090401F;
            }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<Object> msgDataList)
        {
            BHCommDoor doorCol = msgDataList[0] as BHCommDoor;
            BaseParseUtility.WriteClassEx<BHCommDoor>(stream, doorCol);
        }

        public void ToBody(List<Object> msgDataList, byte[] bytes, ref int offSet)
        {
            BHCommDoor doorCol = BaseParseUtility.ReadClassEx<BHCommDoor>(bytes, ref offSet, Selnetix.DataStructure.BaseObject.InstanceCreator.CreateInstance<BHCommDoor>);
            msgDataList.Add(doorCol);
        }
    }

    /// <summary>
    /// No body: both methods are empty.
    /// </summary>
    public class MsgAnalyze_0x00904020 : IMsgAnalyze
    {

        public int MsgID
        {
            get
            {
                return 0x00904020;
            }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<Object> msgDataList)
        {

        }

        public void ToBody(List<Object> msgDataList, byte[] bytes, ref int offSet)
        {

        }
    }

    /// <summary>
    /// The layout is identical to 0x00904019: one BHCommDoor through the Ex pair.
    /// </summary>
    public class MsgAnalyze_0x00904021 : IMsgAnalyze
    {

        public int MsgID
        {
            get
            {
                return 0x00904021;
            }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<Object> msgDataList)
        {
            BHCommDoor doorCol = msgDataList[0] as BHCommDoor;
            BaseParseUtility.WriteClassEx<BHCommDoor>(stream, doorCol);
        }

        public void ToBody(List<Object> msgDataList, byte[] bytes, ref int offSet)
        {
            BHCommDoor doorCol = BaseParseUtility.ReadClassEx<BHCommDoor>(bytes, ref offSet, Selnetix.DataStructure.BaseObject.InstanceCreator.CreateInstance<BHCommDoor>);
            msgDataList.Add(doorCol);
        }
    }

    /// <summary>
    /// No body: both methods are empty.
    /// </summary>
    public class MsgAnalyze_0x00904022 : IMsgAnalyze
    {

        public int MsgID
        {
            get
            {
                return 0x00904022;
            }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<Object> msgDataList)
        {
          
        }

        public void ToBody(List<Object> msgDataList, byte[] bytes, ref int offSet)
        {
          
        }
    }

    /// <summary>
    /// The layout is identical to 0x00904019: one BHCommDoor at index 0.
    /// </summary>
    public class MsgAnalyze_0x00904023 : IMsgAnalyze
    {

        public int MsgID
        {
            get
            {
                return 0x00904023;
            }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<Object> msgDataList)
        {
            BHCommDoor doorCol = msgDataList[0] as BHCommDoor;
            BaseParseUtility.WriteClassEx<BHCommDoor>(stream, doorCol);
        }

        public void ToBody(List<Object> msgDataList, byte[] bytes, ref int offSet)
        {
            BHCommDoor doorCol = BaseParseUtility.ReadClassEx<BHCommDoor>(bytes, ref offSet, Selnetix.DataStructure.BaseObject.InstanceCreator.CreateInstance<BHCommDoor>);
            msgDataList.Add(doorCol);
        }
    }

    /// <summary>
    /// The layout is the same as 0x00904016: a count, then a door key and its result code for each
    /// entry.
    /// </summary>
    public class MsgAnalyze_0x00904024 : IMsgAnalyze
    {

        public int MsgID
        {
            get
            {
                return 0x00904024;
            }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<Object> msgDataList)
        {
            Dictionary<int, YKTResultCode> results = msgDataList[0] as Dictionary<int, YKTResultCode>;

            // A null or wrongly typed element 0 throws NullReferenceException at results.Count.
            BaseParseUtility.WriteObject(stream, results.Count);
            foreach (var entry in results)
            {
                BaseParseUtility.WriteObject(stream, entry.Key);
                BaseParseUtility.WriteObject<YKTResultCode>(stream, entry.Value);
            }
        }

        public void ToBody(List<Object> msgDataList, byte[] bytes, ref int offSet)
        {
            Dictionary<int, YKTResultCode> results = new Dictionary<int, YKTResultCode>();

            int count = BaseParseUtility.ReadInt32(bytes, ref offSet);

            for (int n = 0; n < count; n++)
            {
                int doorNum = BaseParseUtility.ReadInt32(bytes, ref offSet);
                // This unchecked enum cast accepts any integer, including one with no named
                // member.
                YKTResultCode code = (YKTResultCode)BaseParseUtility.ReadInt32(bytes, ref offSet);

                // A repeated door number makes Add throw ArgumentException, which ends the parse.
                results.Add(doorNum, code);
            }

            msgDataList.Add(results);
        }
    }

    /// <summary>
    /// The layout is identical to 0x00904019: one BHCommDoor through the Ex pair.
    /// </summary>
    public class MsgAnalyze_0x00904025 : IMsgAnalyze
    {

        public int MsgID
        {
            get
            {
                return 0x00904025;
            }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<Object> msgDataList)
        {
            BHCommDoor doorCol = msgDataList[0] as BHCommDoor;
            BaseParseUtility.WriteClassEx<BHCommDoor>(stream, doorCol);
        }

        public void ToBody(List<Object> msgDataList, byte[] bytes, ref int offSet)
        {
            BHCommDoor doorCol = BaseParseUtility.ReadClassEx<BHCommDoor>(bytes, ref offSet, Selnetix.DataStructure.BaseObject.InstanceCreator.CreateInstance<BHCommDoor>);
            msgDataList.Add(doorCol);
        }
    }

    /// <summary>
    /// No body: both methods are empty.
    /// </summary>
    public class MsgAnalyze_0x00904026 : IMsgAnalyze
    {

        public int MsgID
        {
            get
            {
                return 0x00904026;
            }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<Object> msgDataList)
        {
           
        }

        public void ToBody(List<Object> msgDataList, byte[] bytes, ref int offSet)
        {

        }
    }

    /// <summary>
    /// No body: both methods are empty, so this ID is sent and parsed as a header-only request.
    /// </summary>
    public class MsgAnalyze_0x00904052 : IMsgAnalyze
    {

        public int MsgID
        {
            get
            {
                return 0x00904052;
            }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<Object> msgDataList)
        {
        }

        public void ToBody(List<Object> msgDataList, byte[] bytes, ref int offSet)
        {
        }
    }
}
