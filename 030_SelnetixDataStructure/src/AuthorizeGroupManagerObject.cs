/*
 * Holds a named group of door identities and moves it between three forms: a binary record, a
 * database row, and SQL statements for the AuthorizeGroupManager table. Write and Read handle the
 * binary record in the fixed order ID, Name, door list. FillObject, Insert and Update treat the
 * door list alone as the Data column blob, so the row and the binary record use different layouts.
 * Insert, Update and Delete pick bracket or backtick quoting from DBServiceHelper.CurrentDBType,
 * run the text through DBServiceHelper.DBService.ExcuteSqlNonQuery, and report through the
 * optional resultAction callback.
 */
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.DataBase;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;

namespace Selnetix.DataStructure
{
    [Serializable()]
    public class AuthorizeGroupManagerObject : IStructSerializable
    {
        /// <summary>
        /// Starts DoorList as an empty set rather than null, so a fresh instance already has a door
        /// list to serialize.
        /// </summary>
        public AuthorizeGroupManagerObject()
        {
            this.DoorList = new HashSet<IdentityGUID>();
        }

        public int ID
        {
            get;
            set;
        }

        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// Read and FillObject replace the whole set instead of adding to it.
        /// </summary>
        public HashSet<IdentityGUID> DoorList
        {
            get;
            set;
        }

        /// <summary>
        /// The field order here is the record layout: Read must consume ID, Name and the door list
        /// in exactly this order, or every later field is taken from the wrong offset.
        /// </summary>
        public byte[] Write()
        {
            var stream = new MemoryStream();

            stream.WriteObject(this.ID);
            stream.WriteObject(this.Name);
            stream.WriteClassList<HashSet<IdentityGUID>, IdentityGUID>(this.DoorList);

            return stream.ToArray();
        }

        /// <summary>
        /// offSet is advanced past each field as it is read, so afterwards it points just past this
        /// record and a caller can keep reading from the same buffer.
        /// </summary>
        public void Read(byte[] buffer, ref int offSet)
        {
            this.ID = BaseParseUtility.ReadInt32(buffer, ref offSet);
            this.Name = BaseParseUtility.ReadString(buffer, ref offSet);
            this.DoorList = BaseParseUtility.ReadClassList<HashSet<IdentityGUID>, IdentityGUID>(buffer, ref offSet);
        }

        /// <summary>
        /// Decodes the Data column as a door list alone, starting at offset 0, which matches the
        /// blob Insert and Update store rather than the layout of Write. A null row leaves the
        /// object unchanged.
        /// </summary>
        public void FillObject(DataRow row)
        {
            if (row == null)
            {
                return;
            }

            this.ID = DBHelper.GetData<int>(row["ID"]);
            this.Name = DBHelper.GetData<string>(row["Name"]);
            var buffer = DBHelper.GetData<byte[]>(row["Data"]);
            var offset = 0;
            this.DoorList = BaseParseUtility.ReadClassList<HashSet<IdentityGUID>, IdentityGUID>(buffer, ref offset);
        }

        /// <summary>
        /// Doubles single quotes for both databases, and on MySQL also doubles backslashes, because
        /// MySQL treats backslash as an escape character in string literals. For example O'Brien\x
        /// becomes O''Brien\x on SQL Server and O''Brien\\x on MySQL; null stays null, and
        /// string.Format then writes nothing between the quotes.
        /// </summary>
        private static string EscapeSqlText(string value, bool mySql)
        {
            if (value == null)
            {
                return null;
            }
            value = value.Replace("'", "''");
            return mySql ? value.Replace("\\", "\\\\") : value;
        }

        /// <summary>
        /// Sends only Name and the serialized door list; ID is neither sent nor updated on this
        /// object.
        /// </summary>
        public virtual void Insert(Action<bool, string> resultAction)
        {
            var now = DateTime.Now;

            string sql;
            var stream = new MemoryStream();
            stream.WriteClassList<HashSet<IdentityGUID>, IdentityGUID>(this.DoorList);
            var buffer = stream.ToArray();

            // Any database type other than MySql reaches the SQL Server branch through the shared
            // default label.
            switch (DBServiceHelper.CurrentDBType)
            {
                case DataBaseType.SqlServer:
                default:
                    // BitConverter.ToString gives byte pairs joined by dashes, such as 01-0A-FF;
                    // removing the dashes leaves 010AFF, which after the 0x prefix forms a binary
                    // literal.
                    sql = string.Format(@"  
                    INSERT INTO [AuthorizeGroupManager]
                        ([Name]
                        ,[Data])
                        VALUES
                        ('{0}'
                        ,0x{1})", EscapeSqlText(this.Name, false), BitConverter.ToString(buffer).Replace("-", ""));
                    break;

                case DataBaseType.MySql:
                    //空二进制 mysql不支持 
                    if (buffer != null && buffer.Length == 0)
                        buffer = new byte[1];
                    // After the padding above, an empty buffer goes out as the single byte 00, so
                    // the literal reads 0x00.
                    sql = string.Format(@"  
                    INSERT INTO `AuthorizeGroupManager`
                        (`Name`
                        ,`Data`)
                        VALUES
                        ('{0}'
                        ,0x{1})", EscapeSqlText(this.Name, true), BitConverter.ToString(buffer).Replace("-", ""));
                    break;
            }
            // resultAction receives (true, empty string) when no exception is passed back,
            // otherwise (false, the exception message); a null resultAction drops the outcome.
            DBServiceHelper.DBService.ExcuteSqlNonQuery(
                sql
                , delegate (int erc, Exception exception)
                {
                    if (resultAction != null)
                    {
                        if (exception == null)
                        {
                            resultAction(true, "");
                        }
                        else
                        {
                            resultAction(false, exception.Message);
                        }
                    }
                }
                , false
                );
        }

        /// <summary>
        /// Rewrites Name and Data of the row whose ID equals this.ID, so ID must already hold the
        /// row's key, for example from FillObject or Read.
        /// </summary>
        public virtual void Update(Action<bool, string> resultAction)
        {
            var now = DateTime.Now;

            string sql;
            var stream = new MemoryStream();
            stream.WriteClassList<HashSet<IdentityGUID>, IdentityGUID>(this.DoorList);
            var buffer = stream.ToArray();

            switch (DBServiceHelper.CurrentDBType)
            {
                case DataBaseType.SqlServer:
                default:
                    // Placeholder 0 is ID, 1 the hex door blob and 2 the escaped Name, so the
                    // argument order differs from the order the columns appear in the text.
                    sql = string.Format(@"
            UPDATE [AuthorizeGroupManager]
            SET [Data] = 0x{1},
                    [Name] = '{2}'
            WHERE [ID]={0}", this.ID, BitConverter.ToString(buffer).Replace("-", ""), EscapeSqlText(this.Name, false));
                    break;

                // Unlike Insert, the buffer is not padded here; WriteClassList always writes the
                // count, so even an empty door set gives four bytes, never a bare "0x".
                case DataBaseType.MySql:
                    sql = string.Format(@"
            UPDATE `AuthorizeGroupManager`
            SET `Data` = 0x{1},
                   `Name` = '{2}'
            WHERE `ID`={0}", this.ID, BitConverter.ToString(buffer).Replace("-", ""), EscapeSqlText(this.Name, true));
                    break;
            }
            DBServiceHelper.DBService.ExcuteSqlNonQuery(
                sql
                , delegate (int erc, Exception exception)
                {
                    if (resultAction != null)
                    {
                        if (exception == null)
                        {
                            resultAction(true, "");
                        }
                        else
                        {
                            resultAction(false, exception.Message);
                        }
                    }
                }
                , false
                );
        }

        /// <summary>
        /// Removes the row keyed by this.ID; the object's own fields stay as they were.
        /// </summary>
        public virtual void Delete(Action<bool, string> resultAction)
        {
            string sql;
            switch (DBServiceHelper.CurrentDBType)
            {
                case DataBaseType.SqlServer:
                default:
                    sql = string.Format(@"DELETE FROM [AuthorizeGroupManager] WHERE [ID] = {0}", this.ID);
                    break;

                case DataBaseType.MySql:
                    sql = string.Format(@"DELETE FROM `AuthorizeGroupManager` WHERE `ID` = {0}", this.ID);
                    break;
            }
            DBServiceHelper.DBService.ExcuteSqlNonQuery(
                sql
                , delegate (int erc, Exception exception)
                {
                    if (resultAction != null)
                    {
                        if (exception == null)
                        {
                            resultAction(true, "");
                        }
                        else
                        {
                            resultAction(false, exception.Message);
                        }
                    }
                }
                , false
                );
        }
    }
}
