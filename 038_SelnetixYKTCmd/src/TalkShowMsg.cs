/*
 * Implements IMsgAnalyze converters that move a message body between a positional List<object> and
 * a byte layout. Each class handles one numeric message ID and marks it as Request or Response.
 * ToBytes takes values from msgDataList by index and writes them to the stream through
 * BaseParseUtility. ToBody reads the same fields from a byte array, advancing offSet, and appends
 * them to msgDataList in the same order. The layout carries no field names, so each pair must
 * write and read the same fields, types and order, and callers must fill and consume the list by
 * those indices.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.F396.Struct;
using Selnetix.F398.Struct;
using Selnetix.FC8800.Struct;
using Selnetix.HCC;
using Selnetix.HCC.Struct;
using Selnetix.S7.Struct;
using Selnetix.U20C.Struct;


namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// Request body of four fields: PhyID, a RecordModuleType, and two Int32 values begin and end.
    /// MsgID 8406101 equals 0x00804455, the hex value in the class name.
    /// </summary>
    public class MsgAnalyze_0x00804455 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 8406101; }
        }

        public Selnetix.Comm.MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            // Direct casts throw InvalidCastException if a slot holds another type. The int slots
            // must hold boxed Int32 values, not other numeric types, and the list needs at least
            // four entries.
            string PhyID = (string)msgDataList[0];
            RecordModuleType reType = (RecordModuleType)msgDataList[1];
            int begin = (int)msgDataList[2];
            int end = (int)msgDataList[3];


            BaseParseUtility.WriteObject(stream, PhyID);
            // The enum is written with WriteObject, while ToBody reads it back with ReadInt32, so
            // both sides agree only while this encoding stays an Int32.
            BaseParseUtility.WriteObject(stream, reType);
            BaseParseUtility.WriteObject(stream, begin);
            BaseParseUtility.WriteObject(stream, end);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // Fields are read in exactly the order ToBytes wrote them, and each read advances
            // offSet past what it consumed.
            string PhyID = BaseParseUtility.ReadString(bytes, ref offSet);
            RecordModuleType reType = (RecordModuleType)BaseParseUtility.ReadInt32(bytes, ref offSet);
            int begin =  BaseParseUtility.ReadInt32(bytes, ref offSet);
            int end =  BaseParseUtility.ReadInt32(bytes, ref offSet);

            msgDataList.Add(PhyID);
            msgDataList.Add(reType);
            msgDataList.Add(begin);
            msgDataList.Add(end); 
        }

        #endregion
    }

    /// <summary>
    /// Response carrying a batch of records of mixed kinds plus an isEnd flag. Each record is
    /// written as its RecordModuleType tag followed by the class matching that tag. MsgID 9454677
    /// equals 0x00904455.
    /// </summary>
    public class MsgAnalyze_0x00904455 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 9454677; }
        }

        public Selnetix.Comm.MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {             
            // The as cast yields null for a wrong type, and the Count access below then throws
            // NullReferenceException.
            List<Selnetix.FC8800.Struct.BaseRecordHandle> recordHandle = msgDataList[0] as List<Selnetix.FC8800.Struct.BaseRecordHandle>;
            bool isEnd = (bool)msgDataList[1];


            // The count is written before the items and includes records whose type falls to
            // default, so the reader may end up with fewer records than this count.
            BaseParseUtility.WriteObject(stream, recordHandle.Count);
            recordHandle.ForEach((c) =>
                {
                    // The tag is written before the switch, so even an unhandled type puts a tag
                    // on the wire; the reader uses that same tag to pick the class to read next.
                    BaseParseUtility.WriteObject<RecordModuleType>(stream, c.ModuleType);
                    switch (c.ModuleType)
                    {
                        // This return leaves only the lambda, not ToBytes, so the loop continues
                        // and no body follows this tag. For example, three records whose second
                        // has an unhandled type write: count 3, tag, body, tag, tag, body.
                        default: return;
                        // Each record has to be an instance of the class named in its case, since
                        // the as cast otherwise gives null. The true argument is mirrored in
                        // ToBody's ReadClass calls.
                        case RecordModuleType.ReadCard: BaseParseUtility.WriteClass<RecordReadCardFormatInfoBM>(stream, c as RecordReadCardFormatInfoBM, true); break;
                        case RecordModuleType.GoOutSwitch: BaseParseUtility.WriteClass<RecordOutSwitchFormatInfo>(stream, c as RecordOutSwitchFormatInfo, true); break;
                        case RecordModuleType.DoorSensor: BaseParseUtility.WriteClass<RecordDoorSensorFormatInfo>(stream, c as RecordDoorSensorFormatInfo, true); break;
                        case RecordModuleType.SoftwareOperator: BaseParseUtility.WriteClass<RecordRemoteOpenDoorFormatInfo>(stream, c as RecordRemoteOpenDoorFormatInfo, true); break;
                        case RecordModuleType.Alarm: BaseParseUtility.WriteClass<RecordAlarmFormatInfo>(stream, c as RecordAlarmFormatInfo, true); break;
                        case RecordModuleType.System: BaseParseUtility.WriteClass<RecordSystemFormatInfo>(stream, c as RecordSystemFormatInfo, true); break;
                    }
                }
                );
            // isEnd comes after all records, so the reader reaches it only after walking every tag
            // and body.
            BaseParseUtility.WriteObject(stream, isEnd);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            List<BaseRecordHandle> list = new List<BaseRecordHandle>();
            // ct comes from the stream; with zero the loop is skipped and an empty list is still
            // added.
            int ct = BaseParseUtility.ReadInt32(bytes, ref offSet);
            for (int i = 0; i < ct; i++)
            {
                BaseRecordHandle handle = null;
                RecordModuleType type = (RecordModuleType)BaseParseUtility.ReadInt32(bytes, ref offSet);
                // A tag without a case leaves handle null and consumes no body bytes, matching
                // ToBytes, which wrote nothing after such a tag. The record is then dropped rather
                // than added as null.
                switch (type)
                {
                    case RecordModuleType.ReadCard: handle = BaseParseUtility.ReadClass<RecordReadCardFormatInfoBM>(bytes, ref offSet, true); break;
                    case RecordModuleType.GoOutSwitch: handle = BaseParseUtility.ReadClass<RecordOutSwitchFormatInfo>(bytes, ref offSet, true); break;
                    case RecordModuleType.DoorSensor: handle = BaseParseUtility.ReadClass<RecordDoorSensorFormatInfo>(bytes, ref offSet, true); break;
                    case RecordModuleType.SoftwareOperator: handle = BaseParseUtility.ReadClass<RecordRemoteOpenDoorFormatInfo>(bytes, ref offSet, true); break;
                    case RecordModuleType.Alarm: handle = BaseParseUtility.ReadClass<RecordAlarmFormatInfo>(bytes, ref offSet, true); break;
                    case RecordModuleType.System: handle = BaseParseUtility.ReadClass<RecordSystemFormatInfo>(bytes, ref offSet, true); break;
                }
                if (handle != null)
                {
                    list.Add(handle);
                }
            }           
            bool isEnd = BaseParseUtility.ReadBoolean(bytes, ref offSet);
            // The list goes in at index 0 and isEnd at index 1, the same slots ToBytes reads.
            msgDataList.Add(list);
            msgDataList.Add(isEnd);
        }

        #endregion
    }

    /// <summary>
    /// Request whose body is a single list of HCCKQRecord, the same layout as the 0x0001003A
    /// response. MsgID 55 is 0x37.
    /// </summary>
    public class MsgAnalyze_0x00000037 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 55; }
        }

        public Selnetix.Comm.MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            List<HCCKQRecord> records = msgDataList[0] as List<HCCKQRecord>;
            // WriteClassList and ReadClassList form a matched pair taking the list type and the
            // item type; the count and item framing are handled inside them.
            BaseParseUtility.WriteClassList<List<HCCKQRecord>, HCCKQRecord>(stream, records);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            List<HCCKQRecord> records = BaseParseUtility.ReadClassList<List<HCCKQRecord>, HCCKQRecord>(bytes, ref offSet);
            msgDataList.Add(records);
        }

        #endregion
    }

    /// <summary>
    /// Request with three objects in fixed order: a BaseObject command in the Ex form, an
    /// IdentityGUID and a CU5816InitDeviceInfo. MsgID 54 is 0x36.
    /// </summary>
    public class MsgAnalyze_0x00000036 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 54; }
        }

        public Selnetix.Comm.MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            BaseObject cuInitcmd = msgDataList[0] as BaseObject;//初始化命令
            IdentityGUID guid = (IdentityGUID)msgDataList[1];//发送主机的guid， . 服务器根据GUID 返回这台主机的应该上传哪些字段
            CU5816InitDeviceInfo cuinfo = msgDataList[2] as CU5816InitDeviceInfo;
            // The command uses WriteClassEx, while the other two use WriteClass with true. ToBody
            // must use ReadClassEx and ReadClass in the same pattern, or the offsets drift.
            BaseParseUtility.WriteClassEx(stream, cuInitcmd);
            BaseParseUtility.WriteClass(stream, guid, true);
            BaseParseUtility.WriteClass(stream, cuinfo, true);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // ReadClassEx receives BaseObject.InstanceCreator.CreateInstance<BaseObject> as the
            // factory for the object it reads, rather than the type argument ReadClass takes.
            BaseObject cuInitcmd = BaseParseUtility.ReadClassEx(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);
            IdentityGUID guid = BaseParseUtility.ReadClass<IdentityGUID>(bytes, ref offSet, true);
            CU5816InitDeviceInfo cuinfo = BaseParseUtility.ReadClass<CU5816InitDeviceInfo>(bytes, ref offSet, true);
            msgDataList.Add(cuInitcmd);
            msgDataList.Add(guid);
            msgDataList.Add(cuinfo);
        }

        #endregion
    }

    /// <summary>
    /// Request whose whole body is one DataSet. MsgID 56 is 0x38, and 0x00000039 uses the identical
    /// layout.
    /// </summary>
    public class MsgAnalyze_0x00000038 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 56; }
        }

        public Selnetix.Comm.MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            DataSet ds = msgDataList[0] as DataSet;
            // The DataSet is written through the general WriteObject but read back through the
            // dedicated ReadDataSet, so these two must keep producing and accepting the same
            // format.
            BaseParseUtility.WriteObject(stream, ds);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            DataSet ds = BaseParseUtility.ReadDataSet(bytes, ref offSet);
            msgDataList.Add(ds);
        }

        #endregion
    }

    /// <summary>
    /// Same DataSet-only body as 0x00000038, under MsgID 57. The two classes are separate, so a
    /// change to one does not carry over to the other.
    /// </summary>
    public class MsgAnalyze_0x00000039 : IMsgAnalyze
    {
    #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 57; }
        }

        public Selnetix.Comm.MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            DataSet ds = msgDataList[0] as DataSet;
            BaseParseUtility.WriteObject(stream, ds);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            DataSet ds = BaseParseUtility.ReadDataSet(bytes, ref offSet);
            msgDataList.Add(ds);
        }

        #endregion
    }

    /// <summary>
    /// Request whose body is one PageQueryDataStruct. MsgID 58 is 0x3A.
    /// </summary>
    public class MsgAnalyze_0x0000003A : IMsgAnalyze
    {
    #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 58; }
        }

        public Selnetix.Comm.MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            // With as, a slot holding another type passes null to WriteClass.
            PageQueryDataStruct queryStruct = msgDataList[0] as PageQueryDataStruct;
            BaseParseUtility.WriteClass(stream, queryStruct, true);
            
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            PageQueryDataStruct queryStruct = BaseParseUtility.ReadClass<PageQueryDataStruct>(bytes, ref offSet, true);

            msgDataList.Add(queryStruct); 
        }

        #endregion
    }

    /// <summary>
    /// Request pairing a CmdType value with a list of CommHoliday. MsgID 59 is 0x3B.
    /// </summary>
    public class MsgAnalyze_0x0000003B : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 59; }
        }

        public Selnetix.Comm.MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            CmdType cmdType = (CmdType)msgDataList[0];
            List<CommHoliday> list = msgDataList[1] as List<CommHoliday>;
           
           
            // cmdType is written first and read back as Int32, so it has to precede the list on
            // both sides.
            BaseParseUtility.WriteObject(stream, cmdType);
            BaseParseUtility.WriteClassList<List<CommHoliday>, CommHoliday>(stream, list);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            CmdType cmdType = (CmdType)BaseParseUtility.ReadInt32(bytes, ref offSet);
            // ReadClassList builds the List<CommHoliday> itself, using the same generic arguments
            // as WriteClassList so both sides stay in step.
            List<CommHoliday> list = BaseParseUtility.ReadClassList<List<CommHoliday>, CommHoliday>(bytes,ref offSet);
            msgDataList.Add(cmdType);
            msgDataList.Add(list);
        }

        #endregion
    }

    /*******************************************************************/
     /*系统根据某些情形下，直接发送一条消息给客户端.*/
    public class MsgAnalyze_0x00010037 : IMsgAnalyze
    {
        #region IMsgAnalyze Members

        /// <summary>
        /// This response has no body. ToBytes writes nothing, and ToBody neither reads bytes nor
        /// moves offSet.
        /// </summary>
        public int MsgID
        {
            get { return 0x00010037; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {          
              
            
        }

        /// <summary>
        /// Nothing is added to msgDataList, so handlers of this ID must not read any index from it.
        /// </summary>
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {

           
        }

        #endregion
    }

    /// <summary>
    /// Response carrying only the BaseObject command, in the same one-field layout as 0x005816001
    /// and 0x005816002.
    /// </summary>
    public class MsgAnalyze_0x00010036 : IMsgAnalyze
    {
        #region IMsgAnalyze Members

        public int MsgID
        {
            get { return 0x00010036; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            BaseObject cuInitcmd = msgDataList[0] as BaseObject;//初始化命令
            BaseParseUtility.WriteClassEx(stream, cuInitcmd);


            
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {

            BaseObject cuInitcmd = BaseParseUtility.ReadClassEx(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);
            msgDataList.Add(cuInitcmd);
        }

        #endregion
    }

    /// <summary>
    /// Another body-less response: both methods are empty, so offSet is not advanced and
    /// msgDataList is left untouched.
    /// </summary>
    public class MsgAnalyze_0x00010038 : IMsgAnalyze
    {
        #region IMsgAnalyze Members

        public int MsgID
        {
            get { return 0x00010038; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {          
            
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {

           
        }

        #endregion
    }




    /// <summary>
    /// Body-less response, like 0x00010037 and 0x00010038.
    /// </summary>
    public class MsgAnalyze_0x00010039 : IMsgAnalyze
    {
        #region IMsgAnalyze Members

        public int MsgID
        {
            get { return 0x00010039; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
        }

        #endregion
    }

    /// <summary>
    /// Response carrying a list of HCCKQRecord, in the same layout as request 0x00000037.
    /// </summary>
    public class MsgAnalyze_0x0001003A : IMsgAnalyze
    {
        #region IMsgAnalyze Members

        public int MsgID
        {
            get { return 0x0001003A; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            List<HCCKQRecord> recordHandle = msgDataList[0] as List<HCCKQRecord>;
            Selnetix.Comm.BaseParseUtility.WriteClassList<List<HCCKQRecord>, HCCKQRecord>(stream, recordHandle);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            List<HCCKQRecord> list = Selnetix.Comm.BaseParseUtility.ReadClassList<List<HCCKQRecord>, HCCKQRecord>(bytes, ref offSet);
            msgDataList.Add(list);
        }

        #endregion
    }

    /// <summary>
    /// Body-less response; neither method reads or writes anything.
    /// </summary>
    public class MsgAnalyze_0x0001003B : IMsgAnalyze
    {
        #region IMsgAnalyze Members

        public int MsgID
        {
            get { return 0x0001003B; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
        }

        #endregion
    }

    /***************************************************************************/

    //下载设备初始化信息.
    public class MsgAnalyze_0x005816001 : IMsgAnalyze
    {
        #region IMsgAnalyze Members

        /// <summary>
        /// The literal 0x005816001 has nine hex digits but equals 0x05816001 and fits in an int.
        /// The body is only the BaseObject command written with WriteClassEx.
        /// </summary>
        public int MsgID
        {
            get { return 0x005816001; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            BaseObject cuInitcmd = msgDataList[0] as BaseObject;//初始化命令
            BaseParseUtility.WriteClassEx(stream, cuInitcmd);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            BaseObject cuInitcmd = BaseParseUtility.ReadClassEx(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);
            msgDataList.Add(cuInitcmd);
        }

        #endregion
    }

   
    //保存开门记录配置
    public class MsgAnalyze_0x005816002 : IMsgAnalyze
    {
        #region IMsgAnalyze Members

        /// <summary>
        /// Same one-field layout as 0x005816001: the BaseObject command in the Ex form and nothing
        /// after it.
        /// </summary>
        public int MsgID
        {
            get { return 0x005816002; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            BaseObject cuInitcmd = msgDataList[0] as BaseObject;
            BaseParseUtility.WriteClassEx(stream, cuInitcmd);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            BaseObject cuInitcmd = BaseParseUtility.ReadClassEx(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);
            msgDataList.Add(cuInitcmd);
        }

        #endregion
    }

    //这台控制器要保存的记录
    public class MsgAnalyze_0x005816004 : IMsgAnalyze
    {
        #region IMsgAnalyze Members

        /// <summary>
        /// Request with eleven fields in fixed order: the BaseObject command, three enums, a ushort
        /// and six bools. ToBody appends them in the same order, so msgDataList indices 0 to 10
        /// mean the same thing on both sides.
        /// </summary>
        public int MsgID
        {
            get { return 0x005816004; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            BaseObject cuInitcmd = msgDataList[0] as BaseObject;//初始化命令
            SaveRecordMode SaveMode = (SaveRecordMode)msgDataList[1];
            FQHMode FqhMode = (FQHMode)msgDataList[2];
            // Unboxing needs an exact type match, so a boxed int in slot 3 throws
            // InvalidCastException here. Callers must store a ushort, for example (ushort)30, not
            // 30.
            ushort outTimer = (ushort)msgDataList[3];
            ReadCardDataValidataMode vali = (ReadCardDataValidataMode)msgDataList[4];
            bool isSetTimeOpenDoor = (bool)msgDataList[5];
            bool isFireLinkage = (bool)msgDataList[6];
            bool isBanditLinkage = (bool)msgDataList[7];
            bool isSmogLinkage = (bool)msgDataList[8];
            bool isLogin = (bool)msgDataList[9];
            bool isRemoteLock = (bool)msgDataList[10];

            BaseParseUtility.WriteClassEx(stream, cuInitcmd);
            BaseParseUtility.WriteObject(stream, SaveMode);
            BaseParseUtility.WriteObject(stream, FqhMode);
            // outTimer is read back with ReadUInt16, unlike the enums around it, which are read as
            // Int32. Moving it or changing its type shifts every later field.
            BaseParseUtility.WriteObject(stream, outTimer);
            BaseParseUtility.WriteObject(stream, vali);
            // The six flags follow in this order and are read back one by one with ReadBoolean.
            // Adding a flag means appending it at the same place in both methods.
            BaseParseUtility.WriteObject(stream, isSetTimeOpenDoor);
            BaseParseUtility.WriteObject(stream, isFireLinkage);
            BaseParseUtility.WriteObject(stream, isBanditLinkage);
            BaseParseUtility.WriteObject(stream, isSmogLinkage);
            BaseParseUtility.WriteObject(stream, isLogin);
            BaseParseUtility.WriteObject(stream, isRemoteLock);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // ReadClassEx must come first because ToBytes wrote the command before any of the
            // scalar fields.
            BaseObject cuInitcmd = BaseParseUtility.ReadClassEx(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);
            SaveRecordMode SaveMode = (SaveRecordMode)BaseParseUtility.ReadInt32(bytes, ref offSet);
            FQHMode FqhMode = (FQHMode)BaseParseUtility.ReadInt32(bytes, ref offSet);
            ushort outTimer = BaseParseUtility.ReadUInt16(bytes, ref offSet);
            ReadCardDataValidataMode vali = (ReadCardDataValidataMode)BaseParseUtility.ReadInt32(bytes, ref offSet);
            bool isSetTimeOpenDoor = BaseParseUtility.ReadBoolean(bytes, ref offSet);
            bool isFireLinkage = BaseParseUtility.ReadBoolean(bytes, ref offSet);
            bool isBanditLinkage = BaseParseUtility.ReadBoolean(bytes, ref offSet);
            bool isSmogLinkage = BaseParseUtility.ReadBoolean(bytes, ref offSet);
            bool isLogin = BaseParseUtility.ReadBoolean(bytes, ref offSet);
            bool isRemoteLock = BaseParseUtility.ReadBoolean(bytes, ref offSet);
            msgDataList.Add(cuInitcmd);
            msgDataList.Add(SaveMode);
            msgDataList.Add(FqhMode);
            msgDataList.Add(outTimer);
            msgDataList.Add(vali);
            msgDataList.Add(isSetTimeOpenDoor);
            msgDataList.Add(isFireLinkage);
            msgDataList.Add(isBanditLinkage);
            msgDataList.Add(isSmogLinkage);
            msgDataList.Add(isLogin);
            msgDataList.Add(isRemoteLock);
        }

        #endregion
    }

    //当前这台机子的报警状态，
    public class MsgAnalyze_0x005816005 : IMsgAnalyze
    {
        #region IMsgAnalyze Members

        /// <summary>
        /// Request with the BaseObject command followed by three alarm enums in the order fire,
        /// smog, bandit.
        /// </summary>
        public int MsgID
        {
            get { return 0x005816005; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            BaseObject cuInitcmd = msgDataList[0] as BaseObject;//初始化命令
            FireFightingAlarmType fire = (FireFightingAlarmType)msgDataList[1];
            SmogAlarmType smog = (SmogAlarmType)msgDataList[2];
            BanditAlarmType bandit = (BanditAlarmType)msgDataList[3];
            BaseParseUtility.WriteClassEx(stream, cuInitcmd);
            // Each alarm enum is read back with ReadInt32 and cast. Casting an int to an enum
            // never fails, so swapping two writes would silently put values into the wrong enum
            // type.
            BaseParseUtility.WriteObject(stream, fire);
            BaseParseUtility.WriteObject(stream, smog);
            BaseParseUtility.WriteObject(stream, bandit);

        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            BaseObject cuInitcmd = BaseParseUtility.ReadClassEx(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);
            FireFightingAlarmType fire = (FireFightingAlarmType)BaseParseUtility.ReadInt32(bytes, ref offSet);
            SmogAlarmType smog = (SmogAlarmType)BaseParseUtility.ReadInt32(bytes, ref offSet);
            BanditAlarmType bandit = (BanditAlarmType)BaseParseUtility.ReadInt32(bytes, ref offSet);
            msgDataList.Add(cuInitcmd);
            msgDataList.Add(fire);
            msgDataList.Add(smog);
            msgDataList.Add(bandit);
        }

        #endregion
    }
}
