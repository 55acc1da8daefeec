/*
 * Request 0x0000002D packs three values in a fixed order: a BaseObject written with WriteClassEx,
 * then an IdentityGUID and a BLInitDeviceInfo written with WriteClass. ToBody reads them back in
 * that same order from one advancing offSet and appends them in sequence, so they land at the
 * indices ToBytes reads.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x0000002D : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x0000002D; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, System.Collections.Generic.List<object> msgDataList)
        {
            // Slots 0 and 2 go through `as` and become null on a type mismatch. Slot 1 uses an
            // explicit cast, which throws InvalidCastException instead.
            BaseObject baseObject = msgDataList[0] as BaseObject;
            IdentityGUID identityGUID = (IdentityGUID)msgDataList[1];
            BLInitDeviceInfo bLInitDeviceInfo = msgDataList[2] as BLInitDeviceInfo;
            BaseParseUtility.WriteClassEx(stream, baseObject);
            BaseParseUtility.WriteClass(stream, identityGUID, true);
            BaseParseUtility.WriteClass(stream, bLInitDeviceInfo, true);
        }

        public void ToBody(System.Collections.Generic.List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // ReadClassEx is given BaseObject.InstanceCreator.CreateInstance<BaseObject> as the
            // factory for the object it builds, unlike the plain ReadClass calls that follow. It
            // must run first because the BaseObject comes first in the byte layout.
            BaseObject baseObject = BaseParseUtility.ReadClassEx(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);
            IdentityGUID identityGUID = BaseParseUtility.ReadClass<IdentityGUID>(bytes, ref offSet, true);
            BLInitDeviceInfo bLInitDeviceInfo = BaseParseUtility.ReadClass<BLInitDeviceInfo>(bytes, ref offSet, true);
            msgDataList.Add(baseObject);
            msgDataList.Add(identityGUID);
            msgDataList.Add(bLInitDeviceInfo);
        }

        #endregion
    }
}
