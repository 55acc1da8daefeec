/*
 * Supplies the paged operator grid: SQL for the total count and for the current page, chosen by
 * database type, plus a mapping from each result row to an OperatorRecord. The base class holds
 * the paging state and ConditionString. This class fixes ConditionString in its constructor, so
 * both queries share one filter. The create, modify and delete notification hooks do nothing.
 */
namespace Selnetix.YKT.Windows
{
    using Selnetix.DataBase;
    using Selnetix.Language;
    using Selnetix.DataStructure;
    using System;
    using Selnetix.Comm;
    using Selnetix.Comm.Helper;
    using System.Data;
    using System.Windows.Media.Imaging;

    public class OperatorPagingDataGridLK : BasePagingDataGridLK
    {
        public OperatorPagingDataGridLK() 
        {
            // This is appended after WHERE 1=2, which is always false, so only the OR clause
            // selects rows: operators whose Name differs from 'Selnetix'. A NULL Name also fails
            // the comparison and is left out.
            ConditionString =  "OR  Name <> 'Selnetix'";
        }

        protected override string GetTotalCountSql()
        {
            return string.Format(@"SELECT COUNT(*) FROM Operator WHERE 1=2 {0}", ConditionString);
        }

        protected override string GetOrderField()
        {
            // Newest operators first. This order is used both inside the row numbering and for the
            // final order of the page.
            return "CreateDateTime DESC";
        }

        protected override string GetCurrentPageSql()
        {
            string sql = string.Empty;
            // A page number of zero or less leaves the SQL empty.
            if (CurrentPage > 0)
            {
                var skipCount = ShowCount * (CurrentPage - 1);
                var takeCount = ShowCount * CurrentPage;

                takeCount = Math.Min(TotalCount, takeCount);

                switch (CloudCmdHelper.DBType)
                {
                    case DataBaseType.SqlServer:
                        // The inner query numbers the first ShowCount + skipCount rows in order,
                        // and the outer query keeps those numbered above skipCount. For example,
                        // ShowCount 20 on page 3 gives skipCount 40 and TOP 60, which keeps rows
                        // 41 to 60.
                        sql = string.Format(@"SELECT c1.* FROM Operator c1,(SELECT TOP {0} row_number() OVER (ORDER BY {3}) n, [ID] 
                            FROM Operator WHERE 1 = 2 {1}) c2 
                            WHERE c1.[ID] = c2.[ID] AND c2.n > {2}
                            ORDER BY {3}  ", ShowCount + skipCount, ConditionString, skipCount, GetOrderField());
                        break;
                    case DataBaseType.MySql:
                        // A user variable, reset to 0 by the joined subquery, numbers the limited
                        // and ordered ID list. Only rows numbered above skipCount are joined back
                        // to Operator.
                        sql = string.Format(@"SELECT c1.* FROM Operator c1,(SELECT @rownum := @rownum+1 AS n, ID
                            FROM (SELECT ID FROM Operator WHERE 1 = 2 {1}  ORDER BY {3} limit {0}) t,(SELECT @rownum:=0) r ) c2 
                            WHERE c1.ID = c2.ID AND c2.n > {2}
                            ORDER BY {3}", ShowCount + skipCount, ConditionString, skipCount, GetOrderField());
                        break;

                        int ti = CurrentPage != TotalPage ? ShowCount : TotalCount - (CurrentPage - 1) * ShowCount;
                        int ci = CurrentPage != TotalPage ? ShowCount + skipCount : (CurrentPage - 1) * ShowCount + ti;
                        sql = string.Format(@"SELECT * FROM Operator w1   
                                WHERE ID in   
                                    (  
                                        SELECT top {2} ID FROM   
                                        (  
                                            SELECT top {0} ID FROM Operator WHERE 1 = 2 {1} ORDER BY ID DESC  
                                        ) w ORDER BY w.ID ASC  
                                    )   
                                ORDER BY  w1.ID DESC ", ci, ConditionString, ti);
                        break;
                }
            }
            return sql;
        }
        protected override BaseNotifyPropertyChanged CreateRecord(DataRow dataRow)
        {
            try
            {
                OperatorRecord operatorRecord = new OperatorRecord();
                operatorRecord.ID = DBHelper.GetData<Int32>(dataRow["ID"]);
                operatorRecord.TypeID = DBHelper.GetData<ObjectType>(dataRow["TypeID"]);
                operatorRecord.Name = DBHelper.GetData<string>(dataRow["Name"]);
                // The stored password is decrypted as the record is filled.
                operatorRecord.Password = EncryptDecryptHelper.Decrypt(DBHelper.GetData<string>(dataRow["Password"]));
                operatorRecord.Phone = DBHelper.GetData<string>(dataRow["Phone"]);
                operatorRecord.IDCardNo = DBHelper.GetData<string>(dataRow["IDCardNo"]);
                operatorRecord.Question = DBHelper.GetData<PwdQuestion>(dataRow["Question"]);
                operatorRecord.PwdAnswer = DBHelper.GetData<string>(dataRow["PwdAnswer"]);
                operatorRecord.Address = DBHelper.GetData<string>(dataRow["Address"]);
                operatorRecord.Department = DBHelper.GetData<string>(dataRow["Department"]);
                operatorRecord.Job = DBHelper.GetData<string>(dataRow["Job"]);
                operatorRecord.Remark = DBHelper.GetData<string>(dataRow["Remark"]);
                operatorRecord.CreateTime = DBHelper.GetData<DateTime>(dataRow["CreateDateTime"]);
                operatorRecord.ModifyTime = DBHelper.GetData<DateTime>(dataRow["ModifyDateTime"]);
                operatorRecord.BindPrivilegeID = DBHelper.GetData<Int32>(dataRow["PrivilegeID"]);

                // The operator named admin yields null, the same value a failed row gives.
                if (operatorRecord.Name == "admin")
                {
                    return null;
                }

                // HeadPortrait is set only when the Photo bytes produce an image.
                BitmapImage headPortrait = ImageHelper.GetBitmapImage(DBHelper.GetData<byte[]>(dataRow["Photo"]));
                if (headPortrait != null)
                {
                    operatorRecord.HeadPortrait = headPortrait;
                }

                return operatorRecord;
            }
            catch (Exception ex)
            {
                // Any exception while reading the row, such as a missing column, is logged with
                // its message and the row yields null.
                Log.WriteLog(string.Format("通过行记录创建授权记录异常 原因：{0}", ex.Message), LogLevel.Error);
                return null;
            }
        }

        /// <summary>
        /// These notification hooks are empty, so object events cause no change in this grid.
        /// </summary>
        protected override void OnCreateBaseObjectNotify(BaseObject baseObject)
        {
        }

        protected override void OnModifyBaseObjectNotify(BaseObject oldObject, BaseObject newObject)
        {
        }

        protected override void OnDeleteBaseObjectNofify(IdentityGUID removeGuid)
        {
        }
    }
}
