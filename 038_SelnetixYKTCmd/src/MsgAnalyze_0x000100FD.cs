/*
 * Encodes and decodes response 0x000100FD, which is a map from string keys to controller parameter
 * objects of several classes. ToBytes writes the entry count, then for each entry the key, a
 * one-byte tag naming the concrete class, and the object itself. ToBody reads that same sequence
 * and uses the tag to choose which class ReadClass builds, then appends the rebuilt dictionary.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Selnetix.Comm;
using Selnetix.Search;
using Selnetix.Mellatro.Struct;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x000100FD : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x000100FD; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBytes(Stream pStream, System.Collections.Generic.List<object> pcp)
        {
            // If slot 0 is not this dictionary type, `as` yields null, and the following dic.Count
            // then throws NullReferenceException.
            Dictionary<string, BaseControllerParams> dic = pcp[0] as Dictionary<string, BaseControllerParams>;
            //消息数量
            BaseParseUtility.WriteObject(pStream, dic.Count);
            foreach (KeyValuePair<string, BaseControllerParams> v in dic)
            {
                BaseParseUtility.WriteObject(pStream, v.Key);
                // The tags are 0 for BLControllerParams, 1 for F395ControllerParams, 3 for
                // F397ControllerParams, and 2 for anything else, which is written through the base
                // type. The tests run in this order and the first match wins, so a value that
                // passes more than one test gets the earlier tag.
                if (v.Value is BLControllerParams)
                {
                    BaseParseUtility.WriteObject(pStream, (byte)0);
                    BaseParseUtility.WriteClass(pStream, v.Value as BLControllerParams);
                }
                else if (v.Value is F395ControllerParams)
                {
                    BaseParseUtility.WriteObject(pStream, (byte)1);
                    BaseParseUtility.WriteClass(pStream, v.Value as F395ControllerParams);
                }
                else if (v.Value is F397ControllerParams)
                {
                    BaseParseUtility.WriteObject(pStream, (byte)3);
                    BaseParseUtility.WriteClass(pStream, v.Value as F397ControllerParams);
                }
                else
                {
                    BaseParseUtility.WriteObject(pStream, (byte)2);
                    BaseParseUtility.WriteClass(pStream, v.Value);
                }
            }
        }

        public void ToBody(System.Collections.Generic.List<object> pcp, byte[] pBodyByteArray, ref int offSet)
        {
            Dictionary<string, BaseControllerParams> dic = new Dictionary<string, BaseControllerParams>();
            //消息数量
            int paramsCount = BaseParseUtility.ReadInt32(pBodyByteArray, ref offSet);
            // A count of zero or below skips the loop, and the message decodes to an empty
            // dictionary.
            for (int i = 0; i < paramsCount; i++)
            {
                // A tag outside 0 to 3 matches no case. No body is read, offSet stays just past
                // the tag byte, and null is stored for this key.
                BaseControllerParams b = null;
                string host = BaseParseUtility.ReadString(pBodyByteArray, ref offSet);
                byte type = BaseParseUtility.ReadByte(pBodyByteArray, ref offSet);
                switch (type)
                {
                    case 0:
                        b = BaseParseUtility.ReadClass<BLControllerParams>(pBodyByteArray, ref offSet);
                        break;
                    case 1:
                        b = BaseParseUtility.ReadClass<F395ControllerParams>(pBodyByteArray, ref offSet);
                        break;
                    case 2:
                        b = BaseParseUtility.ReadClass<BaseControllerParams>(pBodyByteArray, ref offSet);
                        break;
                    case 3:
                        b = BaseParseUtility.ReadClass<F397ControllerParams>(pBodyByteArray, ref offSet);
                        break;
                }
                // Duplicate keys keep the first value. The bytes of a later duplicate have already
                // been read, so offSet stays in step for the entries that follow.
                if (!dic.ContainsKey(host))
                {
                    dic.Add(host, b);
                }
            }

            pcp.Add(dic);
        }

        #endregion
    }
}
