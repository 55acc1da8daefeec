/*
 * Encodes a dictionary that maps string keys to a pair of a YKTResultCode and a CardAuthorize
 * list. After an Int32 count, each entry goes out as key, code and list. ToBody reads that layout
 * back into a new dictionary and appends it as the single list entry. Writer and reader must keep
 * the same field order, since offSet is advanced field by field.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Selnetix.Comm;
using Selnetix.HCC;
using Selnetix.YKT.Comm;
using System.IO;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x000S7104 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x00070204; }
        }

        public Selnetix.Comm.MsgType MsgType
        {
            get { return Selnetix.Comm.MsgType.Response; }
        }

        /// <summary>
        /// 打包MSG成BodyByteArray
        /// msgDataList.Add(dictList)
        /// </summary>
        /// <param name="msgDataList"></param>
        /// <returns></returns>
        public void ToBytes(Stream stream, List<Object> msgDataList)
        {
            Dictionary<string, Tuple<YKTResultCode,List<CardAuthorize>>> specialCardCodeList = msgDataList[0] as Dictionary<string, Tuple<YKTResultCode, List<CardAuthorize>>>;
            // Only entries with a non-null value are counted, which matches the entries the loop
            // writes. With three keys of which one maps to null, the count written is 2 and two
            // entries follow.
            BaseParseUtility.WriteObject(stream, specialCardCodeList.Count(x => x.Value != null));
            foreach (var item in specialCardCodeList)
            {
                if (item.Value != null)
                {
                    BaseParseUtility.WriteObject(stream, item.Key);
                   BaseParseUtility.WriteObject<YKTResultCode>(stream, item.Value.Item1);
                     BaseParseUtility.WriteClassList<List<CardAuthorize>, CardAuthorize>(stream, item.Value.Item2);
                }
            }

        }


        /// <summary>
        /// 解析BodyByteArray成subMsgData
        /// Dictionary<string, Tuple<YKTResultCode,List<CardAuthorize>>> specialCardCodeList
        /// msgDataList.Add(specialCardCodeList)
        /// </summary>
        /// <param name="msgDataList"></param>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public void ToBody(List<Object> msgDataList, byte[] bytes, ref int offSet)
        {
            Dictionary<string, Tuple<YKTResultCode, List<CardAuthorize>>> specialCardCodeList = new Dictionary<string, Tuple<YKTResultCode, List<CardAuthorize>>>();

            int dictCount = BaseParseUtility.ReadInt32(bytes, ref offSet);
            for (int i = 0; i < dictCount; i++)
            {
                string key = BaseParseUtility.ReadString(bytes, ref offSet);
                // The code is read back as an Int32 and cast, so the way YKTResultCode is written
                // above must stay in step with this read.
                YKTResultCode value = (YKTResultCode)BaseParseUtility.ReadInt32(bytes, ref offSet);
                List<CardAuthorize> typeList = BaseParseUtility.ReadClassList<List<CardAuthorize>, CardAuthorize>(bytes, ref offSet);
                // Dictionary.Add throws ArgumentException on a repeated key, and nothing here
                // catches it.
                specialCardCodeList.Add(key,new Tuple<YKTResultCode,List<CardAuthorize>>(value,typeList));
            }

            msgDataList.Add(specialCardCodeList);
        }

        #endregion

    
    }


}
