/*
 * Holds one card-swipe record: the person, card, alarm state, location, time, photo and
 * temperature. It raises change notifications so a UI can bind to it. Write and Read pack and
 * unpack the record as a byte buffer in one fixed field order, and FillObject loads it from a
 * database row. Insert, GetInsertSql and GetInsertSqlToMySql build SQL text for SqlServer or
 * MySql, chosen by DBServiceHelper.CurrentDBType. InsertMonitorRecord walks a device's child doors
 * asynchronously, stamps DoorGuid with the door whose Tag matches SDID, then calls Insert.
 * Read-only display properties refresh because the setter of their source property raises their
 * names too.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using System.Data;
using System.Globalization;
using System.IO;
using Selnetix.Language;
using System.Windows.Media;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// Most settable properties raise PropertyChanged with their own name. PersonnelID, DeviceGuid,
    /// DoorGuid, SDID, ServiceID, LocalCreateTime and CapturePhotoBuffer are auto-properties and
    /// raise nothing.
    /// </summary>
    public class SwingCardInfo : BaseNotifyPropertyChanged, IStructSerializable
    {

        public SwingCardInfo()
        {
            // Stamps the moment the object is built, so a record created on receipt carries the
            // local arrival time; Read and FillObject do not overwrite it.
            LocalCreateTime = DateTime.Now;
            // Starts with a one-byte array so Write and Insert always have a buffer; Insert
            // renders this default as the hex literal 0x00.
            CapturePhotoBuffer = new byte[1];
        }

        #region 属性
        /// <summary>
        /// Defaults to "-" while the other strings default to empty; Read and FillObject replace
        /// it.
        /// </summary>
        private String m_Name = "-";
        public String Name
        {
            get { return m_Name; }
            set
            {
                m_Name = value;
                OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// 人员ID
        /// </summary>
        public int PersonnelID
        {
            get;
            set;
        }


        private String m_PhoneNumber = string.Empty;
        /// <summary>
        /// 电话号码
        /// </summary>
        public String PhoneNumber
        {
            get { return m_PhoneNumber; }
            set
            {
                m_PhoneNumber = value;
                OnPropertyChanged("PhoneNumber");
            }
        }

        private String m_CredentialsNum = String.Empty;
        /// <summary>
        /// 证件号码
        /// </summary>
        public String CredentialsNum
        {
            get { return m_CredentialsNum; }
            set
            {
                m_CredentialsNum = value;
                OnPropertyChanged("CredentialsNum");
            }
        }

        private SexType m_Sex;
        /// <summary>
        /// 性别
        /// </summary>
        public SexType Sex
        {
            get { return m_Sex; }
            set
            {
                m_Sex = value;
                OnPropertyChanged("Sex");
            }
        }

        private String m_NativePlace = String.Empty;
        /// <summary>
        /// 籍贯
        /// </summary>
        public String NativePlace
        {
            get { return m_NativePlace; }
            set
            {
                m_NativePlace = value;
                OnPropertyChanged("NativePlace");
            }
        }

        private String m_Nation = String.Empty;
        /// <summary>
        /// 名族
        /// </summary>
        public String Nation
        {
            get { return m_Nation; }
            set
            {
                m_Nation = value;
                OnPropertyChanged("Nation");
            }
        }

        private String m_CardNo = String.Empty;
        /// <summary>
        /// 卡号
        /// </summary>
        public String CardNo
        {
            get { return m_CardNo; }
            set
            {
                m_CardNo = value;
                OnPropertyChanged("CardNo");
            }
        }

        private int m_CardType;
        /// <summary>
        /// 卡类型  0：此卡无效，不返回卡记录信息，     1：U20有效身份证 ， 2：U20无效身份证   
        /// 4：IC卡正式卡， 8：IC 卡临时卡，9：门禁的开门密码，   10：U20门禁卡
        /// </summary>
        public int CardType
        {
            get { return m_CardType; }
            set
            {
                m_CardType = value;
                OnPropertyChanged("CardType");
            }
        }

        //卡状态 2：正常 3：超期 
        private int m_State;           
        public int State
        {
            get { return m_State; }
            set
            {
                m_State = value;
                OnPropertyChanged("State");
            }
        }

        private MonitorType m_MonitorType;
        /// <summary>
        /// 报警类型  0：正常，  1：挟持报警  2：胁迫报警  3：黑名单报警  4：超时未归  5：个人信息与卡片不匹配，   6：设置的监控区域报警
        /// </summary>
        public MonitorType MonitorType
        {
            get { return m_MonitorType; }
            set
            {
                m_MonitorType = value;
                OnPropertyChanged("MonitorType");
                // MonitorTypeDes has no setter, so raising its name here is the only thing that
                // makes bound text follow a new MonitorType.
                OnPropertyChanged("MonitorTypeDes");
            }
        }

        public string MonitorTypeDes
        {
            get
            {
                // The text comes from LanguageManager keyed by the enum value, so it follows
                // whatever language that manager holds when the getter runs.
                return LanguageManager.GetString(MonitorType);
            }
        }

        private int m_AccessSign;
        /// <summary>
        /// 刷卡接近标记
        /// </summary>
        public int AccessSign
        {
            get { return m_AccessSign; }
            set
            {
                m_AccessSign = value;
                OnPropertyChanged("AccessSign");
            }
        }

        private String m_DevLocation = string.Empty;
        /// <summary>
        /// 发生地点
        /// </summary>
        public String DevLocation
        {
            get { return m_DevLocation; }
            set { m_DevLocation = value;
            OnPropertyChanged("DevLocation");
            // DevLocation2 is computed from DevLocation, so both names are raised together.
            OnPropertyChanged("DevLocation2");
            }
        }

        public string DevLocation2
        {
            get
            {
                // Keeps only the text after the last '/'. For example, "Building A/Floor 3/Gate 1"
                // gives "Gate 1", and "A/" gives an empty string. Null, blank or slash-free values
                // are returned unchanged.
                if (!string.IsNullOrWhiteSpace(DevLocation) && DevLocation.Contains('/'))
                {
                    return DevLocation.Substring(DevLocation.LastIndexOf('/') + 1);
                }
                return DevLocation;
            }
        }

        private String m_PerLocation = string.Empty;
        /// <summary>
        /// 人员区域
        /// </summary>
        public String PerLocation
        {
            get { return m_PerLocation; }
            set
            {
                m_PerLocation = value;
                OnPropertyChanged("PerLocation");
            }
        }

        public IdentityGUID DeviceGuid
        {
            get;
            set;
        }

        public IdentityGUID DoorGuid
        {
            get;
            set;
        }

        public int SDID
        {
            get;
            set;
        }

        private DateTime m_CreateDateTime;
        public DateTime CreateDateTime
        {
            get { return m_CreateDateTime; }
            set
            {
                m_CreateDateTime = value;
                OnPropertyChanged("CreateDateTime");
                // Both formatted strings derive from CreateDateTime and are refreshed with it.
                OnPropertyChanged("CreateDateTimeDes");
                OnPropertyChanged("CreateDateTimeDes2");
            }
        }

        public string CreateDateTimeDes
        {

            get
            {
                // HH is the 24-hour clock, so 2:05:09 PM shows as 14:05:09.
                return CreateDateTime.ToString("yyyy-MM-dd HH:mm:ss");
            }
        }

        public string CreateDateTimeDes2
        {
            get
            {
                return CreateDateTime.ToString("HH:mm:ss");
            }
        }

        /// <summary>
        /// 对应服务器的ID
        /// </summary>
        public int ServiceID
        {
            get;
            set;
        }

        /// <summary>
        /// 接到刷卡记录的本地时间
        /// </summary>
        public DateTime LocalCreateTime
        {
            get;
            set;
        }

        private ImageSource m_HeadPortrait;
        /// <summary>
        /// 头像
        /// </summary>
        public ImageSource HeadPortrait
        {
            get { return m_HeadPortrait; }
            set
            {
                m_HeadPortrait = value;
                OnPropertyChanged("HeadPortrait");
            }
        }

        public byte[] CapturePhotoBuffer
        {
            get;
            set;
        }

        private float m_Temperature;
        /// <summary>
        /// 人员温度
        /// </summary>
        public float Temperature
        {
            get { return m_Temperature; }
            set
            {
                m_Temperature = value;
                OnPropertyChanged("Temperature");
            }
        }


        #endregion


        #region 序列化

        /// <summary>
        /// Writes the fields in exactly the order Read consumes them; reordering, inserting or
        /// removing a field here without the same change in Read misaligns every later field. New
        /// fields belong at the end.
        /// </summary>
        public byte[] Write()
        {
            MemoryStream m = new MemoryStream();
            BaseParseUtility.WriteObject(m, Name);
            BaseParseUtility.WriteObject(m, PersonnelID);
            BaseParseUtility.WriteObject(m, PhoneNumber);
            BaseParseUtility.WriteObject(m, CredentialsNum);
            BaseParseUtility.WriteObject(m, Sex);
            BaseParseUtility.WriteObject(m, NativePlace);
            BaseParseUtility.WriteObject(m, Nation);
            BaseParseUtility.WriteObject(m, CardNo);
            BaseParseUtility.WriteObject(m, CardType);
            BaseParseUtility.WriteObject(m, State);
            BaseParseUtility.WriteObject(m, MonitorType);
            BaseParseUtility.WriteObject(m, AccessSign);
            BaseParseUtility.WriteObject(m, DevLocation);
            BaseParseUtility.WriteObject(m, PerLocation);
            BaseParseUtility.WriteObject(m, SDID);
            BaseParseUtility.WriteObject(m, CreateDateTime);
            BaseParseUtility.WriteObject(m, ServiceID);
            // The two GUIDs follow ServiceID as nested objects and are read back with ReadClass at
            // the same positions.
            BaseParseUtility.WriteClass(m, DeviceGuid, true);
            BaseParseUtility.WriteClass(m, DoorGuid, true);
            // Photo bytes and Temperature come last because Read treats them as optional trailing
            // data.
            BaseParseUtility.WriteByteArray(m, CapturePhotoBuffer);
            BaseParseUtility.WriteObject(m, Temperature);
            return m.ToArray();
        }

        /// <summary>
        /// offSet is passed by ref and advanced past each field, so after return it points just
        /// past this record and the caller can keep reading the same buffer.
        /// </summary>
        public void Read(byte[] buffer, ref int offSet)
        {
            Name = BaseParseUtility.ReadString(buffer, ref offSet);
            PersonnelID = BaseParseUtility.ReadInt32(buffer, ref offSet);
            PhoneNumber = BaseParseUtility.ReadString(buffer, ref offSet);
            CredentialsNum = BaseParseUtility.ReadString(buffer, ref offSet);
            // Sex and MonitorType are read as 32-bit integers and cast to their enums.
            Sex = (SexType)BaseParseUtility.ReadInt32(buffer, ref offSet);
            NativePlace = BaseParseUtility.ReadString(buffer, ref offSet);
            Nation = BaseParseUtility.ReadString(buffer, ref offSet);
            CardNo = BaseParseUtility.ReadString(buffer, ref offSet);
            CardType = BaseParseUtility.ReadInt32(buffer, ref offSet);
            State = BaseParseUtility.ReadInt32(buffer, ref offSet);
            MonitorType = (MonitorType)BaseParseUtility.ReadInt32(buffer, ref offSet);
            AccessSign = BaseParseUtility.ReadInt32(buffer, ref offSet);
            DevLocation = BaseParseUtility.ReadString(buffer, ref offSet);
            PerLocation = BaseParseUtility.ReadString(buffer, ref offSet);
            SDID = BaseParseUtility.ReadInt32(buffer, ref offSet);
            CreateDateTime = BaseParseUtility.ReadDateTime(buffer, ref offSet);
            ServiceID = BaseParseUtility.ReadInt32(buffer, ref offSet);
            DeviceGuid = BaseParseUtility.ReadClass<IdentityGUID>(buffer, ref offSet);
            DoorGuid = BaseParseUtility.ReadClass<IdentityGUID>(buffer, ref offSet);
            // Read stops at the end of a buffer that holds no photo or temperature. The photo then
            // keeps its current value, the one-byte default on a new object, and Temperature keeps
            // its value, 0 on a new object. The check compares against the whole buffer length, so
            // offSet must be an absolute position in buffer.
            if (buffer.Length > offSet)
            {
                CapturePhotoBuffer = BaseParseUtility.ReadByteArray(buffer, ref offSet);
            }
            if (buffer.Length > offSet)
            {
                Temperature = BaseParseUtility.ReadSingle(buffer, ref offSet);
            }
        }

        #endregion

        #region 方法

        /// <summary>
        /// 将对象中的数据存储到数据库中
        /// </summary>
        /// <param name="device"></param>
        /// <param name="resultAction"></param>
        public void InsertMonitorRecord(MJNetDevice device, Action resultAction)
        {
            BaseObjectManager m_BaseObjectManager;
            // Picks the cache manager for the device's door type. If none is registered, the
            // method returns without calling resultAction.
            if (BaseObjectManager.TryGetInstanceManager(device.DoorType, out m_BaseObjectManager))
            {
                // ToList builds a separate list, so the async walk runs over a fixed snapshot of
                // the device's children.
                List<IdentityGUID> childs = device.Childs.ToList();
                // Each child is looked up in the cache. Calling nextAction moves to the next
                // child; resultAction is handed to AsynForeachList as its final callback.
                CommFunction.AsynForeachList(childs, (item, nextAction) =>
                {
                    m_BaseObjectManager.TryGetCacheItem<ObjectType, int, BaseObject>(item.TypeID, item.ID, (result, getObj) =>
                    {
                        if (result && getObj != null)
                        {

                            // SDID 255 matches whichever door is reached first. Otherwise, with
                            // SDID 2 and children tagged 1 then 2, the first child calls
                            // nextAction and the second matches. The cached object is cast to Door
                            // to read its Tag.
                            if ((getObj as Door).Tag == SDID || SDID == 255)
                            {
                                // The door's GUID reuses the device's DoorType together with the
                                // cached object's ID and ServiceID, so Insert writes the matched
                                // door's ID and type.
                                DoorGuid = new IdentityGUID(device.DoorType, getObj.ID, getObj.ServiceID);
                                // Once a door matches, nextAction is not called, so later children
                                // are not examined. resultAction runs after the insert whether it
                                // succeeded or not, and the error text is not passed on.
                                Insert((isOK, errorStr) =>
                                {
                                    if (!isOK)
                                    {
                                        resultAction();
                                    }
                                    else
                                    {
                                        resultAction();
                                    }
                                });
                            }
                            else
                            {
                                nextAction();
                            }
                        }
                    });
                }, resultAction);
            }
        }

        /// <summary>
        /// 数据赋值
        /// </summary>
        /// <param name="dataRow"></param>
        /// <param name="resultAction"></param>
        public void FillObject(DataRow dataRow, Action<bool, string> resultAction)
        {
            // A null row returns at once without calling resultAction.
            if (dataRow == null)
                return;
            try
            {
                // Each column must exist in the row's table, or the indexer throws. The catch
                // below then reports false with the message, but properties already assigned keep
                // their new values.
                Name = dataRow["Name"].GetData<string>();
                PersonnelID = dataRow["PersonnelID"].GetData<int>();
                PhoneNumber = dataRow["PhoneNumber"].GetData<string>();
                CredentialsNum = dataRow["CredentialsNum"].GetData<string>();
                Sex = dataRow["Sex"].GetData<SexType>();
                NativePlace = dataRow["NativePlace"].GetData<string>();
                Nation = dataRow["Nation"].GetData<string>();
                CardNo = dataRow["CardNo"].GetData<string>();
                CardType = dataRow["CardType"].GetData<int>();
                State = dataRow["State"].GetData<int>();
                MonitorType = dataRow["MonitorType"].GetData<MonitorType>();
                AccessSign = dataRow["AccessSign"].GetData<int>();
                DevLocation = dataRow["DevLocation"].GetData<string>();
                PerLocation = dataRow["PerLocation"].GetData<string>();
                SDID = dataRow["SDID"].GetData<int>();
                CreateDateTime = dataRow["CreateDateTime"].GetData<DateTime>();
                ServiceID = dataRow["ServiceID"].GetData<int>();
                Temperature = dataRow["Temperature"].GetData<float>();

                // CapturePhoto is optional, so a query without the blob column still loads;
                // CapturePhotoBuffer then keeps its current value.
                if(dataRow.Table.Columns.Contains("CapturePhoto"))
                {
                    this.CapturePhotoBuffer = dataRow["CapturePhoto"].GetData<byte[]>();
                }

                var deviceId = dataRow["DeviceID"].GetData<int>();
                var deviceType = dataRow["DeviceTypeID"].GetData<int>();
                // Both GUIDs take ServiceID from the row, so ServiceID must be assigned above
                // before these are built.
                DeviceGuid = new IdentityGUID((ObjectType)deviceType, deviceId, ServiceID);

                deviceId = dataRow["DoorID"].GetData<int>();
                deviceType = dataRow["DoorTypeID"].GetData<int>();
                DoorGuid = new IdentityGUID((ObjectType)deviceType, deviceId, ServiceID);

                if (resultAction != null)
                {
                    resultAction(true, string.Empty);
                }
            }
            catch (Exception ex)
            {
                if (resultAction != null)
                {
                    resultAction(false, ex.Message);
                }
            }
        }

        /// <summary>
        /// 转义SQL文本中的特殊字符
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string ToSqlText(string value)
        {
            // Null or empty input is returned unchanged; string.Format writes null as an empty
            // string.
            if (string.IsNullOrEmpty(value))
                return value;
            // Doubling single quotes keeps text inside the quoted SQL literal, so O'Brien becomes
            // O''Brien.
            string text = value.Replace("'", "''");
            if (DBServiceHelper.CurrentDBType == DataBase.DataBaseType.MySql)
            {
                // MySql also gets doubled backslashes, because MySql reads backslash as an escape
                // inside string literals by default. For example, a\b becomes a\\b.
                text = text.Replace("\\", "\\\\");
            }
            return text;
        }

        /// <summary>
        /// 插入数据
        /// </summary>
        /// <param name="resultAction"></param>
        public void Insert(Action<bool, string> resultAction)
        {
            string sqlStr = string.Empty;
            DateTime now = DateTime.Now;

            // A null photo is replaced with a one-byte array on the object itself before it is
            // encoded.
            if (CapturePhotoBuffer == null)
            {
                CapturePhotoBuffer = new byte[1];
            }

            // BitConverter gives "0A-FF", which becomes "0AFF" and is written after 0x as a binary
            // literal. An empty array gives "", which is swapped for "00" so the SQL never holds a
            // bare 0x.
            var blobStr = BitConverter.ToString(CapturePhotoBuffer).Replace("-", "");
            if (blobStr == "")
            {
                blobStr = "00";
            }

            switch (DBServiceHelper.CurrentDBType)
            {
                case DataBase.DataBaseType.SqlServer:
                    {
                        // A CardNo of "0" is stored as empty, and the assignment inside the
                        // argument list writes the empty value back to the property and raises its
                        // notification. DeviceGuid and DoorGuid must be set before this runs.
                        // Temperature uses the invariant culture so 36.5 is always written with a
                        // dot.
                        sqlStr = string.Format(@"INSERT INTO [SwingCard]
                   ([Name]
                   ,[PersonnelID]
                   ,[PhoneNumber]
                   ,[CredentialsNum]
                   ,[Sex]
                   ,[NativePlace]
                   ,[Nation]
                   ,[CardNo]
                   ,[CardType]
                   ,[State]
                   ,[MonitorType]
                   ,[AccessSign]
                   ,[DevLocation]
                   ,[PerLocation]
                   ,[DeviceID]
                   ,[DeviceTypeID]
                   ,[DoorID]
                   ,[DoorTypeID]
                   ,[SDID]
                   ,[CreateDateTime]
                   ,[ServiceID]
                   ,[CapturePhoto]
                   ,[Temperature])
             VALUES
                   ('{0}'
                   ,{1}
                   ,'{2}'
                   ,'{3}'
                   ,{4}
                   ,'{5}'
                   ,'{6}'
                   ,'{7}'
                   ,{8}
                   ,{9}
                   ,{10}
                   ,{11}
                   ,'{12}'
                   ,'{13}'
                   ,{14}
                   ,{15}
                   ,{16}
                   ,{17}
                   ,{18}
                   ,'{19}'
                   ,{20}
,0x{21}
,{22})", ToSqlText(Name), PersonnelID, ToSqlText(PhoneNumber),
                    ToSqlText(CredentialsNum), (int)Sex, ToSqlText(NativePlace), ToSqlText(Nation),
                    ToSqlText(CardNo = CardNo == "0" ? string.Empty : CardNo), CardType, State, (int)MonitorType, AccessSign,
                    ToSqlText(DevLocation), ToSqlText(PerLocation), DeviceGuid.ID, (int)DeviceGuid.TypeID, DoorGuid.ID, (int)DoorGuid.TypeID, SDID,
                    CreateDateTime.ToString("yyyy-MM-dd HH:mm:ss.fff"), ServiceID, blobStr, Temperature.ToString(CultureInfo.InvariantCulture));
                        break;
                    }
                // Same 23 columns and values as the SqlServer branch, with backtick quoting and
                // the same 0x hex literal for the photo.
                case DataBase.DataBaseType.MySql:
                    {

                        sqlStr = string.Format(@"INSERT INTO `SwingCard`
           (`Name`
           ,`PersonnelID`
           ,`PhoneNumber`
           ,`CredentialsNum`
           ,`Sex`
           ,`NativePlace`
           ,`Nation`
           ,`CardNo`
           ,`CardType`
           ,`State`
           ,`MonitorType`
           ,`AccessSign`
           ,`DevLocation`
           ,`PerLocation`
           ,`DeviceID`
           ,`DeviceTypeID`
           ,`DoorID`
           ,`DoorTypeID`
           ,`SDID`
           ,`CreateDateTime`
           ,`ServiceID`
           ,`CapturePhoto`
           ,`Temperature`)
     VALUES
           ('{0}'
           ,{1}
           ,'{2}'
           ,'{3}'
           ,{4}
           ,'{5}'
           ,'{6}'
           ,'{7}'
           ,{8}
           ,{9}
           ,{10}
           ,{11}
           ,'{12}'
           ,'{13}'
           ,{14}
           ,{15}
           ,{16}
           ,{17}
           ,{18}
           ,'{19}'
           ,{20}
,0x{21}
,{22})", ToSqlText(Name), PersonnelID, ToSqlText(PhoneNumber),
                                                   ToSqlText(CredentialsNum), (int)Sex, ToSqlText(NativePlace), ToSqlText(Nation),
                                                   ToSqlText(CardNo = CardNo == "0" ? string.Empty : CardNo), CardType, State, (int)MonitorType, AccessSign,
                                                   ToSqlText(DevLocation), ToSqlText(PerLocation), DeviceGuid.ID, (int)DeviceGuid.TypeID, DoorGuid.ID, (int)DoorGuid.TypeID, SDID,
                                                   CreateDateTime.ToString("yyyy-MM-dd HH:mm:ss.fff"), ServiceID, blobStr, Temperature.ToString(CultureInfo.InvariantCulture));

                        break;
                    }
            }
            // The call is asynchronous, and the callback treats a null exception as success.
            // Logging happens only inside the resultAction null check, so a null callback means a
            // failure is neither logged nor reported.
            DBServiceHelper.DBService.ExcuteSqlNonQuery(sqlStr, (erc, ex) =>
            {
                if (resultAction != null)
                {
                    if (ex == null)
                    {
                        resultAction(true, string.Empty);
                    }
                    else
                    {
                        Log.WriteLog("插入刷卡记录异常 原因：" + ex.Message);
                        resultAction(false, ex.Message);
                    }
                }
            });
        }

        /// <summary>
        /// Returns the statement text without executing it. It has 22 columns, with no
        /// CapturePhoto, and ends with ';' so several statements can be joined into one batch. As
        /// in Insert, a CardNo of "0" is written back to the property as empty.
        /// </summary>
        public string GetInsertSql()
        {
            string sqlStr = string.Empty;
            DateTime now = DateTime.Now;

            // A null photo is still replaced with a one-byte array on the object, even though this
            // statement has no photo column.
            if (CapturePhotoBuffer == null)
            {
                CapturePhotoBuffer = new byte[1];
            }

            var blobStr = BitConverter.ToString(CapturePhotoBuffer).Replace("-", "");
            if (blobStr == "0x")
            {
                blobStr = "0x0";
            }

            switch (DBServiceHelper.CurrentDBType)
            {
                case DataBase.DataBaseType.SqlServer:
                    {
                        sqlStr = string.Format(@"INSERT INTO [SwingCard]
           ([Name]
           ,[PersonnelID]
           ,[PhoneNumber]
           ,[CredentialsNum]
           ,[Sex]
           ,[NativePlace]
           ,[Nation]
           ,[CardNo]
           ,[CardType]
           ,[State]
           ,[MonitorType]
           ,[AccessSign]
           ,[DevLocation]
           ,[PerLocation]
           ,[DeviceID]
           ,[DeviceTypeID]
           ,[DoorID]
           ,[DoorTypeID]
           ,[SDID]
           ,[CreateDateTime]
           ,[ServiceID]
           ,[Temperature])
     VALUES
           ('{0}'
           ,{1}
           ,'{2}'
           ,'{3}'
           ,{4}
           ,'{5}'
           ,'{6}'
           ,'{7}'
           ,{8}
           ,{9}
           ,{10}
           ,{11}
           ,'{12}'
           ,'{13}'
           ,{14}
           ,{15}
           ,{16}
           ,{17}
           ,{18}
           ,'{19}'
           ,{20}
           ,{21});", ToSqlText(Name), PersonnelID, ToSqlText(PhoneNumber),
                    ToSqlText(CredentialsNum), (int)Sex, ToSqlText(NativePlace), ToSqlText(Nation),
                    ToSqlText(CardNo = CardNo == "0" ? string.Empty : CardNo), CardType, State, (int)MonitorType, AccessSign,
                    ToSqlText(DevLocation), ToSqlText(PerLocation), DeviceGuid.ID, (int)DeviceGuid.TypeID, DoorGuid.ID, (int)DoorGuid.TypeID, SDID,
                    CreateDateTime.ToString("yyyy-MM-dd HH:mm:ss.fff"), ServiceID, Temperature);
                        break;
                    }
                case DataBase.DataBaseType.MySql:
                    {

                        // REPLACE INTO makes MySql delete any row that conflicts on a unique key
                        // and insert this one, where the SqlServer text above is a plain INSERT.
                        sqlStr = string.Format(@"REPLACE INTO `SwingCard`
                   (`Name`
                   ,`PersonnelID`
                   ,`PhoneNumber`
                   ,`CredentialsNum`
                   ,`Sex`
                   ,`NativePlace`
                   ,`Nation`
                   ,`CardNo`
                   ,`CardType`
                   ,`State`
                   ,`MonitorType`
                   ,`AccessSign`
                   ,`DevLocation`
                   ,`PerLocation`
                   ,`DeviceID`
                   ,`DeviceTypeID`
                   ,`DoorID`
                   ,`DoorTypeID`
                   ,`SDID`
                   ,`CreateDateTime`
                   ,`ServiceID`
                   ,`Temperature`)
             VALUES
                   ('{0}'
                   ,{1}
                   ,'{2}'
                   ,'{3}'
                   ,{4}
                   ,'{5}'
                   ,'{6}'
                   ,'{7}'
                   ,{8}
                   ,{9}
                   ,{10}
                   ,{11}
                   ,'{12}'
                   ,'{13}'
                   ,{14}
                   ,{15}
                   ,{16}
                   ,{17}
                   ,{18}
                   ,'{19}'
                   ,{20}
                   ,{21});", ToSqlText(Name), PersonnelID, ToSqlText(PhoneNumber),
                                                   ToSqlText(CredentialsNum), (int)Sex, ToSqlText(NativePlace), ToSqlText(Nation),
                                                   ToSqlText(CardNo = CardNo == "0" ? string.Empty : CardNo), CardType, State, (int)MonitorType, AccessSign,
                                                   ToSqlText(DevLocation), ToSqlText(PerLocation), DeviceGuid.ID, (int)DeviceGuid.TypeID, DoorGuid.ID, (int)DoorGuid.TypeID, SDID,
                                                   CreateDateTime.ToString("yyyy-MM-dd HH:mm:ss.fff"), ServiceID, Temperature);

                        break;
                    }
            }
            return sqlStr;
        }

        /// <summary>
        /// Builds only one parenthesized value tuple, starting with a newline and a comma, for
        /// appending after an INSERT header written elsewhere. That header must list the same 22
        /// columns in the GetInsertSql order. The result does not depend on CurrentDBType.
        /// </summary>
        public string GetInsertSqlToMySql()
        {
            string sqlStr = string.Empty;
            DateTime now = DateTime.Now;

            // The null-photo replacement still changes the object, though no photo value is
            // emitted.
            if (CapturePhotoBuffer == null)
            {
                CapturePhotoBuffer = new byte[1];
            }

            // Uses the same placeholder order and CardNo "0" rewrite as GetInsertSql, so a
            // matching header can take tuples from either method.
            sqlStr = string.Format(@"
           ,('{0}'
           ,{1}
           ,'{2}'
           ,'{3}'
           ,{4}
           ,'{5}'
           ,'{6}'
           ,'{7}'
           ,{8}
           ,{9}
           ,{10}
           ,{11}
           ,'{12}'
           ,'{13}'
           ,{14}
           ,{15}
           ,{16}
           ,{17}
           ,{18}
           ,'{19}'
           ,{20}
           ,{21})", ToSqlText(Name), PersonnelID, ToSqlText(PhoneNumber),
                   ToSqlText(CredentialsNum), (int)Sex, ToSqlText(NativePlace), ToSqlText(Nation),
                   ToSqlText(CardNo = CardNo == "0" ? string.Empty : CardNo), CardType, State, (int)MonitorType, AccessSign,
                   ToSqlText(DevLocation), ToSqlText(PerLocation), DeviceGuid.ID, (int)DeviceGuid.TypeID, DoorGuid.ID, (int)DoorGuid.TypeID, SDID,
                   CreateDateTime.ToString("yyyy-MM-dd HH:mm:ss.fff"), ServiceID, Temperature);

            return sqlStr;
        }
        #endregion
    }
}
