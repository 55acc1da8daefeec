/*
 * Models one card or person authorization that links a personnel record to a device and a door. It
 * moves that record between three forms: a binary stream, rows of the CardAuthorize table, and SQL
 * text built with string.Format for SQL Server or MySQL. Rows are read back through FillObject,
 * which decrypts the password, picks the concrete AuthorizeParams class from the door or device
 * type, and parses the Data blob. Insert, Update and GetInsertSql go the other way: they encrypt
 * the password and write AuthorizeParams as a hex binary literal, so AuthorizeParams must be set
 * before any of them runs. The static lookup, add and remove helpers chain these steps through
 * callbacks, for example a lookup followed by Insert or Update.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.DataBase;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// 卡人员授权
    /// </summary>   
    public class CardAuthorize : BaseObject
    {
        /// <summary>
        /// The base constructor runs; every property starts at its default, so AuthorizeParams
        /// stays null until it is assigned or loaded by ReadRestData or FillObject.
        /// </summary>
        public CardAuthorize()
            : base()
        {
        }
        /// <summary>
        /// Backing store for CardNo. It is null until the setter first runs; after that it holds
        /// either a decimal string without leading zeros or an empty string.
        /// </summary>
        private string m_CardNo;     

        /// <summary>
        /// The Add methods pass this value to ObjectIDManager.TryGetObjectID when they allocate IDs
        /// for new records.
        /// </summary>
        public override ObjectType ObjectType
        {
            get { return DataStructure.ObjectType.CardAuthorize; }
        }

        /// <summary>
        /// 设备GUID
        /// </summary>
        public IdentityGUID DeviceGuid { get; set; }

        /// <summary>
        /// 门GUID
        /// </summary>
        public IdentityGUID DoorGuid { get; set; }

        /// <summary>
        /// Written by WriteRestData, Insert and GetInsertSql and read by FillObject, but absent
        /// from Update's SET list, so Update leaves the stored value as it was.
        /// </summary>
        public int SDID { get; set; }

        /// <summary>
        /// 使用人ID
        /// </summary>
        public int PersonnelID { get; set; }

        /// <summary>
        /// 使用人姓名（冗余数据，避免查人员库）
        /// </summary>
        public string PersonnelName { get; set; }

        /// <summary>
        /// 卡ID
        /// </summary>
        public int CardID { get; set; }


        /// <summary>
        /// Card numbers are normalized on every assignment, including assignments from FillObject
        /// and ReadRestData, so a stored or transmitted value always goes through this parse.
        /// </summary>
        public string CardNo
        {
            get { return m_CardNo; }
            set
            {
                ulong uintTemp;
                // The text is parsed as an unsigned 64-bit integer and written back in canonical
                // form, for example "000123" becomes "123" and " 42 " becomes "42", because the
                // default integer style allows surrounding white space.
                if (ulong.TryParse(value, out uintTemp))
                {
                    m_CardNo = uintTemp.ToString();
                }
                else
                {
                    // Text that is not a number fails the parse and is stored as empty, as do
                    // null, "12A", "-5" and anything above 18446744073709551615.
                    m_CardNo = string.Empty;
                }
            }
        }


        /// <summary>
        /// 密码
        /// </summary>
        public uint Password { get; set; }

        /// <summary>
        /// 授权参数
        /// </summary>
        public IStructSerializable AuthorizeParams { get; set; }


        /// <summary>
        /// Lays out the fields after the base data in a fixed order that ReadRestData must mirror
        /// exactly; adding, removing or reordering one field shifts the offset of every field after
        /// it and breaks reading.
        /// </summary>
        protected override void WriteRestData(System.IO.Stream stream)
        {
            BaseParseUtility.WriteClass<IdentityGUID>(stream, DeviceGuid, true);            
            BaseParseUtility.WriteClass<IdentityGUID>(stream, DoorGuid, true);
            // SDID, PersonnelID and CardID go through the int overload, and Password through the
            // uint overload, which matches the ReadInt32 and ReadUInt32 calls on the reading side.
            BaseParseUtility.WriteObject(stream, SDID);
           
            BaseParseUtility.WriteObject(stream, PersonnelID);
            BaseParseUtility.WriteObject(stream, PersonnelName);
            BaseParseUtility.WriteObject(stream, CardID);
            // CardNo is written as its normalized text, so the reader gets back the same digits or
            // an empty string.
            BaseParseUtility.WriteObject(stream, CardNo);
            BaseParseUtility.WriteObject(stream, Password);
            // Only the interface type is named here, so the concrete class is not part of the
            // written data; the reader works it out again from DeviceGuid.TypeID.
            BaseParseUtility.WriteClass<IStructSerializable>(stream, AuthorizeParams, true);            
        }



        /// <summary>
        /// Walks fullData from offSet in the same order as WriteRestData, moving the shared offset
        /// forward past each field so that every later read starts where the previous one ended.
        /// </summary>
        protected override void ReadRestData(byte[] fullData, ref int offSet)
        {
            DeviceGuid = BaseParseUtility.ReadClass<IdentityGUID>(fullData, ref offSet, true);             
            DoorGuid = BaseParseUtility.ReadClass<IdentityGUID>(fullData, ref offSet, true);
            SDID = BaseParseUtility.ReadInt32(fullData, ref offSet);
            
            PersonnelID = BaseParseUtility.ReadInt32(fullData, ref offSet);
            PersonnelName = BaseParseUtility.ReadString(fullData, ref offSet);
            CardID = BaseParseUtility.ReadInt32(fullData, ref offSet);
            // The value goes back through the CardNo setter, so it is normalized again when read.
            CardNo = BaseParseUtility.ReadString(fullData, ref offSet);
            Password = BaseParseUtility.ReadUInt32(fullData, ref offSet);

            // The params class is chosen by the device type read a few lines above, so DeviceGuid
            // must be read first. If the type matches no case, AuthorizeParams keeps its previous
            // value (null on a new object) and no params bytes are consumed.
            switch (DeviceGuid.TypeID)
            {
                // These two device types share the DKAuthorizeParamsInfo layout.
                case ObjectType.DK402:
                case ObjectType.DK402_SP:
                    AuthorizeParams = BaseParseUtility.ReadClass<DKAuthorizeParamsInfo>(fullData, ref offSet, true);
                    break;

                case ObjectType.S7:
                    AuthorizeParams = BaseParseUtility.ReadClass<S7AuthorizeParamsInfo>(fullData, ref offSet, true);
                    break;

                // Every device type in this long group shares the BLAuthorizeParamsInfo layout, so
                // a new device of this family only needs another case label here.
                case ObjectType.BH801:
                case ObjectType.BH802:
                case ObjectType.BH804:
                case ObjectType.BL101:
                case ObjectType.BL201:
                case ObjectType.BL401:
                case ObjectType.BR101:
                case ObjectType.BR201:
                case ObjectType.BR401:
                case ObjectType.FC8810A:
                case ObjectType.FC8820A:
                case ObjectType.FC8840A:
                case ObjectType.MC5812T:
                case ObjectType.MC5824T:
                case ObjectType.MC5848T:
                case ObjectType.MC5812R:
                case ObjectType.MC5824R:
                case ObjectType.MC5848R:
                case ObjectType.FC8910A:
                case ObjectType.FC8920A:
                case ObjectType.FC8940A:
                case ObjectType.BM601:
                case ObjectType.BM602:
                case ObjectType.BM604:
                    AuthorizeParams = BaseParseUtility.ReadClass<BLAuthorizeParamsInfo>(fullData, ref offSet, true);
                    break;

                // F395, F398 and F397 use the F398 params layout, while the group below uses the
                // F390 layout.
                case ObjectType.F395:
                case ObjectType.F398:
                case ObjectType.F397:
                    AuthorizeParams = BaseParseUtility.ReadClass<F398AuthorizeParamsInfo>(fullData, ref offSet, true);
                    break;

                case ObjectType.F370:
                case ObjectType.F380:
                case ObjectType.F390:
                case ObjectType.F371:
                case ObjectType.F392:
                case ObjectType.F372:
                    AuthorizeParams = BaseParseUtility.ReadClass<F390AuthorizeParamsInfo>(fullData, ref offSet, true);
                    break;

                // CU5816A has its own layout here, and FillObject also picks the same class for it
                // by device type.
                case ObjectType.CU5816A:
                    AuthorizeParams = BaseParseUtility.ReadClass<CU5816AuthorizeParamsInfo>(fullData, ref offSet, true);
                    break;

                // The two device-level types map to the F396 params class, which FillObject picks
                // from the F396Door door type instead.
                case ObjectType.F396Device:
                case ObjectType.F394Device:
                    AuthorizeParams = BaseParseUtility.ReadClass<F396AuthorizeParamsInfo>(fullData, ref offSet, true);
                    break;
            }
        }



        /// <summary>
        /// Fills this object from one CardAuthorize row and reports through resultAction. When
        /// dataRow is null nothing is filled and resultAction is not called.
        /// </summary>
        public override void FillObject(DataRow dataRow, Action<bool, string> resultAction)
        {
            if (dataRow != null)
            {
                // Any exception from a missing column, decryption, password parsing or
                // AuthorizeParams.Read goes to the catch and is reported as false with the
                // exception message; properties set before the failure keep their new values.
                try
                {
                    int deviceID;
                    int doorID;

                    int doorTypeID = 0;
                    ID = DBHelper.GetData<int>(dataRow["ID"]);
                    // ServiceID has to be read before both GUIDs are built, because each
                    // IdentityGUID takes it as its third argument.
                    ServiceID = DBHelper.GetData<int>(dataRow["ServiceID"]);
                    SDID = DBHelper.GetData<int>(dataRow["SDID"]);
                    PersonnelID = DBHelper.GetData<int>(dataRow["PersonnelID"]);
                    PersonnelName = DBHelper.GetData<string>(dataRow["PersonnelName"]);
                    CardID = DBHelper.GetData<int>(dataRow["CardID"]);
                    CardNo = DBHelper.GetData<string>(dataRow["CardNo"]);
                    CreateDateTime = DBHelper.GetData<DateTime>(dataRow["CreateDateTime"]);
                    ModifyDateTime = DBHelper.GetData<DateTime>(dataRow["ModifyDateTime"]);
                    deviceID = DBHelper.GetData<int>(dataRow["DeviceID"]);
                    int deviceTypeID = DBHelper.GetData<int>(dataRow["DeviceTypeID"]);
                    // The device identity is rebuilt from the separate DeviceTypeID and DeviceID
                    // columns, which are the same two values Insert splits out of DeviceGuid.
                    DeviceGuid = new IdentityGUID((ObjectType)deviceTypeID, deviceID, ServiceID);

                    doorID = DBHelper.GetData<int>(dataRow["DoorID"]);
                    doorTypeID = DBHelper.GetData<int>(dataRow["DoorTypeID"]);
                    // The door identity is built the same way, and doorTypeID is kept in a local
                    // because it picks the params class below and appears in the log message.
                    DoorGuid = new IdentityGUID((ObjectType)doorTypeID, doorID, ServiceID);

                    // The Password column holds encrypted text of the decimal password, as Insert
                    // and Update produce with Encrypt(Password.ToString()). Decrypt reverses it,
                    // so 1234 is stored encrypted and comes back as 1234.
                    string encrytStr = DBHelper.GetData<string>(dataRow["Password"]);
                    string decryptStr = EncryptDecryptHelper.Decrypt(encrytStr);
                    // uint.Parse throws on empty text or on a value above 4294967295; that goes to
                    // the catch and is reported as false.
                    Password = uint.Parse(decryptStr);

                    // The raw bytes that Insert, Update or GetInsertSql produced from
                    // AuthorizeParams.Write(); they are parsed only once the concrete class is
                    // known.
                    byte[] fullData = DBHelper.GetData<byte[]>(dataRow["Data"]);


                    // Here the params class follows the door type, unlike ReadRestData, which uses
                    // the device type. A door type not listed leaves AuthorizeParams as it was,
                    // which is null on a fresh object.
                    switch ((ObjectType)doorTypeID)
                    {
                        case ObjectType.DK402Door:
                            AuthorizeParams = new DKAuthorizeParamsInfo();
                            break;

                        case ObjectType.BHCommDoor:
                            AuthorizeParams = new BLAuthorizeParamsInfo();
                            break;

                        case ObjectType.S7Door:
                            AuthorizeParams = new S7AuthorizeParamsInfo();
                            break;

                        case ObjectType.F398CommDoor:
                            AuthorizeParams = new F398AuthorizeParamsInfo();
                            break;

                        case ObjectType.F396Door:
                            AuthorizeParams = new F396AuthorizeParamsInfo();
                            break;
                    }

                    // This check runs after the door switch, so for this device type it replaces
                    // any class the door type chose.
                    if (DeviceGuid.TypeID == ObjectType.CU5816A)
                    {
                        AuthorizeParams = new CU5816AuthorizeParamsInfo();
                    }


                    // The blob is parsed from its first byte. On a fresh object, an unsupported
                    // type leaves AuthorizeParams null; that case is logged but still reported as
                    // success, so callers receive a record without params.
                    if (AuthorizeParams != null)
                    {
                        int offset = 0;
                        AuthorizeParams.Read(fullData, ref offset);
                        if (resultAction != null)
                        {
                            resultAction(true, string.Empty);
                        }
                    }
                    else
                    {
                        Log.WriteLog(string.Format("检测到未支持的授权记录类型 类型：{0}", doorTypeID));
                        if (resultAction != null)
                        {
                            resultAction(true, string.Empty);
                        }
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
        }

        /// <summary>
        /// 获得 相应授权
        /// </summary>
        /// <param name="doorGuid"></param>
        /// <param name="cardID"></param>
        /// <param name="resultAction"></param>
        public static void GetCardAuthorize(IdentityGUID doorGuid, int cardID, Action<bool, CardAuthorize> resultAction)
        {
            // Matches rows by door ID, door type and card ID. Only numeric values are formatted
            // into the query, and if several rows match, only the first is used.
            string strSQL = string.Format(@"select * from CardAuthorize where DoorID = {0} and DoorTypeID={1} and CardID={2}", doorGuid.ID, (int)doorGuid.TypeID, cardID);
            DBServiceHelper.DBService.ExcuteSqlQuery(strSQL, (dataTable, exception) =>
                {
                    if (exception == null)
                    {
                        // A row is turned into an object only if there is one; zero rows, a query
                        // exception and a failed FillObject all give (false, null).
                        if (dataTable.Rows.Count > 0)
                        {
                            int objectID = DBHelper.GetData<int>(dataTable.Rows[0][0]);
                            var m_CardAuthorize = new CardAuthorize();
                            // FillObject calls its callback before it returns, so the result is
                            // decided inside this query callback and nothing else runs between
                            // filling and reporting.
                            m_CardAuthorize.FillObject(dataTable.Rows[0], (isOK, errStr) =>
                                {
                                    if (isOK)
                                    {
                                        if (resultAction != null)
                                        {
                                            resultAction.Invoke(true, m_CardAuthorize);
                                        }
                                    }
                                    else
                                    {
                                        if (resultAction != null)
                                        {
                                            resultAction.Invoke(false, null);
                                        }
                                    }
                                }
                             );
                        }
                        else
                        {
                            if (resultAction != null)
                            {
                                resultAction.Invoke(false, null);
                            }
                        }                      
                    }
                    else
                    {
                        if (resultAction != null)
                        {
                            resultAction.Invoke(false, null);
                        }
                    }
                });
        }

        /// <summary>
        /// 获取 相应授权(用于从访问等级添加授权时判断)
        /// </summary>
        /// <param name="deviceGuid"></param>
        /// <param name="cardID"></param>
        /// <param name="resultAction"></param>
        public static void GetCardAuthorizeV3(IdentityGUID deviceGuid, int cardID, Action<bool, CardAuthorize> resultAction)
        {
            // Same flow as the door-based lookup, but matched on device ID, device type and card
            // ID. RemoveCardAuthorizeV2 uses this to find the stored record for a device.
            string strSQL = string.Format(@"select * from CardAuthorize where DeviceID = {0} and DeviceTypeID={1} and CardID={2}", deviceGuid.ID, (int)deviceGuid.TypeID, cardID);
            DBServiceHelper.DBService.ExcuteSqlQuery(strSQL, (dataTable, exception) =>
            {
                if (exception == null)
                {
                    if (dataTable.Rows.Count > 0)
                    {
                        int objectID = DBHelper.GetData<int>(dataTable.Rows[0][0]);
                        var m_CardAuthorize = new CardAuthorize();
                        m_CardAuthorize.FillObject(dataTable.Rows[0], (isOK, errStr) =>
                        {
                            if (isOK)
                            {
                                if (resultAction != null)
                                {
                                    resultAction.Invoke(true, m_CardAuthorize);
                                }
                            }
                            else
                            {
                                if (resultAction != null)
                                {
                                    resultAction.Invoke(false, null);
                                }
                            }
                        }
                         );
                    }
                    else
                    {
                        if (resultAction != null)
                        {
                            resultAction.Invoke(false, null);
                        }
                    }
                }
                else
                {
                    if (resultAction != null)
                    {
                        resultAction.Invoke(false, null);
                    }
                }
            });
        }

        /// <summary>
        /// 获得 相应授权
        /// </summary>
        /// <param name="doorGuid"></param>
        /// <param name="personnelID"></param>
        /// <param name="resultAction"></param>
        public static void GetCardAuthorizeV2(IdentityGUID doorGuid, int personnelID, Action<bool, CardAuthorize> resultAction)
        {
            // Finds a door authorization held by a person without a card: the row must have CardID
            // 0 and an empty CardNo, which is the shape the CardNo setter gives to an empty or
            // non-numeric card number.
            string strSQL = string.Format(@"select * from CardAuthorize where DoorID = {0} and DoorTypeID={1} and PersonnelID={2} and CardID = 0 and CardNo =''", doorGuid.ID, (int)doorGuid.TypeID, personnelID );
            DBServiceHelper.DBService.ExcuteSqlQuery(strSQL, (dataTable, exception) =>
            {
                if (exception == null)
                {
                    if (dataTable.Rows.Count > 0)
                    {
                        int objectID = DBHelper.GetData<int>(dataTable.Rows[0][0]);
                        var m_CardAuthorize = new CardAuthorize();
                        m_CardAuthorize.FillObject(dataTable.Rows[0], (isOK, errStr) =>
                        {
                            if (isOK)
                            {
                                if (resultAction != null)
                                {
                                    resultAction.Invoke(true, m_CardAuthorize);
                                }
                            }
                            else
                            {
                                if (resultAction != null)
                                {
                                    resultAction.Invoke(false, null);
                                }
                            }
                        }
                         );
                    }
                    else
                    {
                        if (resultAction != null)
                        {
                            resultAction.Invoke(false, null);
                        }
                    }
                }
                else
                {
                    if (resultAction != null)
                    {
                        resultAction.Invoke(false, null);
                    }
                }
            });
        }

        /// <summary>
        /// 获取相应的授权（根据人员ID进行查找）
        /// </summary>
        /// <param name="personnelID"></param>
        /// <param name="resultAction"></param>
        public static void GetCardAuthorize(int personnelID, Action<bool, List<CardAuthorize>> resultAction)
        {
            // Collects every row for the person. Rows whose FillObject reports failure are left
            // out without notice.
            string strSQL = string.Format(@"select * from CardAuthorize where PersonnelID = {0}", personnelID);
            var authorizeList = new List<CardAuthorize>();
            DBServiceHelper.DBService.ExcuteSqlQuery(strSQL, (dataTable,exception) =>
                {
                    if (exception == null)
                    {
                        if (dataTable.Rows.Count > 0)
                        {
                            // Because FillObject reports before it returns, each row that loads is
                            // already in authorizeList when the loop moves on, so the list is
                            // complete when the callback below runs.
                            foreach (DataRow dataRow in dataTable.Rows)
                            {
                                var m_CardAuthorize = new CardAuthorize();
                                m_CardAuthorize.FillObject(dataRow, (isOK, errStr) =>
                                    {
                                        if (isOK)
                                        {
                                            authorizeList.Add(m_CardAuthorize);
                                        }
                                    }
                                 );
                            }
                        }
                        // No matching rows still counts as success, with an empty list; only a
                        // query exception gives (false, null).
                        resultAction(true, authorizeList);
                    }
                    else
                    {
                        if (resultAction != null)
                        {
                            resultAction(false, null);
                        }
                    }
                }); 
        }

        /// <summary>
        /// Lists every record for one device and card ID. Unlike the person lookup, an empty result
        /// gives (false, null) rather than success with an empty list.
        /// </summary>
        public static void GetCardAuthorizeForDevice(IdentityGUID devGuid, int cardID, Action<bool, List<CardAuthorize>> resultAction)
        {
            string strSQL = string.Format(@"select * from CardAuthorize where DeviceID = {0} and DeviceTypeID={1} and CardID={2}", devGuid.ID, (int)devGuid.TypeID, cardID);
            var tmpList = new List<CardAuthorize>();
            DBServiceHelper.DBService.ExcuteSqlQuery(strSQL, (dataTable, exception) =>
            {
                if (exception == null)
                {
                    if (dataTable.Rows.Count > 0)
                    {

                        // Rows that fail to fill are skipped, so a true result may hold fewer
                        // items than the query returned.
                        foreach (DataRow dataRow in dataTable.Rows)
                        {
                            var m_CardAuthorize = new CardAuthorize();
                            m_CardAuthorize.FillObject(dataRow, (isOK, errStr) =>
                            {
                                if (isOK)
                                {
                                    tmpList.Add(m_CardAuthorize);
                                }
                            }
                             );
                        }
                        if (resultAction != null)
                        {
                            resultAction(true, tmpList);
                        }
                    }
                    else
                    {
                        if (resultAction != null)
                        {
                            resultAction(false, null);
                        }
                    }
                }
                else
                {
                    if (resultAction != null)
                    {
                        resultAction(false, null);
                    }
                }               
            });
        }

        /// <summary>
        /// 添加授权
        /// 如果存在授权则修改
        /// 如果不存在则添加
        /// </summary>
        public static void AddCardAuthorize(CardAuthorize m_CardAuthorize, Action<bool> callBack)
        {
            // Upsert keyed by door and card ID. A record without a positive PersonnelID or a
            // non-blank PersonnelName is rejected: it is logged and reported as false. callBack is
            // invoked without a null check on every path, so callers must pass one.
            if (m_CardAuthorize != null && m_CardAuthorize.PersonnelID > 0 && !string.IsNullOrWhiteSpace(m_CardAuthorize.PersonnelName))
            {
                int authorizeID;
                var doorGuid = m_CardAuthorize.DoorGuid;
                int cardID = m_CardAuthorize.CardID;
                // The lookup decides the branch. When no row matches, or the lookup fails, a new
                // ID is allocated and the record is inserted; when a row matches, it is updated.
                GetCardAuthorize(doorGuid, cardID, (isGet, getObject) =>
                    {
                        if (!isGet)
                        {
                            // The new ID comes from ObjectIDManager for this ObjectType and
                            // replaces whatever ID the caller set, so inserted rows always get an
                            // allocated ID.
                            if (ObjectIDManager.Single.TryGetObjectID(m_CardAuthorize.ObjectType, out authorizeID))
                            {
                                m_CardAuthorize.ID = authorizeID;
                                m_CardAuthorize.Insert((isInsert, errorStr) =>
                                    {
                                        if (isInsert)
                                        {
                                            callBack.Invoke(true);
                                        }
                                        else
                                        {
                                            callBack.Invoke(false);
                                        }
                                    }
                                );
                            }
                        }
                        else
                        {
                            // Update's WHERE clause includes ID, so a caller object with ID 0
                            // borrows the stored row's ID. For example, if the stored row has ID
                            // 57, the object becomes 57 and Update matches it, as long as the
                            // device, door and ServiceID also match.
                            if (m_CardAuthorize.ID == 0)
                            {
                                m_CardAuthorize.ID = getObject.ID;
                            }
                            m_CardAuthorize.Update((isUpdate, errorStr) =>
                                {
                                    if (isUpdate)
                                    {
                                        callBack.Invoke(true);
                                    }
                                    else
                                    {
                                        callBack.Invoke(false);
                                    }
                                }
                            );
                        }
                    }
                );
            }
            else
            {
                Log.WriteLog("添加/修改 授权时失败 原因：数据不正确或者人员ID为0");
                callBack.Invoke(false);
            }
        }

        /// <summary>
        /// 批量添加授权列表
        /// </summary>
        /// <param name="m_CardAuthorize"></param>
        /// <param name="resultAction"></param>
        public static void AddCardAuthorize(List<CardAuthorize> m_CardAuthorize, Action<bool, string> resultAction)
        {
            // A null or empty list is reported as (true, "") without touching the database.
            // Otherwise each item first gets a freshly allocated ID; an item whose allocation
            // fails keeps the ID it already had.
            if (m_CardAuthorize != null && m_CardAuthorize.Count > 0)
            {
                var sb = new StringBuilder();
                foreach (var alex in m_CardAuthorize)
                {
                    int objectID;
                    if (ObjectIDManager.Single.TryGetObjectID(alex.ObjectType, out objectID))
                    {
                        alex.ID = objectID;
                    }
                }
                // SQL Server and any other type get one complete INSERT per item, each
                // ending with ';', all sent as one batch.
                switch (DBServiceHelper.CurrentDBType)
                {
                    case DataBaseType.SqlServer:
                    default:
                        foreach (var alex in m_CardAuthorize)
                        {
                            string strTmp = alex.GetInsertSql();
                            sb.AppendLine(strTmp);
                        } 
                        break;
                    // MySQL gets one multi-row INSERT. For three items the text is the first
                    // item's full statement without its final ';', then ",(values of item 2)",
                    // then ",(values of item 3);". With a single item the loop does not run and
                    // the statement has no trailing ';'.
                    case DataBaseType.MySql:
                        var strSql0 = m_CardAuthorize[0].GetInsertSql();
                        // GetInsertSql ends its statement with "0x...);", so TrimEnd removes only
                        // that last ';' and the VALUES tuple stays closed, ready for more rows.
                        strSql0 = strSql0.TrimEnd(';');
                        sb.AppendLine(strSql0);
                        for (int i = 1; i < m_CardAuthorize.Count; i++)
                        {
                            if (i != m_CardAuthorize.Count - 1)
                            {
                                // The fragments rely on GetInsertSqlToMySql keeping the same value
                                // order as the column list in the first statement.
                                sb.AppendLine(m_CardAuthorize[i].GetInsertSqlToMySql());
                            }
                            else
                            {
                                sb.AppendLine(m_CardAuthorize[i].GetInsertSqlToMySql() + ";");
                            }
                        }
                        break;
                }
                // GetInsertSql reads CurrentDBType again for each item, so the dialect it chooses
                // must agree with the branch taken here for the combined text to be valid.
                var strSql = sb.ToString();
                // The whole batch goes out as one command. A failure is reported only as the
                // exception message, with no indication of which item caused it.
                DBServiceHelper.DBService.ExcuteSqlNonQuery(strSql, (erc, ex2) =>
                {
                    if (ex2 == null)
                    {
                        resultAction(true, string.Empty);
                    }
                    else
                    {
                        resultAction(false, ex2.Message);
                    }
                });
            }
            else
            {
                resultAction(true, "");
            }
        }

        /// <summary>
        /// 添加授权
        /// 如果存在授权则修改
        /// 如果不存在则添加
        /// </summary>
        public static void AddCardAuthorizeV2(CardAuthorize m_CardAuthorize, Action<bool> callBack)
        {
            // Same upsert as AddCardAuthorize, but the existing row is found by door and personnel
            // ID among rows that have no card (CardID 0 and empty CardNo), so one person holds at
            // most one such row per door when only this path writes them.
            if (m_CardAuthorize != null && m_CardAuthorize.PersonnelID > 0 && !string.IsNullOrWhiteSpace(m_CardAuthorize.PersonnelName))
            {
                int authorizeID;
                var doorGuid = m_CardAuthorize.DoorGuid;
                int personnelID = m_CardAuthorize.PersonnelID;
                GetCardAuthorizeV2(doorGuid, personnelID, (isGet, getObject) =>
                {
                    if (!isGet)
                    {
                        // As in the card-based version, a fresh ID from ObjectIDManager replaces
                        // the caller's ID before Insert.
                        if (ObjectIDManager.Single.TryGetObjectID(m_CardAuthorize.ObjectType, out authorizeID))
                        {
                            m_CardAuthorize.ID = authorizeID;
                            m_CardAuthorize.Insert((isInsert, errorStr) =>
                            {
                                if (isInsert)
                                {
                                    callBack.Invoke(true);
                                }
                                else
                                {
                                    callBack.Invoke(false);
                                }
                            }
                            );
                        }
                    }
                    else
                    {
                        // The stored ID is borrowed only when the caller left ID at 0, so that the
                        // ID condition in Update's WHERE clause can match.
                        if (m_CardAuthorize.ID == 0)
                        {
                            m_CardAuthorize.ID = getObject.ID;
                        }
                        m_CardAuthorize.Update((isUpdate, errorStr) =>
                        {
                            if (isUpdate)
                            {
                                callBack.Invoke(true);
                            }
                            else
                            {
                                callBack.Invoke(false);
                            }
                        }
                        );
                    }
                }
                );
            }
            else
            {
                Log.WriteLog("添加/修改 授权时失败 原因：数据不正确或者人员ID为0");
                callBack.Invoke(false);
            }
        }

        

        /// <summary>
        /// 删除授权
        /// </summary>
        public static void RemoveCardAuthorize(CardAuthorize m_CardAuthorize, Action<bool> resultAction)
        {
            // A null record is reported as false. The lookup by door and card only decides whether
            // a delete is needed; when no row matches, the result is true because there is nothing
            // to remove.
            if (m_CardAuthorize != null)
            {
                var doorGuid = m_CardAuthorize.DoorGuid;
                var cardID = m_CardAuthorize.CardID;
                GetCardAuthorize(doorGuid, cardID, (isGet, getObject) =>
                    {
                        if (isGet)
                        {
                            // The delete targets the ID carried by the object that was passed in,
                            // not the ID of the row the lookup found.
                            string strSQL = string.Format(@"DELETE FROM CardAuthorize Where ID = {0}", m_CardAuthorize.ID);
                            DBServiceHelper.DBService.ExcuteSqlNonQuery(strSQL, (erc,ex) =>
                                {
                                    // When resultAction is null the SQL still runs, but its
                                    // outcome is not reported.
                                    if (resultAction != null)
                                    {
                                        if (ex == null)
                                        {
                                            resultAction(true);
                                        }
                                        else
                                        {
                                            Log.WriteLog("删除门清理权限时失败 原因：" + ex.Message);
                                            resultAction(false);
                                        }
                                    }
                                });
                        }
                        else
                        {
                            resultAction(true);
                        }
                    });
            }
            else
            {
                resultAction(false);
            }
        }

        /// <summary>
        /// 删除授权
        /// </summary>
        public static void RemoveCardAuthorizeV2(CardAuthorize m_CardAuthorize, Action<bool> callBack)
        {
            // Looks up by device and card ID. When a stored row exists, that row deletes itself by
            // its own ID and ServiceID; otherwise the passed object's Delete runs, which matches
            // by device, door, card and service when its ID is 0.
            GetCardAuthorizeV3(m_CardAuthorize.DeviceGuid, m_CardAuthorize.CardID , (isGet, getObject) =>
                {
                    if (isGet)
                    {
                        getObject.Delete((isDelete, errorStr) =>
                            {
                                callBack.Invoke(isDelete);
                            }
                        );
                    }
                    else
                    {
                        m_CardAuthorize.Delete((isDelete, errorStr) =>
                        {
                            callBack.Invoke(isDelete);
                        }
                        );
                    }
                }
            );
        }


        /// <summary>
        /// 删除授权
        /// </summary>
        public static void RemoveCardAuthorize(IdentityGUID devIdentity, Action<bool, string> resultAction)
        {
            // Deletes every authorization row for the device in one statement; the action is built
            // and then invoked at once, so the SQL goes out before this method returns.
            Action tmpAction = () =>
            {
                string strSQL = string.Format(@"DELETE FROM CardAuthorize Where DeviceID = {0} and DeviceTypeID = {1}", devIdentity.ID, (int)devIdentity.TypeID);
                DBServiceHelper.DBService.ExcuteSqlNonQuery(strSQL, (erc, ex) =>
                {
                    if (resultAction != null)
                    {
                        if (ex == null)
                        {
                            resultAction(true, string.Empty);
                        }
                        else
                        {
                            Log.WriteLog("删除设备清理权限时失败 原因：" + ex.Message);
                            resultAction(false, ex.Message);
                        }
                    }
                });
            };
            tmpAction();
        }


        /// <summary>
        /// 删除指定设备指定卡号的权限
        /// </summary>
        /// <param name="devIdentity"></param>
        /// <param name="resultAction"></param>
        public static void RemoveCardAuthorize(IdentityGUID devIdentity, List<CardAuthorize> errList, Action<bool, string> resultAction)
        {
            // Narrows a device-wide delete to specific card numbers. A null or empty errList
            // leaves cardStr empty, and the whole device is then cleared.
            Action tmpAction;
            string cardStr = string.Empty;
            if (errList != null && errList.Count > 0)
            {
                // Builds a quoted, comma-separated list. For cards "123" and "456" it first gives
                // "'123','456'," and the Substring then drops the final comma.
                errList.ForEach(c=>cardStr += string.Format("'{0}',", c.CardNo));
                cardStr = cardStr.Substring(0, cardStr.Length - 1);
            }
            tmpAction = () =>
            {
                string strSQL = string.Empty;
                // The choice between the two statements is made when the action runs, using the
                // cardStr captured above.
                if (string.IsNullOrWhiteSpace(cardStr))
                {
                    strSQL = string.Format(@"DELETE FROM CardAuthorize Where DeviceID = {0} and DeviceTypeID = {1}", devIdentity.ID, (int)devIdentity.TypeID);
                }
                else
                {
                    strSQL = string.Format(@"DELETE FROM CardAuthorize Where DeviceID = {0} and DeviceTypeID = {1} and CardNo in ({2})", devIdentity.ID, (int)devIdentity.TypeID, cardStr);
                }                
                DBServiceHelper.DBService.ExcuteSqlNonQuery(strSQL, (erc, ex) =>
                {
                    if (resultAction != null)
                    {
                        if (ex == null)
                        {
                            resultAction(true, string.Empty);
                        }
                        else
                        {
                            Log.WriteLog("删除设备清理权限时失败 原因：" + ex.Message);
                            resultAction(false, ex.Message);
                        }
                    }
                });
            };
            tmpAction();
        }

        /// <summary>
        /// 删除指定设备指定人员的权限
        /// </summary>
        /// <param name="devIdentity"></param>
        /// <param name="resultAction"></param>
        public static void RemoveCardAuthorize(IdentityGUID devIdentity, List<int> personnelIDList, Action<bool, string> resultAction)
        {
            Action tmpAction;
            // With a null or empty ID list the method reports (true, empty) and runs no SQL,
            // unlike the card-list overload, which would clear the whole device.
            if (personnelIDList != null && personnelIDList.Count > 0)
            {
                string ids = string.Empty;
                // IDs are joined without quotes because the column is numeric. For [3, 8] this
                // gives "3,8," and then "3,8" after the Substring.
                personnelIDList.ForEach(c => ids += string.Format("{0},", c));
                ids = ids.Substring(0, ids.Length - 1);
                tmpAction = () =>
                {
                    string strSQL = null;                   
                    strSQL = string.Format(@"DELETE FROM CardAuthorize Where DeviceID = {0} and DeviceTypeID = {1} and PersonnelID in ({2})", devIdentity.ID, (int)devIdentity.TypeID, ids);

                    DBServiceHelper.DBService.ExcuteSqlNonQuery(strSQL, (erc, ex) =>
                    {
                        if (resultAction != null)
                        {
                            if (ex == null)
                            {
                                resultAction(true, string.Empty);
                            }
                            else
                            {
                                Log.WriteLog("删除设备中某个卡号的权限时失败 原因：" + ex.Message);
                                resultAction(false, ex.Message);
                            }
                        }
                    });
                };
                tmpAction();
            }
            else
            {
                resultAction(true, string.Empty);
            }
        }

        /// <summary>
        /// Removes the rows for one card number on one device.
        /// </summary>
        public static void RemoveCardAuthorize(IdentityGUID devIdentity,  string cardNo, Action<bool, string> resultAction)
        {
            Action tmpAction = () =>
            {
                // The card number is the only text value here, so it passes through EscapeSqlText
                // with the backslash rule switched on for MySQL. A null cardNo escapes to null,
                // which string.Format renders as nothing, giving CardNo = ''.
                string strSQL = string.Format(@"DELETE FROM CardAuthorize Where DeviceID = {0} and DeviceTypeID = {1} and CardNo = '{2}'", devIdentity.ID, (int)devIdentity.TypeID, EscapeSqlText(cardNo, DBServiceHelper.CurrentDBType == DataBaseType.MySql));
                DBServiceHelper.DBService.ExcuteSqlNonQuery(strSQL, (erc, ex) =>
                {
                    if (resultAction != null)
                    {
                        if (ex == null)
                        {
                            resultAction(true, string.Empty);
                        }
                        else
                        {
                            Log.WriteLog("删除设备中某个卡号的权限时失败 原因：" + ex.Message);
                            resultAction(false, ex.Message);
                        }
                    }
                });
            };
            tmpAction();
        }

        /// <summary>
        /// 将Comm的授权实例转换为SDK的授权实例
        /// </summary>
        /// <param name="cardAuthorize"></param>
        /// <returns></returns>
        public static CardAuthorize_SDK ConvertToSDK(CardAuthorize cardAuthorize)
        {
            // Always returns a new SDK object; a null input gives one with default values. Only
            // identity, person and card-number fields are copied, so SDID, CardID and Password
            // stay at their defaults.
            var cardAuthorize_SDK = new CardAuthorize_SDK();
            if (cardAuthorize != null)
            {
                cardAuthorize_SDK.ID = cardAuthorize.ID;               
                cardAuthorize_SDK.DeviceGuid = cardAuthorize.DeviceGuid;
                cardAuthorize_SDK.DoorGuid = cardAuthorize.DoorGuid;
                cardAuthorize_SDK.PersonnelID = cardAuthorize.PersonnelID;
                cardAuthorize_SDK.PersonnelName = cardAuthorize.PersonnelName;
                cardAuthorize_SDK.CardNo = cardAuthorize.CardNo;
                // ValidityTime exists only on BLAuthorizeParamsInfo; for any other params class,
                // or null params, it keeps the SDK object's default.
                if (cardAuthorize.AuthorizeParams is BLAuthorizeParamsInfo)
                {
                    cardAuthorize_SDK.ValidityTime = (cardAuthorize.AuthorizeParams as BLAuthorizeParamsInfo).ValidityTime;
                }
            }
            return cardAuthorize_SDK;
        }




        /// <summary>
        /// Requires AuthorizeParams to be non-null, since it is serialized straight away, and an ID
        /// assigned beforehand, as the Add methods do. The outcome is reported as (true, empty) or
        /// (false, message) when resultAction is given.
        /// </summary>
        public override void Insert(Action<bool, string> resultAction)
        {
            string strSQL = string.Empty;
            // One local timestamp fills both CreateDateTime and ModifyDateTime, so a new row
            // starts with the two equal. Only the SQL text gets it; this object's properties are
            // left unchanged.
            DateTime curCreateDateTime = DateTime.Now;
            byte[] dataBytes = AuthorizeParams.Write();
            // The default case shares the SQL Server branch, so any database type other than MySql
            // gets bracket-quoted identifiers and quote-only escaping.
            switch (DBServiceHelper.CurrentDBType)
            {
                case DataBaseType.SqlServer:
                default:
                    strSQL = string.Format(@"
                INSERT INTO [CardAuthorize]
                           ([ID]
                           ,[ServiceID]
                           ,[DeviceID]
                           ,[DeviceTypeID]
                           ,[DoorID]
                           ,[DoorTypeID]
                           ,[SDID]
                           ,[PersonnelID]
                           ,[PersonnelName]
                           ,[CardID]
                           ,[CardNo]
                           ,[Password]
                           ,[CreateDateTime]
                           ,[ModifyDateTime]
                           ,[Data])
                     VALUES
                           ({0}
                           ,{1}
                           ,{2}
                           ,{3}
                           ,{4}
                           ,{5}
                           ,{6}
                           ,{7}
                           ,'{8}'
                           ,{9}
                           ,'{10}'
                           ,'{11}'
                           ,'{12}'
                           ,'{13}'
                           ,0x{14})"
                           , this.ID
                           , this.ServiceID
                           , this.DeviceGuid.ID
                           , (int)this.DeviceGuid.TypeID
                           , this.DoorGuid.ID
                           , (int)this.DoorGuid.TypeID
                           , this.SDID
                           , this.PersonnelID
                           , EscapeSqlText(this.PersonnelName, false)
                           , this.CardID
                           , this.CardNo
                           , EncryptDecryptHelper.Encrypt(this.Password.ToString())
                           , curCreateDateTime.ToString("yyyy-MM-dd HH:mm:ss")
                           , curCreateDateTime.ToString("yyyy-MM-dd HH:mm:ss")
                           , BitConverter.ToString(dataBytes).Replace("-", "")
                           );
                    // The Password argument is the encrypted decimal text and the Data argument is
                    // hex without dashes: BitConverter gives "0A-FF", Replace gives "0AFF", and
                    // the literal becomes 0x0AFF. Timestamps are formatted "yyyy-MM-dd HH:mm:ss",
                    // which drops fractions of a second.
                    break;
                // Same columns and argument order as above; only backtick quoting and the MySQL
                // flag to EscapeSqlText differ.
                case DataBaseType.MySql:
                    strSQL = string.Format(@"
                INSERT INTO `CardAuthorize`
                           (`ID`
                           ,`ServiceID`
                           ,`DeviceID`
                           ,`DeviceTypeID`
                           ,`DoorID`
                           ,`DoorTypeID`
                           ,`SDID`
                           ,`PersonnelID`
                           ,`PersonnelName`
                           ,`CardID`
                           ,`CardNo`
                           ,`Password`
                           ,`CreateDateTime`
                           ,`ModifyDateTime`
                           ,`Data`)
                     VALUES
                           ({0}
                           ,{1}
                           ,{2}
                           ,{3}
                           ,{4}
                           ,{5}
                           ,{6}
                           ,{7}
                           ,'{8}'
                           ,{9}
                           ,'{10}'
                           ,'{11}'
                           ,'{12}'
                           ,'{13}'
                           ,0x{14})"
                           , this.ID
                           , this.ServiceID
                           , this.DeviceGuid.ID
                           , (int)this.DeviceGuid.TypeID
                           , this.DoorGuid.ID
                           , (int)this.DoorGuid.TypeID
                           , this.SDID
                           , this.PersonnelID
                           , EscapeSqlText(this.PersonnelName, true)
                           , this.CardID
                           , this.CardNo
                           , EncryptDecryptHelper.Encrypt(this.Password.ToString())
                           , curCreateDateTime.ToString("yyyy-MM-dd HH:mm:ss")
                           , curCreateDateTime.ToString("yyyy-MM-dd HH:mm:ss")
                           , BitConverter.ToString(dataBytes).Replace("-", "")
                           );
                    break;
            }
            DBServiceHelper.DBService.ExcuteSqlNonQuery(strSQL, (erc, ex) =>
            {
                if (resultAction != null)
                {
                    if (ex == null)
                    {
                        resultAction(true, string.Empty);
                    }
                    else
                    {
                        resultAction(false, ex.Message);
                    }
                }
            }); 
        }

        /// <summary>
        /// Rewrites only PersonnelID, PersonnelName, Password, ModifyDateTime and Data. The row is
        /// found by device, door, ServiceID and ID together, so all of them must match the stored
        /// values or no row changes.
        /// </summary>
        public override void Update(Action<bool, string> resultAction)
        {
            string strSQL = string.Empty;
            DateTime curModifyDateTime = DateTime.Now;
            // Unlike Insert, Update also stores the new modification time on the object, so the
            // object and the row agree after a successful update.
            this.ModifyDateTime = curModifyDateTime;
            byte[] dataBytes = AuthorizeParams.Write();
            switch (DBServiceHelper.CurrentDBType)
            {
                case DataBaseType.SqlServer:
                    // The placeholders are out of order: {4} to {8} fill the SET list and {0} to
                    // {3}, {9} and {10} fill the WHERE clause, so the arguments below run in index
                    // order, not in the order they appear in the text.
                    strSQL = string.Format(@"
UPDATE [CardAuthorize]
   SET 
       [PersonnelID] = {4}
      ,[PersonnelName] = '{5}'
      ,[Password] = '{6}'
      ,[ModifyDateTime] = '{7}'
      ,[Data] = 0x{8}
 WHERE [DeviceID] = {0} AND [DeviceTypeID] = {1} AND [DoorID] = {2} AND [DoorTypeID] = {3} AND [ServiceID] = {9} AND [ID] = {10}"
                        , DeviceGuid.ID
                        , (int)DeviceGuid.TypeID
                        , DoorGuid.ID
                        , (int)DoorGuid.TypeID
                        , this.PersonnelID
                        , EscapeSqlText(this.PersonnelName, false)
                        , EncryptDecryptHelper.Encrypt(this.Password.ToString())
                        , curModifyDateTime.ToString("yyyy-MM-dd HH:mm:ss")
                        , BitConverter.ToString(dataBytes).Replace("-", ""),
                        ServiceID, ID
                        );
                    break;
                // The MySQL form of the same statement; the argument list must stay index-aligned
                // in the same way as the SQL Server one.
                case DataBaseType.MySql:
                    strSQL = string.Format(@"
UPDATE `CardAuthorize`
   SET 
       `PersonnelID` = {4}
      ,`PersonnelName` = '{5}'
      ,`Password` = '{6}'
      ,`ModifyDateTime` = '{7}'
      ,`Data` = 0x{8}
 WHERE `DeviceID` = {0} AND `DeviceTypeID` = {1} AND `DoorID` = {2} AND `DoorTypeID` = {3} AND `ServiceID` = {9} AND `ID` = {10}"
                        , DeviceGuid.ID
                        , (int)DeviceGuid.TypeID
                        , DoorGuid.ID
                        , (int)DoorGuid.TypeID
                        , this.PersonnelID
                        , EscapeSqlText(this.PersonnelName, true)
                        , EncryptDecryptHelper.Encrypt(this.Password.ToString())
                        , curModifyDateTime.ToString("yyyy-MM-dd HH:mm:ss")
                        , BitConverter.ToString(dataBytes).Replace("-", "")
                        , ServiceID, ID
                        );
                    break;
            }
            DBServiceHelper.DBService.ExcuteSqlNonQuery(strSQL, (erc, ex) =>
                {
                    if (resultAction != null)
                    {
                        if (ex == null)
                        {
                            resultAction(true, string.Empty);
                        }
                        else
                        {
                            resultAction(false, ex.Message);
                        }
                    }
                });
        }

        /// <summary>
        /// Deletes this record. A positive ID selects the row by ID and ServiceID; an ID of 0 or
        /// less falls back to matching device, door, card number and service.
        /// </summary>
        public override void Delete(Action<bool, string> resultAction)
        {
            string strSQL = string.Empty;
            switch (DBServiceHelper.CurrentDBType)
            {
                case DataBaseType.SqlServer:
                default:

                    if (this.ID > 0)
                    {
                        strSQL = string.Format(@"DELETE FROM [CardAuthorize] Where [ID] = {0} and [ServiceID] = {1}", this.ID, ServiceID);
                    }
                    else
                    {
                        // This fallback is what RemoveCardAuthorizeV2 relies on when no stored row
                        // was found for the passed object.
                        strSQL = string.Format(@"DELETE FROM [CardAuthorize] Where [DeviceID] = {0} and [DeviceTypeID] = {1} and [DoorID] = {2}
      and [DoorTypeID] = {3} and [CardNo]={4} and [ServiceID] = {5}", this.DeviceGuid.ID, (int)this.DeviceGuid.TypeID, this.DoorGuid.ID, (int)this.DoorGuid.TypeID, this.CardNo, ServiceID);
                    }
                    break;
                // The MySQL branch keeps the same two cases, with backtick quoting.
                case DataBaseType.MySql:
                    if (this.ID > 0)
                    {
                        strSQL = string.Format(@"DELETE FROM `CardAuthorize` Where `ID` = {0} and `ServiceID` = {1}", this.ID, ServiceID);
                    }
                    else
                    {
                        strSQL = string.Format(@"DELETE FROM `CardAuthorize` Where `DeviceID` = {0} and `DeviceTypeID` = {1} and `DoorID` = {2}
      and `DoorTypeID` = {3} and `CardNo`={4} and `ServiceID` = {5}", this.DeviceGuid.ID, (int)this.DeviceGuid.TypeID, this.DoorGuid.ID, (int)this.DoorGuid.TypeID, this.CardNo, ServiceID);
                    }
                    break;
            }            
            DBServiceHelper.DBService.ExcuteSqlNonQuery(strSQL, (erc, ex) =>
            {
                if (resultAction != null)
                {
                    if (ex == null)
                    {
                        resultAction(true, string.Empty);
                    }
                    else
                    {
                        resultAction(false, ex.Message);
                    }
                }
            });
        }


        /// <summary>
        /// Builds the same INSERT that Insert sends, but ends it with ';' and returns the text so
        /// that AddCardAuthorize can batch several of them. Each call takes its own timestamp, so
        /// rows built one after another may carry slightly different times.
        /// </summary>
        public string GetInsertSql()
        {
            string strSQL = string.Empty;
            DateTime curCreateDateTime = DateTime.Now;
            // As in Insert, AuthorizeParams must be set before this is called.
            byte[] dataBytes = AuthorizeParams.Write();
            switch (DBServiceHelper.CurrentDBType)
            {
                case DataBaseType.SqlServer:
                default:
                    strSQL = string.Format(@"
                INSERT INTO [CardAuthorize]
                           ([ID]
                           ,[ServiceID]
                           ,[DeviceID]
                           ,[DeviceTypeID]
                           ,[DoorID]
                           ,[DoorTypeID]
                           ,[SDID]
                           ,[PersonnelID]
                           ,[PersonnelName]
                           ,[CardID]
                           ,[CardNo]
                           ,[Password]
                           ,[CreateDateTime]
                           ,[ModifyDateTime]
                           ,[Data])
                     VALUES
                           ({0}
                           ,{1}
                           ,{2}
                           ,{3}
                           ,{4}
                           ,{5}
                           ,{6}
                           ,{7}
                           ,'{8}'
                           ,{9}
                           ,'{10}'
                           ,'{11}'
                           ,'{12}'
                           ,'{13}'
                           ,0x{14});"
                           , this.ID
                           , this.ServiceID
                           , this.DeviceGuid.ID
                           , (int)this.DeviceGuid.TypeID
                           , this.DoorGuid.ID
                           , (int)this.DoorGuid.TypeID
                           , this.SDID
                           , this.PersonnelID
                           , EscapeSqlText(this.PersonnelName, false)
                           , this.CardID
                           , this.CardNo
                           , EncryptDecryptHelper.Encrypt(this.Password.ToString())
                           , curCreateDateTime.ToString("yyyy-MM-dd HH:mm:ss")
                           , curCreateDateTime.ToString("yyyy-MM-dd HH:mm:ss")
                           , BitConverter.ToString(dataBytes).Replace("-", "")
                           );
                    break;
                case DataBaseType.MySql:
                    strSQL = string.Format(@"
                INSERT INTO `CardAuthorize`
                           (`ID`
                           ,`ServiceID`
                           ,`DeviceID`
                           ,`DeviceTypeID`
                           ,`DoorID`
                           ,`DoorTypeID`
                           ,`SDID`
                           ,`PersonnelID`
                           ,`PersonnelName`
                           ,`CardID`
                           ,`CardNo`
                           ,`Password`
                           ,`CreateDateTime`
                           ,`ModifyDateTime`
                           ,`Data`)
                     VALUES
                           ({0}
                           ,{1}
                           ,{2}
                           ,{3}
                           ,{4}
                           ,{5}
                           ,{6}
                           ,{7}
                           ,'{8}'
                           ,{9}
                           ,'{10}'
                           ,'{11}'
                           ,'{12}'
                           ,'{13}'
                           ,0x{14});"
                           , this.ID
                           , this.ServiceID
                           , this.DeviceGuid.ID
                           , (int)this.DeviceGuid.TypeID
                           , this.DoorGuid.ID
                           , (int)this.DoorGuid.TypeID
                           , this.SDID
                           , this.PersonnelID
                           , EscapeSqlText(this.PersonnelName, true)
                           , this.CardID
                           , this.CardNo
                           , EncryptDecryptHelper.Encrypt(this.Password.ToString())
                           , curCreateDateTime.ToString("yyyy-MM-dd HH:mm:ss")
                           , curCreateDateTime.ToString("yyyy-MM-dd HH:mm:ss")
                           , BitConverter.ToString(dataBytes).Replace("-", "")
                           );
                    // The MySQL text follows the same argument order as the SQL Server form, which
                    // lets the list-based AddCardAuthorize trim its ';' and append further value
                    // tuples.
                    break;
            }

            return strSQL;
        }


        /// <summary>
        /// Returns only a value tuple with a leading comma, for appending after the first row of a
        /// MySQL multi-row INSERT. Its value order must match the column list in GetInsertSql, and
        /// it always uses MySQL escaping whatever the configured database type.
        /// </summary>
        public string GetInsertSqlToMySql()
        {
            string strSQL = string.Empty;
            DateTime curCreateDateTime = DateTime.Now;
            byte[] dataBytes = AuthorizeParams.Write();
            // The leading comma separates this tuple from the one before it, so this fragment is
            // never valid as the first row of a statement.
            strSQL = string.Format(@"
                           ,({0}
                           ,{1}
                           ,{2}
                           ,{3}
                           ,{4}
                           ,{5}
                           ,{6}
                           ,{7}
                           ,'{8}'
                           ,{9}
                           ,'{10}'
                           ,'{11}'
                           ,'{12}'
                           ,'{13}'
                           ,0x{14})"
                           , this.ID
                           , this.ServiceID
                           , this.DeviceGuid.ID
                           , (int)this.DeviceGuid.TypeID
                           , this.DoorGuid.ID
                           , (int)this.DoorGuid.TypeID
                           , this.SDID
                           , this.PersonnelID
                           , EscapeSqlText(this.PersonnelName, true)
                           , this.CardID
                           , this.CardNo
                           , EncryptDecryptHelper.Encrypt(this.Password.ToString())
                           , curCreateDateTime.ToString("yyyy-MM-dd HH:mm:ss")
                           , curCreateDateTime.ToString("yyyy-MM-dd HH:mm:ss")
                           , BitConverter.ToString(dataBytes).Replace("-", "")
                           );
            return strSQL;
        }

        /// <summary>
        /// 转义SQL字符串字面量中的文本
        /// </summary>
        private static string EscapeSqlText(string value, bool isMySql)
        {
            // Null passes through unchanged, and string.Format renders it as nothing, so a null
            // name is stored as an empty string between the quotes.
            if (value == null)
            {
                return null;
            }
            // Doubling each single quote keeps it inside the quoted literal: "it's" becomes
            // "it''s".
            string escaped = value.Replace("'", "''");
            // MySQL also treats a backslash as an escape character inside literals, so backslashes
            // are doubled there: "a\b" becomes "a\\b". Doubling quotes adds no backslashes, so the
            // order of the two replacements does not change the result.
            return isMySql ? escaped.Replace("\\", "\\\\") : escaped;
        }
    }
}
