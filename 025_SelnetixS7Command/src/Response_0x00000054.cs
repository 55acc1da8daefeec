/*
 * Reads seven consecutive single bytes from the 0x54 response and appends them to paramDatas in
 * read order. Six are kept as raw bytes and one is converted to a bool.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Selnetix.Comm;
using Selnetix.S7.Struct;

namespace Selnetix.S7.Command
{
    class Response_0x00000054 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x54; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            byte doorNo = BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            byte passZone = BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            byte passControlMode = BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            byte remoteOpenTime = BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            // The flag is true only for the ASCII character '1' (byte 0x31). A binary 1 (0x01), or
            // any other byte, gives false.
            bool isCheckConfirm = BaseParseUtility.ReadByte(bodyByteArray, ref offSet)==Convert.ToByte('1');
            byte exceptionMode = BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            byte activityDay = BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            // The add order mirrors the read order, so each value's position in the list equals
            // its byte position in the body.
            paramDatas.Add(doorNo);
            paramDatas.Add(passZone);
            paramDatas.Add(passControlMode);
            paramDatas.Add(remoteOpenTime);
            paramDatas.Add(isCheckConfirm);
            paramDatas.Add(exceptionMode);
            paramDatas.Add(activityDay);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }
    }
}
