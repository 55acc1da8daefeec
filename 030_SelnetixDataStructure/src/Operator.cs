/*
 * Models an operator account and its two privileged variants, covering binary serialization,
 * loading from DataRow results, and SQL insert, update and delete against the Operator table.
 * Static lookups either build an Operator directly from the row or resolve it through the
 * BaseObjectManager cache registered for the row's TypeID, answering through a callback with a
 * success flag. Text values pass through EscapeSqlText, and the password through
 * EncryptDecryptHelper, before being formatted into SQL; loaded passwords are decrypted back. SQL
 * Server and Access share bracket-quoted statements while MySQL uses backticks, and the subclasses
 * differ mainly in the ObjectType they report.
 */
using System;
using System.Linq;
using System.IO;
using System.Data;
using Selnetix.Comm.Helper;
using Selnetix.Comm;
using Selnetix.DataBase;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// 操作员类
    /// </summary>
    [Serializable]
    public class Operator : BaseObject
    {
        /// <summary>
        /// Sets the portrait to a one-byte array, matching the field initializer, so a new operator
        /// never carries a null buffer into BitConverter.ToString during Insert or Update.
        /// </summary>
        public Operator()
        {
            this.HeadPortraitBuff = new byte[1];
        }

        /// <summary>
        /// Starts as an empty string rather than null, so a fresh operator holds an empty password.
        /// </summary>
        private string m_Password = string.Empty;
        public override ObjectType ObjectType
        {
            get
            {
                return ObjectType.Operator;
            }
        }

        /// <summary>
        /// 密码
        /// </summary>
        public string Password
        {
            get 
            {
                return this.m_Password;
            }
            set 
            {
                this.m_Password = value;
            }
        }

        /// <summary>
        /// 电话
        /// </summary>
        public string Phone { get; set; }

        /// <summary>
        /// 密保问题
        /// </summary>
        public PwdQuestion Question { get; set; }

        /// <summary>
        /// 密保答案
        /// </summary>
        public string PwdAnswer { get; set; }

        /// <summary>
        /// 家庭住址
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// 身份证编号
        /// </summary>
        public string IDCardNo { get; set; }

        /// <summary>
        /// 部门
        /// </summary>
        public string Department { get; set; }

        /// <summary>
        /// 岗位
        /// </summary>
        public string Job { get; set; }

        /// <summary>
        /// Default one-byte buffer; FillObject and ConvertDataRow replace it with whatever the
        /// Photo column returns.
        /// </summary>
        private byte[] m_HeadPortraitBuff = new byte[1];
        /// <summary>
        /// 头像二进制数组
        /// </summary>
        public byte[] HeadPortraitBuff 
        {
            get
            {
                return this.m_HeadPortraitBuff;
            }
            set
            {
                this.m_HeadPortraitBuff = value;
            }
        }

        /// <summary>
        /// 绑定的权限ID
        /// </summary>
        public int BindPrivilegeID { get; set; }

        /// <summary>
        /// True only when the runtime type's ObjectType is Administrator; a plain Operator and a
        /// SuperAdministrator both return false here.
        /// </summary>
        public bool IsAdmin
        {
            get 
            {
                return this.ObjectType == Selnetix.DataStructure.ObjectType.Administrator;
            }
        }

        /// <summary>
        /// True only for SuperAdministrator instances, whose ObjectType override returns
        /// SuperAdministrator.
        /// </summary>
        public bool IsSuperAdmin
        {
            get
            {
                return this.ObjectType == Selnetix.DataStructure.ObjectType.SuperAdministrator;
            }
        }

        #region 静态方法
        /// <summary>
        /// Reads all columns of operators whose ServiceID equals the given service's ID and builds
        /// the result with ConvertDataRow, bypassing the object cache, so the result is always a
        /// plain Operator. The callback gets (true, entity) on a hit, (true, null) when no row
        /// matches and (false, null) on a query error.
        /// </summary>
        public static void GetOperatorByServiceID(YKTService serviceID, Action<bool, Operator> resultAction)
        {
            string sql = string.Format("select * from Operator where ServiceID = {0}", serviceID.ID);
            DBServiceHelper.DBService.ExcuteSqlQuery(sql
                , (dataTable, exception) =>
                {
                    if (null == exception)
                    {
                        if (dataTable.Rows.Count > 0)
                        {
                            // Only the first row is used, even if several operators share the
                            // service ID.
                            Operator entity = ConvertDataRow(dataTable.Rows[0]);
                            if (resultAction != null)
                            {
                                resultAction(true, entity);
                            }
                        }
                        else
                        {
                            if (resultAction != null)
                            {
                                resultAction(true, null);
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
        /// Finds the first operator with exactly this Name and resolves it through the manager
        /// registered for its stored TypeID, so a SuperAdministrator or Administrator comes back as
        /// its own subclass. It returns the cache's flag and entity on a hit and (true, null) when
        /// no row matches. It returns (false, null) on a query error or when no manager exists for
        /// that type.
        /// </summary>
        public static void GetOperatorByFullName(string operatorName, Action<bool, Operator> resultAction)
        {
            // The name is escaped before being placed inside single quotes; TypeID, ID and
            // ServiceID come back in that column order.
            string sql = string.Format("select TypeID,ID,ServiceID from Operator where Name = '{0}'", EscapeSqlText(operatorName));
            DBServiceHelper.DBService.ExcuteSqlQuery(sql
                , (dataTable, exception) =>
                {
                    if (null == exception)
                    {
                        if (dataTable.Rows.Count > 0)
                        {
                            // Column 0 is TypeID and column 1 is ID, matching the order of the
                            // select list.
                            ObjectType typeID = (ObjectType)DBHelper.GetData<Int32>(dataTable.Rows[0][0]);
                            Int32 id = DBHelper.GetData<Int32>(dataTable.Rows[0][1]);
                            int serviceID = DBHelper.GetData<Int32>(dataTable.Rows[0][2]);
                            BaseObjectManager manager;
                            if (BaseObjectManager.TryGetInstanceManager(typeID, out manager))
                            {
                                // The manager's result flag is forwarded as is; an object that is
                                // not an Operator becomes null through the as cast.
                                manager.TryGetCacheItem(typeID, id, (result, operatorObj) =>
                                    {
                                        if (resultAction != null)
                                        {
                                            resultAction(result, operatorObj as Operator);
                                        }
                                    });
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
                                resultAction(true, null);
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
        /// Confirms that a row with this TypeID and ID exists, then loads the object from that
        /// type's cached manager rather than from the row. Callback outcomes match
        /// GetOperatorByFullName.
        /// </summary>
        public static void GetOperatorByIdentity(IdentityGUID identity, Action<bool, Operator> resultAction)
        {
            string sql = string.Format("select TypeID,ID from Operator where TypeID = {0} and ID = {1}", (int)identity.TypeID, identity.ID);
            DBServiceHelper.DBService.ExcuteSqlQuery(sql
                , (dataTable, exception) =>
                {
                    if (null == exception)
                    {
                        if (dataTable.Rows.Count > 0)
                        {
                            ObjectType typeID = (ObjectType)DBHelper.GetData<Int32>(dataTable.Rows[0][0]);
                            Int32 id = DBHelper.GetData<Int32>(dataTable.Rows[0][1]);
                            BaseObjectManager manager;
                            if (BaseObjectManager.TryGetInstanceManager(typeID, out manager))
                            {
                                manager.TryGetCacheItem(typeID, id, (result, operatorObj) =>
                                {
                                    if (resultAction != null)
                                    {
                                        resultAction(result, operatorObj as Operator);
                                    }
                                });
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
                                resultAction(true, null);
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
        /// Removes rows by TypeID and ID only, without the ServiceID filter that the instance
        /// Delete applies, so every row sharing that identity is removed regardless of service. The
        /// callback receives (true, empty string) or (false, exception message). For a database
        /// type outside the three handled, the statement stays null.
        /// </summary>
        public static void DeleteOperator(IdentityGUID identity, Action<bool, string> resultAction)
        {
            string deleteOperator = null;
            switch (DBServiceHelper.CurrentDBType)
            {
                case DataBaseType.SqlServer:
                case DataBaseType.Access:
                    {
                        deleteOperator = string.Format("delete from Operator where [TypeID] = {0} and [ID] = {1}", (int)identity.TypeID, identity.ID);
                    }
                    break;
                case DataBaseType.MySql:
                    {
                        deleteOperator = string.Format("delete from Operator where `TypeID` = {0} and `ID` = {1}", (int)identity.TypeID, identity.ID);
                    }
                    break;
            }

            DBServiceHelper.DBService.ExcuteSqlNonQuery(deleteOperator
                , (erc, ex) =>
                {
                    if (resultAction != null)
                    {
                        if (null == ex)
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
        /// 转义SQL字符串值
        /// </summary>
        private static string EscapeSqlText(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            if (DBServiceHelper.CurrentDBType == DataBaseType.MySql)
            {
                value = value.Replace("\\", "\\\\");
            }
            return value.Replace("'", "''");
        }
        #endregion 静态方法
        /// <summary>
        /// Field order here is the serialized layout, and ReadRestData must read in the same order.
        /// The layout is two strings, Question as an Int32, five more strings, BindPrivilegeID as
        /// an Int32, and the portrait bytes last. Nothing from the base class is written by this
        /// override.
        /// </summary>
        protected override void WriteRestData(Stream stream)
        {
            BaseParseUtility.WriteObject(stream, this.Password);
            BaseParseUtility.WriteObject(stream, this.Phone);
            BaseParseUtility.WriteObject(stream, (int)this.Question);
            BaseParseUtility.WriteObject(stream, this.PwdAnswer);
            BaseParseUtility.WriteObject(stream, this.Address);
            BaseParseUtility.WriteObject(stream, this.IDCardNo);
            BaseParseUtility.WriteObject(stream, this.Department);
            BaseParseUtility.WriteObject(stream, this.Job);
            BaseParseUtility.WriteObject(stream, this.BindPrivilegeID);
            BaseParseUtility.WriteByteArray(stream, this.HeadPortraitBuff);
        }

        /// <summary>
        /// Mirrors WriteRestData step for step; offSet advances past each value, so adding or
        /// reordering a field requires the same change on both sides.
        /// </summary>
        protected override void ReadRestData(byte[] fullData, ref int offSet)
        {
            this.Password = BaseParseUtility.ReadString(fullData, ref offSet);
            this.Phone = BaseParseUtility.ReadString(fullData, ref offSet);
            this.Question = (PwdQuestion)BaseParseUtility.ReadInt32(fullData, ref offSet);
            this.PwdAnswer = BaseParseUtility.ReadString(fullData, ref offSet);
            this.Address = BaseParseUtility.ReadString(fullData, ref offSet);
            this.IDCardNo = BaseParseUtility.ReadString(fullData, ref offSet);
            this.Department = BaseParseUtility.ReadString(fullData, ref offSet);
            this.Job = BaseParseUtility.ReadString(fullData, ref offSet);
            this.BindPrivilegeID = BaseParseUtility.ReadInt32(fullData, ref offSet);
            this.HeadPortraitBuff = BaseParseUtility.ReadByteArray(fullData, ref offSet);
        }
        /// <summary>
        /// Fills this instance from a row of the Operator table by column name. A null row returns
        /// immediately without invoking the callback. Any failure, such as a missing column or a
        /// conversion error in DBHelper.GetData, is caught and reported as (false, message),
        /// leaving fields assigned before the failure in place. TypeID is not read from the row.
        /// </summary>
        public override void FillObject(DataRow dataRow, Action<bool, string> resultAction)
        {
            if (dataRow == null)
            {
                return;
            }

            try
            {
                this.ID = DBHelper.GetData<Int32>(dataRow["ID"]);
                this.ServiceID = DBHelper.GetData<Int32>(dataRow["ServiceID"]);
                this.Name = DBHelper.GetData<string>(dataRow["Name"]);
                this.Password = DBHelper.GetData<string>(dataRow["Password"]);
                // The column holds the encrypted form written by Insert and Update, so it is
                // decrypted right after loading.
                this.Password = EncryptDecryptHelper.Decrypt(this.Password);
                this.Phone = DBHelper.GetData<string>(dataRow["Phone"]);
                // Question is converted straight to the PwdQuestion enum by DBHelper.GetData,
                // while serialization stores it as an Int32.
                this.Question = DBHelper.GetData<PwdQuestion>(dataRow["Question"]);
                this.PwdAnswer = DBHelper.GetData<string>(dataRow["PwdAnswer"]);
                this.Address = DBHelper.GetData<string>(dataRow["Address"]);
                // The column is looked up as IDCardNO; DataRow name lookup falls back to a
                // case-insensitive match, so it finds the IDCardNo column used by Insert.
                this.IDCardNo = DBHelper.GetData<string>(dataRow["IDCardNO"]);
                this.Department = DBHelper.GetData<string>(dataRow["Department"]);
                this.Job = DBHelper.GetData<string>(dataRow["Job"]);
                this.CreateDateTime = DBHelper.GetData<DateTime>(dataRow["CreateDateTime"]);
                this.ModifyDateTime = DBHelper.GetData<DateTime>(dataRow["ModifyDateTime"]);
                this.Remark = DBHelper.GetData<string>(dataRow["Remark"]);
                // PrivilegeID in the table maps to BindPrivilegeID, and Photo maps to
                // HeadPortraitBuff.
                this.BindPrivilegeID = DBHelper.GetData<Int32>(dataRow["PrivilegeID"]);
                this.HeadPortraitBuff = DBHelper.GetData<byte[]>(dataRow["Photo"]);

                if (resultAction != null)
                {
                    resultAction(true, string.Empty);
                }
            }
            catch (Exception exception)
            {
                if (resultAction != null)
                {
                    resultAction(false, exception.Message);
                }
            }
        }

        /// <summary>
        /// Uses the same column mapping as FillObject, but always creates a plain Operator whatever
        /// TypeID the row holds. It has no try/catch, so a missing column or bad value throws to
        /// the caller. A null row throws on the first column access.
        /// </summary>
        public static Operator ConvertDataRow(DataRow dataRow)
        {
            Operator entity = new Operator();
            entity.ID = DBHelper.GetData<Int32>(dataRow["ID"]);
            entity.ServiceID = DBHelper.GetData<Int32>(dataRow["ServiceID"]);
            entity.Name = DBHelper.GetData<string>(dataRow["Name"]);
            entity.Password = DBHelper.GetData<string>(dataRow["Password"]);
            entity.Password = EncryptDecryptHelper.Decrypt(entity.Password);
            entity.Phone = DBHelper.GetData<string>(dataRow["Phone"]);
            entity.Question = DBHelper.GetData<PwdQuestion>(dataRow["Question"]);
            entity.PwdAnswer = DBHelper.GetData<string>(dataRow["PwdAnswer"]);
            entity.Address = DBHelper.GetData<string>(dataRow["Address"]);
            entity.IDCardNo = DBHelper.GetData<string>(dataRow["IDCardNO"]);
            entity.Department = DBHelper.GetData<string>(dataRow["Department"]);
            entity.Job = DBHelper.GetData<string>(dataRow["Job"]);
            entity.CreateDateTime = DBHelper.GetData<DateTime>(dataRow["CreateDateTime"]);
            entity.ModifyDateTime = DBHelper.GetData<DateTime>(dataRow["ModifyDateTime"]);
            entity.Remark = DBHelper.GetData<string>(dataRow["Remark"]);
            entity.BindPrivilegeID = DBHelper.GetData<Int32>(dataRow["PrivilegeID"]);
            entity.HeadPortraitBuff = DBHelper.GetData<byte[]>(dataRow["Photo"]);

            return entity;
        }

        #region DB操作
        /// <summary>
        /// Writes this operator as a new row with its ID, TypeID and ServiceID; CreateDateTime and
        /// ModifyDateTime receive the same local timestamp. The password is encrypted and then
        /// escaped, and the portrait is inlined as a hex literal. For example, bytes 0x0A, 0xFF
        /// give BitConverter text 0A-FF, which becomes 0AFF with dashes removed and the literal
        /// 0x0AFF. A null portrait makes BitConverter.ToString throw before any SQL runs.
        /// </summary>
        public override void Insert(Action<bool, string> resultAction)
        {
            string insertSql = string.Empty;
            // Captured once so both timestamp columns get identical values, formatted as
            // yyyy-MM-dd HH:mm:ss.
            DateTime insertTime = DateTime.Now;
            DataBaseType dataBaseType = DBServiceHelper.CurrentDBType;
            switch (dataBaseType)
            {
                case DataBaseType.SqlServer:
                case DataBaseType.Access:
                    {
                        // Text values sit inside single quotes while numbers are inlined bare;
                        // Question is written as its integer value.
                        insertSql = string.Format(@"
INSERT INTO [Operator]
           ([ID]
           ,[TypeID]
           ,[Name]
           ,[Password]
           ,[Phone]
           ,[Question]
           ,[PwdAnswer]
           ,[IDCardNo]
           ,[Address]
           ,[Department]
           ,[Job]
           ,[Photo]
           ,[PrivilegeID]
           ,[Remark]
           ,[CreateDateTime]
           ,[ModifyDateTime]
           ,[ServiceID])
     VALUES
           ({0}
           ,{1}
           ,'{2}'
           ,'{3}'
           ,'{4}'
           ,{5}
           ,'{6}'
           ,'{7}'
           ,'{8}'
           ,'{9}'
           ,'{10}'
           ,0x{11}
           ,{12}
           ,'{13}'
           ,'{14}'
           ,'{15}'
            ,{16})"
                            , this.ID
                            , this.TypeID
                            , EscapeSqlText(this.Name)
                            , EscapeSqlText(EncryptDecryptHelper.Encrypt(this.Password))
                            , EscapeSqlText(this.Phone)
                            , (int)this.Question
                            , EscapeSqlText(this.PwdAnswer)
                            , EscapeSqlText(this.IDCardNo)
                            , EscapeSqlText(this.Address)
                            , EscapeSqlText(this.Department)
                            , EscapeSqlText(this.Job)
                            , BitConverter.ToString(this.HeadPortraitBuff).Replace("-", "")
                            , this.BindPrivilegeID
                            , EscapeSqlText(this.Remark)
                            , insertTime.ToString("yyyy-MM-dd HH:mm:ss")
                            , insertTime.ToString("yyyy-MM-dd HH:mm:ss")
                            , this.ServiceID);
                    }
                    break;
                case DataBaseType.MySql:
                    {
                        // An empty portrait would produce a bare 0x with no hex digits, so on
                        // MySQL it is replaced by a single zero byte before formatting. This also
                        // changes the object's own HeadPortraitBuff.
                        if (this.HeadPortraitBuff != null && this.HeadPortraitBuff.Length == 0)
                        {
                            this.HeadPortraitBuff = new byte[1];
                        }
                        insertSql = string.Format(@"
INSERT INTO `Operator`
           (`ID`
           ,`TypeID`
           ,`Name`
           ,`Password`
           ,`Phone`
           ,`Question`
           ,`PwdAnswer`
           ,`IDCardNo`
           ,`Address`
           ,`Department`
           ,`Job`
           ,`Photo`
           ,`PrivilegeID`
           ,`Remark`
           ,`CreateDateTime`
           ,`ModifyDateTime`
            ,`ServiceID`)
     VALUES
           ({0}
           ,{1}
           ,'{2}'
           ,'{3}'
           ,'{4}'
           ,{5}
           ,'{6}'
           ,'{7}'
           ,'{8}'
           ,'{9}'
           ,'{10}'
           ,0x{11}
           ,{12}
           ,'{13}'
           ,'{14}'
           ,'{15}'
           ,{16})"
                        , this.ID
                        , this.TypeID
                        , EscapeSqlText(this.Name)
                        , EscapeSqlText(EncryptDecryptHelper.Encrypt(this.Password))
                        , EscapeSqlText(this.Phone)
                        , (int)this.Question
                        , EscapeSqlText(this.PwdAnswer)
                        , EscapeSqlText(this.IDCardNo)
                        , EscapeSqlText(this.Address)
                        , EscapeSqlText(this.Department)
                        , EscapeSqlText(this.Job)
                        , BitConverter.ToString(this.HeadPortraitBuff).Replace("-", "")
                        , this.BindPrivilegeID
                        , EscapeSqlText(this.Remark)
                        , insertTime.ToString("yyyy-MM-dd HH:mm:ss")
                        , insertTime.ToString("yyyy-MM-dd HH:mm:ss")
                        , this.ServiceID);
                    }
                    break;
            }

            // Success is reported whenever no exception occurs; the affected-row count erc is not
            // examined.
            DBServiceHelper.DBService.ExcuteSqlNonQuery(insertSql
                , (erc, ex) =>
                {
                    if (resultAction != null)
                    {
                        if (null == ex)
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
        /// Rewrites every editable column of the row matched by ID, TypeID and ServiceID, setting
        /// ModifyDateTime to now and leaving CreateDateTime unchanged. The portrait and password
        /// are encoded as in Insert. When no row matches, the statement still completes without an
        /// exception, so the callback reports (true, empty string).
        /// </summary>
        public override void Update(Action<bool, string> resultAction)
        {
            string updateSql = string.Empty;
            DateTime updateTime = DateTime.Now;
            DataBaseType dataBaseType = DBServiceHelper.CurrentDBType;
            switch (dataBaseType)
            {
                case DataBaseType.SqlServer:
                case DataBaseType.Access:
                    {
                        // Placeholders 13 to 15 form the WHERE key, so the arguments fill the SET
                        // columns first and the identity last.
                        updateSql = string.Format(@"
UPDATE [Operator]
   SET 
       [Name] = '{0}'
      ,[Password] = '{1}'
      ,[Phone] = '{2}'
      ,[Question] = {3}
      ,[PwdAnswer] = '{4}'
      ,[IDCardNo] = '{5}'
      ,[Address] = '{6}'
      ,[Department] = '{7}'
      ,[Job] = '{8}'
      ,[Photo] = 0x{9}
      ,[PrivilegeID] = {10}
      ,[Remark] = '{11}'
      ,[ModifyDateTime] = '{12}'
 WHERE [ID] = {13} AND [TypeID] = {14} AND [ServiceID] = {15}"
                            , EscapeSqlText(this.Name)
                            , EscapeSqlText(EncryptDecryptHelper.Encrypt(this.Password))
                            , EscapeSqlText(this.Phone)
                            , (int)this.Question
                            , EscapeSqlText(this.PwdAnswer)
                            , EscapeSqlText(this.IDCardNo)
                            , EscapeSqlText(this.Address)
                            , EscapeSqlText(this.Department)
                            , EscapeSqlText(this.Job)
                            , BitConverter.ToString(this.HeadPortraitBuff).Replace("-", "")
                            , this.BindPrivilegeID
                            , EscapeSqlText(this.Remark)
                            , updateTime.ToString("yyyy-MM-dd HH:mm:ss")
                            , this.ID
                            , this.TypeID
                            , this.ServiceID);
                    }
                    break;
                case DataBaseType.MySql:
                    {
                        // Same empty-portrait substitution as in Insert, applied before the hex
                        // literal is built.
                        if (this.HeadPortraitBuff != null && this.HeadPortraitBuff.Length == 0)
                        {
                            this.HeadPortraitBuff = new byte[1];
                        }
                        updateSql = string.Format(@"
UPDATE `Operator`
   SET 
       `Name` = '{0}'
      ,`Password` = '{1}'
      ,`Phone` = '{2}'
      ,`Question` = {3}
      ,`PwdAnswer` = '{4}'
      ,`IDCardNo` = '{5}'
      ,`Address` = '{6}'
      ,`Department` = '{7}'
      ,`Job` = '{8}'
      ,`Photo` = 0x{9}
      ,`PrivilegeID` = {10}
      ,`Remark` = '{11}'
      ,`ModifyDateTime` = '{12}'
 WHERE `ID` = {13} AND `TypeID` = {14} AND `ServiceID` = {15}"
                           , EscapeSqlText(this.Name)
                           , EscapeSqlText(EncryptDecryptHelper.Encrypt(this.Password))
                           , EscapeSqlText(this.Phone)
                           , (int)this.Question
                           , EscapeSqlText(this.PwdAnswer)
                           , EscapeSqlText(this.IDCardNo)
                           , EscapeSqlText(this.Address)
                           , EscapeSqlText(this.Department)
                           , EscapeSqlText(this.Job)
                           , BitConverter.ToString(this.HeadPortraitBuff).Replace("-", "")
                           , this.BindPrivilegeID
                           , EscapeSqlText(this.Remark)
                           , updateTime.ToString("yyyy-MM-dd HH:mm:ss")
                           , this.ID
                           , this.TypeID
                           , this.ServiceID);
                    }
                    break;
            }

            DBServiceHelper.DBService.ExcuteSqlNonQuery(updateSql
                , (erc, ex) =>
                {
                    if (resultAction != null)
                    {
                        if (null == ex)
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
        /// Deletes only the row whose ID, TypeID and ServiceID all match this instance, and reports
        /// (true, empty string) or (false, exception message).
        /// </summary>
        public override void Delete(Action<bool, string> resultAction)
        {
            string deleteSql = string.Empty;
            switch (DBServiceHelper.CurrentDBType)
            {
                case DataBaseType.SqlServer:
                case DataBaseType.Access:
                    {
                        deleteSql = string.Format("DELETE FROM [Operator] Where [ID] = {0} AND [TypeID] = {1} AND [ServiceID] = {2}", this.ID, this.TypeID, this.ServiceID);
                    }
                    break;
                case DataBaseType.MySql:
                    {
                        deleteSql = string.Format("DELETE FROM `Operator` Where `ID` = {0} AND `TypeID` = {1} AND `ServiceID` = {2}", this.ID, this.TypeID, this.ServiceID);
                    }
                    break;
            }
            DBServiceHelper.DBService.ExcuteSqlNonQuery(deleteSql
                , (erc, ex) =>
                {
                    if (resultAction != null)
                    {
                        if (null == ex)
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
        #endregion DB操作
    }
    /// <summary>
    /// 超级管理员
    /// </summary>
    [Serializable]
    public class SuperAdministrator : Operator
    {
        //超级管理员用户名
        public const string ADMIN_NAME = "admin";

        //构造函数
        public SuperAdministrator() { }

        /// <summary>
        /// Overriding ObjectType is what makes IsSuperAdmin return true for this class.
        /// </summary>
        public override ObjectType ObjectType
        {
            get
            {
                return ObjectType.SuperAdministrator;
            }
        }

        /// <summary>
        /// Delegates to Operator, so a super administrator serializes with exactly the Operator
        /// field layout.
        /// </summary>
        protected override void WriteRestData(Stream stream)
        {
            base.WriteRestData(stream);
        }

        protected override void ReadRestData(byte[] fullData, ref int offSet)
        {
            base.ReadRestData(fullData, ref offSet);
        }

    }

    /// <summary>
    /// Operator variant whose ObjectType is Administrator, which makes IsAdmin true.
    /// </summary>
    public class Administrator : Operator
    {
        //构造函数
        public Administrator() { }

        public override ObjectType ObjectType
        {
            get
            {
                return ObjectType.Administrator;
            }
        }

        /// <summary>
        /// Both overrides here have empty bodies, so an Administrator writes and reads none of the
        /// Operator fields, and ReadRestData leaves offSet unchanged.
        /// </summary>
        protected override void WriteRestData(Stream stream)
        {
        }

        protected override void ReadRestData(byte[] fullData, ref int offSet)
        {
        }
    }
}
