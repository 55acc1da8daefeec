/*
 * Shows daily attendance records from the AttendanceDayRecord table one page at a time, for a
 * chosen set of personnel, a date range and a set of exception flags. Query turns those choices
 * into ConditionString, an "or (...)" clause that the count, page and export SQL append after
 * "WHERE 1=2". An empty selection therefore becomes "or 1=2" and matches no rows. Page SQL is
 * built for SQL Server or MySQL from CurrentPage and ShowCount. CreateRecord then drops rows whose
 * per-slot exceptions fall outside ExceptionType, refining in memory what the SQL Type test
 * already narrowed.
 */
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.CustomControl;
using Selnetix.DataBase;
using Selnetix.DataStructure;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using Selnetix.Language;
using System.Windows;

namespace Selnetix.YKT.Windows
{
    public class AttendanceStatisticsDayPagingDataGrid : BasePagingDataGrid, IAttendanceDataGrid
    {
        #region Property

        public BaseViewNode CurrentNode { get; set; }
        /// <summary>
        /// Set by Query and read by CreateRecord; None switches the in-memory exception filter off.
        /// </summary>
        public AttendanceExceptionType ExceptionType { get; set; }
        /// <summary>
        /// Builds a new collection on each read, with Name as the only text filter field.
        /// </summary>
        public override ObservableCollection<FilterItem> FilterFieldList
        {
            get
            {
                return new ObservableCollection<FilterItem>()
                {
                    new FilterItem("Name", LanguageManager.GetString(CommKey.Comm_Key66), FilterType.Text),
                };
            }
        }

        /// <summary>
        /// Passed to AttendanceStatisticsDayRecord.CreateRecord for every row; it defaults to true
        /// and is overwritten by each Query call.
        /// </summary>
        public bool UseRuleClasses { get; set; }
        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        public AttendanceStatisticsDayPagingDataGrid()
        {
            // The getter never returns null, so the filter combo box always starts on its first
            // entry, Name.
            if (this.FilterFieldList != null)
            {
                this.cmbBox.SelectedIndex = 0;
            }
            UseRuleClasses = true;
        }

        #region Implementation of IAttendance

        /// <summary>
        /// Tells callers going through IAttendanceDataGrid that this grid holds day-level records.
        /// </summary>
        public AttendanceBOMType Type
        {
            get
            {
                return AttendanceBOMType.Day;
            }
        }

        /// <summary>
        /// Rebuilds ConditionString only and runs no SQL itself, so a Refresh must follow. A null
        /// nodeList leaves the previous condition and settings untouched. Every node's ObjectInfo
        /// must be a Personnel, because its ID is read through an as-cast.
        /// </summary>
        public void Query(List<BaseViewNode> nodeList, DateTime beginTime, DateTime endTime, string searchText, AttendanceExceptionType type, bool isSub, bool useRuleClasses)
        {
            if (nodeList != null)
            {
                ExceptionType = type;
                var tmpCondition = string.Empty;
                UseRuleClasses = useRuleClasses;
                if (nodeList.Count > 0)
                {
                    // Collects personnel IDs as a comma list, keeping only nodes whose NodeName
                    // contains searchText when one is given; IDs 5, 9 and 12 give "5,9,12," before
                    // the trailing comma is cut.
                    nodeList.ForEach(c =>
                    {
                        if (!string.IsNullOrWhiteSpace(searchText))
                        {
                            if (c.NodeName.Contains(searchText))
                                tmpCondition += string.Format("{0},", (c.ObjectInfo as Personnel).ID);
                        }
                        else
                        {
                            tmpCondition += string.Format("{0},", (c.ObjectInfo as Personnel).ID);
                        }
                    });
                    if (!string.IsNullOrWhiteSpace(tmpCondition))
                    {
                        tmpCondition = tmpCondition.Substring(0, tmpCondition.Length - 1);
                    }
                    var typeCondition = string.Empty;
                    // Adds one bit test for each flag set in type other than None, joined by "or".
                    // Two set flags with values a and b give "Type & a = a or Type & b = b or ",
                    // and cutting at the last "or" removes the tail.
                    foreach (AttendanceExceptionType item in Enum.GetValues(typeof(AttendanceExceptionType)))
                    {
                        if (item != AttendanceExceptionType.None && ((type & item) == item))
                        {
                            typeCondition += string.Format("Type & {0} = {0} or ", (int)item);
                        }
                    }
                    if (!string.IsNullOrWhiteSpace(typeCondition))
                    {
                        typeCondition = typeCondition.Substring(0, typeCondition.LastIndexOf("or"));
                    }
                    else
                    {
                        // With no flags set, the type test is always true, so rows of every type
                        // match.
                        typeCondition = "1 = 1";
                    }
                    if (!string.IsNullOrWhiteSpace(tmpCondition))
                    {
                        // The leading "or" attaches to the "WHERE 1=2" prefix of the count and
                        // page SQL, so only rows inside this date range, ID list and type test are
                        // returned.
                        tmpCondition = string.Format("or (Date between '{0}' and '{1}' and PersonnelID in ({2}) and ({3}))",
                            beginTime.ToString("yyyy-MM-dd HH:mm:ss"),
                            endTime.ToString("yyyy-MM-dd HH:mm:ss"),
                            tmpCondition,
                            typeCondition);
                    }
                    else
                    {
                        // When searchText matched no node, the ID list is empty; "in (0)" keeps
                        // the SQL valid, whereas an empty "in ()" would not parse.
                        tmpCondition = string.Format("or (Date between '{0}' and '{1}' and PersonnelID in (0) and ({2}))",
                            beginTime.ToString("yyyy-MM-dd HH:mm:ss"),
                            endTime.ToString("yyyy-MM-dd HH:mm:ss"),
                            typeCondition);
                    }
                }
                else
                {
                    // An empty node list yields "or 1=2", so every query built on it returns no
                    // rows.
                    tmpCondition = "or 1=2";
                }
                ConditionString = tmpCondition;
            }
        }

        #endregion
        protected override string GetTotalCountSql()
        {
            // An empty ConditionString counts the whole table; otherwise "1=2" is false and the
            // count comes only from the "or" clause.
            return string.IsNullOrWhiteSpace(ConditionString) ? string.Format("SELECT count(*) FROM AttendanceDayRecord ")
                : string.Format("SELECT count(*) FROM AttendanceDayRecord  WHERE 1=2 {0}", ConditionString);
        }

        /// <summary>
        /// Shared by both paging queries, so row numbering and the final sort use the same order.
        /// </summary>
        protected override string GetOrderField()
        {
            return "Date ASC";
        }

        /// <summary>
        /// Returns an empty string when CurrentPage is zero or less; pages are numbered from 1.
        /// </summary>
        protected override string GetCurrentPageSql()
        {
            var result = string.Empty;
            // MSSQL/MySQL 
            var condition = string.Empty;
            if (CurrentPage > 0)
            {
                var skip = ShowCount * (CurrentPage - 1);
                var take = ShowCount * CurrentPage;
                // Same rule as the count SQL: with no condition, every row matches.
                condition = string.IsNullOrWhiteSpace(ConditionString) ? "1 = 1" : string.Format("1 = 2 {0}", ConditionString);
                switch (YKTCmdHelper.DBType)
                {
                    case DataBaseType.SqlServer:
                        {
                            // Numbers the first ShowCount + skip matching IDs by Date and keeps
                            // those numbered past skip. With ShowCount 20 on page 3, skip is 40,
                            // TOP 60 is taken and rows 41 to 60 come back.
                            result = string.Format(
                                @"SELECT c1.* FROM AttendanceDayRecord c1,(SELECT TOP {0} row_number() OVER (ORDER BY {3}) n, [ID] 
                            FROM AttendanceDayRecord WHERE {1}) c2 
                            WHERE c1.[ID] = c2.[ID] AND c2.n > {2}
                            ORDER BY {3}  ", ShowCount + skip, condition, skip, GetOrderField());
                            break;
                        }
                    case DataBaseType.MySql:
                        {
                            // A user variable, reset to 0 by the joined "SELECT @rownum:=0",
                            // numbers the first ShowCount + skip IDs; n > skip then keeps the same
                            // window as the SQL Server branch.
                            result = string.Format(
                               @"SELECT c1.* FROM AttendanceDayRecord c1,(SELECT @rownum := @rownum+1 AS n, ID
                            FROM (SELECT ID FROM AttendanceDayRecord WHERE {1}  ORDER BY {3} limit {0}) t,(SELECT @rownum:=0) r ) c2 
                            WHERE c1.ID = c2.ID AND c2.n > {2}
                            ORDER BY {3}", ShowCount + skip, condition, skip, GetOrderField());
                            break;
                        }
                        {
                            var before = CurrentPage == TotalPage ? TotalCount - (CurrentPage - 1) * ShowCount : ShowCount + skip;
                            var after = CurrentPage == TotalPage ? ShowCount : (CurrentPage - 1) * ShowCount + before;
                            result = string.Format(@"SELECT * FROM AttendanceDayRecord w1   
                                WHERE ID in   
                                    (  
                                        SELECT top {2} ID FROM   
                                        (  
                                            SELECT top {0} ID FROM AttendanceDayRecord WHERE {1} ORDER BY ID DESC  
                                        ) w ORDER BY w.ID ASC  
                                    )   
                                ORDER BY  w1.ID DESC ", before, condition, after);
                            break;
                        }
                }
            }
            return result;
        }

        /// <summary>
        /// Selects the whole filtered set in date order with no paging, but still returns an empty
        /// string while CurrentPage is zero or less.
        /// </summary>
        protected override string GetAllPageSql()
        {
            var result = string.Empty;
            // MSSQL/MySQL 
            var condition = string.Empty;
            if (CurrentPage > 0)
            {
                condition = string.IsNullOrWhiteSpace(ConditionString) ? "1 = 1" : string.Format("1 = 2 {0}", ConditionString);
                result = string.Format(@"SELECT c1.* FROM AttendanceDayRecord c1 WHERE {0} Order By {1}", condition, GetOrderField());
            }
            return result;
        }

        /// <summary>
        /// Exports exactly what GetAllPageSql selects, so the export covers every page under the
        /// conditions of the last Query.
        /// </summary>
        public string GetExportSql()
        {
            return GetAllPageSql();
        }

        /// <summary>
        /// Only calls Refresh; the SQL conditions come from the last Query call.
        /// </summary>
        public override void OnSearchClick()
        {
            Refresh();
        }

        /// <summary>
        /// Keeps a row if any of its eight on-duty or off-duty exception values is set and lies
        /// wholly inside ExceptionType. With ExceptionType holding flags A and B, a value of A
        /// passes but A|C fails. A row that passes none of the eight tests comes back as null, and
        /// with ExceptionType None every row is kept.
        /// </summary>
        protected override BaseNotifyPropertyChanged CreateRecord(DataRow dataRow)
        {
            var record = AttendanceStatisticsDayRecord.CreateRecord(dataRow, UseRuleClasses);
            if (this.ExceptionType != AttendanceExceptionType.None)
            {
                if ((record.OnDutyException1 != AttendanceExceptionType.None && (this.ExceptionType & record.OnDutyException1) == record.OnDutyException1)
                    || (record.OffDutyException1 != AttendanceExceptionType.None && (this.ExceptionType & record.OffDutyException1) == record.OffDutyException1)
                    || (record.OnDutyException2 != AttendanceExceptionType.None && (this.ExceptionType & record.OnDutyException2) == record.OnDutyException2)
                    || (record.OffDutyException2 != AttendanceExceptionType.None && (this.ExceptionType & record.OffDutyException2) == record.OffDutyException2)
                    || (record.OnDutyException3 != AttendanceExceptionType.None && (this.ExceptionType & record.OnDutyException3) == record.OnDutyException3)
                    || (record.OffDutyException3 != AttendanceExceptionType.None && (this.ExceptionType & record.OffDutyException3) == record.OffDutyException3)
                    || (record.OnDutyException4 != AttendanceExceptionType.None && (this.ExceptionType & record.OnDutyException4) == record.OnDutyException4)
                    || (record.OffDutyException4 != AttendanceExceptionType.None && (this.ExceptionType & record.OffDutyException4) == record.OffDutyException4))
                {
                    return record;
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return record;
            }
        }
    }
}
