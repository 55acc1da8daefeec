/*
 * Sends one BaseObject as a Response message body. ToBytes writes msgDataList[0] with
 * WriteClassEx. ToBody reads it with ReadClassEx, which is given
 * BaseObject.InstanceCreator.CreateInstance<BaseObject> to build the instance, then appends the
 * result.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.DataStructure;
namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 收到梯控下发添加用户组指令
    /// </summary>
    public class MsgAnalyze_0x0001002D : IMsgAnalyze
    {

        public int MsgID
        {
            get
            {
                return 0x0001002D;
            }
        }

        public MsgType MsgType
        {
            get
            {
                return MsgType.Response;
            }
        }


        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            object dataObject = msgDataList[0];
            // An element that is not a BaseObject becomes null here before it is passed to
            // WriteClassEx.
            BaseObject dataInfo = dataObject as BaseObject;
            BaseParseUtility.WriteClassEx(stream, dataInfo);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // The same factory is used by every BaseObject reader in these message classes.
            BaseObject dataInfo = BaseParseUtility.ReadClassEx<BaseObject>(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);
            msgDataList.Add(dataInfo);
        }
    }
}
