/*
 * Decodes the reply with ID 0x1011 by reading one byte at offSet, casting it to BanditAlarmType
 * and adding it to paramDatas as the only entry. ToBytes writes nothing.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
    /// <summary>
    /// 读劫持触发模式应答
    /// </summary>
    class Response_0x00000011 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get
            {
                return 0x1011;
            }
        }

        public Comm.MsgType MsgType
        {
            get
            {
                return Comm.MsgType.Response;
            }
        }

        public void ToBody(System.Collections.Generic.List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            //读报警触发方式
            BanditAlarmType banditAlarmType = (BanditAlarmType)BaseParseUtility.ReadByte(bodyByteArray, ref offSet);

            // The value was produced by a direct enum cast. A byte that matches no BanditAlarmType
            // member is still added unchanged.
            paramDatas.Add(banditAlarmType);
        }

        public void ToBytes(System.IO.Stream stream, System.Collections.Generic.List<object> paramDatas)
        {
           
        }

        #endregion
    }
}
