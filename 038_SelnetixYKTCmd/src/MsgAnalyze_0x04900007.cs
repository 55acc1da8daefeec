/*
 * Encodes and decodes request 0x00490007, whose body is a two-level map from YKTResultCode to a
 * map of GetAmountType to int. ToBytes writes the outer count, then for each outer entry its key,
 * the inner count and each inner key/value pair. ToBody reads that same sequence into new
 * dictionaries and appends the rebuilt map to msgDataList. When slot 0 is null, ToBytes writes no
 * bytes at all, not even a count.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Selnetix.Comm;
using Selnetix.YKT.Comm;
using Selnetix.F370_390.SDK;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// F390-Server<-Java, 获取测温服务的参数(0x00490007)
    /// Data[0] 测温参数：Dictionary<YKTResultCode, Dictionary<GetAmountType, int>> 当Dictionary为null时表示不返回该条信息
    /// <返回><<命令结果,<提取对象,提取值>>
    /// </返回>
    /// </summary>
    public class MsgAnalyze_0x04900007 : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x00490007;
            }
        }
        public MsgType MsgType
        {
            get
            {
                return MsgType.Request;
            }
        }
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            //提取温度服务参数
            if(msgDataList[0]!=null)
            {
                // The 'as' cast yields null when slot 0 holds another type, and the Count access
                // below then throws NullReferenceException.
                Dictionary<YKTResultCode, Dictionary<GetAmountType, int>> temperatureDic = msgDataList[0] as Dictionary<YKTResultCode, Dictionary<GetAmountType, int>>;
                // The outer count comes first so the reader knows how many entries follow. An
                // empty map writes only this zero.
                BaseParseUtility.WriteObject(stream, temperatureDic.Count);
                if (temperatureDic.Count > 0)
                {
                    foreach (KeyValuePair<YKTResultCode, Dictionary<GetAmountType, int>> item in temperatureDic)
                    {
                        BaseParseUtility.WriteObject(stream, item.Key);
                        // Each inner map carries its own count prefix. Example: {R:{T1:5, T2:7}}
                        // is written as 1, R, 2, T1, 5, T2, 7.
                        BaseParseUtility.WriteObject(stream, item.Value.Count);
                        foreach (KeyValuePair<GetAmountType, int> itemDic in item.Value)
                        {
                            BaseParseUtility.WriteObject(stream, itemDic.Key);
                            BaseParseUtility.WriteObject(stream, itemDic.Value);
                        }
                    }
                }
            }            
        }
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            Dictionary<YKTResultCode, Dictionary<GetAmountType, int>> temperatureDic = new Dictionary<YKTResultCode, Dictionary<GetAmountType, int>>();
            // Enum keys come back as Int32 values cast to the enum type, so any integer is
            // accepted, even one with no named member.
            int resultCount = BaseParseUtility.ReadInt32(bytes, ref offSet);
            for (int i = 0; i < resultCount; i++)
            {
                YKTResultCode result = (YKTResultCode)BaseParseUtility.ReadInt32(bytes, ref offSet); //YKTResultCode
                int getAmountCount = BaseParseUtility.ReadInt32(bytes, ref offSet);
                Dictionary<GetAmountType, int> dic = new Dictionary<GetAmountType, int>();
                for (int j = 0; j < getAmountCount; j++)
                {
                    GetAmountType getAmountType = (GetAmountType)BaseParseUtility.ReadInt32(bytes, ref offSet); // GetAmountType
                    int getAmountValue = BaseParseUtility.ReadInt32(bytes, ref offSet);
                    // Dictionary.Add throws ArgumentException on a repeated key, so a duplicate at
                    // either level aborts the parse.
                    dic.Add(getAmountType, getAmountValue);
                }
                // A result code whose inner count was 0 still gets an entry with an empty inner
                // map.
                temperatureDic.Add(result, dic);
            }
            msgDataList.Add(temperatureDic);
        }
    }
}
