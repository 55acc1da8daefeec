/*
 * Pages the OperatorLog table for a time range and an optional content search. SetFilterCondition
 * builds an "or (...)" fragment in ConditionString. The count and page queries append it after
 * "1=2", so only rows meeting it are counted or read, and an empty ConditionString matches
 * nothing. Pages follow descending ID order and are cut differently for each database type, and
 * CreateRecord maps each row to an OperatorLogInfo.
 */
using System;
using Selnetix.YKT.Comm;
using System.Data;
using Selnetix.Language;
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.DataStructure;
using Selnetix.DataBase;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// 操作记录分页数据表格
    /// </summary>
    public class OperatorLogPagingDataGrid : BasePagingDataGrid
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public OperatorLogPagingDataGrid()
            : base()
        {
           
        }

        /// <summary>
        /// 设置筛选条件
        /// </summary>
        public void SetFilterCondition(string searchText, DateTime startTime, DateTime endTime)
        {
            // Both time bounds are inclusive under BETWEEN and are written using the default
            // DateTime text.
            string tmpCondition = string.Empty;
            if (!string.IsNullOrWhiteSpace(searchText))
            {
                // Single quotes (and on MySQL backslashes) are doubled so the search text stays
                // inside the SQL string literal.
                tmpCondition = string.Format("or (CreateDateTime between '{0}' and '{1}' and Content like '%{2}%' )", startTime, endTime, AuthorizePagingDataGrid.EscapeSqlLiteral(searchText));
            }
            else
            {
                // Without search text, only the time range filters the rows.
                tmpCondition = string.Format("or (CreateDateTime between '{0}' and '{1}')", startTime, endTime);
            }
            ConditionString = tmpCondition;
        }

        /// <summary>
        /// 获取总数Sql语句
        /// </summary>
        /// <returns>总数Sql语句</returns>
        protected override string GetTotalCountSql()
        {
            // Counts with the same condition that the page queries use.
            return string.Format("SELECT COUNT(*) FROM OperatorLog WHERE 1=2 {0}", ConditionString);
        }

        /// <summary>
        /// 获取排序字段
        /// </summary>
        /// <returns>排序字段</returns>
        protected override string GetOrderField()
        {
            return "ID DESC";
        }

        /// <summary>
        /// 当前页Sql语句
        /// </summary>
        /// <returns>Sql语句</returns>
        protected override string GetCurrentPageSql()
        {
            var strSql = string.Empty;
            if (CurrentPage > 0)
            {
                // This is the number of rows before the current page; for example, ShowCount 50 on
                // page 2 gives 50.
                var btn = ShowCount * (CurrentPage - 1);
                switch (YKTCmdHelper.DBType)
                {
                    case DataBaseType.SqlServer:
                        {
                            // Numbers the first ShowCount + btn IDs in ID DESC order and keeps
                            // rows with n > btn; with btn 50 that is rows 51 to 100.
                            strSql = string.Format(@"SELECT c1.* FROM OperatorLog c1,(SELECT TOP {0} row_number() OVER (ORDER BY {3}) n, [ID] 
                            FROM OperatorLog WHERE 1 = 2 {1}) c2 
                            WHERE c1.[ID] = c2.[ID] AND c2.n > {2}
                            ORDER BY {3}  ", ShowCount + btn, ConditionString, btn, GetOrderField());
                            break;
                        }
                    case DataBaseType.MySql:
                        {
                            // The (SELECT @rownum:=0) subquery resets the user variable. The
                            // variable then numbers the first ShowCount + btn IDs, and rows with n
                            // > btn form the page.
                            strSql = string.Format(@"SELECT c1.* FROM OperatorLog c1,(SELECT @rownum := @rownum+1 AS n, ID
                            FROM (SELECT ID FROM OperatorLog WHERE 1 = 2 {1}  ORDER BY {3} limit {0}) t,(SELECT @rownum:=0) r ) c2 
                            WHERE c1.ID = c2.ID AND c2.n > {2}
                            ORDER BY {3}", ShowCount + btn, ConditionString, btn, GetOrderField());
                            break;
                        }
                    case DataBaseType.Access:
                        {
                            // In the Access query tmpEtn is the inner TOP and tmpBtn is the
                            // outer count N.
                            var tmpBtn = CurrentPage == TotalPage ? TotalCount - btn : ShowCount;
                            // Example with TotalCount 120 and ShowCount 50: page 3, the last page,
                            // takes the top 120 IDs, then the lowest 20, which are the 20 oldest
                            // rows.
                            var tmpEtn = CurrentPage == TotalPage ? TotalCount : ShowCount + btn;
                            strSql = string.Format(@"SELECT * FROM OperatorLog w1   
                                WHERE ID in   
                                    (  
                                        SELECT top {2} ID FROM   
                                        (  
                                            SELECT top {0} ID FROM OperatorLog WHERE 1 = 2 {1} ORDER BY ID DESC  
                                        ) w ORDER BY w.ID ASC  
                                    )   
                                ORDER BY  w1.ID DESC ", tmpEtn, ConditionString, tmpBtn);
                            break;
                        }
                }
            }
            return strSql;
        }

        /// <summary>
        /// 创建记录
        /// </summary>
        /// <param name="dataRow">数据行</param>
        /// <returns>记录父结构</returns>
        protected override BaseNotifyPropertyChanged CreateRecord(DataRow dataRow)
        {
            try
            {
                var info = new OperatorLogInfo();
                info.ID = DBHelper.GetData<int>(dataRow["ID"]);
                info.OperatorID = DBHelper.GetData<int>(dataRow["OperatorID"]);
                info.Name = DBHelper.GetData<string>(dataRow["Name"]);
                info.Content = DBHelper.GetData<string>(dataRow["Content"]);
                info.CreateDateTime = DBHelper.GetData<DateTime>(dataRow["CreateDateTime"]);
                info.Result = DBHelper.GetData<string>(dataRow["ResultCode"]);
                info.CmdType = DBHelper.GetData<string>(dataRow["Type"]);
                // Cmd is stored as hexadecimal text, so "1A" becomes 26.
                info.Cmd = Convert.ToInt32(DBHelper.GetData<string>(dataRow["Cmd"]), 16);
                return info;
            }
            catch (Exception ex)
            {
                // A failed read or conversion is logged and returns null instead of throwing.
                Log.WriteLog(string.Format("通过行记录创建操作日志记录异常 原因：{0}", ex.Message), LogLevel.Error);
                return null;
            }
        }
    }
}
