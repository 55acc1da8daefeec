/*
 * Carries an object change notice as three values in fixed order: the old BaseObject, the new
 * BaseObject, and their ObjectType. ToBytes takes them from msgDataList positions 0, 1 and 2.
 * ToBody reads them back in the same order and appends them at the same positions.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00000016 : IMsgAnalyze
    {
        #region IMsgAnalyze Members

        public int MsgID
        {
            get
            {
                return (int)CmdData.ObjectNotice;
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
            BaseObject oOldData = msgDataList[0] as BaseObject;
            BaseObject oNewData = msgDataList[1] as BaseObject;
            
            // This is an unboxing cast, so a null or non-ObjectType entry throws here. The two
            // BaseObject entries above only become null on a type mismatch.
            ObjectType type = (ObjectType)msgDataList[2];
            
            BaseParseUtility.WriteClassEx(stream, oOldData);
            BaseParseUtility.WriteClassEx(stream, oNewData);
            BaseParseUtility.WriteObject(stream,type);


        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            BaseObject oOldData = BaseParseUtility.ReadClassEx<BaseObject>(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);
            BaseObject oNewData = BaseParseUtility.ReadClassEx<BaseObject>(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);
            // The type is read back as a 32-bit integer and cast. It comes after both objects, so
            // it must also stay last in ToBytes.
            ObjectType type = (ObjectType)BaseParseUtility.ReadInt32(bytes, ref offSet);
            msgDataList.Add(oOldData);
            msgDataList.Add(oNewData);
            msgDataList.Add(type);
        }
      
        #endregion
    }
}
