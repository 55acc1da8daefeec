/*
 * Defines a set of IMsgAnalyze classes, each tying one integer message ID to a fixed binary body
 * layout. ToBytes takes values by position from msgDataList, casts them to the types it expects
 * and writes them to the stream through BaseParseUtility. ToBody reads the same fields back from a
 * byte array and appends them to msgDataList in the same order. offSet is passed by ref and each
 * read moves it forward, so after a ToBody call it sits just past that body. A change to a field's
 * order, type or width must therefore be made in both methods of a class at once. No class keeps
 * state between calls.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using Selnetix.HCC;
using Selnetix.S7.Struct;
using Selnetix.Search;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 民爆区域广播
    /// </summary>
    public class MsgAnalyze_0x005816033 : IMsgAnalyze
    {

        /// <summary>
        /// Fixed ID for this message; each class in this group returns a distinct value.
        /// </summary>
        public int MsgID
        {
            get
            {
                return 92364851;
            }
        }

        /// <summary>
        /// Returns the zero value of MsgType, as every class in this group does.
        /// </summary>
        public MsgType MsgType => default(MsgType);
        public void ToBytes(Stream stream, List<object> msgDataList)
        {

        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {

        }
    }


    /// <summary>
    /// 为管理员绑卡
    /// </summary>
    public class MsgAnalyze_0x005816034 : IMsgAnalyze
    {

        public int MsgID
        {
            get
            {
                return 92364852;
            }
        }

        public MsgType MsgType => default(MsgType);

        /// <summary>
        /// Expects msgDataList[0] to hold a BaseObject and msgDataList[1] an AreaType; it writes
        /// the user first and the area type second, the order ToBody reads them in.
        /// </summary>
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            // as gives null instead of throwing when the item is not a BaseObject, so a wrongly
            // typed item reaches WriteClassEx as null.
            BaseObject user = msgDataList[0] as BaseObject;
            // Unboxing throws NullReferenceException for a null item and InvalidCastException for
            // an incompatible one.
            AreaType areaType = (AreaType)msgDataList[1];

            BaseParseUtility.WriteClassEx(stream, user);
            BaseParseUtility.WriteObject(stream, areaType);
        }

        /// <summary>
        /// Appends rather than replaces, so with an empty list the user lands at index 0 and the
        /// area type at index 1, the same positions ToBytes reads.
        /// </summary>
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {

            // The creator delegate is handed to ReadClassEx to construct the BaseObject it fills;
            // offSet moves past the object's bytes.
            BaseObject user = BaseParseUtility.ReadClassEx<BaseObject>(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);
            // Read as a 32-bit integer and then cast, so this pair relies on WriteObject writing
            // AreaType in four bytes; the cast does not reject a number outside the enum's named
            // members.
            AreaType areaType = (AreaType)BaseParseUtility.ReadInt32(bytes, ref offSet);

            msgDataList.Add(user);
            msgDataList.Add(areaType);
        }
    }

    /// <summary>
    /// 为管理品删除卡
    /// </summary>
    public class MsgAnalyze_0x005816035 : IMsgAnalyze
    {

        public int MsgID
        {
            get
            {
                return 92364853;
            }
        }

        public MsgType MsgType => default(MsgType);
        /// <summary>
        /// Same body layout as the previous class: a BaseObject followed by an AreaType, with the
        /// same cast rules on the list items.
        /// </summary>
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            BaseObject user = msgDataList[0] as BaseObject;
            AreaType areaType = (AreaType)msgDataList[1];

            BaseParseUtility.WriteClassEx(stream, user);
            BaseParseUtility.WriteObject(stream, areaType);

        }

        /// <summary>
        /// Reads the user, then the AreaType as a 32-bit integer, mirroring ToBytes; offSet ends
        /// just past the area type.
        /// </summary>
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            BaseObject user = BaseParseUtility.ReadClassEx<BaseObject>(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);
            AreaType areaType = (AreaType)BaseParseUtility.ReadInt32(bytes, ref offSet);

            msgDataList.Add(user);
            msgDataList.Add(areaType);
        }
    }
    /// <summary>
    /// 为停车管理批量添加卡
    /// </summary>
    public class MsgAnalyze_0x005816036 : IMsgAnalyze
    {

        public int MsgID
        {
            get
            {
                return 92364854;
            }
        }

        public MsgType MsgType => default(MsgType);
        /// <summary>
        /// Body is a BaseObject followed by a string; index 0 must hold the user and index 1 the
        /// string.
        /// </summary>
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            BaseObject user;
            String tableNmae = String.Empty;
            user = msgDataList[0] as BaseObject;
            // The direct cast lets null through and throws InvalidCastException for any item that
            // is not a string.
            tableNmae = (string)msgDataList[1];
            BaseParseUtility.WriteClassEx(stream, user);
            BaseParseUtility.WriteObject(stream, tableNmae);

        }

        /// <summary>
        /// Reads the user, then the string with ReadString, and appends both in that order.
        /// </summary>
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            BaseObject user;
            String tableName = String.Empty;
            user = BaseParseUtility.ReadClassEx<BaseObject>(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);
            tableName = BaseParseUtility.ReadString(bytes, ref offSet);
            msgDataList.Add(user);
            msgDataList.Add(tableName);
        }
    }
    /// <summary>
    /// 为停车管理批量删除卡
    /// </summary>
    public class MsgAnalyze_0x005816037 : IMsgAnalyze
    {

        public int MsgID
        {
            get
            {
                return 92364855;
            }
        }

        public MsgType MsgType => default(MsgType);

        /// <summary>
        /// Writes an entry count, then each key followed by its CardAuthorize list; the reader
        /// rebuilds the dictionary by key, so it does not depend on the order the dictionary
        /// enumerates.
        /// </summary>
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            // A null or wrongly typed item becomes null here and then fails at dict.Count with
            // NullReferenceException.
            Dictionary<string, List<CardAuthorize>> dict = msgDataList[0] as Dictionary<string, List<CardAuthorize>>;
            BaseParseUtility.WriteObject(stream, dict.Count);
            foreach (KeyValuePair<string, List<CardAuthorize>> kvp in dict)
            {
                BaseParseUtility.WriteObject(stream, kvp.Key);
                BaseParseUtility.WriteClassList<List<CardAuthorize>, CardAuthorize>(stream, kvp.Value);
            }
        }

        /// <summary>
        /// Reads the count, then that many key and list pairs into a new dictionary; for a count of
        /// 0 or less the loop is skipped and an empty dictionary is still appended.
        /// </summary>
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            Dictionary<string, List<CardAuthorize>> dict = new Dictionary<string, List<CardAuthorize>>();
            int length = BaseParseUtility.ReadInt32(bytes, ref offSet);
            for (int i = 0; i < length; i++)
            {
                String key = BaseParseUtility.ReadString(bytes, ref offSet);
                // The list is read even when its key is rejected below, which keeps offSet aligned
                // with the next pair.
                List<CardAuthorize> value = BaseParseUtility.ReadClassList<List<CardAuthorize>, CardAuthorize>(bytes, ref offSet);
                // Duplicate keys keep the first list: for pairs ("A", L1) then ("A", L2) the
                // result maps "A" to L1 only, and L2 is dropped without an error.
                if (!dict.ContainsKey(key))
                {
                    dict.Add(key, value);
                }
            }
            msgDataList.Add(dict);
        }
    }

    /// <summary>
    /// 删除通行卡
    /// </summary>
    public class MsgAnalyze_0x005816038 : IMsgAnalyze
    {

        public int MsgID
        {
            get
            {
                return 92364856;
            }
        }

        public MsgType MsgType => default(MsgType);

        /// <summary>
        /// Same layout as the previous class: an int count, then string keys, each followed by a
        /// CardAuthorize list.
        /// </summary>
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            Dictionary<string, List<CardAuthorize>> dict = msgDataList[0] as Dictionary<string, List<CardAuthorize>>;
            BaseParseUtility.WriteObject(stream, dict.Count);
            foreach (KeyValuePair<string, List<CardAuthorize>> kvp in dict)
            {
                BaseParseUtility.WriteObject(stream, kvp.Key);
                BaseParseUtility.WriteClassList<List<CardAuthorize>, CardAuthorize>(stream, kvp.Value);
            }
        }

        /// <summary>
        /// Mirrors the previous class's reader, including keeping only the first list for a
        /// repeated key while still consuming the later list's bytes.
        /// </summary>
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            Dictionary<string, List<CardAuthorize>> dict = new Dictionary<string, List<CardAuthorize>>();
            int length = BaseParseUtility.ReadInt32(bytes, ref offSet);
            for (int i = 0; i < length; i++)
            {
                String key = BaseParseUtility.ReadString(bytes, ref offSet);
                List<CardAuthorize> value = BaseParseUtility.ReadClassList<List<CardAuthorize>, CardAuthorize>(bytes, ref offSet);
                if (!dict.ContainsKey(key))
                {
                    dict.Add(key, value);
                }
            }
            msgDataList.Add(dict);
        }
    }

    /// <summary>
    /// 批量下发通行卡
    /// </summary>
    public class MsgAnalyze_0x005816039 : IMsgAnalyze
    {

        public int MsgID
        {
            get
            {
                return 92364857;
            }
        }

        public MsgType MsgType => default(MsgType);

        /// <summary>
        /// Body is a BaseObject, an int, then a list of AuthorizeCardInfo64 written by
        /// WriteClassList.
        /// </summary>
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            BaseObject user;
            int count = 0;
            user = msgDataList[0] as BaseObject;
            // Unboxing to int throws InvalidCastException for a boxed long, short or other type,
            // and NullReferenceException for null.
            count = (int)msgDataList[1];
            List<AuthorizeCardInfo64> cardList = msgDataList[2] as List<AuthorizeCardInfo64>;
            BaseParseUtility.WriteClassEx(stream, user);
            // The count travels as its own field; nothing here compares it with cardList's length,
            // so the two can differ.
            BaseParseUtility.WriteObject(stream, count);
            BaseParseUtility.WriteClassList<List<AuthorizeCardInfo64>, AuthorizeCardInfo64>(stream, cardList);
        }

        /// <summary>
        /// Reads the user, the count and the list in write order and appends all three, giving the
        /// same three positions ToBytes took them from.
        /// </summary>
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            BaseObject user;
            int count = 0;
            List<AuthorizeCardInfo64> cardList = new List<AuthorizeCardInfo64>();

            user = BaseParseUtility.ReadClassEx<BaseObject>(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);
            count = BaseParseUtility.ReadInt32(bytes, ref offSet);
            cardList = BaseParseUtility.ReadClassList<List<AuthorizeCardInfo64>, AuthorizeCardInfo64>(bytes, ref offSet);

            msgDataList.Add(user);
            msgDataList.Add(count);
            msgDataList.Add(cardList);
        }
    }


    /// <summary>
    /// 消消乐心跳时上发的IP端口
    /// </summary>
    public class MsgAnalyze_0x00581603A : IMsgAnalyze
    {

        public int MsgID
        {
            get
            {
                return 92364858;
            }
        }

        public MsgType MsgType => default(MsgType);

        /// <summary>
        /// Body is a string, then an IPInfo written with WriteClass and the flag set to true.
        /// </summary>
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            // ToString accepts any object, so an item that is not a string is sent as its text
            // form; a null item throws NullReferenceException.
            string tableNmae = msgDataList[0].ToString();
            IPInfo iPInfo = msgDataList[1] as IPInfo;

            BaseParseUtility.WriteObject(stream, tableNmae);
            // ToBody passes the same true flag to ReadClass; keep the two flags in step.
            BaseParseUtility.WriteClass(stream, iPInfo, true);
        }

        /// <summary>
        /// Reads the string, then the IPInfo, and appends them in that order.
        /// </summary>
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            string tableName = BaseParseUtility.ReadString(bytes, ref offSet);
            IPInfo iPInfo = BaseParseUtility.ReadClass<IPInfo>(bytes, ref offSet, true);

            msgDataList.Add(tableName);
            msgDataList.Add(iPInfo);
        }
    }

    /// <summary>
    /// 添加管理员
    /// 
    ///注：登录权限push
    ///1.平台添加为管理员---普通用户绑定
    ///2.平台添加为普通用户
    ///-----普通用户解绑，管理员绑定
    ///-----普通用户翻转
    ///
    ///3.平台删除为管理员---管理员解绑
    ///4.平台删除为普通用户
    ///----普通用户删除
    /// </summary>
    public class MsgAnalyze_0x00581603B : IMsgAnalyze
    {


        public int MsgID
        {
            get
            {
                return 92364859;
            }
        }

        public MsgType MsgType => default(MsgType);

        /// <summary>
        /// Sends two strings made from the first two items with ToString, so any item type is
        /// accepted and a null item throws.
        /// </summary>
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            BaseParseUtility.WriteObject(stream, msgDataList[0].ToString());
            BaseParseUtility.WriteObject(stream, msgDataList[1].ToString());
        }

        /// <summary>
        /// Always appends two strings, so a round trip turns inputs that are not strings, such as
        /// numbers, into their text.
        /// </summary>
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            msgDataList.Add(BaseParseUtility.ReadString(bytes, ref offSet));
            msgDataList.Add(BaseParseUtility.ReadString(bytes, ref offSet));
        }
    }

    /// <summary>
    /// 添加见面会
    /// </summary>
    public class MsgAnalyze_0x00581603C : IMsgAnalyze
    {


        public int MsgID
        {
            get
            {
                return 92364860;
            }
        }

        public MsgType MsgType => default(MsgType);

        /// <summary>
        /// Single-string body made from item 0's ToString; ToBody reads it back with ReadString.
        /// </summary>
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            BaseParseUtility.WriteObject(stream, msgDataList[0].ToString());
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            msgDataList.Add(BaseParseUtility.ReadString(bytes, ref offSet));
        }
    }

    /// <summary>
    /// 设置见面会参会人（添加更新）Push
    /// </summary>
    public class MsgAnalyze_0x00581603D : IMsgAnalyze
    {


        public int MsgID
        {
            get
            {
                return 92364861;
            }
        }

        public MsgType MsgType => default(MsgType);

        /// <summary>
        /// Same single-string layout as the previous class.
        /// </summary>
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            BaseParseUtility.WriteObject(stream, msgDataList[0].ToString());
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            msgDataList.Add(BaseParseUtility.ReadString(bytes, ref offSet));
        }
    }

    /// <summary>
    /// 删除见面会 
    /// </summary>
    public class MsgAnalyze_0x00581603E : IMsgAnalyze
    {


        public int MsgID
        {
            get
            {
                return 92364862;
            }
        }

        public MsgType MsgType => default(MsgType);

        /// <summary>
        /// Same single-string layout as the two classes before it.
        /// </summary>
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            BaseParseUtility.WriteObject(stream, msgDataList[0].ToString());
        }

        /// <summary>
        /// Appends the one string at the end of msgDataList, leaving offSet just past it.
        /// </summary>
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            msgDataList.Add(BaseParseUtility.ReadString(bytes, ref offSet));
        }
    }

    /// <summary>
    /// 清除见面会人员
    /// </summary>
    public class MsgAnalyze_0x00581603F : IMsgAnalyze
    {


        public int MsgID
        {
            get
            {
                return 92364863;
            }
        }

        public MsgType MsgType => default(MsgType);

        /// <summary>
        /// Writes the set's size, then each string in the set's enumeration order; the reader
        /// rebuilds a set, so that order does not matter.
        /// </summary>
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            // A null item, or one that is not a HashSet of strings, fails at userIdList.Count with
            // NullReferenceException.
            HashSet<String> userIdList = msgDataList[0] as HashSet<String>;
            BaseParseUtility.WriteObject(stream, userIdList.Count);
            foreach (string user in userIdList)
            {
                BaseParseUtility.WriteObject(stream, user);
            }
        }

        /// <summary>
        /// Reads the count, then that many strings into a new HashSet; a count of 0 or less yields
        /// an empty set.
        /// </summary>
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            HashSet<String> userIdList = new HashSet<string>();
            int count = BaseParseUtility.ReadInt32(bytes, ref offSet);
            for (int i = 0; i < count; i++)
            {
                String temp = BaseParseUtility.ReadString(bytes, ref offSet);
                // Add ignores repeats, so a body carrying "u1" twice gives a one-element set while
                // both strings are still consumed from the bytes.
                userIdList.Add(temp);

            }
            msgDataList.Add(userIdList);
        }
    }

    /// <summary>
    /// 触发补光灯方案,补光灯数据上报到后台，文字语音提示内容
    /// </summary>
    public class MsgAnalyze_0x005816040 : IMsgAnalyze
    {


        public int MsgID
        {
            get
            {
                return 92364864;
            }
        }

        public MsgType MsgType => default(MsgType);

        /// <summary>
        /// Single-string body; unlike the classes that use ToString, the direct cast throws
        /// InvalidCastException for an item that is not a string and passes null on to WriteObject.
        /// </summary>
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            string pname = (string)msgDataList[0];
            BaseParseUtility.WriteObject(stream, pname);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            string pname = BaseParseUtility.ReadString(bytes, ref offSet);

            msgDataList.Add(pname);
        }
    }

    /// <summary>
    /// 分区工作模式切换
    /// </summary>
    public class MsgAnalyze_0x005816041 : IMsgAnalyze
    {


        public int MsgID
        {
            get
            {
                return 92364865;
            }
        }

        public MsgType MsgType => default(MsgType);

        /// <summary>
        /// Same single-string layout and cast rules as the previous class.
        /// </summary>
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            string pname = (string)msgDataList[0];
            BaseParseUtility.WriteObject(stream, pname);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            string pname = BaseParseUtility.ReadString(bytes, ref offSet);

            msgDataList.Add(pname);
        }
    }

    /// <summary>
    /// wifi 安防系统启防
    /// </summary>
    public class MsgAnalyze_0x005816042 : IMsgAnalyze
    {


        public int MsgID
        {
            get
            {
                return 92364866;
            }
        }

        public MsgType MsgType => default(MsgType);

        /// <summary>
        /// Body is a string followed by a RecordModuleType.
        /// </summary>
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            string pname = (string)msgDataList[0];
            RecordModuleType moduleType = (RecordModuleType)msgDataList[1];

            BaseParseUtility.WriteObject(stream, pname);
            // ToBody reads this back with ReadInt32, so the enum must be written as four bytes for
            // the offsets to line up.
            BaseParseUtility.WriteObject(stream, moduleType);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            string pname = BaseParseUtility.ReadString(bytes, ref offSet);
            // Cast from the 32-bit read; a number with no named member is not checked here.
            RecordModuleType moduleType = (RecordModuleType)BaseParseUtility.ReadInt32(bytes, ref offSet);

            msgDataList.Add(pname);
            msgDataList.Add(moduleType);
        }
    }

    /// <summary>
    /// wifi 安防系统撤防
    /// </summary>
    public class MsgAnalyze_0x005816043 : IMsgAnalyze
    {


        public int MsgID
        {
            get
            {
                return 92364867;
            }
        }

        public MsgType MsgType => default(MsgType);

        /// <summary>
        /// Extends the previous layout with a RecordHandleInfoV2 after the module type, written
        /// with WriteClass and the true flag.
        /// </summary>
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            string pname = (string)msgDataList[0];
            RecordModuleType moduleType = (RecordModuleType)msgDataList[1];
            // as gives null instead of throwing when the item is not a RecordHandleInfoV2.
            RecordHandleInfoV2 record = msgDataList[2] as RecordHandleInfoV2;

            BaseParseUtility.WriteObject(stream, pname);
            BaseParseUtility.WriteObject(stream, moduleType);
            BaseParseUtility.WriteClass(stream, record, true);
        }

        /// <summary>
        /// Appends three values in write order: the string, the module type, then the record.
        /// </summary>
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            string pname = BaseParseUtility.ReadString(bytes, ref offSet);
            RecordModuleType moduleType = (RecordModuleType)BaseParseUtility.ReadInt32(bytes, ref offSet);
            // Uses the same true flag as the writer; change both sides together.
            RecordHandleInfoV2 record = BaseParseUtility.ReadClass<RecordHandleInfoV2>(bytes, ref offSet, true);

            msgDataList.Add(pname);
            msgDataList.Add(moduleType);
            msgDataList.Add(record);
        }
    }

    /// <summary>
    /// wifi 车位防盗系统启防
    /// </summary>
    public class MsgAnalyze_0x005816044 : IMsgAnalyze
    {


        public int MsgID
        {
            get
            {
                return 92364868;
            }
        }

        public MsgType MsgType => default(MsgType);

        /// <summary>
        /// Body is a string then a RecordHandleInfoV2, with no module type between them, unlike the
        /// previous class.
        /// </summary>
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            string pname = (string)msgDataList[0];
            RecordHandleInfoV2 record = msgDataList[1] as RecordHandleInfoV2;

            BaseParseUtility.WriteObject(stream, pname);
            BaseParseUtility.WriteClass(stream, record, true);
        }

        /// <summary>
        /// Reads the string, then the record with the true flag, matching ToBytes.
        /// </summary>
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            string pname = BaseParseUtility.ReadString(bytes, ref offSet);
            RecordHandleInfoV2 record = BaseParseUtility.ReadClass<RecordHandleInfoV2>(bytes, ref offSet, true);

            msgDataList.Add(pname);
            msgDataList.Add(record);
        }
    }

    /// <summary>
    /// 语音对讲
    /// </summary>
    public class MsgAnalyze_0x005816045 : IMsgAnalyze
    {


        public int MsgID
        {
            get
            {
                return 92364869;
            }
        }

        public MsgType MsgType => default(MsgType);

        /// <summary>
        /// Body is an IP string, a RecordModuleType, then two ints for the TCP and UDP ports, in
        /// that order.
        /// </summary>
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            string ipStr = (string)msgDataList[0];
            RecordModuleType moduleType = (RecordModuleType)msgDataList[1];
            int tcpPort, udpPort;
            // Each unboxing needs a boxed int at that index; a boxed ushort or long throws
            // InvalidCastException.
            tcpPort = (int)msgDataList[2];
            udpPort = (int)msgDataList[3];

            BaseParseUtility.WriteObject(stream, ipStr);
            BaseParseUtility.WriteObject(stream, moduleType);
            BaseParseUtility.WriteObject(stream, tcpPort);
            BaseParseUtility.WriteObject(stream, udpPort);
        }

        /// <summary>
        /// Reads the four fields in write order; the ports come back as plain ints with no range
        /// check, so a value such as 70000 or -1 passes through unchanged.
        /// </summary>
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            string ipStr = BaseParseUtility.ReadString(bytes, ref offSet);
            RecordModuleType moduleType = (RecordModuleType)BaseParseUtility.ReadInt32(bytes, ref offSet);
            int tcpPort, udpPort;
            tcpPort = BaseParseUtility.ReadInt32(bytes, ref offSet);
            udpPort = BaseParseUtility.ReadInt32(bytes, ref offSet);

            msgDataList.Add(ipStr);
            msgDataList.Add(moduleType);
            msgDataList.Add(tcpPort);
            msgDataList.Add(udpPort);

        }
    }
    /// <summary>
    /// 获取车位状态
    /// </summary>
    public class MsgAnalyze_0x005816046 : IMsgAnalyze
    {


        public int MsgID
        {
            get
            {
                return 92364870;
            }
        }

        public MsgType MsgType => default(MsgType);


        /// <summary>
        /// Single-string body taken from item 0 by direct cast.
        /// </summary>
        public void ToBytes(Stream stream, List<object> msgDataList)
        {

            string parkingNo = (string)msgDataList[0];  // 获取充电桩上的占用车位号
            BaseParseUtility.WriteObject(stream, parkingNo);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            string parkingNo = BaseParseUtility.ReadString(bytes, ref offSet);  // 获取充电桩上的占用车位号
            msgDataList.Add(parkingNo);

        }
    }

    /// <summary>
    /// 抬杆操作
    /// </summary>
    public class MsgAnalyze_0x005816047 : IMsgAnalyze
    {


        public int MsgID
        {
            get
            {
                return 92364871;
            }
        }

        public MsgType MsgType => default(MsgType);


        /// <summary>
        /// Single-string body; item 0 must be a string or null, or the cast throws.
        /// </summary>
        public void ToBytes(Stream stream, List<object> msgDataList)
        {

            string machineStr = (string)msgDataList[0];  // 消消乐设备
            BaseParseUtility.WriteObject(stream, machineStr);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            string machineStr = BaseParseUtility.ReadString(bytes, ref offSet);  // 消消乐设备
            msgDataList.Add(machineStr);
        }
    }

    /// <summary>
    /// 抬杆操作2
    /// </summary>
    public class MsgAnalyze_0x005816048 : IMsgAnalyze
    {


        public int MsgID
        {
            get
            {
                return 92364872;
            }
        }

        public MsgType MsgType => default(MsgType);


        /// <summary>
        /// Same single-string layout as the previous class.
        /// </summary>
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            string tableName = (string)msgDataList[0];  // 消消乐设备
            BaseParseUtility.WriteObject(stream, tableName);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            string tableName = BaseParseUtility.ReadString(bytes, ref offSet);  // 消消乐设备
            msgDataList.Add(tableName);
        }
    }

    /// <summary>
    /// 生成APP消息,到推送接口表验证后把数据放到消息提示页
    /// </summary>
    public class MsgAnalyze_0x005816049 : IMsgAnalyze
    {


        public int MsgID
        {
            get
            {
                return 92364873;
            }
        }

        public MsgType MsgType => default(MsgType);


        /// <summary>
        /// Same single-string layout as the two classes before it.
        /// </summary>
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            string tableName = (string)msgDataList[0];  // 消消乐设备
            BaseParseUtility.WriteObject(stream, tableName);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            string tableName = BaseParseUtility.ReadString(bytes, ref offSet);  // 消消乐设备
            msgDataList.Add(tableName);
        }
    }

    /// <summary>
    /// 烟感复位
    /// </summary>
    public class MsgAnalyze_0x00581604A : IMsgAnalyze
    {


        public int MsgID
        {
            get
            {
                return 92364874;
            }
        }

        public MsgType MsgType => default(MsgType);

        /// <summary>
        /// Body is a string, a single byte and an AlarmType, in that order.
        /// </summary>
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            string equNo = (string)msgDataList[0];
            // Unboxing to byte needs a boxed byte; passing the literal 1, which boxes as an int,
            // throws InvalidCastException.
            byte operMode = (byte)msgDataList[1];
            AlarmType alarmType = (AlarmType)msgDataList[2];

            BaseParseUtility.WriteObject(stream, equNo);
            BaseParseUtility.WriteObject(stream, operMode);
            // ToBody reads this with ReadUInt16, so the layout relies on WriteObject writing
            // AlarmType in two bytes, unlike the four-byte enum fields in other classes.
            BaseParseUtility.WriteObject(stream, alarmType);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            string equNo = BaseParseUtility.ReadString(bytes, ref offSet);
            // One byte is read here, so a mode written in more bytes would shift the alarm type
            // read next.
            byte operMode = BaseParseUtility.ReadByte(bytes, ref offSet);
            // Cast from a 16-bit read; a number that is not a named AlarmType member is not
            // rejected.
            AlarmType alarmType = (AlarmType)BaseParseUtility.ReadUInt16(bytes, ref offSet);

            msgDataList.Add(equNo);
            msgDataList.Add(operMode);
            msgDataList.Add(alarmType);
        }
    }



    /// <summary>
    /// 车位防盗系统撤防
    /// </summary>
    public class MsgAnalyze_0x00581604F : IMsgAnalyze
    {

        public int MsgID
        {
            get
            {
                return 92364879;
            }
        }

        public MsgType MsgType => default(MsgType);

        /// <summary>
        /// Single-string body taken from item 0 by direct cast.
        /// </summary>
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            string mac = (string)msgDataList[0];
            BaseParseUtility.WriteObject(stream, mac);
        }

        /// <summary>
        /// Reads the one string and appends it, leaving offSet just past it.
        /// </summary>
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            string mac = BaseParseUtility.ReadString(bytes, ref offSet);
            msgDataList.Add(mac);
        }
    }
}
