/*
 * Models a network device whose doors can be called open. Its network settings are kept twice: in
 * a binary blob and in separate columns of the NetDevice table. WriteRestData and ReadRestData add
 * seven strings and two ports, in a fixed order, after the container's child set. FillObject
 * rebuilds an instance from a table row. Insert, Update and Delete build SQL Server or MySQL text
 * and run it through the shared database service, reporting success or the exception message to an
 * optional callback.
 */
using System;
using Selnetix.DataBase;
using Selnetix.Comm.Helper;
using System.Data;
using System.IO;
using Selnetix.Comm;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// 子系统: 门的上级对象(设备), 由它呼叫其下的门。
    /// </summary>
    public interface YKTSubSystem
    {
        /// <summary>
        /// 呼叫下级对象(开这一扇门), 完成后回调是否成功
        /// </summary>
        /// <param name="identity">下级对象(门)标识</param>
        /// <param name="resultAction">结果回调</param>
        void CallObject(IdentityGUID identity, Action<bool> resultAction);
    }

    /// <summary>
    /// The door-call handler is a static delegate, not an instance field, so it is not part of the
    /// serialized or stored state.
    /// </summary>
    [Serializable]
    public class MJNetDevice : Device, YKTSubSystem
    {
        /// <summary>
        /// The service's open-door path for a device's door; the device server manager (054) sets it.
        /// </summary>
        public static Action<MJNetDevice, IdentityGUID, Action<bool>> CallObjectAction;

        /// <summary>
        /// Passes this device to the one handler that all instances share, so the handler can tell
        /// whose door to open; the outcome goes back through resultAction.
        /// </summary>
        public void CallObject(IdentityGUID identity, Action<bool> resultAction)
        {
            CallObjectAction(this, identity, resultAction);
        }

        public override ObjectType ObjectType
        {
            get { return DataStructure.ObjectType.MJNetDevice; }
        }

        /// <summary>
        /// Virtual so a derived device type can report a different kind of door; here each door is
        /// of type Door.
        /// </summary>
        public virtual ObjectType DoorType
        {
            get { return DataStructure.ObjectType.Door; }
        }

        /// <summary>
        /// IP
        /// </summary>
        public string IP { set; get; }

        /// <summary>
        /// 网络掩码
        /// </summary>
        public string SubMask { set; get; }

        /// <summary>
        /// 网关
        /// </summary>
        public string Gateway { set; get; }

        /// <summary>
        /// Mac地址
        /// </summary>
        public string MAC { set; get; }

        /// <summary>
        /// 序列号
        /// </summary>
        public string SerialNumber { set; get; }

        /// <summary>
        /// 型号
        /// </summary>
        public string Model { set; get; }

        /// <summary>
        /// DNS
        /// </summary>
        public string DNS { set; get; }

        /// <summary>
        /// TCP监听端口
        /// </summary>
        public ushort TcpListenPort { set; get; }

        /// <summary>
        /// UDP监听端口
        /// </summary>
        public ushort UdpListenPort { set; get; }

        /// <summary>
        /// After the base data come IP, SubMask, Gateway, MAC, SerialNumber, Model and DNS as
        /// strings, then TcpListenPort and UdpListenPort as 16-bit values. ReadRestData must read
        /// the same fields in the same order, so a new field has to go into both methods at the
        /// same position.
        /// </summary>
        protected override void WriteRestData(Stream stream)
        {
            // The base part is written first, and ReadRestData reads it first too; otherwise every
            // later offset would shift.
            base.WriteRestData(stream);
            BaseParseUtility.WriteObject(stream, IP);
            BaseParseUtility.WriteObject(stream, SubMask);
            BaseParseUtility.WriteObject(stream, Gateway);
            BaseParseUtility.WriteObject(stream, MAC);
            BaseParseUtility.WriteObject(stream, SerialNumber);
            BaseParseUtility.WriteObject(stream, Model);
            BaseParseUtility.WriteObject(stream, DNS);
            BaseParseUtility.WriteObject(stream, TcpListenPort);
            BaseParseUtility.WriteObject(stream, UdpListenPort);
        }

        /// <summary>
        /// Each read advances offSet past its field, so the caller's offset ends just after this
        /// object's data.
        /// </summary>
        protected override void ReadRestData(byte[] fullData, ref  int offSet)
        {
            base.ReadRestData(fullData, ref offSet);
            IP = BaseParseUtility.ReadString(fullData, ref offSet);
            SubMask = BaseParseUtility.ReadString(fullData, ref offSet);
            Gateway = BaseParseUtility.ReadString(fullData, ref offSet);
            MAC = BaseParseUtility.ReadString(fullData, ref offSet);
            SerialNumber = BaseParseUtility.ReadString(fullData, ref offSet);
            Model = BaseParseUtility.ReadString(fullData, ref offSet);
            DNS = BaseParseUtility.ReadString(fullData, ref offSet);
            // The ports are read as UInt16 to match the ushort values passed to WriteObject.
            TcpListenPort = BaseParseUtility.ReadUInt16(fullData, ref offSet);
            UdpListenPort = BaseParseUtility.ReadUInt16(fullData, ref offSet);
        }

        /// <summary>
        /// Decodes the Data blob first, then overwrites the same properties with the column values,
        /// so where the blob and the columns differ, the columns win.
        /// </summary>
        public override void FillObject(DataRow dataRow, Action<bool, string> resultAction)
        {
            // A null row returns at once without calling resultAction.
            if (dataRow == null)
            {
                return;
            }

            try
            {
                int offSet = 0;
                byte[] writeData = dataRow["Data"] as byte[];
                Read(writeData, ref offSet);
                ID = DBHelper.GetData<int>(dataRow["ID"]);
                ServiceID = DBHelper.GetData<int>(dataRow["ServiceID"]);
                Name = DBHelper.GetData<string>(dataRow["Name"]);
                IP = DBHelper.GetData<string>(dataRow["IP"]);
                SubMask = DBHelper.GetData<string>(dataRow["SubMask"]);
                Gateway = DBHelper.GetData<string>(dataRow["Gateway"]);
                MAC = DBHelper.GetData<string>(dataRow["MAC"]);
                SerialNumber = DBHelper.GetData<string>(dataRow["SerialNumber"]);
                Model = DBHelper.GetData<string>(dataRow["Model"]);
                DNS = DBHelper.GetData<string>(dataRow["DNS"]);
                TcpListenPort = DBHelper.GetData<ushort>(dataRow["TcpListenPort"]);
                UdpListenPort = DBHelper.GetData<ushort>(dataRow["UdpListenPort"]);
                CreateDateTime = DBHelper.GetData<DateTime>(dataRow["CreateDateTime"]);
                ModifyDateTime = DBHelper.GetData<DateTime>(dataRow["ModifyDateTime"]);

                // Any exception from decoding or from column conversion goes to the catch and is
                // reported as false with its message; resultAction may be null.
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
        /// Makes a value fit inside a single-quoted SQL literal by doubling single quotes, so
        /// O'Neil becomes O''Neil. With escapeBackslash it first doubles backslashes, so a\b
        /// becomes a\\b; MySQL needs this because it treats a backslash as an escape in string
        /// literals. Null stays null, and string.Format renders a null argument as empty text,
        /// giving ''.
        /// </summary>
        private static string EscapeSql(string value, bool escapeBackslash)
        {
            if (value == null)
            {
                return null;
            }
            if (escapeBackslash)
            {
                value = value.Replace("\\", "\\\\");
            }
            return value.Replace("'", "''");
        }

        public override void Insert(Action<bool, string> resultAction)
        {
            string sql = string.Empty;
            // One timestamp is used for both CreateDateTime and ModifyDateTime, so a new row
            // starts with equal values.
            DateTime dt = DateTime.Now;
            // The binary form produced here is stored in the Data column, and FillObject decodes
            // it again through Read.
            byte[] writeData = Write();
            // Any database type other than MySql falls to the SQL Server branch, which quotes
            // names with brackets; the MySQL branch uses backticks.
            switch (DBServiceHelper.CurrentDBType)
            {
                case DataBaseType.SqlServer:
                default:
                    // Strings are escaped without doubling backslashes, and numbers go in
                    // unquoted. The blob becomes a hex literal: BitConverter.ToString turns bytes
                    // 0A 1B into 0A-1B, the dashes are removed, and the 0x prefix gives 0x0A1B.
                    sql = string.Format(@"
INSERT INTO [NetDevice]
           ([ID]
           ,[TypeID]
           ,[Name]
           ,[IP]
           ,[Model]
           ,[SubMask]
           ,[Gateway]
           ,[MAC]
           ,[SerialNumber]
           ,[DNS]
           ,[TcpListenPort]
           ,[UdpListenPort]
           ,[Data]
           ,[CreateDateTime]
           ,[ModifyDateTime] 
           ,[ServiceID])
     VALUES
           ({0}
           ,{1}
           ,'{2}'
           ,'{3}'
           ,'{4}'
           ,'{5}'
           ,'{6}'
           ,'{7}'
           ,'{8}'
           ,'{9}'
           ,{10}
           ,{11}
           ,0x{12}
           ,'{13}'
           ,'{14}'
           ,{15})"
, ID, TypeID, EscapeSql(Name, false), EscapeSql(IP, false), EscapeSql(Model, false), EscapeSql(SubMask, false), EscapeSql(Gateway, false), EscapeSql(MAC, false), EscapeSql(SerialNumber, false), EscapeSql(DNS, false), TcpListenPort, UdpListenPort, BitConverter.ToString(writeData).Replace("-", ""), dt.ToString("yyyy-MM-dd HH:mm:ss"), dt.ToString("yyyy-MM-dd HH:mm:ss"), ServiceID);
                    break;
                case DataBaseType.MySql:
                    // Same statement as the SQL Server one, but with backticks and with
                    // escapeBackslash set to true for every string.
                    sql = string.Format(@"
INSERT INTO `NetDevice`
           (`ID`
           ,`TypeID`
           ,`Name`
           ,`IP`
           ,`Model`
           ,`SubMask`
           ,`Gateway`
           ,`MAC`
           ,`SerialNumber`
           ,`DNS`
           ,`TcpListenPort`
           ,`UdpListenPort`
           ,`Data`
           ,`CreateDateTime`
           ,`ModifyDateTime` 
           ,`ServiceID`)
     VALUES
           ({0}
           ,{1}
           ,'{2}'
           ,'{3}'
           ,'{4}'
           ,'{5}'
           ,'{6}'
           ,'{7}'
           ,'{8}'
           ,'{9}'
           ,{10}
           ,{11}
           ,0x{12}
           ,'{13}'
           ,'{14}'
           ,{15})"
, ID, TypeID, EscapeSql(Name, true), EscapeSql(IP, true), EscapeSql(Model, true), EscapeSql(SubMask, true), EscapeSql(Gateway, true), EscapeSql(MAC, true), EscapeSql(SerialNumber, true), EscapeSql(DNS, true), TcpListenPort, UdpListenPort, BitConverter.ToString(writeData).Replace("-", ""), dt.ToString("yyyy-MM-dd HH:mm:ss"), dt.ToString("yyyy-MM-dd HH:mm:ss"), ServiceID);
                    break;
            }
            // Success depends only on ex being null; erc is not inspected.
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

        /// <summary>
        /// Rewrites every device column and the Data blob of the row matched by ID, TypeID and
        /// ServiceID; CreateDateTime is left as it is and ModifyDateTime gets the current time.
        /// </summary>
        public override void Update(Action<bool, string> resultAction)
        {
            string sql = string.Empty;
            DateTime dt = DateTime.Now;
            byte[] writeData = Write();
            switch (DBServiceHelper.CurrentDBType)
            {
                case DataBaseType.SqlServer:
                default:
                    // Placeholders follow the argument order, not the text order: {10} is the hex
                    // blob, {11} to {13} are the WHERE keys, and {14}, passed last, is the
                    // ModifyDateTime value. Any added column must keep this mapping straight.
                    sql = string.Format(@"
UPDATE [NetDevice]
   SET [Name] = '{0}'
      ,[IP] = '{1}'
      ,[Model] = '{2}'
      ,[SubMask] = '{3}'
      ,[Gateway] = '{4}'
      ,[MAC] = '{5}'
      ,[SerialNumber] = '{6}'
      ,[DNS] = '{7}'
      ,[TcpListenPort] = {8}
      ,[UdpListenPort] = {9}
      ,[Data] = 0x{10}
      ,[ModifyDateTime] = '{14}'
 WHERE [ID]={11} AND [TypeID]={12} AND [ServiceID] = {13}"
, EscapeSql(Name, false), EscapeSql(IP, false), EscapeSql(Model, false), EscapeSql(SubMask, false), EscapeSql(Gateway, false), EscapeSql(MAC, false), EscapeSql(SerialNumber, false), EscapeSql(DNS, false), TcpListenPort, UdpListenPort, BitConverter.ToString(writeData).Replace("-", ""), ID, TypeID, ServiceID, dt.ToString("yyyy-MM-dd HH:mm:ss"));
                    break;
                case DataBaseType.MySql:
                    // Same statement as the SQL Server one, with backticks and with backslash
                    // escaping.
                    sql = string.Format(@"
UPDATE `NetDevice`
   SET `Name` = '{0}'
      ,`IP` = '{1}'
      ,`Model` = '{2}'
      ,`SubMask` = '{3}'
      ,`Gateway` = '{4}'
      ,`MAC` = '{5}'
      ,`SerialNumber` = '{6}'
      ,`DNS` = '{7}'
      ,`TcpListenPort` = {8}
      ,`UdpListenPort` = {9}
      ,`Data` = 0x{10}
      ,`ModifyDateTime` = '{14}'
 WHERE `ID`={11} AND `TypeID`={12} AND `ServiceID` = {13}"
, EscapeSql(Name, true), EscapeSql(IP, true), EscapeSql(Model, true), EscapeSql(SubMask, true), EscapeSql(Gateway, true), EscapeSql(MAC, true), EscapeSql(SerialNumber, true), EscapeSql(DNS, true), TcpListenPort, UdpListenPort, BitConverter.ToString(writeData).Replace("-", ""), ID, TypeID, ServiceID, dt.ToString("yyyy-MM-dd HH:mm:ss"));
                    break;
            }
            // Same outcome mapping as Insert: no exception means success.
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

        /// <summary>
        /// Removes the row matched on the same three keys as Update; every value is a number, so
        /// nothing is escaped.
        /// </summary>
        public override void Delete(Action<bool, string> resultAction)
        {
            string sql = string.Empty;
            switch (DBServiceHelper.CurrentDBType)
            {
                case DataBaseType.SqlServer:
                default:
                    // Only ID is quoted; TypeID and ServiceID are plain names.
                    sql = string.Format("DELETE FROM [NetDevice] Where [ID] = {0} AND TypeID={1} AND ServiceID={2}", ID, TypeID, ServiceID);
                    break;
                case DataBaseType.MySql:
                    sql = string.Format("DELETE FROM `NetDevice` Where `ID` = {0} AND TypeID={1} AND ServiceID={2}", ID, TypeID, ServiceID);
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
    }
}
