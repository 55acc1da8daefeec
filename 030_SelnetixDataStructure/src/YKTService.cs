/*
 * Describes a service record with contact and location details, kept both as a serialized blob and
 * as a row in the YKTService table. WriteRestData and ReadRestData append and read its fields
 * after the data handled by the base class. FillObject copies a DataRow's columns into the
 * properties. GetServiceByServiceGuid queries by GUID and builds an instance through FillObject,
 * while Insert upserts by ID, Update rewrites columns by ID and Delete removes the row. String
 * values pass through EscapeSqlText before being placed between quotes in the SQL text, and
 * database results arrive through callbacks.
 */
using System;
using System.Linq;
using System.Data;
using System.IO;
using Selnetix.Comm;
using Selnetix.Comm.Helper;

using Selnetix.DataBase;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// 一卡通服务
    /// </summary>
    [Serializable]
    public class YKTService : BaseService
    {

        /// <summary>
        /// Identifies this type as YKTService rather than the generic Service of the base class.
        /// </summary>
        public override ObjectType ObjectType
        {
            get { return ObjectType.YKTService; }
        }

        /// <summary>
        /// A plain auto-property with no change notification, unlike the other fields; it is
        /// serialized last and stored in the ParentID column.
        /// </summary>
        public int ParentID { get; set; }
        /// <summary>
        /// 服务GUID
        /// </summary>
        private String m_ServiceGuid;
        /// <summary>
        /// Each setter raises OnPropertyChanged with the property name, even when the new value
        /// equals the old one.
        /// </summary>
        public String ServiceGuid
        {
            get { return m_ServiceGuid; }
            set
            {
                m_ServiceGuid = value;
                OnPropertyChanged("ServiceGuid");
            }
        } 

        /// <summary>
        /// 联系人姓名
        /// </summary>
        private String m_PersonName;
        public String PersonName
        {
            get { return m_PersonName; }
            set
            {
                m_PersonName = value;
                OnPropertyChanged("PersonName");
            }
        } 
        
        /// <summary>
        /// 联系电话
        /// </summary>
        private String m_Phone;
        public String Phone
        {
            get { return m_Phone; }
            set
            {
                m_Phone = value;
                OnPropertyChanged("Phone");
            }
        } 
        
        /// <summary>
        /// 地区代码
        /// </summary>
        private String m_AddressCode;
        public String AddressCode
        {
            get { return m_AddressCode; }
            set
            {
                m_AddressCode = value;
                OnPropertyChanged("AddressCode");
            }
        } 
        
        /// <summary>
        /// 地址
        /// </summary>
        private String m_Address;
        public String Address
        {
            get { return m_Address; }
            set
            {
                m_Address = value;
                OnPropertyChanged("Address");
            }
        } 

        /// <summary>
        /// Makes a string usable inside single quotes: quotes are always doubled, and on MySql
        /// backslashes are doubled too, because MySql reads them as escape characters in string
        /// literals. For example, it's becomes it''s, and on MySql a\b becomes a\\b.
        /// </summary>
        private static String EscapeSqlText(String value)
        {
            // Null stays null, and String.Format renders it as nothing, so the SQL receives an
            // empty literal ''.
            if (value == null) return null;
            if (DBServiceHelper.CurrentDBType == DataBaseType.MySql)
                value = value.Replace("\\", "\\\\");
            return value.Replace("'", "''");
        }

        /// <summary>
        /// Field order here must match ReadRestData exactly; ParentID goes last so it can be read
        /// conditionally.
        /// </summary>
        protected override void WriteRestData(Stream stream)
        {
            //ServiceGuid
            BaseParseUtility.WriteObject(stream, ServiceGuid); 
            //PersonName
            BaseParseUtility.WriteObject(stream, PersonName); 
            //Phone
            BaseParseUtility.WriteObject(stream, Phone); 
            //AddressCode
            BaseParseUtility.WriteObject(stream, AddressCode); 
            //Address
            BaseParseUtility.WriteObject(stream, Address); 
            //ParentID
            BaseParseUtility.WriteObject(stream, ParentID); 
        }

        protected override void ReadRestData(byte[] fullData, ref int offSet)
        {
            //ServiceGuid
            ServiceGuid = BaseParseUtility.ReadString(fullData, ref offSet); 
            //PersonName
            PersonName = BaseParseUtility.ReadString(fullData, ref offSet); 
            //Phone
            Phone = BaseParseUtility.ReadString(fullData, ref offSet); 
            //AddressCode
            AddressCode = BaseParseUtility.ReadString(fullData, ref offSet); 
            //Address
            Address = BaseParseUtility.ReadString(fullData, ref offSet); 
            // ParentID is read only when bytes remain, so a blob ending after Address still loads
            // and ParentID keeps its current value.
            if (fullData.Length > offSet)
            {
                ParentID = BaseParseUtility.ReadInt32(fullData, ref offSet);
            }
        }

        /// <summary>
        /// Copies columns by name; a missing column or failed conversion is caught and reported as
        /// false with the message, while properties assigned before the failure keep their new
        /// values.
        /// </summary>
        public override void FillObject(DataRow dataRow, Action<bool, string> resultAction)       
           
        {
            // With a null row the method returns without invoking resultAction, so a caller
            // waiting on the callback gets no answer.
            if (dataRow == null) return;
            try
            {
                ID = DBHelper.GetData<int>(dataRow["ID"]);            
                Name = DBHelper.GetData<string>(dataRow["Name"]);
                ServiceGuid = DBHelper.GetData<string>(dataRow["ServiceGuid"]);
                PersonName = DBHelper.GetData<string>(dataRow["PersonName"]);
                Phone = DBHelper.GetData<string>(dataRow["Phone"]);
                AddressCode = DBHelper.GetData<string>(dataRow["AddressCode"]);
                Address = DBHelper.GetData<string>(dataRow["Address"]);
                ParentID = DBHelper.GetData<int>(dataRow["ParentID"]);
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
        /// Reports (false, null) on query error and (true, null) when nothing matches; otherwise it
        /// passes FillObject's flag with the built service, using only the first matching row.
        /// </summary>
        public static void GetServiceByServiceGuid(String serviceGuid,Action<bool,YKTService>resultAction)
        {
            String sql = String.Format("select * from YKTService where ServiceGuid = '{0}'", EscapeSqlText(serviceGuid));
            DBServiceHelper.DBService.ExcuteSqlQuery(sql, (dataTable, exception) =>
            {
                if (exception == null)
                {
                    YKTService service = null;
                    if (dataTable.Rows.Count > 0)
                    {
                        service = new YKTService();
                        // The service is passed on even when FillObject reports failure, so the
                        // caller may receive a partly filled object together with false.
                        service.FillObject(dataTable.Rows[0], (isok, errorStr) =>
                        {
                            if (resultAction != null)
                            {
                                resultAction(isok, service);
                            }
                        });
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
        /// 插入
        /// </summary>
        /// <returns></returns>
        public override void Insert(Action<bool, string>resultAction)
        {
            // Writes the row keyed by this object's ID: an existing row with that ID is updated,
            // otherwise a new row is inserted with the ID given explicitly.
            String sql = String.Empty;
            DataBaseType currentType = DBServiceHelper.CurrentDBType;
            switch (currentType)
            {
                case DataBaseType.SqlServer:
                default:
                // Arguments map as {0} ID, {1} Name, {2} ServiceGuid, {3} PersonName, {4} Phone,
                // {5} Address, {6} AddressCode, {7} ParentID, so Address comes before AddressCode.
                sql = String.Format(@"
 IF EXISTS (SELECT 1 FROM YKTService WHERE ID = {0})
 BEGIN
UPDATE [YKTService]
SET [Name] = '{1}'
,[ServiceGuid] = '{2}'
,[PersonName] = '{3}'
,[Phone] = '{4}'
,[Address] = '{5}'
,[AddressCode] = '{6}'
,[ParentID] = '{7}'
WHERE [ID] = {0}
END
ELSE
BEGIN
INSERT INTO [YKTService]
           ([ID]
           ,[Name]
           ,[ServiceGuid]
           ,[PersonName]
           ,[Phone]
           ,[Address]
           ,[AddressCode]
           ,[ParentID])
     VALUES
           ({0}
           ,'{1}'
           ,'{2}'
           ,'{3}'
           ,'{4}'
           ,'{5}'
           ,'{6}'
           ,{7})
END
", ID, EscapeSqlText(Name), EscapeSqlText(ServiceGuid), EscapeSqlText(PersonName), EscapeSqlText(Phone), EscapeSqlText(Address), EscapeSqlText(AddressCode), ParentID);
                    break;
                case DataBaseType.MySql:
                // The MySql branch counts rows with this ID inside a BEGIN block, inserting when
                // the count is zero and updating otherwise.
                sql = String.Format(@"
BEGIN
    declare num int;
    select count(*) into num from YKTService where ID = {0};
    if(num=0)
        Then
        INSERT INTO `YKTService`
           (`ID`
           ,`Name`
           ,`ServiceGuid`
           ,`PersonName`
           ,`Phone`
           ,`Address`
           ,`AddressCode`
           ,`ParentID`)
     VALUES
           ({0}
           ,'{1}'
           ,'{2}'
           ,'{3}'
           ,'{4}'
           ,'{5}'
           ,'{6}'
           ,{7});
    else
        UPDATE `YKTService`
SET `Name` = '{1}'
,`ServiceGuid` = '{2}'
,`PersonName` = '{3}'
,`Phone` = '{4}'
,`Address` = '{5}'
,`AddressCode` = '{6}'
,`ParentID` = '{7}'
WHERE `ID` = {0}
  end if;
END
", ID, EscapeSqlText(Name), EscapeSqlText(ServiceGuid), EscapeSqlText(PersonName), EscapeSqlText(Phone), EscapeSqlText(Address), EscapeSqlText(AddressCode), ParentID);
                    break;
            }

            // Success depends only on whether an exception occurred; the first callback argument
            // is ignored.
            DBServiceHelper.DBService.ExcuteSqlNonQuery(sql, (erc, ex) =>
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
        /// 更新
        /// </summary>
        /// <returns></returns>
        public override void Update(Action<bool, string> resultAction)
        {
            // Rewrites every column for the row with this ID; when no row has that ID nothing
            // changes, yet the callback still reports success.
            String sql = String.Empty;
            DataBaseType currentType = DBServiceHelper.CurrentDBType;
            switch (currentType)
            {
                case DataBaseType.SqlServer:
                default:
                // Placeholders differ from Insert: {0} to {5} are Name, ServiceGuid, PersonName,
                // Phone, Address and AddressCode, {6} is ID and {7} is ParentID.
                sql = String.Format(@"
UPDATE [YKTService]
   SET [Name] = '{0}'
      ,[ServiceGuid] = '{1}'
      ,[PersonName] = '{2}'
      ,[Phone] = '{3}'
      ,[Address] = '{4}'
      ,[AddressCode] = '{5}'
      ,[ParentID] = '{7}'
 WHERE [ID] = {6}", EscapeSqlText(Name), EscapeSqlText(ServiceGuid), EscapeSqlText(PersonName), EscapeSqlText(Phone), EscapeSqlText(Address), EscapeSqlText(AddressCode), ID, ParentID);
                    break;
                case DataBaseType.MySql:
                sql = String.Format(@"
UPDATE `YKTService`
   SET `Name` = '{0}'
      ,`ServiceGuid` = '{1}'
      ,`PersonName` = '{2}'
      ,`Phone` = '{3}'
      ,`Address` = '{4}'
      ,`AddressCode` = '{5}'
      ,`ParentID` = '{7}'
 WHERE `ID` = {6}", EscapeSqlText(Name), EscapeSqlText(ServiceGuid), EscapeSqlText(PersonName), EscapeSqlText(Phone), EscapeSqlText(Address), EscapeSqlText(AddressCode), ID, ParentID);
                    break;
            }

            DBServiceHelper.DBService.ExcuteSqlNonQuery(sql, (erc, ex) =>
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
        /// 删除
        /// </summary>
        /// <returns></returns>
        public override void Delete(Action<bool,string>resultAction)
        {
            // Removes the row whose ID matches this object, reporting success or the exception
            // message through resultAction.
            String sql = String.Empty;
            switch(DBServiceHelper.CurrentDBType)
            {
                case DataBaseType.SqlServer:
                default:
                    sql = String.Format("DELETE FROM [YKTService] Where [ID] = {0}", ID);
                    break;
                case DataBaseType.MySql:
                    sql = String.Format("DELETE FROM `YKTService` Where `ID` = {0}", ID);
                    break;
            }
            DBServiceHelper.DBService.ExcuteSqlNonQuery(sql, (erc, ex) =>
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
    }
}
