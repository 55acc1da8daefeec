/*
 * Turns card-swipe rows from the SwingCard table into bindable records and builds the SQL that
 * pages, counts and exports them. LKExportCardRecord.Create maps a DataRow into a display record.
 * It turns enum columns into localized text and derives a department and a shortened device
 * location from slash-separated paths. SwingCardPagingDataGridLK keeps filter state: monitor
 * types, selected doors, search field and text, and time range. SetFilterCondition turns that
 * state into the ConditionString WHERE fragment. The count, page and export SQL methods then wrap
 * that fragment, and logins whose operator is not of type Operator are limited to the service IDs
 * in the device tree. CreateRecord maps each returned row into a SwingCardRecord. Set the filter
 * properties, then call SetFilterCondition or OnSearchClick, before the grid runs its queries.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using Selnetix.Language;
using Selnetix.DataStructure;
using System.Data;
using Selnetix.Comm.Helper;
using Selnetix.FC8800.Struct;
using Selnetix.Comm;
using Selnetix.CustomControl;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// 导出进出记录
    /// </summary>
    public class LKExportCardRecord : BaseNotifyPropertyChanged
    {
        /// <summary>
        /// 默认提示
        /// </summary>
        public const string DefaultTag = "——";

        /// <summary>
        /// Filled from the ServiceID column in Create; a plain auto-property, so changing it raises
        /// no change notification.
        /// </summary>
        public int ServiceID
        {
            get;
            set;
        }

        /// <summary>
        /// Create fills this from the row's ID column, not from a PersonnelID column.
        /// </summary>
        public int PersonnelID
        {
            get;
            set;
        }

        public int SDID
        {
            get;
            set;
        }

        /// <summary>
        /// Starts as DefaultTag so an unfilled record shows the placeholder; the setter accepts
        /// null, which makes SexDes empty.
        /// </summary>
        private string m_Name = DefaultTag;
        /// <summary>
        /// 姓名
        /// </summary>
        public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                m_Name = value;
                this.OnPropertyChanged("Name");
            }
        }

        private SexType m_Sex;
        /// <summary>
        /// 性别
        /// </summary>
        public SexType Sex
        {
            get
            {
                return m_Sex;
            }
            set
            {
                // SexDes is raised too because its text is computed from Sex on each read.
                m_Sex = value;
                this.OnPropertyChanged("Sex");
                this.OnPropertyChanged("SexDes");
            }
        }

        /// <summary>
        /// 性别描述
        /// </summary>
        public string SexDes
        {
            get
            {
                // A null or blank Name hides the sex text, so a row without a name gives an empty
                // SexDes whatever Sex holds.
                if (!string.IsNullOrWhiteSpace(this.Name))
                {
                    return LanguageManager.GetString((Enum)this.Sex);
                }
                return string.Empty;
            }
        }

        private CredentialsType m_CredentialsType;
        /// <summary>
        /// 证件种类
        /// </summary>
        public CredentialsType CredentialsType
        {
            get
            {
                return m_CredentialsType;
            }
            set
            {
                m_CredentialsType = value;
                this.OnPropertyChanged("CredentialsType");
                this.OnPropertyChanged("CredentialsTypeDes");
            }
        }

        /// <summary>
        /// 证件种类描述
        /// </summary>
        public string CredentialsTypeDes
        {
            get
            {
                // Computed on every read from the current enum value; no translated copy is
                // stored.
                return LanguageManager.GetString((Enum)this.CredentialsType);
            }
        }

        private string m_CredentialsNum;
        /// <summary>
        /// 证件号码
        /// </summary>
        public string CredentialsNum
        {
            get
            {
                return m_CredentialsNum;
            }
            set
            {
                m_CredentialsNum = value;
                this.OnPropertyChanged("CredentialsNum");
            }
        }

        private string m_CardNo = DefaultTag;
        /// <summary>
        /// 卡号
        /// </summary>
        public string CardNo
        {
            get
            {
                return m_CardNo;
            }
            set
            {
                // Null or blank input is stored as DefaultTag, so reading CardNo after any set
                // never gives an empty value; for example setting "  " stores "——".
                m_CardNo = string.IsNullOrWhiteSpace(value) ? Selnetix.YKT.Windows.LKExportCardRecord.DefaultTag : value;
                this.OnPropertyChanged("CardNo");
            }
        }

        /// <summary>
        /// Placeholder text shown until Create replaces it with the translated card type.
        /// </summary>
        private string m_CTypeDes = "未知";
        /// <summary>
        /// 卡类型名称
        /// </summary>
        public string CTypeDes
        {
            get
            {
                return m_CTypeDes;
            }
            set
            {
                m_CTypeDes = value;
                this.OnPropertyChanged("CTypeDes");
            }
        }

        private DateTime m_CreateTime;
        /// <summary>
        /// 时间
        /// </summary>
        public DateTime CreateTime
        {
            get
            {
                return m_CreateTime;
            }
            set
            {
                m_CreateTime = value;
                this.OnPropertyChanged("DTime");
                this.OnPropertyChanged("DTimeDes");
            }
        }

        /// <summary>
        /// 时间描述
        /// </summary>
        public string CreateTimeDes
        {
            get
            {
                // Produced on each read in 24-hour form with seconds, so it always matches
                // CreateTime.
                return CreateTime.ToString("yyyy-MM-dd HH:mm:ss");
            }
        }

        private IdentityGUID m_DeviceGuid;
        /// <summary>
        /// 设备标识
        /// </summary>
        public IdentityGUID DeviceGuid
        {
            get
            {
                return m_DeviceGuid;
            }
            set
            {
                m_DeviceGuid = value;
                this.OnPropertyChanged("DeviceGuid");
            }
        }

        private string m_ServiceName;
        public string ServiceName
        {
            get
            {
                return m_ServiceName;
            }
            set
            {
                m_ServiceName = value;
                this.OnPropertyChanged("ServiceName");
            }
        }
        private string m_DeviceLocation;
        /// <summary>
        /// 刷卡设备所在位置
        /// </summary>
        public string DeviceLocation
        {
            get
            {
                return m_DeviceLocation;
            }
            set
            {
                m_DeviceLocation = value;
                this.OnPropertyChanged("DeviceLocation");
            }
        }

        private string m_PerLocation;
        public string PerLocation
        {
            get
            {
                return m_PerLocation;
            }
            set
            {
                m_PerLocation = value;
                this.OnPropertyChanged("PerLocation");
            }
        }

        private string m_Department;
        public string Department
        {
            get
            {
                return m_Department;
            }
            set
            {
                m_Department = value;
                this.OnPropertyChanged("Department");
            }
        }

        private int m_State;
        /// <summary>
        /// 状态
        /// </summary>
        public int State
        {
            get { return m_State; }
            set
            {
                m_State = value;
                // The text depends on MonitorType, so MonitorType must be set before State. Create
                // keeps that order. For a MonitorType outside these six cases StateDes keeps
                // whatever value it had before.
                switch (this.MonitorType)
                {
                    case MonitorType.Device:
                        StateDes = LanguageManager.GetString((Enum)(ReadCardRecordState)m_State);
                        break;
                    case MonitorType.OutDoorSwitch:
                        StateDes = LanguageManager.GetString((Enum)(RecordGoOutDoorSwitchType)m_State);
                        break;
                    case MonitorType.DoorSensor:
                        StateDes = LanguageManager.GetString((Enum)(RecordDoorSensorType)m_State);
                        break;
                    case MonitorType.Software:
                        StateDes = LanguageManager.GetString((Enum)(SoftwareOperatorRecordType)m_State);
                        break;
                    case MonitorType.Alarm:
                        StateDes = LanguageManager.GetString((Enum)(RecordAlarmFormatType)this.m_State);
                        break;
                    case MonitorType.System:
                        StateDes = LanguageManager.GetString((Enum)(RecordSystemFormatType)m_State);
                        break;
                }
                this.OnPropertyChanged("State");
            }
        }

        private string m_StateDes;
        /// <summary>
        /// 状态描述
        /// </summary>
        public string StateDes
        {
            get
            {
                return m_StateDes;
            }
            set
            {
                m_StateDes = value;
                OnPropertyChanged("StateDes");
            }
        }

        private MonitorType m_MonitorType;
        /// <summary>
        /// 刷卡类型
        /// </summary>
        public MonitorType MonitorType
        {
            get { return m_MonitorType; }
            set
            {
                m_MonitorType = value;
                this.OnPropertyChanged("MonitorType");
                this.OnPropertyChanged("MonitorTypeDes");
            }
        }

        /// <summary>
        /// 刷卡类型描述
        /// </summary>
        public string MonitorTypeDes
        {
            // Translated on each read; the value changes when MonitorType is set, which raises
            // MonitorTypeDes.
            get { return LanguageManager.GetString(this.MonitorType); }
        }

        private AccessSignType m_AccessSign;
        /// <summary>
        /// 出入口
        /// </summary>
        public AccessSignType AccessSign
        {
            get { return m_AccessSign; }
            set
            {
                m_AccessSign = value;
                this.OnPropertyChanged("AccessSign");
                this.OnPropertyChanged("AccessSignTypeDes");
            }
        }
        /// <summary>
        /// 出入口
        /// </summary>
        public string AccessSignTypeDes
        {
            get { return LanguageManager.GetString(this.AccessSign); }
        }

        /// <summary>
        /// 从数据行创建
        /// </summary>
        public static Selnetix.YKT.Windows.LKExportCardRecord Create(DataRow row)
        {
            // Returns null for a null row. Otherwise every column read below must exist in the
            // row, because the DataRow indexer throws for an unknown column name.
            Selnetix.YKT.Windows.LKExportCardRecord record = null;
            if (row == null)
            {
                return record;
            }
            record = new LKExportCardRecord();

            record.Name = DBHelper.GetData<string>(row["Name"]);
            record.CredentialsNum = DBHelper.GetData<string>(row["CredentialsNum"]);

            record.DeviceLocation = DBHelper.GetData<string>(row["DevLocation"]);
            record.PerLocation = DBHelper.GetData<string>(row["PerLocation"]);

            record.ServiceID = DBHelper.GetData<int>(row["ServiceID"]);
            record.SDID = DBHelper.GetData<int>(row["SDID"]);

            record.CreateTime = DBHelper.GetData<DateTime>(row["CreateDateTime"]);

            // Assigned before State on purpose, so the State setter picks the matching enum when
            // it builds StateDes.
            record.MonitorType = DBHelper.GetData<MonitorType>(row["MonitorType"]);

            record.AccessSign = DBHelper.GetData<AccessSignType>(row["AccessSign"]);

            record.State = DBHelper.GetData<int>(row["State"]);

            record.Sex = DBHelper.GetData<SexType>(row["Sex"]);

            record.PersonnelID = DBHelper.GetData<int>(row["ID"]);

            //设备标识信息
            record.CardNo = DBHelper.GetData<string>(row["CardNo"]);
            if (!string.IsNullOrWhiteSpace(record.CardNo))
            {
                // The CardType column is read as a CardType enum and translated, replacing the
                // default placeholder text.
                record.CTypeDes = LanguageManager.GetString((Enum)DBHelper.GetData<CardType>(row["CardType"]));
            }
            int id = DBHelper.GetData<int>(row["DeviceID"]);
            ObjectType type = DBHelper.GetData<ObjectType>(row["DeviceTypeID"]);
            // The device identity is built with 0 as its third argument, not with the row's
            // ServiceID.
            record.DeviceGuid = new IdentityGUID(type, id, 0);

            //人员部门
            if (!string.IsNullOrWhiteSpace(record.PerLocation))
            {
                // The second-to-last path segment becomes the department. For example
                // "Head/Sales/Team1" splits into three parts and gives "Sales". A single segment
                // sets nothing, so Department stays null.
                string[] tems = record.PerLocation.Split(new string[] { "/" }, StringSplitOptions.RemoveEmptyEntries);
                if (tems.Length > 1)
                {
                    record.Department = tems[tems.Length - 2];
                }
            }

            //处理通信服务器及控制器部分
            string loc = record.DeviceLocation ?? string.Empty;
            // Empty segments are dropped, so "a//b" counts as two parts. A null DevLocation is
            // treated as empty and left unchanged.
            string[] locList = loc.Split(new string[] { "/" }, StringSplitOptions.RemoveEmptyEntries);
            if (locList.Length > 2)
            {
                string toStr = string.Empty;
                // Keeps the segments from the third onward. For example "S1/C1/Door1/Reader"
                // builds "Door1/Reader/". A path with two or fewer segments keeps its original
                // text.
                for (int i = 2; i < locList.Length; i++)
                {
                    toStr += string.Format("{0}/", locList[i]);
                }
                // Removes the trailing slash left by the loop.
                toStr = toStr.Substring(0, toStr.Length - 1);
                record.DeviceLocation = toStr;
            }

            return record;
        }
    }

    /// <summary>
    /// 刷卡记录筛选
    /// </summary>
    public class SwingCardPagingDataGridLK : BasePagingDataGridLK
    {
        public SwingCardPagingDataGridLK()
        {
            // Both collections are created here so SetFilterCondition can read MonitorTypes.Count,
            // and OnSearchClick can pass the cached doors, on a fresh instance.
            CacheFilterDoorDic = new List<BaseViewNode>();
            MonitorTypes = new HashSet<int>();
        }

        /// <summary>
        /// 当前显示的刷卡节点
        /// </summary>
        public BaseViewNode CurrentNode
        {
            get;
            set;
        }

        /// <summary>
        /// 刷卡类型
        /// </summary>
        public HashSet<int> MonitorTypes
        {
            get;
            set;
        }

        /// <summary>
        /// 时间活动
        /// </summary>
        public bool UseTime
        {
            get;
            set;
        }

        /// <summary>
        /// Holds the door list last passed to SetFilterCondition, so OnSearchClick can rebuild the
        /// same filter after other settings change.
        /// </summary>
        public List<BaseViewNode> CacheFilterDoorDic
        {
            get;
            set;
        }

        /// <summary>
        /// 筛选列表
        /// </summary>
        public override ObservableCollection<FilterItem> FilterFieldList
        {
            get
            {
                FilterItem item;
                // A new collection with five fields is built on every read. Sex is the only Enum
                // field, and its choices come from CommHelper.Fill with the enum keys turned into
                // ints for SelectedEnum.
                ObservableCollection<FilterItem> all = new ObservableCollection<FilterItem>();
                all.Add(new FilterItem("Name", LanguageManager.GetString(CommKey.Comm_Key66), FilterType.Text));
                item = new FilterItem("Sex", LanguageManager.GetString(CommKey.Comm_Key89), FilterType.Enum);

                ObservableCollection<KeyValuePair<SexType, string>> kvs = CommHelper.Fill<SexType>();
                foreach (KeyValuePair<SexType, string> kv in kvs)
                {
                    item.EnumList.Add(new KeyValuePair<int, string>((int)kv.Key, kv.Value));
                }
                all.Add(item);

                all.Add(new FilterItem("CredentialsNum", LanguageManager.GetString(CommKey.Comm_Key92), FilterType.Text));
                all.Add(new FilterItem("PhoneNumber", LanguageManager.GetString(CommKey.Comm_Key1844), FilterType.Text));
                all.Add(new FilterItem("CardNo", LanguageManager.GetString(CommKey.Comm_Key67), FilterType.Text));

                return all;
            }
        }

        /// <summary>
        /// 通信服务器ID串
        /// </summary>
        public string ServiceIDList
        {
            get
            {
                // Joins the top-level keys of the device tree dictionary with commas. For example
                // keys 1 and 3 give "1,3". A null or empty dictionary gives an empty string.
                string list = string.Empty;
                if (LKDeviceTreeHelper.Single.AllNodeDic != null
                    && LKDeviceTreeHelper.Single.AllNodeDic.Count > 0)
                {
                    foreach (KeyValuePair<int, Dictionary<ObjectType, Dictionary<int, BaseViewNode>>> kv
                        in LKDeviceTreeHelper.Single.AllNodeDic)
                    {
                        list += string.Format("{0},", kv.Key);
                    }
                }
                if (list.Length > 0)
                {
                    // Drops the trailing comma; it runs only when at least one key was added.
                    list = list.Substring(0, list.Length - 1);
                }
                return list;
            }
        }

        /// <summary>
        /// 设置查询条件
        /// </summary>
        public void SetFilterCondition(List<BaseViewNode> m_SelectedDoor)//添加筛选条件
        {
            CacheFilterDoorDic = m_SelectedDoor;
            // Reset first so a call never appends to an earlier filter. If MonitorTypes is empty
            // nothing else is added, and the SQL builders treat the empty string as no filter.
            ConditionString = string.Empty;
            string chooseDoorCondition = string.Empty;
            string monitorIDS = string.Empty;
            //监控类型
            if (MonitorTypes.Count > 0)
            {
                MonitorTypes.ToList().ForEach(c =>
                {
                    monitorIDS += string.Format("{0},", c);
                });

                // Removes the final comma. For example the set {1, 4} gives " MonitorType in
                // (1,4)".
                monitorIDS = monitorIDS.Substring(0, monitorIDS.Length - 1);
                ConditionString = string.Format(" MonitorType in ({0})", monitorIDS);
                //筛选出入口
                if (m_SelectedDoor.Count > 0)
                {
                    m_SelectedDoor.ForEach(c =>
                    {
                        // Each selected door adds a bracketed match on its type, ID and service,
                        // followed by "or". Two doors give "(...) or(...) or".
                        chooseDoorCondition += string.Format("(DoorTypeID = {0} and DoorID = {1} and ServiceID = {2}) or"
                            , c.ObjectInfo.TypeID, c.ObjectInfo.ID, c.ObjectInfo.ServiceID);
                    });

                    // Cuts the final two characters, the "or" left after the last door.
                    chooseDoorCondition = chooseDoorCondition.Substring(0, chooseDoorCondition.Length - 2);
                    if (string.IsNullOrEmpty(ConditionString))
                    {
                        chooseDoorCondition = string.Format(" ({0})", chooseDoorCondition);
                    }
                    else
                    {
                        // Joins the door group to the MonitorType clause, giving for example "
                        // MonitorType in (1,4)and ((...) or(...))".
                        chooseDoorCondition = string.Format("and ({0})", chooseDoorCondition);
                    }
                }
                ConditionString += chooseDoorCondition;
                //搜索
                if (UseSearch)
                {
                    switch (SelectedFilterField.Type)
                    {
                        case FilterType.Text:

                            if (!string.IsNullOrWhiteSpace(SearchText))
                            {
                                // The text is escaped before it goes inside a quoted like pattern.
                                // For example it's becomes it''s, giving "Name like '%it''s%'". A
                                // blank search adds nothing.
                                string searchText = EscapeSqlLiteral(SearchText);
                                if (!string.IsNullOrWhiteSpace(ConditionString))
                                {
                                    ConditionString = string.Format("{0} and {1} like '%{2}%' ", ConditionString, SelectedFilterField.DBField, searchText);
                                }
                                else
                                {
                                    ConditionString = string.Format(" or {0} like '%{1}%' ", SelectedFilterField.DBField, searchText);
                                }
                            }

                            break;
                        case FilterType.Enum:
                            if (!string.IsNullOrWhiteSpace(ConditionString))
                            {
                                // SelectedEnum is inserted as it is and compared by equality
                                // against the chosen column, for example "Sex = 1".
                                ConditionString = string.Format("{0} and {1} = {2} ", ConditionString, SelectedFilterField.DBField, SelectedEnum);
                            }
                            else
                            {
                                ConditionString = string.Format(" or {0} = {1} ", SelectedFilterField.DBField, SelectedEnum);
                            }
                            break;
                    }
                }

                if (UseTime)
                {
                    // Adds an inclusive range on CreateDateTime, using the same seconds-precision
                    // text format on both ends and joined with "and" when a condition already
                    // exists.
                    ConditionString = string.Format("{0} {1} CreateDateTime>='{2}' and CreateDateTime<='{3}'"
                      , ConditionString, string.IsNullOrWhiteSpace(ConditionString) ? string.Empty : "and"
                      , StartTime.ToString("yyyy-MM-dd HH:mm:ss"), EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
                }
            }
        }

        /// <summary>
        /// 转义字符串常量中的文本
        /// </summary>
        private static string EscapeSqlLiteral(string text)
        {
            string escaped = text;
            // On MySQL a backslash is doubled, because MySQL reads it as an escape inside string
            // literals by default. Other databases keep it unchanged.
            if (CloudCmdHelper.DBType == DataBase.DataBaseType.MySql)
            {
                escaped = escaped.Replace("\\", "\\\\");
            }
            // Doubling single quotes keeps the whole text inside the quoted literal on every
            // database type.
            return escaped.Replace("'", "''");
        }

        /// <summary>
        /// 创建刷卡记录
        /// </summary>
        public SwingCardRecord CreateSwingCardRecord(DK402CommInfo info)
        {
            SwingCardRecord record = new SwingCardRecord();
            record.SDID = info.SDID;
            record.CardNo = info.CardNo1;
            record.State = info.State;
            record.CreateDateTime = info.StartTime;
            // Finds the personnel node bound to the card number. A null result leaves the record
            // with no name.
            BaseViewNode recordNode = PersonnelTreeHelper.Single.GetBindingPersonnel(record.CardNo);
            // Requires CurrentNode to be set and to hold a Door object; otherwise reading Identity
            // fails.
            record.DoorGuid = (CurrentNode.ObjectInfo as Door).Identity;
            record.DevLocation = CurrentNode.Location;
            if (recordNode != null)
            {
                record.Name = recordNode.NodeName;

                Dictionary<int, BaseViewNode> personDic = null;
                // When the bound node has a positive ID found in the personnel dictionary, the
                // Personnel object's Name replaces the node name set just above.
                if (recordNode.ObjectInfo.ID > 0
                    && PersonnelTreeHelper.Single.AllNodeDic.TryGetValue(ObjectType.Personnel, out personDic)
                    && personDic.ContainsKey(recordNode.ObjectInfo.ID))
                {
                    Personnel person = personDic[recordNode.ObjectInfo.ID].ObjectInfo as Personnel;
                    record.Name = person.Name;
                }
            }
            return record;
        }

        /// <summary>
        /// 创建刷卡记录
        /// </summary>
        public SwingCardRecord CreateSwingCardRecord(SwingCardInfo e)
        {
            // Creation is handed to SwingCardRecord.CreateRecord; this class adds nothing to it.
            return SwingCardRecord.CreateRecord(e);
        }

        /// <summary>
        /// 获取刷卡总数的Sql语句
        /// </summary>
        protected override string GetTotalCountSql()
        {
            // Returns empty when no Communication is set. An operator of type Operator counts the
            // whole table. Any other login is limited to the service IDs from the device tree.
            if (Communication != null)
            {
                if (Communication.CurrentOperator != null
                    && Communication.CurrentOperator.ObjectType == ObjectType.Operator)
                {
                    if (!string.IsNullOrWhiteSpace(this.ConditionString))
                    {
                        // "1=2 or (condition)" is true exactly when the condition is, so the count
                        // matches the filter.
                        return string.Format("SELECT count(*) FROM SwingCard  WHERE 1=2 or ({0})", this.ConditionString);
                    }
                    else
                    {
                        return string.Format("SELECT count(*) FROM SwingCard ");
                    }
                }
                else
                {
                    if (!string.IsNullOrWhiteSpace(this.ServiceIDList))
                    {
                        if (!string.IsNullOrWhiteSpace(this.ConditionString))
                        {
                            return string.Format("SELECT count(*) FROM SwingCard  WHERE 1=2 or {0} and ServiceID in ({1})", ConditionString, ServiceIDList);
                        }
                        else
                        {
                            return string.Format("SELECT count(*) FROM SwingCard WHERE ServiceID in ({0})", ServiceIDList);
                        }
                    }
                    else
                    {
                        // With no service IDs known, 1=2 matches nothing, so the count is zero.
                        return "SELECT count(*) FROM SwingCard  WHERE 1=2";
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// 获取刷卡记录排序列，具体应用：保证其他情况下得到的ID顺序和普通列表ID顺序一到；
        /// </summary>
        protected override string GetOrderField()
        {
            // Used both to number rows and to order each page, so pages run newest first. The
            // count and page queries therefore agree on which IDs fall on each page.
            return "CreateDateTime DESC";
        }

        /// <summary>
        /// 获取刷卡记录的sql语句
        /// </summary>
        protected override string GetCurrentPageSql()
        {
            string sql = string.Empty;
            if (this.CurrentPage > 0)
            {
                if (this.Communication.CurrentOperator != null
                    && this.Communication.CurrentOperator.ObjectType == ObjectType.Operator)
                {
                    #region
                    // Number of rows before the current page. For example ShowCount 20 and
                    // CurrentPage 3 give 40, so the query fetches the first 60 IDs and keeps rows
                    // 41 to 60.
                    int minIndex = this.ShowCount * (this.CurrentPage - 1);
                    // An empty condition becomes "1 = 1", which matches every row. Otherwise the
                    // wrapper behaves as the condition alone.
                    string WhereCondtion = string.IsNullOrWhiteSpace(this.ConditionString) ? "1 = 1" : string.Format("1 = 2 or ({0})", ConditionString);
                    switch (CloudCmdHelper.DBType)
                    {
                        case DataBase.DataBaseType.SqlServer:
                            // SQL Server form: the inner query numbers the first
                            // ShowCount+minIndex matching IDs with row_number. They are joined
                            // back to SwingCard to fetch full rows after minIndex.
                            sql = string.Format(@"SELECT c1.* FROM SwingCard c1,(SELECT TOP {0} row_number() OVER (ORDER BY {3}) n, [ID] 
                            FROM SwingCard WHERE {1}) c2 
                            WHERE c1.[ID] = c2.[ID] AND c2.n > {2}
                            ORDER BY {3}  ", this.ShowCount + minIndex, WhereCondtion, minIndex, this.GetOrderField());
                            break;
                        case DataBase.DataBaseType.MySql:
                            // MySQL form: a user variable reset to 0 through the joined r subquery
                            // numbers the limited, ordered ID list. The outer join then keeps rows
                            // numbered above minIndex.
                            sql = string.Format(@"SELECT c1.* FROM SwingCard c1,(SELECT @rownum := @rownum+1 AS n, ID
                            FROM (SELECT ID FROM SwingCard WHERE {1}  ORDER BY {3} limit {0}) t,(SELECT @rownum:=0) r ) c2 
                            WHERE c1.ID = c2.ID AND c2.n > {2}
                            ORDER BY {3}", this.ShowCount + minIndex, WhereCondtion, minIndex, GetOrderField());
                            break;
                    }
                    #endregion
                }
                else
                {

                    #region//增加通讯服务器ID限制,为后期多通讯服务器做准备

                    string serviceIDsCondtion = string.Empty;
                    // Same page arithmetic as the Operator branch, for example page 2 of 50 rows
                    // skips 50.
                    int minIndex = this.ShowCount * (this.CurrentPage - 1);
                    if (!string.IsNullOrWhiteSpace(this.ServiceIDList))
                    {
                        // Becomes placeholder {4} in the SQL Server query, after the WHERE
                        // condition.
                        serviceIDsCondtion = string.Format("and ServiceID in ({0})", ServiceIDList);
                    }
                    string WhereCondtion = string.IsNullOrWhiteSpace(this.ConditionString) ? "1 = 1" : string.Format("1 = 2 or ({0})", ConditionString);

                    switch (CloudCmdHelper.DBType)
                    {
                        case DataBase.DataBaseType.SqlServer:
                            sql = string.Format(@"SELECT c1.* FROM SwingCard c1,(SELECT TOP {0} row_number() OVER (ORDER BY {3}) n, [ID] 
                            FROM SwingCard WHERE {1} {4}) c2 
                            WHERE c1.[ID] = c2.[ID] AND c2.n > {2}
                            ORDER BY {3}  ", this.ShowCount + minIndex, WhereCondtion, minIndex, this.GetOrderField(), serviceIDsCondtion);
                            break;
                        case DataBase.DataBaseType.MySql:
                            sql = string.Format(@"SELECT c1.* FROM SwingCard c1,(SELECT @rownum := @rownum+1 AS n, ID
                            FROM (SELECT ID FROM SwingCard WHERE {1}  ORDER BY {3} limit {0}) t,(SELECT @rownum:=0) r ) c2 
                            WHERE c1.ID = c2.ID AND c2.n > {2}
                            ORDER BY {3}", this.ShowCount + minIndex, WhereCondtion, minIndex, GetOrderField());
                            break;
                    }
                    #endregion
                }
            }
            return sql;
        }

        /// <summary>
        /// 获取当前页Sql（不用分页）
        /// </summary>
        protected override string GetAllPageSql()
        {
            string sql = string.Empty;
            // Returns empty when CurrentPage is zero or less. Otherwise it selects every matching
            // row with no TOP or limit, filtered only by ConditionString, in the shared order.
            if (this.CurrentPage > 0)
            {
                string WhereCondtion = string.IsNullOrWhiteSpace(this.ConditionString) ? "1 = 1" : string.Format("1 = 2 or ({0})", ConditionString);
                sql = string.Format(@"SELECT c1.* FROM SwingCard c1 WHERE {0} Order By {1}", WhereCondtion, GetOrderField());
            }
            return sql;
        }

        /// <summary>
        /// 导出刷卡记录
        /// </summary>
        /// <returns></returns>
        public string GetExportSql()
        {
            // Export uses the unpaged query, so it returns all rows that match the current filter.
            return GetAllPageSql();
        }

        public override void OnSearchClick()
        {
            // Rebuilds the condition from the current filter settings and the cached doors before
            // refreshing. Without this, a refresh would reuse the old ConditionString.
            SetFilterCondition(CacheFilterDoorDic);
            this.Refresh(null);
        }

        /// <summary>
        /// 建立基本通讯对象
        /// </summary>
        /// <param name="dataRow"></param>
        /// <returns></returns>
        protected override BaseNotifyPropertyChanged CreateRecord(DataRow dataRow)
        {
            // Any exception while reading the row is logged, and null is returned in place of a
            // record.
            try
            {
                SwingCardRecord record = new SwingCardRecord();
                record.Name = DBHelper.GetData<string>(dataRow["Name"]);
                record.PersonnelID = DBHelper.GetData<int>(dataRow["PersonnelID"]);
                record.PhoneNumber = DBHelper.GetData<string>(dataRow["PhoneNumber"]);
                record.CredentialsNum = DBHelper.GetData<string>(dataRow["CredentialsNum"]);
                record.Sex = DBHelper.GetData<SexType>(dataRow["Sex"]);
                record.NativePlace = DBHelper.GetData<string>(dataRow["NativePlace"]);
                record.Nation = DBHelper.GetData<string>(dataRow["Nation"]);
                record.CardNo = DBHelper.GetData<string>(dataRow["CardNo"]);
                record.CardType = DBHelper.GetData<int>(dataRow["CardType"]);
                record.State = DBHelper.GetData<int>(dataRow["State"]);
                record.MonitorType = DBHelper.GetData<MonitorType>(dataRow["MonitorType"]);
                record.AccessSign = DBHelper.GetData<AccessSignType>(dataRow["AccessSign"]);
                record.DevLocation = DBHelper.GetData<string>(dataRow["DevLocation"]);//设备位置
                record.PerLocation = DBHelper.GetData<string>(dataRow["PerLocation"]);//人员位置
                record.SDID = DBHelper.GetData<int>(dataRow["SDID"]);
                record.CreateDateTime = DBHelper.GetData<DateTime>(dataRow["CreateDateTime"]);
                record.ServiceID = DBHelper.GetData<int>(dataRow["ServiceID"]);
                int id = DBHelper.GetData<int>(dataRow["DeviceID"]);
                int type = DBHelper.GetData<int>(dataRow["DeviceTypeID"]);
                // Unlike LKExportCardRecord.Create, both identities here carry the row's ServiceID
                // as their third argument.
                record.DeviceGuid = new IdentityGUID((ObjectType)type, id, record.ServiceID);
                id = DBHelper.GetData<int>(dataRow["DoorID"]);
                type = DBHelper.GetData<int>(dataRow["DoorTypeID"]);
                record.DoorGuid = new IdentityGUID((ObjectType)type, id, record.ServiceID);
                // Looks up the device node only for a non-empty identity. MJDevice stays unset
                // when no node is found or the node does not hold an MJNetDevice.
                if (record.DeviceGuid != IdentityGUID.Empty)
                {
                    BaseViewNode node = DeviceTreeHelper.Single.GetNode(record.DeviceGuid);
                    if (node != null)
                    {
                        record.MJDevice = node.ObjectInfo as MJNetDevice;
                    }
                }

                //设置所属部门
                if (!string.IsNullOrEmpty(record.PerLocation))
                {
                    // Same department rule as Create: the second-to-last segment of the personnel
                    // path, for example "Sales" from "Head/Sales/Team1".
                    string[] paths = record.PerLocation.Split(new string[] { "/" }, StringSplitOptions.RemoveEmptyEntries);
                    if (paths.Length > 1)
                    {
                        record.Department = paths[paths.Length - 2];
                    }
                }

                return record;
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("通过行记录创建刷卡记录异常 原因：{0}", ex.Message), LogLevel.Error);
            }
            return null;
        }

        /// <summary>
        /// This grid ignores object create, modify and delete notifications.
        /// </summary>
        protected override void OnCreateBaseObjectNotify(BaseObject baseObject) { }

        protected override void OnModifyBaseObjectNotify(BaseObject oldObject, BaseObject newObject) { }

        protected override void OnDeleteBaseObjectNofify(IdentityGUID removeGuid) { }
    }
}
