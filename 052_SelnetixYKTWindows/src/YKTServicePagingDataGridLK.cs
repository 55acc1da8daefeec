/*
 * Supplies a paged grid of YKTService rows with a text search. A search click rebuilds
 * ConditionString from the selected filter field and the search text, then refreshes the grid. The
 * count and page queries append that condition after their WHERE 1=1. Page SQL is chosen by
 * database type, search text is escaped for the active database, and each result row becomes a
 * YKTService object. The create, modify and delete notification hooks do nothing.
 */
using Selnetix.Comm.Helper;
using Selnetix.Comm;
using Selnetix.DataBase;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.Config;
using System;
using System.Data;
using System.Collections.ObjectModel;

namespace Selnetix.YKT.Windows
{
    public class YKTServicePagingDataGridLK : BasePagingDataGridLK
    {
        public YKTServicePagingDataGridLK()
        {
        }

        /// <summary>
        /// 设置过滤条件数据
        /// </summary>
        public void SetFilterCondition()
        {
            // Reset on every call so an earlier search never carries over. With search off or
            // blank text, the grid shows all rows.
            ConditionString = string.Empty;
            if (UseSearch)
            {
                // Only Text fields add a condition. Any other filter type leaves the condition
                // empty.
                switch (SelectedFilterField.Type)
                {
                    case FilterType.Text:
                        if (!string.IsNullOrWhiteSpace(SearchText))
                        {
                            if (!string.IsNullOrWhiteSpace(ConditionString))
                            {
                                ConditionString = string.Format("{0} and {1} like '%{2}%' ", ConditionString, SelectedFilterField.DBField, EscapeLiteral(SearchText));
                            }
                            else
                            {
                                // The condition begins with " and " because the paging SQL appends
                                // it straight after its own fixed WHERE clause.
                                ConditionString = string.Format(" and {0} like '%{1}%' ", SelectedFilterField.DBField, EscapeLiteral(SearchText));
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Doubles single quotes for every database, and on MySQL also doubles backslashes, because
        /// MySQL reads a backslash in a string literal as an escape. For example, O'Brien becomes
        /// O''Brien. The % and _ characters are left alone, so they keep their LIKE meaning.
        /// </summary>
        private static string EscapeLiteral(string text)
        {
            string escaped = text;
            if (CloudCmdHelper.DBType == DataBaseType.MySql)
            {
                escaped = escaped.Replace("\\", "\\\\");
            }
            return escaped.Replace("'", "''");
        }

        /// <summary>
        /// 其重写过滤字段集合
        /// </summary>
        public override ObservableCollection<FilterItem> FilterFieldList
        {
            // Each read returns a new collection, so items from separate reads are different
            // objects. All four fields are Text filters.
            get
            {
                return new ObservableCollection<FilterItem>()
                {
                    new FilterItem("Name", "服务名称", FilterType.Text),
                    new FilterItem("Address", LanguageManager.GetString(CommKey.Comm_Key130), FilterType.Text),
                    new FilterItem("PersonName", LanguageManager.GetString(CommKey.Comm_Key1616), FilterType.Text),
                    new FilterItem("Phone", LanguageManager.GetString(CommKey.Comm_Key90), FilterType.Text)
                };
            }
        }

        /// <summary>
        /// 重载搜索事件
        /// </summary>
        public override void OnSearchClick()
        {
            // The condition must be rebuilt before Refresh so that the count and page queries read
            // the new filter.
            SetFilterCondition();
            Refresh(null);
        }

        protected override string GetTotalCountSql()
        {
            // WHERE 1=1 is always true, so a condition starting with " and " can be appended
            // directly, and an empty condition counts every row.
            return string.Format("SELECT COUNT(*) FROM YKTService WHERE 1=1 {0}", ConditionString);
        }

        protected override string GetOrderField()
        {
            // Descending ID is used both for numbering rows and for the page's final order.
            return "ID DESC";
        }

        protected override string GetCurrentPageSql()
        {
            string sql = string.Empty;
            // With CurrentPage at zero or below, the result is an empty string.
            if (CurrentPage > 0)
            {
                var skipCount = ShowCount * (CurrentPage - 1);
                var takeCount = ShowCount * CurrentPage;

                takeCount = Math.Min(TotalCount, takeCount);

                switch (CloudCmdHelper.DBType)
                {
                    case DataBaseType.SqlServer:
                        // TOP takes the first ShowCount + skipCount rows by ID descending, and n >
                        // skipCount drops the earlier pages. For example, page 1 with ShowCount 20
                        // gives skipCount 0 and TOP 20, which keeps rows 1 to 20.
                        sql = string.Format(@"SELECT c1.* FROM YKTService c1,(SELECT TOP {0} row_number() OVER (ORDER BY {3}) n, [ID] 
                            FROM YKTService WHERE 1 = 1 {1}) c2 
                            WHERE c1.[ID] = c2.[ID] AND c2.n > {2}
                            ORDER BY {3}  ", ShowCount + skipCount, ConditionString, skipCount, GetOrderField());
                        break;
                    case DataBaseType.MySql:
                        // @rownum is reset to 0 in the joined subquery and then numbers the
                        // limited, ordered ID list. Only rows numbered above skipCount are joined
                        // back to YKTService.
                        sql = string.Format(@"SELECT c1.* FROM YKTService c1,(SELECT @rownum := @rownum+1 AS n, ID
                            FROM (SELECT ID FROM YKTService WHERE 1 = 1 {1}  ORDER BY {3} limit {0}) t,(SELECT @rownum:=0) r ) c2 
                            WHERE c1.ID = c2.ID AND c2.n > {2}
                            ORDER BY {3}", ShowCount + skipCount, ConditionString, skipCount, GetOrderField());
                        break;

                        // Example with TotalCount 45, ShowCount 20 and TotalPage 3. Page 2 gives
                        // ti 20 and ci 40. The last page gives ti = 45 - 40 = 5 and ci = 40 + 5 =
                        // 45.
                        int ti = CurrentPage != TotalPage ? ShowCount : TotalCount - (CurrentPage - 1) * ShowCount;
                        int ci = CurrentPage != TotalPage ? ShowCount + skipCount : (CurrentPage - 1) * ShowCount + ti;
                        sql = string.Format(@"SELECT * FROM YKTService w1   
                                WHERE ID in   
                                    (  
                                        SELECT top {2} ID FROM   
                                        (  
                                            SELECT top {0} ID FROM YKTService WHERE 1 = 1 {1} ORDER BY ID DESC  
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
                // Columns are read by name, and the DataRow indexer throws if a column is absent,
                // which the catch handles.
                YKTService yktService = new YKTService();
                yktService.ID = DBHelper.GetData<Int32>(dataRow["ID"]);
                yktService.Name = DBHelper.GetData<string>(dataRow["Name"]);
                yktService.ServiceGuid = DBHelper.GetData<string>(dataRow["ServiceGuid"]);
                yktService.PersonName = DBHelper.GetData<string>(dataRow["PersonName"]);
                yktService.Phone = DBHelper.GetData<string>(dataRow["Phone"]);
                yktService.Address = DBHelper.GetData<string>(dataRow["Address"]);
                yktService.AddressCode = DBHelper.GetData<string>(dataRow["AddressCode"]);
                yktService.ParentID = DBHelper.GetData<Int32>(dataRow["ParentID"]);

                return yktService;
            }
            catch (Exception ex)
            {
                // Logs the message and returns null instead of rethrowing.
                Log.WriteLog(string.Format("通过行记录创建一卡通服务信息记录异常 原因：{0}", ex.Message), LogLevel.Error);
                return null;
            }
        }

        /// <summary>
        /// These hooks are empty, so notifications of created, modified or deleted objects change
        /// nothing in this grid.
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
