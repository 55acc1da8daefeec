/*
 * Converts a two-part body, an IdentityGUID followed by a DeviceStateInfo, between the caller's
 * object list and bytes. ToBytes reads the list by position and writes both objects to the stream.
 * ToBody reads them back from the byte array in the same order, advancing the shared offSet, and
 * appends them in the positions ToBytes expects, so a parsed list can be passed straight back into
 * ToBytes.
 */
using System;
using System.Collections.Generic;

using Selnetix.Comm;
using Selnetix.HCC;

using System.IO;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00000F02 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x00000F02; }
        }

        public Selnetix.Comm.MsgType MsgType
        {
            // Of the handlers in these files, this is the only one that reports Request rather
            // than Response.
            get { return Selnetix.Comm.MsgType.Request; }
        }

        /// <summary>
        /// 打包MSG成BodyByteArray
        /// BaseParseUtility.WriteClass<IdentityGUID>(stream, IDGUID, true);
        /// BaseParseUtility.WriteClass<DeviceStateInfo>(stream, deviceState, true);
        /// </summary>
        /// <param name="msgDataList"></param>
        /// <returns></returns>
        public void ToBytes(Stream stream, List<Object> pwMessageBagData)
        {
            // This is a direct cast, so a wrong type at index 0 throws InvalidCastException,
            // whereas index 1 uses as and gives null instead.
            IdentityGUID IDGUID = (IdentityGUID)pwMessageBagData[0];
            DeviceStateInfo deviceState = pwMessageBagData[1] as DeviceStateInfo;

            BaseParseUtility.WriteClass<IdentityGUID>(stream, IDGUID, true);
            BaseParseUtility.WriteClass<DeviceStateInfo>(stream, deviceState, true);
        }

        /// <summary>
        /// 解析BodyByteArray成subMsgData
        /// IdentityGUID IDGUID = BaseParseUtility.ReadClass<IdentityGUID>(bytes, ref offSet, true);          
        /// DeviceStateInfo deviceState = BaseParseUtility.ReadClass<DeviceStateInfo>(bytes, ref offSet, true);
        /// pwMessageBagData.Add(IDGUID);
        /// pwMessageBagData.Add(deviceState);
        /// </summary>
        /// <param name="msgDataList"></param>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public void ToBody(List<Object> pwMessageBagData, byte[] bodyByteArray, ref int offSet)
        {
            IdentityGUID IDGUID = BaseParseUtility.ReadClass<IdentityGUID>(bodyByteArray, ref offSet, true);
            DeviceStateInfo deviceState = BaseParseUtility.ReadClass<DeviceStateInfo>(bodyByteArray, ref offSet, true);

            pwMessageBagData.Add(IDGUID);
            pwMessageBagData.Add(deviceState);
        }

        #endregion
    }


}
