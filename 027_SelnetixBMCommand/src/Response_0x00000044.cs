/*
 * Decodes the reply with ID 0x1044 by reading a device byte and then a ReadCardValidataInfo
 * object, and adding both to paramDatas in that order. ToBytes writes nothing.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
    /// <summary>
    /// 查询刷卡验证信息应答
    /// </summary>
    class Response_0x00000044:IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get
            {
                return 0x1044;
            }
        }

        public Comm.MsgType MsgType
        {
            get
            {
                return Comm.MsgType.Response;
            }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // The device byte comes first in the body, and offSet is passed by reference.
            // ReadClassV2 therefore starts one byte later, and reversing these reads would
            // misalign the object.
            byte deivceID = BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            ReadCardValidataInfo info = BaseParseUtility.ReadClassV2<ReadCardValidataInfo>(bodyByteArray, ref offSet);

            paramDatas.Add(deivceID);
            paramDatas.Add(info);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
           
        }

        #endregion
    }
}
