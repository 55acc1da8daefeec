/*
 * Encodes and decodes a response carrying an AllFunctionInfo, seven bool flags, a map from int
 * trigger group to a list of TimeIntervalInfoV2, and a list of HolidayInfo. msgDataList holds
 * these at indexes 0 to 9 in exactly that order, and ToBody appends them back in the same order.
 * The trigger map has no single call: ToBytes writes its Count and then each key with its list,
 * and ToBody reads the count and loops that many times to rebuild the map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x006816001 : IMsgAnalyze
    {
        #region 公共接口实现
        public int MsgID
        {
            get { return 0x6816001; }
        }

        public Selnetix.Comm.MsgType MsgType
        {
            get
            {
                return Selnetix.Comm.MsgType.Response;
            }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            var _allFunctionInfo = msgDataList[0] as AllFunctionInfo;
            // Each flag is unboxed directly, so slots 1 to 7 must hold boxed bools; null or
            // another type throws before any byte is written.
            var _sRepeatTrigger1 = (bool)msgDataList[1];
            var _sRepeatTrigger2 = (bool)msgDataList[2];
            var _sRepeatTrigger3 = (bool)msgDataList[3];
            var _sRepeatTrigger4 = (bool)msgDataList[4];
            var _sMoreCards1 = (bool)msgDataList[5];
            var _sMoreCards2 = (bool)msgDataList[6];
            var _linkageEnabled = (bool)msgDataList[7];
            var _triggerGroupSetInfo = msgDataList[8] as Dictionary<int, List<TimeIntervalInfoV2>>;
            var _holidayList = msgDataList[9] as List<HolidayInfo>;

            BaseParseUtility.WriteClass<AllFunctionInfo>(stream, _allFunctionInfo, true);
            BaseParseUtility.WriteObject(stream, _sRepeatTrigger1);
            BaseParseUtility.WriteObject(stream, _sRepeatTrigger2);
            BaseParseUtility.WriteObject(stream, _sRepeatTrigger3);
            BaseParseUtility.WriteObject(stream, _sRepeatTrigger4);
            BaseParseUtility.WriteObject(stream, _sMoreCards1);
            BaseParseUtility.WriteObject(stream, _sMoreCards2);
            BaseParseUtility.WriteObject(stream, _linkageEnabled);

            // Slot 8 must hold a non-null dictionary, since its Count is read here directly. For
            // example, a map of {1: [a, b], 3: []} writes 2, then 1 with a two-item list, then 3
            // with an empty list.
            BaseParseUtility.WriteObject(stream, _triggerGroupSetInfo.Count);

            foreach (KeyValuePair<int, List<TimeIntervalInfoV2>> _triggerPair in _triggerGroupSetInfo)
            {
                BaseParseUtility.WriteObject(stream, _triggerPair.Key);
                BaseParseUtility.WriteClassList<List<TimeIntervalInfoV2>, TimeIntervalInfoV2>(stream, _triggerPair.Value);
            }

            BaseParseUtility.WriteClassList<List<HolidayInfo>, HolidayInfo>(stream, _holidayList);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            AllFunctionInfo _allFunctionInfo = BaseParseUtility.ReadClass<AllFunctionInfo>(bytes, ref offSet, true);
            // The seven flags are read in the sequence they were written. Because every one is a
            // bool, swapping any two reads would exchange their meanings without any error.
            bool _sRepeatTrigger1 = BaseParseUtility.ReadBoolean(bytes, ref offSet);
            bool _sRepeatTrigger2 = BaseParseUtility.ReadBoolean(bytes, ref offSet);
            bool _sRepeatTrigger3 = BaseParseUtility.ReadBoolean(bytes, ref offSet);
            bool _sRepeatTrigger4 = BaseParseUtility.ReadBoolean(bytes, ref offSet);
            bool _sMoreCards1 = BaseParseUtility.ReadBoolean(bytes, ref offSet);
            bool _sMoreCards2 = BaseParseUtility.ReadBoolean(bytes, ref offSet);
            bool _linkageEnabled = BaseParseUtility.ReadBoolean(bytes, ref offSet);

            var _triggerGroupSetInfo = new Dictionary<int, List<TimeIntervalInfoV2>>();

            // A count of zero or less skips the loop and leaves the map empty.
            int _count = BaseParseUtility.ReadInt32(bytes, ref offSet);
            for (int i = 0; i < _count; i++)
            {
                int _triggerGroup = BaseParseUtility.ReadInt32(bytes, ref offSet);
                var _timeIntervalList = BaseParseUtility.ReadClassList<List<TimeIntervalInfoV2>, TimeIntervalInfoV2>(bytes, ref offSet);
                // For a repeated key the first list is kept and later ones are dropped. Their
                // bytes have still been read, so offSet stays aligned for the holiday list that
                // follows.
                if (!_triggerGroupSetInfo.ContainsKey(_triggerGroup))
                {
                    _triggerGroupSetInfo.Add(_triggerGroup, _timeIntervalList);
                }
            }

            // The holiday list is read only after every trigger group has been consumed, which
            // matches its place at the end of ToBytes.
            List<HolidayInfo> _holidayList = BaseParseUtility.ReadClassList<List<HolidayInfo>, HolidayInfo>(bytes, ref offSet);

            msgDataList.Add(_allFunctionInfo);
            msgDataList.Add(_sRepeatTrigger1);
            msgDataList.Add(_sRepeatTrigger2);
            msgDataList.Add(_sRepeatTrigger3);
            msgDataList.Add(_sRepeatTrigger4);
            msgDataList.Add(_sMoreCards1);
            msgDataList.Add(_sMoreCards2);
            msgDataList.Add(_linkageEnabled);
            msgDataList.Add(_triggerGroupSetInfo);
            msgDataList.Add(_holidayList);
        }

        #endregion
    }
}
