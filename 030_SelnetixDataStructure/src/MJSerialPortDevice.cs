/*
 * A serial-port communication device that extends Device with a model, COM port, address, serial
 * number and MAC. Its binary form chains onto the base: WriteRestData/ReadRestData add these five
 * fields after whatever the base writes. The full Write output is stored in the SPDevice table's
 * Data column. FillObject first decodes that blob, then overwrites identity, name, device fields
 * and timestamps from their own columns, so the columns win when the two differ. Update and Delete
 * find the row by ID, TypeID and ServiceID together, and every database outcome is reported
 * through a callback.
 */
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.DataBase;
using System;
using System.Data;
using System.IO;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// 通讯设备（如U20，WG302-520，VDP302-520）
    /// </summary>
    [Serializable]
    public class MJSerialPortDevice : Device
    {
        /// <summary>
        /// Tags instances as MJSerialPortDevice; subclasses such as U20C override it with their own
        /// type.
        /// </summary>
        public override ObjectType ObjectType
        {
            get { return ObjectType.MJSerialPortDevice; }
        }
        /// <summary>
        /// Defaults to Door; U20C overrides it to return Unknown.
        /// </summary>
        public virtual ObjectType DoorType
        {
            get { return ObjectType.Door; }
        }
        /// <summary>
        /// 型号
        /// </summary>
        public string Model { get; set; }

        /// <summary>
        /// 串口
        /// </summary>
        public int COM { get; set; }

        /// <summary>
        /// 设备地址
        /// </summary>
        public int Address { get; set; }

        /// <summary>
        /// 设备SN号
        /// </summary>
        public string SerialNumber { get; set; }

        /// <summary>
        /// 设备MAC
        /// </summary>
        public string MAC { get; set; }

        #region 序列化方法重写

        protected override void WriteRestData(Stream stream)
        {
            // The base fields go first so these five follow them; ReadRestData must read Model,
            // COM, Address, SerialNumber and MAC in this same order.
            base.WriteRestData(stream);
            //写入类型
            BaseParseUtility.WriteObject(stream, this.Model);
            //写入串口
            BaseParseUtility.WriteObject(stream, this.COM);
            //写入设备地址
            BaseParseUtility.WriteObject(stream, this.Address);
            //写入SN
            BaseParseUtility.WriteObject(stream, this.SerialNumber);
            //写入MAC
            BaseParseUtility.WriteObject(stream, this.MAC);
        }

        protected override void ReadRestData(byte[] fullData, ref int offSet)
        {
            // The base is read first so offSet already points past the base fields when Model is
            // read.
            base.ReadRestData(fullData, ref offSet);
            //读取类型
            this.Model = BaseParseUtility.ReadString(fullData, ref offSet);
            //读取串口
            this.COM = BaseParseUtility.ReadInt32(fullData, ref offSet);
            //读取设备地址
            this.Address = BaseParseUtility.ReadInt32(fullData, ref offSet);
            //读取SN
            this.SerialNumber = BaseParseUtility.ReadString(fullData, ref offSet);
            //读取MAC
            this.MAC = BaseParseUtility.ReadString(fullData, ref offSet);
        }

        #endregion

        /// <summary>
        /// 从数据填充
        /// </summary>
        /// <param name="dataRow"></param>
        /// <param name="resultAction"></param>
        public override void FillObject(DataRow dataRow, Action<bool, string> resultAction)
        {
            // A null row returns before resultAction is called, so the caller gets no callback at
            // all.
            if (dataRow == null) return;
            try
            {
                int offSet = 0;
                // The "as" cast yields null when the column is DBNull or not a byte array.
                var fulldata = dataRow["Data"] as byte[];
                // Decodes the whole blob from offset 0; the column reads below then overwrite the
                // fields the blob also held.
                Read(fulldata, ref offSet);
                this.ID = DBHelper.GetData<int>(dataRow["ID"]);
                this.ServiceID = DBHelper.GetData<int>(dataRow["ServiceID"]);
                this.Name = DBHelper.GetData<string>(dataRow["Name"]);
                this.Model = DBHelper.GetData<string>(dataRow["Model"]);
                this.COM = DBHelper.GetData<int>(dataRow["COM"]);
                this.Address = DBHelper.GetData<int>(dataRow["Address"]);
                this.SerialNumber = DBHelper.GetData<string>(dataRow["SerialNumber"]);
                this.MAC = DBHelper.GetData<string>(dataRow["MAC"]);
                this.CreateDateTime = DBHelper.GetData<DateTime>(dataRow["CreateDateTime"]);
                this.ModifyDateTime = DBHelper.GetData<DateTime>(dataRow["ModifyDateTime"]);

                // Success is reported only after every column has been read. A missing column or
                // failed conversion jumps to the catch, and the fields assigned before the failure
                // stay on the object.
                if (resultAction != null)
                    resultAction(true, string.Empty);

            }
            catch (Exception exp)
            {
                // Reports failure with the exception's message instead of rethrowing.
                if (resultAction != null)
                    resultAction(false, exp.Message);
            }
        }

        /// <summary>
        /// SQL字符串转义
        /// </summary>
        /// <param name="value"></param>
        /// <param name="mySql"></param>
        /// <returns></returns>
        private static string EscapeSql(string value, bool mySql)
        {
            // Same escaping as elsewhere: null stays null, MySQL also doubles backslashes, and
            // single quotes are always doubled.
            if (value == null)
                return null;
            if (mySql)
                value = value.Replace("\\", "\\\\");
            return value.Replace("'", "''");
        }

        #region 添加删除修改方法

        public override void Insert(Action<bool, string> resultAction)
        {
            string sql = string.Empty;
            // One timestamp is used for both CreateDateTime and ModifyDateTime, so a new row
            // starts with the two equal.
            DateTime curDT = DateTime.Now;
            // The blob is the full Write output, including the base fields and these five, so Data
            // repeats values also stored in their own columns.
            byte[] fullData = this.Write();
            switch (DBServiceHelper.CurrentDBType)
            {
                case DataBaseType.SqlServer:
                case DataBaseType.Access:
                default:
                    // Unlike tables that let the database assign IDs, this insert supplies ID,
                    // TypeID and ServiceID explicitly. Numbers go in unquoted, and times use a
                    // 24-hour format without fractions of a second.
                    sql = string.Format(@"
INSERT INTO [SPDevice]
           ([ID]
           ,[TypeID]
           ,[Name]
           ,[Model]
           ,[COM]
           ,[Address]
           ,[Data]
           ,[SerialNumber]
           ,[MAC]
           ,[CreateDateTime]
           ,[ModifyDateTime] 
           ,[ServiceID])
     VALUES
           ({0}
           ,{1}
           ,'{2}'
           ,'{3}'
           ,{4}
           ,{5}
           ,0x{6}
           ,'{7}'
           ,'{8}'
           ,'{9}'
           ,'{10}'
           ,{11})", this.ID, this.TypeID, EscapeSql(this.Name, false), EscapeSql(this.Model, false), this.COM, this.Address, BitConverter.ToString(fullData).Replace("-", ""),
                      EscapeSql(this.SerialNumber, false), EscapeSql(this.MAC, false), curDT.ToString("yyyy-MM-dd HH:mm:ss"), curDT.ToString("yyyy-MM-dd HH:mm:ss"), this.ServiceID)
                            ;
                    break;
                case DataBaseType.MySql:
                    // Same column list and values as the other branch, with MySQL backtick quoting
                    // and backslash escaping.
                    sql = string.Format(@"
INSERT INTO `SPDevice`
           (`ID`
           ,`TypeID`
           ,`Name`
           ,`Model`
           ,`COM`
           ,`Address`
           ,`Data`
           ,`SerialNumber`
           ,`MAC`
           ,`CreateDateTime`
           ,`ModifyDateTime` 
           ,`ServiceID`)
     VALUES
           ({0}
           ,{1}
           ,'{2}'
           ,'{3}'
           ,{4}
           ,{5}
           ,0x{6}
           ,'{7}'
           ,'{8}'
           ,'{9}'
           ,'{10}'
           ,{11})", this.ID, this.TypeID, EscapeSql(this.Name, true), EscapeSql(this.Model, true), this.COM, this.Address, BitConverter.ToString(fullData).Replace("-", ""),
                      EscapeSql(this.SerialNumber, true), EscapeSql(this.MAC, true), curDT.ToString("yyyy-MM-dd HH:mm:ss"), curDT.ToString("yyyy-MM-dd HH:mm:ss"), this.ServiceID)
                            ;
                    break;
            }
            //开始添加记录到数据库,注意此处FUllData需要使用特殊方式进行处理
            DBServiceHelper.DBService.ExcuteSqlNonQuery(sql, (erc, ex) =>
            {
                // A null resultAction means the result is silently dropped; otherwise it gets true
                // and an empty string, or false and the exception message.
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
            }, false);
        }
        public override void Update(Action<bool, string> resultAction)
        {
            string sql = string.Empty;
            // Only ModifyDateTime is refreshed; CreateDateTime is left as stored.
            DateTime curDT = DateTime.Now;
            // The blob is re-serialized so Data matches the current property values.
            byte[] fullData = this.Write();
            switch (DBServiceHelper.CurrentDBType)
            {
                case DataBaseType.SqlServer:
                case DataBaseType.Access:
                default:
                    // The placeholders are out of sequence: {0}–{4} fill the SET values, {5}–{7}
                    // are the three-part key in WHERE, and {8}–{10} fill SerialNumber, MAC and
                    // ModifyDateTime.
                    sql = string.Format(@"
UPDATE [SPDevice]
   SET [Name] = '{0}'
      ,[Model] = '{1}'
      ,[COM] = {2}
      ,[Address] = {3}
      ,[Data] = 0x{4}
      ,[SerialNumber] ='{8}'
      ,[MAC] = '{9}'
      ,[ModifyDateTime] = '{10}'
 WHERE [ID]={5} AND [TypeID]={6} AND [ServiceID] = {7}"
                        , EscapeSql(this.Name, false), EscapeSql(this.Model, false), this.COM, this.Address,
                        BitConverter.ToString(fullData).Replace("-", ""), this.ID, this.TypeID, this.ServiceID,
                        EscapeSql(this.SerialNumber, false), EscapeSql(this.MAC, false), curDT.ToString("yyyy-MM-dd HH:mm:ss")
                        );
                    break;
                case DataBaseType.MySql:
                    sql = string.Format(@"
UPDATE `SPDevice`
   SET `Name` = '{0}'
      ,`Model` = '{1}'
      ,`COM` = {2}
      ,`Address` = {3}
      ,`Data` = 0x{4}
      ,`SerialNumber` ='{8}'
      ,`MAC` = '{9}'
      ,`ModifyDateTime` = '{10}'
 WHERE `ID`={5} AND `TypeID`={6} AND `ServiceID` = {7}"
                        , EscapeSql(this.Name, true), EscapeSql(this.Model, true), this.COM, this.Address,
                        BitConverter.ToString(fullData).Replace("-", ""), this.ID, this.TypeID, this.ServiceID,
                        EscapeSql(this.SerialNumber, true), EscapeSql(this.MAC, true), curDT.ToString("yyyy-MM-dd HH:mm:ss")
                        );
                    break;
            }
            // Reports the result the same way as Insert. A WHERE that matches no row is not an
            // exception, so it still reports success.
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
            }, false);
        }
        public override void Delete(Action<bool, string> resultAction)
        {
            string sql = string.Empty;
            switch (DBServiceHelper.CurrentDBType)
            {
                case DataBaseType.SqlServer:
                case DataBaseType.Access:
                default:
                    // The row must match ID, TypeID and ServiceID; if any one of them differs, no
                    // row is deleted.
                    sql = string.Format("DELETE FROM [SPDevice] Where [ID] = {0} AND TypeID={1} AND ServiceID={2}", this.ID,this.TypeID, this.ServiceID);
                    break;
                case DataBaseType.MySql:
                    sql = string.Format("DELETE FROM `SPDevice` Where `ID` = {0} AND TypeID={1} AND ServiceID={2}", this.ID,this.TypeID, this.ServiceID);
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
            }, false);
        }

        #endregion
    }

}
