/*
 * Pages swing-card records from the SwingCard table by building SQL from UI selections.
 * SetFilterCondition turns the selected doors, personnel, search text and monitor types into
 * ConditionString. This is a chain of terms led by "or", placed after "WHERE 1=2" so that the
 * false seed drops out. The count, page and export SQL all wrap that string, and the page query
 * supports SQL Server and MySQL. OnSearchClick rebuilds the condition, with a time range when
 * UseTimeCondition is set, and then refreshes. For operators who are not super admins, it
 * refreshes only if their privileges list at least one device and one department.
 * QuerySwingCardAction and the DevBaseInfo overload of CreateSwingCardRecord are empty hooks here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Collections.ObjectModel;
using System.Data;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.Comm;
using Selnetix.YKT.Comm;
using Selnetix.DataBase;

namespace Selnetix.YKT.Windows
{
    public class SwingCardPagingDataGrid : BasePagingDataGrid
    {
        public SwingCardPagingDataGrid()
        {
            // The dictionaries start out empty, so OnSearchClick can pass them before
            // SetFilterCondition has ever been called.
            CacheFilterDoorDic = new Dictionary<ObjectType, Dictionary<int, BaseViewNode>>();
            CacheFilterPersonnelDic = new Dictionary<ObjectType, Dictionary<int, BaseViewNode>>();

            if (FilterFieldList != null)
            {
                // FilterFieldList is virtual, so the derived getter runs here. Each getter shown
                // returns a new non-empty list, so the first field starts selected.
                cmbBox.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Set by derived query code. Derived record creation reads the door identity and location
        /// from it.
        /// </summary>
        public BaseViewNode CurrentNode { get; set; }

        /// <summary>
        /// 当前选中的监控类型集合
        /// </summary>
        public HashSet<int> CurrentType { get; private set; }

        //储存门过滤条件
        public Dictionary<ObjectType, Dictionary<int, BaseViewNode>> CacheFilterDoorDic { get; set; }
        //储存人员过滤条件
        public Dictionary<ObjectType, Dictionary<int, BaseViewNode>> CacheFilterPersonnelDic { get; set; }

        /// <summary>
        /// A new collection is built on each access. Field order matters, because
        /// SetFilterCondition indexes the list by cmbBox.SelectedIndex. Sex is an enum filter whose
        /// choices come from SexType.
        /// </summary>
        public override ObservableCollection<FilterItem> FilterFieldList
        {
            get 
            {
                ObservableCollection<FilterItem> filterList = new ObservableCollection<FilterItem>();
                filterList.Add(new FilterItem("Name", LanguageManager.GetString(CommKey.Comm_Key66), FilterType.Text));
                FilterItem filterItem = new FilterItem("Sex", LanguageManager.GetString(CommKey.Comm_Key89), FilterType.Enum);
                ObservableCollection<KeyValuePair<SexType, string>> sexCollection = CommHelper.Fill<SexType>();
                foreach (var item in sexCollection)
                {
                    filterItem.EnumList.Add(new KeyValuePair<int, string>((int)item.Key, item.Value));
                }
                filterList.Add(filterItem);
                filterList.Add(new FilterItem("CredentialsNum", LanguageManager.GetString(CommKey.Comm_Key92), FilterType.Text));
                filterList.Add(new FilterItem("PhoneNumber", LanguageManager.GetString(CommKey.Comm_Key1844), FilterType.Text));
                filterList.Add(new FilterItem("CardNo", LanguageManager.GetString(CommKey.Comm_Key67), FilterType.Text) );
                return filterList;
            }
        }

        /// <summary>
        /// Example: door type 2 id 5 plus persons 7 and 9 give "or ( (DoorTypeID = 2 and DoorID =
        /// 5)) and PersonnelID in (7,9)". Persons alone give "or PersonnelID in (7,9)".
        /// </summary>
        public void SetFilterCondition(HashSet<int> monitorType, Dictionary<ObjectType, Dictionary<int, BaseViewNode>> m_SelectedDoor, Dictionary<ObjectType, Dictionary<int, BaseViewNode>> m_SelectedPersonnel)
        {
            CurrentType = monitorType;
            CacheFilterDoorDic = m_SelectedDoor;
            CacheFilterPersonnelDic = m_SelectedPersonnel;

            ConditionString = string.Empty;

            List<BaseViewNode> doorList = new List<BaseViewNode>();
            List<BaseViewNode> personnelList = new List<BaseViewNode>();
            m_SelectedDoor.Values.ToList().ForEach(c =>
            {
                doorList.AddRange(c.Values.ToList());
            });
            m_SelectedPersonnel.Values.ToList().ForEach(c =>
            {
                personnelList.AddRange(c.Values.ToList());
            });

            string tmpCondition = string.Empty;
            string tmpCondition2 = string.Empty;
            // The test is on the outer type-keyed dictionary, not on the flattened door list.
            if (m_SelectedDoor.Count > 0)
            {
                doorList.ForEach(c =>
                {
                    // Each door adds a term led by " or". Substring(3) later removes the first "
                    // or", so the rest can be wrapped in brackets.
                    tmpCondition += string.Format(" or (DoorTypeID = {0} and DoorID = {1})", c.ObjectInfo.TypeID, c.ObjectInfo.ID);
                });

            }

            if (m_SelectedPersonnel.Count > 0)
            {
                personnelList.ForEach(c =>
                {
                    // Personnel IDs come from Identity, while door terms use ObjectInfo.
                    tmpCondition2 += string.Format("{0},", c.Identity.ID);
                });

                if (tmpCondition2.Length > 0)
                {
                    // Removes the trailing comma: "7,9," becomes "7,9".
                    tmpCondition2 = tmpCondition2.Substring(0, tmpCondition2.Length - 1);
                }

                if (!string.IsNullOrWhiteSpace(tmpCondition2))
                {
                    // With doors present, the person list narrows the door terms with "and". With
                    // no doors, it starts the chain with "or".
                    tmpCondition2 = string.Format("{0} PersonnelID in ({1})", m_SelectedDoor.Count > 0 ? "and" : "or", tmpCondition2);
                }
            }

            //组合门与人员条件
            if (!string.IsNullOrWhiteSpace(tmpCondition) && !string.IsNullOrWhiteSpace(tmpCondition2))
            {
                ConditionString = string.Format("or ({0}) {1}  ", tmpCondition.Substring(3), tmpCondition2);
            }
            else
            {
                // Only one of the two parts is present here, or neither, which leaves the string
                // empty. The door terms are bracketed as above, so later "and" terms narrow every
                // door: "or ((DoorTypeID = 2 and DoorID = 5) or (...))".
                ConditionString = string.IsNullOrWhiteSpace(tmpCondition) ? tmpCondition2 : string.Format("or ({0})  ", tmpCondition.Substring(3));
            }

            //匹配过滤字段
            if (!string.IsNullOrWhiteSpace(SearchText) && cmbBox.SelectedIndex >= 0 && FilterFieldList.Count > 0)
            {
                // A numeric card number is normalised, and the result is written back to
                // SearchText. For example, "00123" becomes "123". Text that is not numeric is left
                // as typed.
                if (SelectedFilterField.DBField == "CardNo")
                {
                    ulong cardNo;
                    if (ulong.TryParse(SearchText, out cardNo))
                    {
                        SearchText = cardNo.ToString();
                    }
                }

                // Single quotes (and on MySQL backslashes) are doubled so the text stays inside the
                // SQL string literal.
                string searchValue = AuthorizePagingDataGrid.EscapeSqlLiteral(SearchText);

                if (!string.IsNullOrWhiteSpace(ConditionString))
                {
                    // Removing the leading "or " lets the whole prior condition be bracketed and
                    // then ANDed with the LIKE term.
                    ConditionString = string.Format("or ({0}) and {1} like '%{2}%' ", ConditionString.Substring(3), FilterFieldList[cmbBox.SelectedIndex].DBField, searchValue);
                }
                else
                {
                    ConditionString = string.Format(" or {0} like '%{1}%' ", FilterFieldList[cmbBox.SelectedIndex].DBField, searchValue);
                }
            }

            // Example: types {1,3} append "and MonitorType in (1,3)" to an existing condition.
            // Alone, they give "or MonitorType in (1,3)".
            if (monitorType != null && monitorType.Count > 0)
            {
                string whereStr = string.Empty;
                monitorType.ToList().ForEach(c =>
                {
                    whereStr += string.Format("{0},",c);
                });
                // Safe to trim, because the set is non-empty at this point, so whereStr ends with
                // a comma.
                whereStr = whereStr.Substring(0, whereStr.Length - 1);

                if (!string.IsNullOrWhiteSpace(ConditionString))
                {
                    ConditionString = string.Format("{0} and MonitorType in ({1})", ConditionString, whereStr);
                }
                else
                {
                    ConditionString = string.Format("or MonitorType in ({0})", whereStr);
                }
            }
        }

        /// <summary>
        /// The time range is joined with "and" when a condition exists, or with "or" when it starts
        /// the chain. Timestamps are written as yyyy-MM-dd HH:mm:ss.
        /// </summary>
        public void SetFilterCondition(HashSet<int> monitorType, Dictionary<ObjectType, Dictionary<int, BaseViewNode>> m_SelectedDoor, Dictionary<ObjectType, Dictionary<int, BaseViewNode>> m_SelectedPersonnel, DateTime startTime, DateTime endTime)
        {
            //搜索条件
            SetFilterCondition(monitorType, m_SelectedDoor, m_SelectedPersonnel);

            //时间段条件
            ConditionString = string.Format("{0} {1} (CreateDateTime>='{2}' and CreateDateTime<='{3}')", ConditionString, string.IsNullOrWhiteSpace(ConditionString) ? "or" : "and",startTime.ToString("yyyy-MM-dd HH:mm:ss"), endTime.ToString("yyyy-MM-dd HH:mm:ss"));
        }

        /// <summary>
        /// Empty in this class; the S7 grid overrides it with a device query.
        /// </summary>
        public virtual void QuerySwingCardAction(Action callback, params object[] param)
        { 
            
        }

        /// <summary>
        /// 根据状态事件生成刷卡记录
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public virtual SwingCardRecord CreateSwingCardRecord(DevBaseInfo info)
        {
            return null;
        }

        //刷卡实例化事件实时状态
        public SwingCardRecord CreateSwingCardRecord(SwingCardInfoEventArgs e)
        {
            // Builds the record from the event's ActualTimeState.
            return SwingCardRecord.CreateRecord(e.ActualTimeState);
        }
        #region Override Paging Function

        protected override string GetTotalCountSql()
        {
            if (!string.IsNullOrWhiteSpace(ConditionString))
            {
                // "1=2" is false, so only the terms in the "or" chain decide which rows are
                // counted.
                return string.Format("SELECT count(*) FROM SwingCard  WHERE 1=2 {0}", ConditionString);
            }
            else
            {
                return string.Format("SELECT count(*) FROM SwingCard ");
            }
        }

        protected override string GetOrderField()
        {
            return "CreateDateTime DESC";
        }

        protected override string GetCurrentPageSql()
        {
            string sql = string.Empty;
            int startCount = 0;

            // Page numbers start at 1. When CurrentPage is 0 or less, the SQL is an empty string.
            if (CurrentPage > 0)
            {
                // Example: with ShowCount 20 and CurrentPage 3, startCount is 40. The inner query
                // numbers the top 60 rows and keeps n > 40, which gives rows 41 to 60.
                startCount = ShowCount * (CurrentPage - 1);

                string whereStr = string.IsNullOrWhiteSpace(ConditionString) ? "1 = 1" : string.Format("1 = 2 {0}", ConditionString);

                switch (YKTCmdHelper.DBType)
                {
                    case DataBaseType.SqlServer:
                        sql = string.Format(@"SELECT c1.* FROM SwingCard c1,(SELECT TOP {0} row_number() OVER (ORDER BY {3}) n, [ID] 
                            FROM SwingCard WHERE {1}) c2 
                            WHERE c1.[ID] = c2.[ID] AND c2.n > {2}
                            ORDER BY {3}  ", ShowCount + startCount, whereStr, startCount, GetOrderField());
                        break;
                    case DataBaseType.MySql:
                        // MySQL numbers the rows with the session variable @rownum. The cross join
                        // with "SELECT @rownum:=0" resets it on each run.
                        sql = string.Format(@"SELECT c1.* FROM SwingCard c1,(SELECT @rownum := @rownum+1 AS n, ID
                            FROM (SELECT ID FROM SwingCard WHERE {1}  ORDER BY {3} limit {0}) t,(SELECT @rownum:=0) r ) c2 
                            WHERE c1.ID = c2.ID AND c2.n > {2}
                            ORDER BY {3}", ShowCount + startCount, whereStr, startCount, GetOrderField());
                        break;
                    // For any other database type, the page SQL stays empty.
                    default:
                        break;
                }
            }
            return sql;
        }

        /// <summary>
        /// Same filter and order as the paged query, but with no row limit. It is still empty when
        /// CurrentPage is 0 or less.
        /// </summary>
        protected override string GetAllPageSql()
        {
            string sql = string.Empty;
            if (CurrentPage > 0)
            {
                string whereStr = string.IsNullOrWhiteSpace(ConditionString) ? "1 = 1" : string.Format("1 = 2 {0}", ConditionString);
                sql = string.Format(@"SELECT c1.* FROM SwingCard c1 WHERE {0} Order By {1}", whereStr, GetOrderField());
            }
            return sql;
        }

        public string GetExportSql()
        {
            return GetAllPageSql();
        }
     
        #endregion
        public override void OnSearchClick()
        {
            // The time range is added only when UseTimeCondition is set.
            if (!UseTimeCondition)
            {
                SetFilterCondition(CurrentType, CacheFilterDoorDic, CacheFilterPersonnelDic);
            }
            else
            {
                SetFilterCondition(CurrentType, CacheFilterDoorDic, CacheFilterPersonnelDic, StartTime, EndTime);
            }

            if (Communication.CurrentOperator.IsSuperAdmin)
            {
                Refresh(null);
            }
            else
            {
                // If the operator's privileges list no devices or no departments, the condition is
                // rebuilt but the grid keeps its old rows.
                if (PrivilegeHelper.Single.CurrentPrivilege.DevDic.Count > 0 && PrivilegeHelper.Single.CurrentPrivilege.DepartmentDic.Count > 0)
                {
                    Refresh(null);
                }
            }
        }

        protected override Selnetix.Comm.BaseNotifyPropertyChanged CreateRecord(DataRow dataRow)
        {
            return SwingCardRecord.CreateRecord(dataRow);
        }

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
