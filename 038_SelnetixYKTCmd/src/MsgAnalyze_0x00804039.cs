/*
 * Serialises a request of a base object, an integer count and a list of card records. ToBytes
 * writes the three items in that order, and ToBody reads them back from offSet and appends them in
 * the same order. The count travels as its own field and is never compared with the list's length.
 */
using Selnetix.DataStructure;
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.FC8800.Struct;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00804039 : IMsgAnalyze
    {

        public int MsgID
        {
            get { return 0x00804039; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            BaseObject resp = msgDataList[0] as BaseObject;
            // Unboxing throws unless item 1 is a boxed int.
            int findBlacklistCount = (int)msgDataList[1];
            List<AuthorizeCardInfo> findBlackInfos = msgDataList[2] as List<AuthorizeCardInfo>;

            BaseParseUtility.WriteClassEx<BaseObject>(stream, resp);
            BaseParseUtility.WriteObject(stream, findBlacklistCount);
            BaseParseUtility.WriteClassList<List<AuthorizeCardInfo>, AuthorizeCardInfo>(stream, findBlackInfos);

        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            int findBlacklistCount=0;
            // This empty list is replaced by the list read below. It only holds a value before
            // that read.
            List<AuthorizeCardInfo> findBlackInfos = new List<AuthorizeCardInfo>();

            BaseObject resp = BaseParseUtility.ReadClassEx<BaseObject>(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);
            // The integer is read between the object and the list, so moving it in either method
            // would misalign every later field.
            findBlacklistCount = BaseParseUtility.ReadInt32(bytes, ref offSet);
            findBlackInfos = BaseParseUtility.ReadClassList<List<AuthorizeCardInfo>, AuthorizeCardInfo>(bytes, ref offSet);

            msgDataList.Add(resp);
            msgDataList.Add(findBlacklistCount);
            msgDataList.Add(findBlackInfos);
        }
    }
}
