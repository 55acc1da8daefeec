/*
 * Builds the paged SQL for attendance statistics over AttendanceDayRecord. Query turns the
 * selected personnel nodes, date range and exception-type flags into an "or (...)" fragment stored
 * in ConditionString. The SQL builders append that fragment after "1=2", so an empty selection
 * matches nothing. On SQL Server and MySQL a page holds one summed row per person, while on Access
 * a page holds raw day rows. CreateRecord turns each returned row into a statistics record using
 * the BeginTime and EndTime saved by the last Query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Selnetix.YKT.Comm;
using Selnetix.DataBase;
using Selnetix.Comm.Helper;
using System.Data;
using Selnetix.Comm;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// 考勤统计分页数据表格
    /// </summary>
    public class AttendanceStatisticsPagingDataGrid:BasePagingDataGrid, IAttendanceDataGrid
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public AttendanceStatisticsPagingDataGrid()
            : base()
        {
            // This class's FilterFieldList builds a one-item list, so the combo box starts on the
            // name filter.
            if (FilterFieldList != null)
            {
                cmbBox.SelectedIndex = 0;
            }
            // Rule classes are on by default; Query overwrites this with its useRuleClasses
            // argument.
            UseRuleClasses = true;
        }

        /// <summary>
        /// 当前节点
        /// </summary>
        public BaseViewNode CurrentNode { get;set; }

        /// <summary>
        /// 开始时间（时分秒没有任何意义）
        /// </summary>
        public DateTime BeginTime { get;set; }

        /// <summary>
        /// 结束时间（时分秒没有任何意义）
        /// </summary>
        public DateTime EndTime { get;set; }

        /// <summary>
        /// 考勤异常类型
        /// </summary>
        public AttendanceExceptionType ExceptionType { get; set; }

        /// <summary>
        /// 筛选条件集合
        /// </summary>
        public override System.Collections.ObjectModel.ObservableCollection<FilterItem> FilterFieldList
        {
            // A new collection is built on every read, so changes made to a returned list are not
            // kept.
            get
            {
                return new System.Collections.ObjectModel.ObservableCollection<FilterItem>()
                {
                    new FilterItem("Name",LanguageManager.GetString(CommKey.Comm_Key66),FilterType.Text)
                };
            }
        }

        /// <summary>
        /// 使用规则班次
        /// </summary>
        public bool UseRuleClasses { get; set; }

        #region IAttendanceDataGrid成员

        /// <summary>
        /// 表格类型
        /// </summary>
        public AttendanceBOMType Type
        {
            get { return  AttendanceBOMType.Statistics ; }
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="nodeList">节点集合</param>
        /// <param name="beginTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <param name="searchText">搜索文本</param>
        /// <param name="type">考勤异常类型</param>
        public void Query(List<BaseViewNode> nodeList, DateTime beginTime, DateTime endTime,string searchText, AttendanceExceptionType type, bool isSub, bool useRuleClasses)
        {
            // A null list leaves the stored dates, type and ConditionString as they were.
            if (nodeList != null)
            {
                this.BeginTime = beginTime;
                this.EndTime = endTime;
                this.ExceptionType = type;
                var tmpCondition = string.Empty;
                this.UseRuleClasses = useRuleClasses;
                if (nodeList.Count > 0)
                {
                    nodeList.ForEach((BaseViewNode c) => 
                    {
                        // With search text, only nodes whose name contains it are kept, using the
                        // case-sensitive string.Contains.
                        if (!string.IsNullOrWhiteSpace(searchText))
                        {
                            if (c.NodeName.Contains(searchText))
                            {
                                // Each ID gets a trailing comma, giving for example "3,5,"; the
                                // last comma is cut below. Each node's ObjectInfo is cast to
                                // Personnel to read the ID.
                                tmpCondition += string.Format("{0},", (c.ObjectInfo as Personnel).ID);
                            }
                        }
                        else
                        {
                            tmpCondition += string.Format("{0},", (c.ObjectInfo as Personnel).ID);
                        }
                       
                    });
                    // When no name matched, "or 1=2" keeps the WHERE clause false so no rows come
                    // back. The dates and type were already stored before this return.
                    if (string.IsNullOrEmpty(tmpCondition))
                    {
                        ConditionString = "or 1=2";
                        return;
                    }
                    tmpCondition = tmpCondition.Substring(0, tmpCondition.Length - 1);
                    var condition = string.Empty;
                    // Each flag other than None that is set in type adds "Type & v = v or ". For
                    // flags with values 1 and 4 this gives "Type & 1 = 1 or Type & 4 = 4", so a
                    // day row matches if it carries any selected flag.
                    foreach (AttendanceExceptionType item in Enum.GetValues(typeof(AttendanceExceptionType)))
                    {
                        if (item != AttendanceExceptionType.None)
                        {
                            if ((type & item) == item)
                            {
                                condition += string.Format("Type & {0} = {0} or ", (int)item);
                            }
                        }
                    }
                    if (!string.IsNullOrWhiteSpace(condition))
                    {
                        // Cuts at the last "or", which drops the trailing connector.
                        condition = condition.Substring(0, condition.LastIndexOf("or"));
                    }
                    else
                    {
                        // With no flag selected, the Type column is not filtered.
                        condition = "1 = 1";
                    }
                    // Only the date part of each bound is used. The result looks like "or (Date
                    // between ... and PersonnelID in (3,5) and (Type & 1 = 1))".
                    tmpCondition = string.Format("or (Date between '{0}' and '{1}' and PersonnelID in ({2}) and ({3}))", beginTime.Date, endTime.Date, tmpCondition, condition);
                }
                else
                {
                    // An empty node list also selects nothing.
                    tmpCondition = "or 1=2";
                }
                ConditionString = tmpCondition;
            }
        }
        #endregion


        /// <summary>
        /// 获取总数Sql语句
        /// </summary>
        /// <returns>总数Sql语句</returns>
        protected override string GetTotalCountSql()
        {
            // ConditionString starts with "or", so "1=2 {0}" reduces to that condition alone.
            if (!string.IsNullOrWhiteSpace(ConditionString))
            {
                // Access pages day rows, so it counts day rows; SQL Server and MySQL page
                // per-person totals, so they count people.
                return YKTCmdHelper.DBType == DataBaseType.Access
                    ? string.Format("SELECT count(*) FROM AttendanceDayRecord  WHERE 1=2 {0}",ConditionString)
                    : string.Format("SELECT count(*) FROM (SELECT PersonnelID FROM AttendanceDayRecord WHERE 1=2 {0} group by PersonnelID) t", ConditionString);
            }
            else
            {
                // With no condition, every day row in the table is counted.
                return string.Format("SELECT count(*) FROM AttendanceDayRecord ");
            }
        }

        /// <summary>
        /// 获取排序字段
        /// </summary>
        /// <returns>排序字段</returns>
        protected override string GetOrderField()
        {
            // GetAllPageSql uses this to order exported day rows by date.
            return "Date ASC";
        }

        /// <summary>
        /// 当前页Sql语句
        /// </summary>
        /// <returns>Sql语句</returns>
        protected override string GetCurrentPageSql()
        {
            var strSql = string.Empty;
            // CurrentPage is 1-based; when it is 0 or less the method returns an empty string.
            if (CurrentPage > 0)
            {
                // This is the number of rows to skip; for example, ShowCount 20 on page 3 gives
                // 40.
                var sInt = ShowCount * (CurrentPage - 1);
              
                // "1 = 2 or (...)" reduces to the stored condition; with no condition, "1 = 1"
                // takes all rows.
                var conditionSql = string.IsNullOrWhiteSpace(ConditionString) ? "1 = 1" : string.Format("1 = 2 {0}", ConditionString);
                switch (YKTCmdHelper.DBType)
                {
                    case DataBaseType.SqlServer:
                    case DataBaseType.MySql:
                        {
                            // Returns one total row per person over the range, then keeps only
                            // the rows of the current page.
                            strSql = string.Format(@"
                            SELECT PersonnelID, 
sum(WorkLong) as WorkLong,
SUM(WorkingDays) as WorkingDays,
SUM(BeLateNum) as BeLateNum,
SUM(BeLateTime) as BeLateTime,
SUM(LeaveEarlyNum) as LeaveEarlyNum,
SUM(LeaveEarlyTime) as LeaveEarlyTime,
SUM(WorkOvertimeNum) as WorkOvertimeNum,
SUM(WorkOvertimeTime) as WorkOvertimeTime,
SUM(NeglectWorkNum) as NeglectWorkNum,
SUM(NeglectWorkDay) as NeglectWorkDay,
SUM(UnBrushCardNum) as UnBrushCardNum,
SUM(AskForLeaveNum) as AskForLeaveNum,
SUM(AskForLeaveTime) as AskForLeaveTime,
SUM(TripNum) as TripNum,
SUM(TripTime) as TripTime,
SUM(SignCardNum) as SignCardNum
                            FROM AttendanceDayRecord WHERE {0}
                            group by PersonnelID  ", conditionSql);
                            // Pages are ordered by PersonnelID. With sInt 40 and ShowCount 20,
                            // MySQL uses LIMIT 40,20 and SQL Server keeps RowNo 41 to 60.
                            strSql = YKTCmdHelper.DBType == DataBaseType.MySql
                                ? string.Format("{0} ORDER BY PersonnelID LIMIT {1},{2}", strSql, sInt, ShowCount)
                                : string.Format("SELECT * FROM (SELECT ROW_NUMBER() OVER (ORDER BY PersonnelID) AS RowNo, t.* FROM ({0}) t) r WHERE RowNo > {1} AND RowNo <= {2} ORDER BY RowNo", strSql, sInt, sInt + ShowCount);
                            break;
                        }
                    case DataBaseType.Access:
                        {
                            // Access has no row offset, so it takes the first N IDs in descending
                            // order and then the last part of those in ascending order. On the
                            // last page that last part is the rows still left.
                            var tmp1Int = CurrentPage == TotalPage ? TotalCount : ShowCount + sInt;
                            // Example with TotalCount 45 and ShowCount 20: page 2 takes the top 40
                            // IDs in descending order, then the lowest 20 of those, which are
                            // ranks 21 to 40. Page 3, the last page, takes all 45, then the lowest
                            // 45 − 40 = 5.
                            var tmp2Int = CurrentPage == TotalPage ? TotalCount - sInt : ShowCount;
                            // The inner query takes the top IDs in descending order and the middle
                            // query keeps the lowest tmp2Int of them. The outer query returns
                            // those full day rows, not per-person sums, in descending ID order.
                            strSql = string.Format(@"SELECT * FROM AttendanceDayRecord w1   
                                WHERE ID in   
                                    (  
                                        SELECT top {2} ID FROM   
                                        (  
                                            SELECT top {0} ID FROM AttendanceDayRecord WHERE {1} ORDER BY ID DESC  
                                        ) w ORDER BY w.ID ASC  
                                    )   
                                ORDER BY  w1.ID DESC ", tmp1Int, conditionSql, tmp2Int);
                            break;
                        }
                }
            }
            return strSql;
        }

        /// <summary>
        /// 全部页Sql语句
        /// </summary>
        /// <returns>Sql语句</returns>
        protected override string GetAllPageSql()
        {
            var strSql = string.Empty;
            // This also returns an empty string when CurrentPage is not positive, so an export
            // needs a current page of at least 1.
            if (CurrentPage > 0)
            {
                var conditionSql = string.IsNullOrWhiteSpace(ConditionString) ? "1 = 1" : string.Format("1 = 2 {0}", ConditionString);
                // Returns every matching day row, unpaged and ungrouped, ordered by date.
                strSql = string.Format("SELECT c1.* FROM AttendanceDayRecord c1 WHERE {0} Order By {1}", conditionSql, GetOrderField());
            }
            return strSql;
        }

        /// <summary>
        /// 获取导出脚本
        /// </summary>
        /// <returns>导出脚本</returns>
        public string GetExportSql()
        {
            // Export uses the same unpaged day-row query as GetAllPageSql.
            return GetAllPageSql();
        }

        /// <summary>
        /// 搜索按钮点击处理
        /// </summary>
        public override void OnSearchClick()
        {
            // Refreshes with the ConditionString built by the last Query.
            Refresh(null);
        }

        /// <summary>
        /// 创建记录
        /// </summary>
        /// <param name="dataRow">数据行</param>
        /// <returns>记录父结构</returns>
        protected override BaseNotifyPropertyChanged CreateRecord(DataRow dataRow)
        {
            // Each row is combined with the BeginTime and EndTime stored by the last Query.
            return AttendanceStatisticsRecord.CreateRecord(BeginTime, EndTime, dataRow);
        }
    }
}
