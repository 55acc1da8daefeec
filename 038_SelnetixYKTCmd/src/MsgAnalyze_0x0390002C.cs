/*
 * Encodes a Request body of four fields in a fixed order: a string, a DevToPersonnelRecord, a
 * FeatureType and a CardAuthorize, taken from msgDataList[0] to [3]. The two objects go through
 * WriteClass and ReadClass with the true flag, and the string goes through WriteObject and
 * ReadString. ToBody appends the four decoded values in the order they came in.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.DataStructure;
using Selnetix.F370_390.SDK;
namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 收到设备添加用户
    /// </summary>
    public class MsgAnalyze_0x0390002C : Selnetix.Comm.IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x0039002C;
            }
        }

        public Selnetix.Comm.MsgType MsgType
        {
            get
            {
                return Selnetix.Comm.MsgType.Request;
            }
        }


        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            string strSN2 = string.Empty;
            DevToPersonnelRecord record = null;
            FeatureType featureType = FeatureType.None;
            CardAuthorize cardAuthorize = null;
            strSN2 = (string)msgDataList[0];
            // The as casts give null for elements of the wrong type, while the FeatureType
            // unboxing below throws on a null or wrong type instead.
            record = msgDataList[1] as DevToPersonnelRecord;
            featureType = (FeatureType)msgDataList[2];
            cardAuthorize = msgDataList[3] as CardAuthorize;
            Selnetix.Comm.BaseParseUtility.WriteObject(stream, strSN2);
            Selnetix.Comm.BaseParseUtility.WriteClass(stream, record, true);
            // The FeatureType is written between the two objects, so ToBody must read it at this
            // same position.
            Selnetix.Comm.BaseParseUtility.WriteObject(stream, featureType);
            Selnetix.Comm.BaseParseUtility.WriteClass(stream, cardAuthorize, true);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            string strSN2 = string.Empty;
            DevToPersonnelRecord record = null;
            FeatureType featureType = FeatureType.None;
            CardAuthorize cardAuthorize = null;

            strSN2 = Selnetix.Comm.BaseParseUtility.ReadString(bytes, ref offSet);
            record = Selnetix.Comm.BaseParseUtility.ReadClass<DevToPersonnelRecord>(bytes, ref offSet, true);
            // ToBody reads this field as an Int32 and casts it to FeatureType; the cast accepts
            // any number, including one that matches no named FeatureType member.
            featureType = (FeatureType)Selnetix.Comm.BaseParseUtility.ReadInt32(bytes, ref offSet);
            cardAuthorize = Selnetix.Comm.BaseParseUtility.ReadClass<CardAuthorize>(bytes, ref offSet, true);
            // The four values are appended only once all reads have succeeded, so a failed read
            // adds nothing to msgDataList.
            msgDataList.Add(strSN2);
            msgDataList.Add(record);
            msgDataList.Add(featureType);
            msgDataList.Add(cardAuthorize);
        }
    }
}
