/*
 * Reads four single bytes in order (a new-entry timeout, an OpenDoorValidMode, a password length
 * and a time-group length) and appends them to paramDatas in the same order.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
     class Response_0x0000008B : IMsgAnalyze
    {
        public int MsgID { get { return 4235; } }
        public MsgType MsgType { get { return MsgType.Response; } }

        /// <summary>
        /// 业务层转换乡包体为业务数据
        /// </summary>
        /// <param name="paramDatas">业务数据</param>
        /// <param name="bodyByteArray">包体</param>
        /// <param name="offSet">偏移量，如果包体还有数据要读取，需要移动偏移量，以便通用业务直接访问包体数据</param>
        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            byte NewEntryTimeout = BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            // The byte is cast straight to OpenDoorValidMode with no range check, so a byte that
            // matches no named member is kept as an enum holding that number.
            OpenDoorValidMode openDoorValidMode = (OpenDoorValidMode)BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            byte PassWordLength = BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            byte TimegroupLength = BaseParseUtility.ReadByte(bodyByteArray, ref offSet);  


            // Callers index paramDatas by position: 0 is a byte, 1 an OpenDoorValidMode, 2 a byte
            // and 3 a byte. Reordering the reads or the Adds changes which value a caller gets.
            paramDatas.Add(NewEntryTimeout);
            paramDatas.Add(openDoorValidMode);
            paramDatas.Add(PassWordLength);
            paramDatas.Add(TimegroupLength);
        }

        /// <summary>
        /// 业务数据 --> 包
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="paramDatas"></param> 
        public void ToBytes(System.IO.Stream stream , List<object> paramDatas)
        {
        }
    }
}
