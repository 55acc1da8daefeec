/*
 * An extended type entry with an ID, an ExType category and a name. It serializes to binary in the
 * order ID, Type, Name, and loads from a row's ID, Type and Name columns. Insert sends only Type
 * and Name and leaves ID to the database. Update changes only the name of the row with this ID,
 * and Delete removes by ID. Each database method reports its result through a callback.
 */
using System;
using System.IO;
using System.Linq;
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.DataBase;

using System.Data;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// 扩展类型
    /// </summary>
    [Serializable]
    public class TypeEx : IStructSerializable
    {
        public TypeEx()
        {

        }
        /// <summary>
        /// 类型ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 类型
        /// </summary>
        public ExType Type { get; set; }

        /// <summary>
        /// 名字
        /// </summary>
        public string Name { get; set; }

        #region 序列化操作

        /// <summary>
        /// 写字节流
        /// </summary>
        /// <returns></returns>
        public byte[] Write()
        {
            // Read expects exactly this order: ID, then Type, then Name.
            MemoryStream stream = new MemoryStream();
            //写入ID
            BaseParseUtility.WriteObject(stream, this.ID);
            //写入类型
            BaseParseUtility.WriteObject(stream, this.Type);
            //写入名字
            BaseParseUtility.WriteObject(stream, this.Name);
            return stream.ToArray();
        }

        /// <summary>
        /// 读字节流
        /// </summary>
        /// <param name="buffer"></param>
        /// <returns></returns>
        public void Read(byte[] buffer, ref int offSet)
        {
            //读取ID
            this.ID = BaseParseUtility.ReadInt32(buffer, ref offSet);
            //读取类型
            this.Type = (ExType)BaseParseUtility.ReadInt32(buffer, ref offSet);
            //读取名字
            this.Name = BaseParseUtility.ReadString(buffer, ref offSet);
        }

        #endregion

        /// <summary>
        /// 填充
        /// <returns></returns>
        public void FillObject(DataRow row)
        {
            // A null row leaves the object unchanged.
            if (row == null)
                return;
            this.ID = DBHelper.GetData<int>(row["ID"]);
            // The column is read as an integer and cast without a range check, so a number with no
            // matching ExType member passes through as is.
            this.Type =(ExType)DBHelper.GetData<int>(row["Type"]);
            this.Name = DBHelper.GetData<string>(row["Name"]);
        }

        /// <summary>
        /// SQL字符串转义
        /// </summary>
        /// <param name="value"></param>
        /// <param name="mySql"></param>
        /// <returns></returns>
        private static string EscapeSql(string value, bool mySql)
        {
            // Null stays null; MySQL also doubles backslashes, and single quotes are always
            // doubled.
            if (value == null)
                return null;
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
            string sql;
            switch (DBServiceHelper.CurrentDBType)
            {
                case DataBaseType.SqlServer:
                case DataBaseType.Access:
                default:
                    // The type is stored as its integer value and the name as an escaped quoted
                    // string; the ID column is not sent.
                    sql = string.Format(@"  
                    INSERT INTO [TypeEx]
                        ([Type]
                        ,[Name])
                        VALUES
                        ({0}
                        ,'{1}')", (int)this.Type, EscapeSql(this.Name, false));
                    break;
                case DataBaseType.MySql:
                    sql = string.Format(@"  
                    INSERT INTO `TypeEx`
                        (`Type`
                        ,`Name`)
                        VALUES
                        ({0}
                        ,'{1}')", (int)this.Type, EscapeSql(this.Name, true));
                    break;
            }
            // Success gives resultAction(true, ""), an exception gives its message with false, and
            // a null resultAction drops the outcome.
            DBServiceHelper.DBService.ExcuteSqlNonQuery(sql,(erc,exception)=>{
                if (resultAction != null)
                    if (exception == null)
                    {
                        resultAction(true, "");
                    }
                    else
                    {
                        resultAction(false, exception.Message);
                    }
                }, false);
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="resultAction">false:错误信息;true：空</param>
        public virtual void Update(Action<bool, string> resultAction)
        {
            string sql;
            switch (DBServiceHelper.CurrentDBType)
            {
                case DataBaseType.SqlServer:
                case DataBaseType.Access:
                default:
                    // Only Name is written; a Type changed in memory is not saved by Update.
                    sql = string.Format(@"
            UPDATE [TypeEx]
            SET [Name] = '{1}'
            WHERE [ID]={0}", this.ID, EscapeSql(this.Name, false));
                    break;
                case DataBaseType.MySql:
                    sql = string.Format(@"
            UPDATE `TypeEx`
            SET  `Name` = '{1}'
            WHERE `ID`={0}", this.ID, EscapeSql(this.Name, true));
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
            }, false);
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="resultAction">false:错误信息;true：空</param>
        public virtual void Delete(Action<bool, string> resultAction)
        {
            string sql;
            switch (DBServiceHelper.CurrentDBType)
            {
                case DataBaseType.SqlServer:
                case DataBaseType.Access:
                default:
                    // Removes the row by ID alone.
                    sql = string.Format("DELETE FROM [TypeEx] WHERE [ID] = {0}", this.ID);
                    break;
                case DataBaseType.MySql:
                    sql = string.Format("DELETE FROM `TypeEx` WHERE `ID` = {0}", this.ID);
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
            }, false);
        }
    }

}
