using System;
using System.Collections.Generic;
using System.IO;
using System.IO;

using Selnetix.Comm;
using Selnetix.S7.Struct;

namespace Selnetix.S7.Command
{
    /// <summary>
    /// OS-S7, 集中开门持续时间
    /// </summary> 
    class Response_0x00000055 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x55; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        /// <summary>
        /// Takes 4 bytes at offSet and converts them to a TimeSpan in HHmm layout. offSet is
        /// not advanced.
        /// </summary>
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        { 
            byte[] timeByteArray =new byte[4];

            // Throws if fewer than 4 bytes remain after offSet.
            Array.Copy(bodyByteArray, offSet, timeByteArray, 0, timeByteArray.Length);

         TimeSpan timeSpan= FormatConvertHelper.ConvertToTimeV2(timeByteArray, DateTimeType.HM);

            paramDatas.Add(timeSpan);
         
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }
    }
}
