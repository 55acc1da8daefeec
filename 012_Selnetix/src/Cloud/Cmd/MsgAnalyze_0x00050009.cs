/*
 * Serializes a save request made of three objects: two BaseObject values at msgDataList positions
 * 0 and 1 and a YKTService at position 2. ToBytes writes them in that order. ToBody reads them
 * back in the same order, each through BaseObject.InstanceCreator, and appends them so their
 * positions are kept.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.DataStructure;

namespace Selnetix.Cloud.Cmd
{
    /// <summary>
    /// 0x00050009：保存运维服务
    /// </summary>
    public class MsgAnalyze_0x00050009 : IMsgAnalyze
    {
        public int MsgID { get { return 0x00050009; } }
        public MsgType MsgType { get { return MsgType.Request; } }

        #region IMsgAnalyze 成员
        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            BaseObject company = msgDataList[0] as BaseObject;
            BaseObject department = msgDataList[1] as BaseObject;
            // Each as-cast gives null for an element of another type rather than throwing.
            YKTService vObj = msgDataList[2] as YKTService;

            stream.WriteClassEx<BaseObject>(company);
            stream.WriteClassEx<BaseObject>(department);
            stream.WriteClassEx<YKTService>(vObj);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            BaseObject company = bytes.ReadClassEx<BaseObject>(ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);
            BaseObject department = bytes.ReadClassEx<BaseObject>(ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);
            // Read last because it was written last; the same creator is used, with YKTService as
            // its type argument.
            YKTService vObj = bytes.ReadClassEx<YKTService>(ref offSet, BaseObject.InstanceCreator.CreateInstance<YKTService>);

            msgDataList.Add(company);
            msgDataList.Add(department);
            msgDataList.Add(vObj);
        }
        #endregion
    }
}
