/*
 * Parses a door alarm-setting response body into four values: a door number, an on/off flag, a
 * password and an AlarmMode. Each value is read from where the previous read left offSet.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
     class Response_0x00000051 : IMsgAnalyze
    {
        public int MsgID { get { return 4177; } }
        public MsgType MsgType { get { return MsgType.Response; } }   
        
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            byte doorNumber = BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            // Any nonzero byte counts as on, so 0x02 gives true just as 0x01 does.
            bool alarmSwitch = BaseParseUtility.ReadByte(bodyByteArray, ref offSet) == 0 ? false :true;
            UInt32 defeatencePassWord = FormatConvertHelper.BCDToPassword(bodyByteArray, ref offSet, 4, "F");
            AlarmMode alarmMode = (AlarmMode)BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
        

            // Callers take these values from paramDatas by position, so this Add order (door,
            // switch, password, mode) must match what they expect.
            paramDatas.Add(doorNumber);
            paramDatas.Add(alarmSwitch);
            paramDatas.Add(defeatencePassWord);
            paramDatas.Add(alarmMode);
        }

        public void ToBytes(System.IO.Stream stream , List<object> paramDatas)
        {
        }
    }
}
