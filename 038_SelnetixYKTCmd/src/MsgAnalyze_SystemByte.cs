/*
 * Encodes and decodes message bodies for a set of message IDs that all report MsgType.Request,
 * following the same pattern as the response classes. ToBytes takes values from msgDataList by
 * index and writes them in order through BaseParseUtility. ToBody reads them back in that order
 * from a byte array, moving the shared offSet by reference, and appends them to the list at the
 * same indexes. The bodies range from none at all, through single strings, ints, IdentityGUIDs and
 * BaseObjects, to a count-prefixed set of strings and a login triple of name, password and
 * YKTLoginType.
 */
using System;
using System.Linq;
using System.IO;
using System.Collections.Generic;
using Selnetix.DataStructure;
using Selnetix.Comm;
using Selnetix.YKT.Comm;
namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// Agent返回查询。
    /// </summary>
    public class MsgAnalyze_0x0000F003 : IMsgAnalyze
    {
        public int MsgID { get { return 0x0000F003; } }

        public MsgType MsgType { get { return MsgType.Request; } }

        public void ToBytes(Stream stream, List<object> pwMessageBagData)
        {
            // Both entries are taken with as, so an entry of another type becomes null instead of
            // a cast error; info is written first and result second.
            BaseObject info = pwMessageBagData[0] as BaseObject;
            BaseObject result = pwMessageBagData[1] as BaseObject;

            BaseParseUtility.WriteClassEx(stream, info);
            BaseParseUtility.WriteClassEx(stream, result);
        }

        public void ToBody(List<object> pwMessageBagData, byte[] bodyByteArray, ref int offSet)
        {
            // Each ReadClassEx call gets CreateInstance<BaseObject> as its factory delegate, and
            // the second call starts at the offSet the first one left.
            BaseObject info = BaseParseUtility.ReadClassEx(bodyByteArray, ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);
            BaseObject result = BaseParseUtility.ReadClassEx(bodyByteArray, ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);
            pwMessageBagData.Add(info);
            pwMessageBagData.Add(result);
        }
    }

    /// <summary>
    /// 根据无效卡分组查询网点
    /// </summary>
    public class MsgAnalyze_0x00000008 : IMsgAnalyze
    {
        public int MsgID { get { return 0x00000008; } }

        public MsgType MsgType { get { return MsgType.Request; } }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            // Index 0 must be a string or null, or the cast throws InvalidCastException.
            String msg = (string)msgDataList[0];
            BaseParseUtility.WriteObject(stream, msg);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            string msg = BaseParseUtility.ReadString(bytes, ref offSet);
            msgDataList.Add(msg);
        }
    }

    public class MsgAnalyze_0x00000009 : IMsgAnalyze
    {
        public int MsgID { get { return 0x00000009; } }

        public MsgType MsgType { get { return MsgType.Request; } }

        /// <summary>
        /// Empty body: nothing is written, and ToBody reads nothing.
        /// </summary>
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
        }
    }

    public class MsgAnalyze_0x0000000A : IMsgAnalyze
    {
        public int MsgID { get { return 0x0000000A; } }

        public MsgType MsgType { get { return MsgType.Request; } }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            // Unboxing needs a boxed int exactly: a boxed long or short throws
            // InvalidCastException, and null throws NullReferenceException.
            int msg = (int)msgDataList[0];
            BaseParseUtility.WriteObject(stream, msg);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // ReadInt32 is the reader paired with WriteObject of an int in ToBytes.
            int msg = BaseParseUtility.ReadInt32(bytes, ref offSet);
            msgDataList.Add(msg);
        }
    }

    public class MsgAnalyze_0x0000000F : IMsgAnalyze
    {
        public int MsgID { get { return 0x0000000F; } }

        public MsgType MsgType { get { return MsgType.Request; } }

        /// <summary>
        /// Empty body on both sides, like 0x00000009.
        /// </summary>
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
        }
    }

    public class MsgAnalyze_0x0000000B : IMsgAnalyze
    {
        public int MsgID { get { return 0x0000000B; } }

        public MsgType MsgType { get { return MsgType.Request; } }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            // The GUID is taken with a direct cast and the set with as; the GUID is written first
            // and the set second, and ToBody reads them in that order.
            IdentityGUID msg = (IdentityGUID)msgDataList[0];
            HashSet<ObjectType> findType = msgDataList[1] as HashSet<ObjectType>;
            BaseParseUtility.WriteClass(stream, msg, true);
            // The explicit type arguments select the set overload for HashSet<ObjectType>, and
            // ReadObject in ToBody uses the same pair.
            BaseParseUtility.WriteObject<HashSet<ObjectType>, ObjectType>(stream, findType);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            IdentityGUID identityGuid = BaseParseUtility.ReadClass<IdentityGUID>(bytes, ref offSet, true);
            HashSet<ObjectType> findType = BaseParseUtility.ReadObject<HashSet<ObjectType>, ObjectType>(bytes, ref offSet);
            msgDataList.Add(identityGuid);
            msgDataList.Add(findType);
        }
    }

    public class MsgAnalyze_0x00000007 : IMsgAnalyze
    {
        public int MsgID { get { return 0x00000007; } }

        public MsgType MsgType { get { return MsgType.Request; } }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            // The as cast gives null for anything other than a HashSet<string>, and numbers.Count
            // then throws NullReferenceException before any byte is written.
            var numbers = msgDataList[0] as HashSet<string>;
            // The body is the element count followed by each string; a HashSet's enumeration order
            // is not defined, so the order of strings in the body carries no meaning.
            BaseParseUtility.WriteObject(stream, numbers.Count);
            foreach (string msgnumber in numbers)
            {
                BaseParseUtility.WriteObject(stream, msgnumber);
            }
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            HashSet<string> tempList = new HashSet<string>();
            // count drives the loop; zero or a negative value reads no strings and yields an empty
            // set.
            int count = BaseParseUtility.ReadInt32(bytes, ref offSet);
            for (int i = 0; i < count; i++)
            {
                string key = BaseParseUtility.ReadString(bytes, ref offSet);
                // Add ignores a repeated key, so a body with count 3 holding "a", "b", "a" decodes
                // to a set of 2 strings, though all 3 strings are still consumed from bytes.
                tempList.Add(key);
            }
            msgDataList.Add(tempList);
        }
    }

    public class MsgAnalyze_0x00000006 : IMsgAnalyze
    {
        public int MsgID { get { return 0x00000006; } }

        public MsgType MsgType { get { return MsgType.Request; } }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            // Body is one IdentityGUID written with WriteClass and true, the same layout as
            // 0x00000004.
            IdentityGUID peopleGUID = (IdentityGUID)msgDataList[0];
            BaseParseUtility.WriteClass(stream, peopleGUID, true);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // The true flag here matches the one used when writing.
            IdentityGUID peopleGUID = BaseParseUtility.ReadClass<IdentityGUID>(bytes, ref offSet, true);
            msgDataList.Add(peopleGUID);
        }
    }

    public class MsgAnalyze_0x00000005 : IMsgAnalyze
    {
        public int MsgID { get { return 0x00000005; } }

        public MsgType MsgType { get { return MsgType.Request; } }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            //info 人员 或者机构
            BaseObject info = msgDataList[0] as BaseObject;
            // One BaseObject is written with the Ex writer, and ToBody reads it back with the Ex
            // reader and the BaseObject factory.
            BaseParseUtility.WriteClassEx(stream, info);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            BaseObject info = BaseParseUtility.ReadClassEx(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);
            msgDataList.Add(info);
        }
    }

    public class MsgAnalyze_0x00000004 : IMsgAnalyze
    {
        public int MsgID { get { return 0x00000004; } }

        public MsgType MsgType { get { return MsgType.Request; } }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            // Same single-IdentityGUID layout as 0x00000006.
            IdentityGUID peopleGUID = (IdentityGUID)msgDataList[0];
            BaseParseUtility.WriteClass(stream, peopleGUID, true);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            IdentityGUID peopleGUID = BaseParseUtility.ReadClass<IdentityGUID>(bytes, ref offSet, true);
            msgDataList.Add(peopleGUID);
        }
    }

    public class MsgAnalyze_0x00000003 : IMsgAnalyze
    {
        public int MsgID { get { return 0x00000003; } }

        public MsgType MsgType { get { return MsgType.Request; } }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            //Msg 人员查询信息
            BaseObject msg = msgDataList[0] as BaseObject;
            IdentityGUID peopleGUID = (IdentityGUID)msgDataList[1];
            // The BaseObject is written with the Ex writer and the GUID with WriteClass and true;
            // ToBody reads them with the matching readers in this order.
            BaseParseUtility.WriteClassEx(stream, msg);
            BaseParseUtility.WriteClass(stream, peopleGUID, true);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            BaseObject msg = BaseParseUtility.ReadClassEx(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);
            // The GUID read starts at the offSet left after ReadClassEx has consumed the
            // BaseObject.
            IdentityGUID peopleGUID = BaseParseUtility.ReadClass<IdentityGUID>(bytes, ref offSet, true);
            msgDataList.Add(msg);
            msgDataList.Add(peopleGUID);
        }
    }

    public class MsgAnalyze_0x00000002 : IMsgAnalyze
    {
        public int MsgID { get { return 0x00000002; } }

        public MsgType MsgType { get { return MsgType.Request; } }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            // Name sits at index 0 and password at index 1; both are written with WriteObject and
            // read back with ReadString in this order, so swapping either side swaps the two
            // values.
            String loginName = (string)msgDataList[0];
            String loginPassword = (string)msgDataList[1];
            BaseParseUtility.WriteObject(stream, loginName);
            BaseParseUtility.WriteObject(stream, loginPassword);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            string loginName = BaseParseUtility.ReadString(bytes, ref offSet);
            string loginPassword = BaseParseUtility.ReadString(bytes, ref offSet);
            msgDataList.Add(loginName);
            msgDataList.Add(loginPassword);
        }
    }

    public class MsgAnalyze_0x00000001 : IMsgAnalyze
    {
        public int MsgID { get { return 0x00000001; } }

        public MsgType MsgType { get { return MsgType.Request; } }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            String userName = (string)msgDataList[0];
            String password = (string)msgDataList[1];
            // Index 2 must hold a boxed YKTLoginType or a boxed value of its underlying type;
            // anything else throws on unboxing.
            YKTLoginType loginType = (YKTLoginType)msgDataList[2];
            BaseParseUtility.WriteObject(stream, userName);
            BaseParseUtility.WriteObject(stream, password);
            BaseParseUtility.WriteObject(stream, loginType);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            string userName = BaseParseUtility.ReadString(bytes, ref offSet);
            string password = BaseParseUtility.ReadString(bytes, ref offSet);
            // The enum read starts at the offSet left after the two strings, so it must stay
            // third, as in ToBytes.
            YKTLoginType loginType = BaseParseUtility.ReadObject<YKTLoginType>(bytes, ref offSet);
            msgDataList.Add(userName);
            msgDataList.Add(password);
            msgDataList.Add(loginType);
        }
    }
}
