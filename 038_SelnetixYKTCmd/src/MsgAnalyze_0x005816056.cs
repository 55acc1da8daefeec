/*
 * Converts a request made of a BaseObject followed by a DeviceAlarmType value. ToBytes writes the
 * object with WriteClassEx and the enum with WriteObject. ToBody reads the object back, reads the
 * enum as an Int32 cast to DeviceAlarmType, and then appends both.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.DataStructure;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x005816056 : IMsgAnalyze
    {
        #region 公共接口实现
        public int MsgID
        {
            get { return 0x5816056; }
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
            BaseObject _device = msgDataList[0] as BaseObject;
            DeviceAlarmType _deviceAlarmArgType = (DeviceAlarmType)msgDataList[1];

            BaseParseUtility.WriteClassEx<BaseObject>(stream, _device);
            BaseParseUtility.WriteObject<DeviceAlarmType>(stream, _deviceAlarmArgType);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // The reader asks the factory for a BaseObject, not for the runtime type of the object
            // that ToBytes was given.
            BaseObject _device = BaseParseUtility.ReadClassEx<BaseObject>(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);
            // The cast accepts any Int32, including values that match no named DeviceAlarmType
            // member.
            DeviceAlarmType _deviceAlarmArgType = (DeviceAlarmType)BaseParseUtility.ReadInt32(bytes, ref offSet);

            msgDataList.Add(_device);
            msgDataList.Add(_deviceAlarmArgType);
        }

        #endregion
    }
}
