/*
 * Handles a body made of one BaseObject. ToBytes writes data-list entry 0 in extended-class form,
 * and ToBody reverses it by reading one record and appending the result, keeping reader and writer
 * to the same single-object layout.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.Cloud.Cmd
{
    /// <summary>
    /// 解析对应对象答复报文
    /// </summary>
    public class MsgAnalyze_0x00010007 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x00010007; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            // Only index 0 of msgDataList is used; any further entries are not written.
            BaseObject baseObject = msgDataList[0] as BaseObject;
            BaseParseUtility.WriteClassEx(stream, baseObject);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            BaseObject baseObject = BaseParseUtility.ReadClassEx<BaseObject>(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);
            msgDataList.Add(baseObject);
        }

    }
}
