/*
 * Pages through the Operator table newest first, hiding the account named admin. Every query puts
 * ConditionString after "WHERE 1=2", so the constructor's "OR Name <> 'admin'" is the only
 * condition that lets rows through. CreateRecord drops any admin row again as it maps each DataRow
 * to an OperatorRecord with a decrypted password and a decoded photo. The three object
 * notification overrides do nothing here.
 */
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.CustomControl;
using Selnetix.DataBase;
using Selnetix.DataStructure;
using System;
using System.Linq;
using System.Windows.Forms;

namespace Selnetix.YKT.Windows
{
    public class OperatorPagingDataGrid : BasePagingDataGrid
    {
        public OperatorPagingDataGrid()
        {
            // 过滤名为admin的记录
            ConditionString = "OR  Name <> 'admin'";
        }

        protected override string GetTotalCountSql()
        {
            // With the constructor's condition, this reads "WHERE 1=2 OR Name <> 'admin'" and
            // counts every operator except admin.
            return string.Format("SELECT COUNT(*) FROM Operator WHERE 1=2 {0}", ConditionString);
        }

        protected override string GetOrderField()
        {
            // Newest operators first; both paging branches number and sort by this order.
            return "CreateDateTime DESC";
        }

        protected override string GetCurrentPageSql()
        {
            // An empty string is returned when CurrentPage is zero or less.
            var result = string.Empty;
            // MSSQL/MySQL 
            if (CurrentPage > 0)
            {
                var skip = ShowCount * (CurrentPage - 1);
                var take = ShowCount * CurrentPage;
                take = Math.Min(TotalCount, take);
                switch (YKTCmdHelper.DBType)
                {
                    case DataBaseType.SqlServer:
                        {
                            // Takes the first ShowCount + skip IDs in CreateDateTime order and
                            // keeps those numbered past skip; at 20 per page, page 2 keeps rows 21
                            // to 40.
                            result = string.Format(
                                @"SELECT c1.* FROM Operator c1,(SELECT TOP {0} row_number() OVER (ORDER BY {3}) n, [ID] 
                            FROM Operator WHERE 1 = 2 {1}) c2 
                            WHERE c1.[ID] = c2.[ID] AND c2.n > {2}
                            ORDER BY {3}  ", ShowCount + skip, ConditionString, skip, GetOrderField());
                            break;
                        }
                    case DataBaseType.MySql:
                        {
                            // A user variable, reset by the joined "SELECT @rownum:=0", numbers
                            // the first ShowCount + skip IDs, and n > skip keeps the current page.
                            result = string.Format(
                               @"SELECT c1.* FROM Operator c1,(SELECT @rownum := @rownum+1 AS n, ID
                            FROM (SELECT ID FROM Operator WHERE 1 = 2 {1}  ORDER BY {3} limit {0}) t,(SELECT @rownum:=0) r ) c2 
                            WHERE c1.ID = c2.ID AND c2.n > {2}
                            ORDER BY {3}", ShowCount + skip, ConditionString, skip, GetOrderField());
                            break;
                        }
                        {
                            // before is the number of rows on this page and after the rows up to its
                            // end; for example, 45 rows at 20 per page give 5 and 45 on page 3.
                            var before = take - skip;
                            var after = take;
                            result = string.Format(@"SELECT * FROM Operator w1   
                                WHERE ID in   
                                    (  
                                        SELECT top {2} ID FROM   
                                        (  
                                            SELECT top {0} ID FROM Operator WHERE 1 = 2 {1} ORDER BY ID DESC  
                                        ) w ORDER BY w.ID ASC  
                                    )   
                                ORDER BY  w1.ID DESC ", after, ConditionString, before);
                            break;
                        }
                }
            }
            return result;
        }

        /// <summary>
        /// Maps one row to an OperatorRecord. Any exception while reading the columns or decrypting
        /// is logged and becomes null, as does a row named admin.
        /// </summary>
        protected override BaseNotifyPropertyChanged CreateRecord(System.Data.DataRow dataRow)
        {
            try
            {
                var record = new OperatorRecord();
                record.ID = DBHelper.GetData<int>(dataRow["ID"]);
                record.TypeID = DBHelper.GetData<ObjectType>(dataRow["TypeID"]);
                record.Name = DBHelper.GetData<string>(dataRow["Name"]);
                // The password is stored encrypted and held decrypted on the record.
                record.Password = EncryptDecryptHelper.Decrypt(DBHelper.GetData<string>(dataRow["Password"]));
                record.Phone = DBHelper.GetData<string>(dataRow["Phone"]);
                record.IDCardNo = DBHelper.GetData<string>(dataRow["IDCardNo"]);
                record.Question = DBHelper.GetData<PwdQuestion>(dataRow["Question"]);
                record.PwdAnswer = DBHelper.GetData<string>(dataRow["PwdAnswer"]);
                record.Address = DBHelper.GetData<string>(dataRow["Address"]);
                record.Department = DBHelper.GetData<string>(dataRow["Department"]);
                record.Job = DBHelper.GetData<string>(dataRow["Job"]);
                record.Remark = DBHelper.GetData<string>(dataRow["Remark"]);
                record.CreateTime = DBHelper.GetData<DateTime>(dataRow["CreateDateTime"]);
                record.ModifyTime = DBHelper.GetData<DateTime>(dataRow["ModifyDateTime"]);
                record.HeadPortraitBuff = DBHelper.GetData<byte[]>(dataRow["Photo"]);
                record.BindPrivilegeID = DBHelper.GetData<int>(dataRow["PrivilegeID"]);
                // Drops admin rows here as well, regardless of what ConditionString holds.
                if (record.Name == "admin")
                {
                    return null;
                }
                // HeadPortrait is set only when the photo bytes give an image, so a missing or
                // unreadable photo leaves it unset.
                var img = ImageHelper.GetBitmapImage(record.HeadPortraitBuff);
                if (img != null)
                {
                    record.HeadPortrait = img;
                }
                return record;
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("通过行记录创建授权记录异常 原因：{0}", ex.Message), LogLevel.Error);
                return null;
            }
        }

        /// <summary>
        /// Left empty, as are the modify and delete overrides below, so these object notifications
        /// change nothing in this grid.
        /// </summary>
        protected override void OnCreateBaseObjectNotify(Selnetix.DataStructure.BaseObject baseObject)
        {
        }

        protected override void OnModifyBaseObjectNotify(Selnetix.DataStructure.BaseObject oldObject, Selnetix.DataStructure.BaseObject newObject)
        {
        }

        protected override void OnDeleteBaseObjectNofify(IdentityGUID removeGuid)
        {
        }
    }
}
