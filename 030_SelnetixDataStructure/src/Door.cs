/*
 * Represents a door record in two forms: a serialized byte blob and a row of the Door table.
 * WriteRestData and ReadRestData append and consume the door's own fields after the base Device
 * data. Insert and Update store that blob in the Data column, next to ID, TypeID, ServiceID, Name
 * and the Tag value in SDID. FillObject goes the other way and rebuilds the object from a DataRow.
 * Each database method builds its SQL text from DBServiceHelper.CurrentDBType and reports the
 * outcome only through the resultAction callback.
 */
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.DataBase;
using Selnetix.Language;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// 门禁数据结构
    /// </summary>
    [Serializable]
    public class Door : Device
    {
        #region override

        /// <summary>
        /// 设置 数据类型
        /// </summary>
        public override ObjectType ObjectType
        {
            get { return ObjectType.Door; }
        }

        #endregion

        #region property

        /// <summary>
        /// 构造函数
        /// </summary>
        public Door()
        {
            // Starts with an empty set so a new door already has a collection for WriteRestData to
            // write; ReadRestData later replaces it with the deserialized set.
            this.AttendancePersonnelList = new HashSet<int>();
        }

        /// <summary>
        /// 返回设备的类型
        /// </summary>
        public virtual ObjectType DeviceType
        {
            // Names the device type a door belongs to; door subclasses override it to pair with
            // their device, for example F398CommDoor returns F398CommDevice.
            get { return ObjectType.MJNetDevice; }
        }

        /// <summary>
        /// 设备唯一编号
        /// </summary>
        public int Tag { set; get; }

        /// <summary>
        /// 考勤人员
        /// </summary>
        public HashSet<int> AttendancePersonnelList { set; get; }
        #endregion

        #region virtual

        /// <summary>
        /// 将数据写入流
        /// </summary>
        /// <param name="stream">需要写入的流</param>
        protected override void WriteRestData(Stream stream)
        {
            // The base Device fields must come first, and Tag must come before
            // AttendancePersonnelList, exactly as ReadRestData expects, because reading relies
            // only on the running offset.
            base.WriteRestData(stream);
            BaseParseUtility.WriteObject(stream, this.Tag);
            BaseParseUtility.WriteObject<HashSet<int>, int>(stream, this.AttendancePersonnelList);
        }

        /// <summary>
        /// 将数据读取出来
        /// </summary>
        /// <param name="fullData">流中的全部数据</param>
        /// <param name="offSet">读取数据的其实位置</param>
        protected override void ReadRestData(byte[] fullData, ref int offSet)
        {
            base.ReadRestData(fullData, ref offSet);
            // Consumes the same fields in the same order as WriteRestData, with each call
            // advancing offSet past what it read.
            this.Tag = BaseParseUtility.ReadInt32(fullData, ref offSet);
            this.AttendancePersonnelList = BaseParseUtility.ReadObject<HashSet<int>, int>(fullData, ref offSet);
        }

        /// <summary>
        /// 完全填充对象
        /// </summary>
        /// <param name="dataRow">包含数据的datarow</param>
        /// <param name="resultAction">结果</param>
        public override void FillObject(DataRow dataRow, Action<bool, string> resultAction)
        {
            // A null row returns without calling resultAction, so a caller waiting for the
            // callback gets no signal.
            if (dataRow == null)
            {
                return;
            }

            try
            {
                int offSet = 0;
                // The Data blob is deserialized first; the column reads that follow then overwrite
                // ID, ServiceID, Name and Tag, so the row's columns win over any values stored
                // inside the blob.
                byte[] data = dataRow["Data"] as byte[];
                this.Read(data, ref offSet);
                this.ID = DBHelper.GetData<int>(dataRow["ID"]);
                this.ServiceID = DBHelper.GetData<int>(dataRow["ServiceID"]);
                this.Name = DBHelper.GetData<string>(dataRow["Name"]);
                // Tag is kept in the SDID column.
                this.Tag = DBHelper.GetData<int>(dataRow["SDID"]);
                if (resultAction != null)
                {
                    resultAction(true, string.Empty);
                }
            }
            catch (Exception ex)
            {
                // Any exception from deserializing or from the column conversions ends up here;
                // with a null resultAction it is dropped silently.
                if (resultAction != null)
                {
                    resultAction(false, ex.Message);
                }
            }
        }

        /// <summary>
        /// 插入一个门
        /// </summary>
        /// <param name="resultAction">插入完成后执行的动作</param>
        public override void Insert(Action<bool, string> resultAction)
        {
            string sql = string.Empty;
            // Serializes the whole object, base data included, into the bytes stored in the Data
            // column.
            Byte[] doorBuf = this.Write();

            // Only SqlServer and MySql build a statement here; they differ in identifier quoting
            // and in whether EscapeSqlText also doubles backslashes.
            switch (DBServiceHelper.CurrentDBType)
            {
                case DataBaseType.SqlServer:
                    // Values are formatted straight into the text: numbers as they are, Name
                    // inside single quotes after escaping, and the blob as a hex literal.
                    // BitConverter.ToString gives "01-AB" for the bytes 0x01 and 0xAB, and
                    // removing the dashes yields the literal 0x01AB.
                    sql = string.Format(@"
INSERT INTO [Door]
           ([ID]
           ,[TypeID]
           ,[ServiceID]
           ,[Name]
           ,[SDID]
           ,[Data])
     VALUES
           ({0}
           ,{1}
           ,{2}
           ,'{3}'
           ,{4}
           ,0x{5})"
                        , this.ID
                        , this.TypeID
                        , this.ServiceID
                        , EscapeSqlText(this.Name, false)
                        , this.Tag
                        , BitConverter.ToString(doorBuf).Replace("-", "")
                        );
                    break;

                case DataBaseType.MySql:
                    sql = string.Format(@"
INSERT INTO `Door`
           (`ID`
           ,`TypeID`
           ,`ServiceID`
           ,`Name`
           ,`SDID`
           ,`Data`)
     VALUES
           ({0}
           ,{1}
           ,{2}
           ,'{3}'
           ,{4}
           ,0x{5})"
                        , this.ID
                        , this.TypeID
                        , this.ServiceID
                        , EscapeSqlText(this.Name, true)
                        , this.Tag
                        , BitConverter.ToString(doorBuf).Replace("-", "")
                        );
                    break;
            }

            // Completion comes back through the callback: a null exception counts as success,
            // otherwise its message is passed on to resultAction.
            DBServiceHelper.DBService.ExcuteSqlNonQuery(sql, ((erc, ex) =>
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
            }), false);
        }

        /// <summary>
        /// 更新一个门
        /// </summary>
        /// <param name="resultAction">完成后的动作</param>
        public override void Update(Action<bool, string> resultAction)
        {
            string sql = string.Empty;
            // The row to change is matched on ID, TypeID and ServiceID together; only Name, SDID
            // and Data are rewritten.
            Byte[] doorBuf = this.Write();

            switch (DBServiceHelper.CurrentDBType)
            {
                case DataBaseType.SqlServer:
                // Any database type other than MySql falls into this SqlServer branch.
                default:
                    sql = string.Format(@"
UPDATE [Door]
   SET [Name] = '{0}'
      ,[SDID] = {1}
      ,[Data] = 0x{2}
 WHERE [ID] = {3} AND TypeID={4} AND ServiceID={5}"
                        , EscapeSqlText(this.Name, false)
                        , this.Tag
                        , BitConverter.ToString(doorBuf).Replace("-", "")
                        , this.ID
                        , this.TypeID
                        , this.ServiceID
                        );
                    break;

                case DataBaseType.MySql:
                    sql = string.Format(@"
UPDATE `Door`
   SET `Name` = '{0}'
      ,`SDID` = {1}
      ,`Data` = 0x{2}
 WHERE `ID` = {3} AND TypeID={4} AND ServiceID={5}"
                        , EscapeSqlText(this.Name, true)
                        , this.Tag
                        , BitConverter.ToString(doorBuf).Replace("-", "")
                        , this.ID
                        , this.TypeID
                        , this.ServiceID
                        );
                    break;
            }

            DBServiceHelper.DBService.ExcuteSqlNonQuery(sql, ((erc, ex) =>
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
            }), false);
        }

        /// <summary>
        /// 删除一个门
        /// </summary>
        /// <param name="resultAction">完成后执行</param>
        public override void Delete(Action<bool, string> resultAction)
        {
            string sql = string.Empty;
            // Deletes by the same ID, TypeID and ServiceID key that Update matches on; database
            // types other than MySql use the SqlServer syntax.
            switch (DBServiceHelper.CurrentDBType)
            {
                case DataBaseType.SqlServer:
                default:
                    sql = string.Format("DELETE FROM [Door] Where [ID] = {0} AND TypeID={1} AND ServiceID = {2}", this.ID, this.TypeID, this.ServiceID);
                    break;

                case DataBaseType.MySql:
                    sql = string.Format("DELETE FROM `Door` Where `ID` = {0} AND TypeID={1} AND ServiceID = {2}", this.ID, this.TypeID, this.ServiceID);
                    break;
            }

            DBServiceHelper.DBService.ExcuteSqlNonQuery(sql, ((erc, ex) =>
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
            }), false);
        }

        /// <summary>
        /// 转义SQL字符串中的特殊字符
        /// </summary>
        /// <param name="value">原始文本</param>
        /// <param name="escapeBackslash">是否转义反斜杠</param>
        /// <returns>转义后的文本</returns>
        private static string EscapeSqlText(string value, bool escapeBackslash)
        {
            // Null or empty input is returned as is; string.Format renders a null argument as an
            // empty string, so the name is sent as ''.
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }

            // Backslashes are doubled only when asked, which only the MySql branches do; single
            // quotes are always doubled. For example, Gate 'A' becomes Gate ''A'' for both
            // databases, and under MySql a name like a\b is sent as a\\b.
            string result = escapeBackslash ? value.Replace("\\", "\\\\") : value;
            return result.Replace("'", "''");
        }
        #endregion
    }
}
