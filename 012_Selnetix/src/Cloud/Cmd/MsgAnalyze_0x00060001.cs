/*
 * Encodes a login response made of a token string, an Operator and an integer verCode, held at
 * msgDataList positions 0 to 2. ToBytes writes them in that order. ToBody reads the string, then
 * the Operator through BaseObject.InstanceCreator, then a 32-bit integer, appending each so
 * positions stay the same.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.Cloud.Comm;
using System.IO;
using Selnetix.DataStructure;

namespace Selnetix.Cloud.Cmd
{
    /// <summary>
    /// 0x00060001：login（登录）
    /// </summary>
    public class MsgAnalyze_0x00060001 : IMsgAnalyze
    {
        public int MsgID { get { return 0x00060001; } }
        public MsgType MsgType { get { return MsgType.Response; } }

        #region IMsgAnalyze 成员
        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            string token = (string)msgDataList[0];
            Operator opt = (Operator)msgDataList[1];
            // Unboxing throws if this element is null or is not a boxed int.
            int verCode = (int)msgDataList[2];

            stream.WriteObject(token);
            stream.WriteClassEx<Operator>(opt);
            stream.WriteObject(verCode);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            string token = bytes.ReadString(ref offSet);
            Operator opt = bytes.ReadClassEx<Operator>(ref offSet, BaseObject.InstanceCreator.CreateInstance<Operator>);
            int verCode = bytes.ReadInt32(ref offSet);

            msgDataList.Add(token);
            msgDataList.Add(opt);
            msgDataList.Add(verCode);
        }
        #endregion
    }
}
