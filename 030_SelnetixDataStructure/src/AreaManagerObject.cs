/*
 * Holds an area manager's ID, name and set of door identities, and moves them between three forms:
 * a binary record (Write/Read), a database row (FillObject) and SQL statements (Insert, Update,
 * Delete). In the database, ID and Name have their own columns, and the Data column holds only the
 * serialized DoorList. Each SQL method picks the quoting style from DBServiceHelper.CurrentDBType.
 * It writes the door list as a hex literal, escapes the name with EscapeSql, and reports the
 * outcome through a callback instead of a return value. Insert leaves the ID column to the
 * database.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.DataBase;
using System.Data;
using Selnetix.Language;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// 区域管理者对象
    /// </summary>
    [Serializable]
    public class AreaManagerObject : IStructSerializable
    {

        public AreaManagerObject()
        {
            // Starts with an empty set, so a new object has a door list to add to and to serialize
            // before Read or FillObject replaces it.
            this.DoorList = new HashSet<IdentityGUID>();
        }

        /// <summary>
        /// 对象ID，其中电话对象ID为0，管理中心ID为1
        /// 设备对象、视频对象按照设备创建时间为升序计算ID，ID范围为2--999999
        /// 为防止计算ID发生出文件重复、遍历文件时复杂的判断及思考时间过长等情况开辟ID空间100 0000 ～ 999 9999
        /// 之所以采用1000000是防止计算ID溢出的情况出现。
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 对象名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 此区域管理者允许管理的对象ID列表 2019-08-22 更改
        /// />
        public HashSet<IdentityGUID> DoorList{ get; set; }

        #region 序列化操作

        /// <summary>
        /// 写字节流
        /// </summary>
        /// <returns></returns>
        public byte[] Write()
        {
            // The field order ID, Name, DoorList must match Read exactly; changing one side alone
            // shifts every later offset.
            MemoryStream stream = new MemoryStream();
            BaseParseUtility.WriteObject(stream, this.ID);
            BaseParseUtility.WriteObject(stream, this.Name);
            BaseParseUtility.WriteClassList<HashSet<IdentityGUID>,IdentityGUID>(stream,this.DoorList);
            return stream.ToArray();
        }

        /// <summary>
        /// 读字节流
        /// </summary>
        /// <param name="buffer"></param>
        /// <returns></returns>
        public void Read(byte[] buffer, ref int offSet)
        {
            // Reads in the same order as Write and advances offSet past each field, so the caller
            // can keep reading whatever follows this object in a larger buffer.
            this.ID = BaseParseUtility.ReadInt32(buffer, ref offSet);
            this.Name = BaseParseUtility.ReadString(buffer, ref offSet);
            // Replaces the whole set with the one decoded from the buffer; doors added earlier are
            // not merged in.
            this.DoorList = BaseParseUtility.ReadClassList<HashSet<IdentityGUID>, IdentityGUID>(buffer, ref offSet);
        }

        #endregion

        /// <summary>
        /// 填充
        /// <returns></returns>
        public void FillObject(DataRow row)
        {
            if (row == null)
                return;
            this.ID = DBHelper.GetData<int>(row["ID"]);
            this.Name = DBHelper.GetData<string>(row["Name"]);
            // The Data column holds only the DoorList bytes written by Insert or Update, not the
            // full Write output, so it is decoded from offset 0 straight into the set.
            var data = DBHelper.GetData<byte[]>(row["Data"]);
            int i = 0;
            this.DoorList = BaseParseUtility.ReadClassList<HashSet<IdentityGUID>, IdentityGUID>(data, ref i);
        }

        /// <summary>
        /// SQL字符串转义
        /// </summary>
        /// <param name="value"></param>
        /// <param name="mySql"></param>
        /// <returns></returns>
        private static string EscapeSql(string value, bool mySql)
        {
            // A null name is returned as null; string.Format then inserts nothing, so the SQL gets
            // ''.
            if (value == null)
                return null;
            // In MySQL the backslash is doubled because MySQL string literals treat it as an
            // escape; for every database type, quotes are then doubled. For example, a\b'c becomes
            // a\\b''c for MySQL and a\b''c otherwise.
            if (mySql)
                value = value.Replace("\\", "\\\\");
            return value.Replace("'", "''");
        }

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="resultAction">false:错误信息;true：空</param>
        public virtual void Insert(Action<bool, string> resultAction)
        {
            DateTime dateTime = DateTime.Now;
            System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
            // Only DoorList goes into the blob; ID and Name are sent as separate columns.
            BaseParseUtility.WriteClassList<HashSet<IdentityGUID>,IdentityGUID>(memoryStream, this.DoorList);
            string strData;
            var byt = memoryStream.ToArray();
            string sql;
            switch (DBServiceHelper.CurrentDBType)
            {
                case DataBaseType.SqlServer:
                case DataBaseType.Access:
                default:
                    // BitConverter gives text like 0A-FF; removing the dashes leaves 0AFF, which
                    // follows the 0x prefix to make the literal 0x0AFF.
                    strData = BitConverter.ToString(byt).Replace("-", "");
                    sql = string.Format(@"  
                    INSERT INTO [AreaManager]
                        ([Name]
                        ,[Data])
                        VALUES
                        ('{0}'
                        ,0x{1})", EscapeSql(this.Name, false), strData);
                    break;
                case DataBaseType.MySql:
                    // An empty blob is swapped for one zero byte, so the MySQL literal is never a
                    // bare 0x with no digits.
                    if (byt != null && byt.Length == 0)
                        byt = new byte[] { 0x00 };
                    strData = BitConverter.ToString(byt).Replace("-", "");
                    sql = string.Format(@"  
                    INSERT INTO `AreaManager`
                        (`Name`
                        ,`Data`)
                        VALUES
                        ('{0}'
                        ,0x{1})", EscapeSql(this.Name, true), strData);
                    break;
            }

            // The callback turns the executor's result into resultAction(true, "") on success or
            // resultAction(false, message) on an exception; if resultAction is null, the outcome
            // is dropped.
            DBServiceHelper.DBService.ExcuteSqlNonQuery(sql, (erc, exception) =>
                {
                    if (resultAction != null)
                        if (exception == null)
                        {
                            resultAction(true, "");
                        }
                        else
                        {
                            resultAction(false, exception.Message);
                        }
                }, false
            );
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="resultAction">false:错误信息;true：空</param>
        public virtual void Update(Action<bool, string> resultAction)
        {
            DateTime dateTime = DateTime.Now;
            System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
            BaseParseUtility.WriteClassList<HashSet<IdentityGUID>,IdentityGUID>(memoryStream, this.DoorList);
            string strData;
            var byt = memoryStream.ToArray();
            string sql;
            // Rewrites both Data and Name on the row whose ID matches this.ID. Note the
            // placeholders: {0} is the ID, {1} the hex blob and {2} the escaped name.
            switch (DBServiceHelper.CurrentDBType)
            {
                case DataBaseType.SqlServer:
                case DataBaseType.Access:
                default:
                     strData = BitConverter.ToString(byt).Replace("-", "");
                    sql = string.Format(@"
            UPDATE [AreaManager]
            SET [Data] = 0x{1},
                    [Name] = '{2}'
            WHERE [ID]={0}", this.ID, strData, EscapeSql(this.Name, false));
                    break;
                case DataBaseType.MySql:
                     strData = BitConverter.ToString(byt).Replace("-", "");
                    sql = string.Format(@"
            UPDATE `AreaManager`
            SET `Data` = 0x{1},
                   `Name` = '{2}'
            WHERE `ID`={0}", this.ID, strData, EscapeSql(this.Name, true));
                    break;
            }
            DBServiceHelper.DBService.ExcuteSqlNonQuery(sql, (erc, exception) =>
                {
                    if (resultAction != null)
                        if (exception == null)
                        {
                            resultAction(true, "");
                        }
                        else
                        {
                            resultAction(false, exception.Message);
                        }
                }, false
            );
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="resultAction">false:错误信息;true：空</param>
        public virtual void Delete(Action<bool, string> resultAction)
        {
            string sql;
            // Deletes by ID alone; neither the name nor the door list is checked.
            switch (DBServiceHelper.CurrentDBType)
            {
                case DataBaseType.SqlServer:
                case DataBaseType.Access:
                default:
                    sql = string.Format("DELETE FROM [AreaManager] WHERE [ID] = {0}", this.ID);
                    break;
                case DataBaseType.MySql:
                    sql = string.Format("DELETE FROM `AreaManager` WHERE `ID` = {0}", this.ID);
                    break;
            }
            DBServiceHelper.DBService.ExcuteSqlNonQuery(sql, (erc, exception) =>
                {
                    if (resultAction != null)
                        if (exception == null)
                        {
                            resultAction(true, "");
                        }
                        else
                        {
                            resultAction(false, exception.Message);
                        }
                }, false
            );
        }


    }
}
