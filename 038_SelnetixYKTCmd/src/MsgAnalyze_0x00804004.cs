/*
 * Carries a BaseObject followed by ten settings values: a SaveRecordMode, an FQHMode with its
 * ushort minute limit, a ReadCardDataValidataMode and six on/off flags. ToBytes unpacks them from
 * fixed list slots 0 to 10 and writes them in that order. ToBody reads them back in the same order
 * through one shared offSet and appends them in the same slot order, so a list from ToBody can be
 * passed straight to ToBytes. Adding, removing or reordering a field means changing both methods
 * and every slot index together.
 */
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using System.Collections.Generic;
using System.IO;

using Selnetix.Comm;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00804004 : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x00804004;
            }
        }

        public MsgType MsgType
        {
            get
            {
                return MsgType.Request;
            }
        }

        public void ToBytes(System.IO.Stream stream, System.Collections.Generic.List<object> msgDataList)
        {
            BaseObject action = msgDataList[0] as BaseObject;
            SaveRecordMode saveRecord = (SaveRecordMode)msgDataList[1];
            FQHMode fQHMode = (FQHMode)msgDataList[2];
            // Unboxing needs a boxed ushort in slot 3; a boxed int such as a plain literal 30
            // throws InvalidCastException, so callers must store (ushort)30.
            ushort fQHMinutesMax = (ushort)msgDataList[3];
            ReadCardDataValidataMode readCardDataValidataMode = (ReadCardDataValidataMode)msgDataList[4];
            // Unboxing a null or missing flag throws, so all six booleans must be present as bool
            // values even when they are false.
            bool isReadCard2001Enable = (bool)msgDataList[5];
            bool isReadCard2003Enable = (bool)msgDataList[6];
            bool isReadCard2005Enable = (bool)msgDataList[7];
            bool isReadCard2004Enable = (bool)msgDataList[8];
            bool isReadCard2013Enable = (bool)msgDataList[9];
            bool isReadCard4116Enable = (bool)msgDataList[10];

            BaseParseUtility.WriteClassEx(stream, action);
            // Enums go out through WriteObject and come back through ReadInt32 and a cast, so
            // these three enum positions pair with 32-bit integer reads in ToBody.
            BaseParseUtility.WriteObject(stream, saveRecord);
            BaseParseUtility.WriteObject(stream, fQHMode);
            BaseParseUtility.WriteObject(stream, fQHMinutesMax);
            BaseParseUtility.WriteObject(stream, readCardDataValidataMode);
            BaseParseUtility.WriteObject(stream, isReadCard2001Enable);
            BaseParseUtility.WriteObject(stream, isReadCard2003Enable);
            BaseParseUtility.WriteObject(stream, isReadCard2005Enable);
            BaseParseUtility.WriteObject(stream, isReadCard2004Enable);
            BaseParseUtility.WriteObject(stream, isReadCard2013Enable);
            BaseParseUtility.WriteObject(stream, isReadCard4116Enable);
        }

        public void ToBody(System.Collections.Generic.List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            BaseObject action = BaseParseUtility.ReadClassEx<BaseObject>(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);
            // Casting a raw integer to an enum does no range check, so a number with no matching
            // SaveRecordMode member is kept as that number.
            SaveRecordMode saveRecord = (SaveRecordMode)BaseParseUtility.ReadInt32(bytes, ref offSet);
            FQHMode fQHMode = (FQHMode)BaseParseUtility.ReadInt32(bytes, ref offSet);
            ushort fQHMinutesMax = BaseParseUtility.ReadUInt16(bytes, ref offSet);
            ReadCardDataValidataMode readCardDataValidataMode = (ReadCardDataValidataMode)BaseParseUtility.ReadInt32(bytes, ref offSet);
            bool isReadCard2001Enable = BaseParseUtility.ReadBoolean(bytes, ref offSet);
            bool isReadCard2003Enable = BaseParseUtility.ReadBoolean(bytes, ref offSet);
            bool isReadCard2005Enable = BaseParseUtility.ReadBoolean(bytes, ref offSet);
            bool isReadCard2004Enable = BaseParseUtility.ReadBoolean(bytes, ref offSet);
            bool isReadCard2013Enable = BaseParseUtility.ReadBoolean(bytes, ref offSet);
            bool isReadCard4116Enable = BaseParseUtility.ReadBoolean(bytes, ref offSet);

            // The items are appended in the exact slot order ToBytes indexes, from the action at 0
            // to the 4116 flag at 10.
            msgDataList.Add(action);
            msgDataList.Add(saveRecord);
            msgDataList.Add(fQHMode);
            msgDataList.Add(fQHMinutesMax);
            msgDataList.Add(readCardDataValidataMode);
            msgDataList.Add(isReadCard2001Enable);
            msgDataList.Add(isReadCard2003Enable);
            msgDataList.Add(isReadCard2005Enable);
            msgDataList.Add(isReadCard2004Enable);
            msgDataList.Add(isReadCard2013Enable);
            msgDataList.Add(isReadCard4116Enable);
        }
    }

}
