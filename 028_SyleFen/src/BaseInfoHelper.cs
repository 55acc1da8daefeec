/*
 * Loads rows from database tables into plain data objects and reports back through a callback.
 * Each BaseTableInfo subclass builds a SQL statement and passes it with a lambda to
 * SynDBHandler.Single.DBService.ExcuteSqlQuery. That lambda maps every returned DataRow into the
 * subclass's own object, list or dictionary, sets the record count, then invokes the caller's
 * resultAction. The two location classes turn flat parent-linked rows into trees, and the device
 * class merges rows that share an IP address into one device with several doors. OperatorRecord
 * and TableTypeRecord are bindable rows for a WPF view that raise PropertyChanged from their
 * setters.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Data;

using Selnetix.Comm;
using Selnetix.DataBase;
using Selnetix.Comm.Helper;
using Selnetix.YKT.Protocol;
using System.ComponentModel;
using Selnetix.FC8800.Struct;

namespace SyleFen
{
    /// <summary>
    /// 基础数据对象
    /// </summary>
    public abstract class BaseTableInfo
    {
        /// <summary>
        /// 表类型
        /// </summary>
        public abstract TableType Type { get; }

        /// <summary>
        /// 记录数
        /// </summary>
        public abstract int RecordCount { get; protected set; }

        /// <summary>
        /// 执行查询
        /// </summary>
        /// <param name="resultAction">结果处理</param>
        public abstract void Query(Action resultAction);
    }

    /// <summary>
    /// 操作记录
    /// </summary>
    public class OperatorRecord : INotifyPropertyChanged
    {
        /// <summary>
        /// Shared by every OperatorRecord. It counts the records constructed so far and nothing
        /// shown here resets it, so numbering carries on across separate lists of records.
        /// </summary>
        public static int Index = 0;
        /// <summary>
        /// Private so that records are made only through Create, which reads Index after this
        /// increment has run.
        /// </summary>
        private OperatorRecord()
        {
            OperatorRecord.Index++;
        }

        #region Property

        /// <summary>
        /// 序号
        /// </summary>
        private int m_Order;
        public int Order
        {
            get { return this.m_Order; }
            set
            {
                this.m_Order = value;
                this.OnPropertyChanged("Order");
            }
        }

        /// <summary>
        /// 描述
        /// </summary>
        private string m_Descript;
        public string Descript
        {
            get { return this.m_Descript; }
            set
            {
                this.m_Descript = value;
                this.OnPropertyChanged("Descript");
            }
        }

        /// <summary>
        /// 结果
        /// </summary>
        private string m_Result;
        /// <summary>
        /// Bound text of the outcome; the setter raises PropertyChanged even when the new value
        /// equals the old one.
        /// </summary>
        public string Result
        {
            get { return this.m_Result; }
            set
            {
                this.m_Result = value;
                this.OnPropertyChanged("Result");
                // Only the exact text "失败" switches the foreground to red. Any other value leaves
                // the current brush in place, so a record that turned red stays red if Result is
                // later changed to something else.
                if (this.m_Result == "失败")
                {
                    this.TextForeground = Brushes.Red;
                    this.OnPropertyChanged("TextForeground");
                }
            }
        }

        /// <summary>
        /// 文本颜色
        /// </summary>
        private SolidColorBrush m_TextForeground = Brushes.Black;
        public SolidColorBrush TextForeground
        {
            get { return this.m_TextForeground; }
            set
            {
                this.m_TextForeground = value;
                this.OnPropertyChanged("TextForeground");
            }
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged only when a handler is attached; with no subscribers the setters
        /// just store their value.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        /// <summary>
        /// 创建一个操作记录
        /// </summary>
        /// <param name="descript">描述</param>
        /// <param name="result">执行结果</param>
        /// <param name="foreground">结果颜色</param>
        /// <returns></returns>
        public static OperatorRecord Create(string descript, string result, SolidColorBrush foreground = null)
        {
            // Constructing the record increments Index, so reading Index right after gives a
            // 1-based creation number: the first Create call yields Order 1 and the third yields
            // Order 3.
            var tmpRecord = new OperatorRecord();
            tmpRecord.Order = OperatorRecord.Index;
            tmpRecord.Descript = descript;
            // Result is assigned before the optional foreground. A brush passed in therefore
            // overrides the red that a "失败" result sets, while a null foreground keeps red or the
            // default black.
            tmpRecord.Result = result;
            if (foreground != null)
            {
                tmpRecord.TextForeground = foreground;
            }
            return tmpRecord;
        }
    }

    /// <summary>
    /// 企业信息表
    /// </summary>
    public class CorporationTableInfo : BaseTableInfo
    {
        #region Constructor

        /// <summary>
        /// Nothing to set up: Info stays null until Query finds a row.
        /// </summary>
        public CorporationTableInfo()
        {
        }

        #endregion

        #region Property

        /// <summary>
        /// 信息类型
        /// </summary>
        public override TableType Type { get { return TableType.Card; } }

        /// <summary>
        /// 信息数量
        /// </summary>
        private int m_RecordCount;
        public override int RecordCount
        {
            get { return this.m_RecordCount; }
            protected set { this.m_RecordCount = value; }
        }

        /// <summary>
        /// 信息
        /// </summary>
        public CorporationInfo Info { get; set; }

        #endregion

        /// <summary>
        /// Reads at most one row of the Corporation table into Info. The bracketed form with TOP 1
        /// is the default. It is replaced only when the current database type is MySql, which gets
        /// unquoted names and LIMIT 1 instead.
        /// </summary>
        public override void Query(Action resultAction)
        {
            string sql = @"
SELECT TOP 1 [CorName]
      ,[CorEnName]
      ,[Phone]
      ,[Fax]
      ,[Principal]
      ,[CorDesc]
      ,[CompanyAddr]
  FROM [Corporation]";
            if (SynDBHandler.Single.CurrentDBType == DataBaseType.MySql)
            {
                sql = @"
SELECT CorName
      ,CorEnName
      ,Phone
      ,Fax
      ,Principal
      ,CorDesc
      ,CompanyAddr
  FROM Corporation limit 1";
            }

            // The lambda receives either a DataTable or an exception. Both branches invoke
            // resultAction, so the caller learns that the query ended but must check Info itself.
            // Info is still null when no row came back or when the query failed on a fresh
            // instance.
            SynDBHandler.Single.DBService.ExcuteSqlQuery(sql, (dataTable, exception) =>
            {
                if (null == exception)
                {
                    // An empty or missing table skips the mapping entirely, leaving Info and the
                    // record count as they were before this call.
                    if (dataTable != null && dataTable.Rows != null && dataTable.Rows.Count > 0)
                    {
                        // With TOP 1 or LIMIT 1 this is at most 1. It is written only when a row
                        // arrived, so an empty result keeps the earlier count, 0 on a new
                        // instance.
                        m_RecordCount = dataTable.Rows.Count;
                        foreach (DataRow row in dataTable.Rows)
                        {
                            // A new CorporationInfo replaces the previous one for every row, so
                            // only the last row would survive if more came back; the row limit in
                            // the SQL keeps it to one.
                            Info = new CorporationInfo();
                            Info.CorName = DBHelper.GetData<string>(row["CorName"]).Trim();

                            Info.CorEnName = DBHelper.GetData<string>(row["CorEnName"]).Trim();

                            Info.Phone = DBHelper.GetData<string>(row["Phone"]).Trim();

                            Info.Fax = DBHelper.GetData<string>(row["Fax"]).Trim();

                            Info.Principal = DBHelper.GetData<string>(row["Principal"]).Trim();

                            Info.CorDesc = DBHelper.GetData<string>(row["CorDesc"]).Trim();

                            Info.CompanyAddr = DBHelper.GetData<string>(row["CompanyAddr"]).Trim();
                        }
                    }
                    resultAction.Invoke();
                }
                else
                {
                    // On failure the callback runs first and the error is written to the log after
                    // it returns.
                    resultAction.Invoke();
                    Log.WriteLog(string.Format("查询卡信息表时异常 原因：{0}", exception.Message), LogLevel.Error);
                }
            }, false);
        }
    }

    /// <summary>
    /// Holds the seven Corporation columns, each trimmed of surrounding whitespace as
    /// CorporationTableInfo.Query reads it.
    /// </summary>
    public class CorporationInfo
    {
        /// <summary>
        /// 单位名称
        /// </summary>
        public string CorName { get; set; }

        /// <summary>
        /// 英文名称
        /// </summary>
        public string CorEnName { get; set; }

        /// <summary>
        /// 电话
        /// </summary>
        public string Phone { get; set; }

        /// <summary>
        /// 传真
        /// </summary>
        public string Fax { get; set; }

        /// <summary>
        /// 负责人
        /// </summary>
        public string Principal { get; set; }
        
        /// <summary>
        /// 描述
        /// </summary>
        public string CorDesc { get; set; }

        /// <summary>
        /// 公司地址
        /// </summary>
        public string CompanyAddr { get; set; }
    }
    
    /// <summary>
    /// 用户信息表
    /// </summary>
    public class OperatorTableInfo : BaseTableInfo
    {
        #region Constructor

        /// <summary>
        /// Creating the list here lets Query append without a null check. Query never clears it, so
        /// running Query twice on one instance adds every user a second time.
        /// </summary>
        public OperatorTableInfo()
        {
            OperatorList = new List<OperatorInfo>();
        }

        #endregion

        #region Property

        /// <summary>
        /// 信息类型
        /// </summary>
        public override TableType Type { get { return TableType.Operator; } }

        /// <summary>
        /// 信息数量
        /// </summary>
        private int m_RecordCount;
        public override int RecordCount
        {
            get { return this.m_RecordCount; }
            protected set { this.m_RecordCount = value; }
        }

        /// <summary>
        /// 用户集
        /// </summary>
        public List<OperatorInfo> OperatorList { get; set; }

        #endregion

        /// <summary>
        /// Reads every UserList row into an OperatorInfo, in the order the database returns them,
        /// since the statement has no ORDER BY. There is one bracketed statement with no
        /// per-database variant.
        /// </summary>
        public override void Query(Action resultAction)
        {
            string sql = @"
SELECT [UserID]
      ,[UserName]
      ,[UserPassword]
      ,[Question]
      ,[Answer]
  FROM [UserList]";

            SynDBHandler.Single.DBService.ExcuteSqlQuery(sql, (dataTable, exception) =>
            {
                if (null == exception)
                {
                    if (dataTable != null && dataTable.Rows != null && dataTable.Rows.Count > 0)
                    {
                        // Counts the rows of this query only. After repeated queries on one
                        // instance the list can hold more entries than this value.
                        m_RecordCount = dataTable.Rows.Count;
                        foreach (DataRow row in dataTable.Rows)
                        {
                            OperatorInfo info = new OperatorInfo();

                            info.ID = DBHelper.GetData<Int32>(row["UserID"]);

                            info.UserName = DBHelper.GetData<string>(row["UserName"]).Trim();

                            info.Password = DBHelper.GetData<string>(row["UserPassword"]).Trim();

                            info.Question = DBHelper.GetData<string>(row["Question"]).Trim();

                            info.Answer = DBHelper.GetData<string>(row["Answer"]).Trim();
                            
                            OperatorList.Add(info);
                        }
                    }
                    // Invoked whether or not rows came back; an empty table leaves OperatorList
                    // unchanged.
                    resultAction.Invoke();
                }
                else
                {
                    resultAction.Invoke();
                    Log.WriteLog(string.Format("查询操作员表时异常 原因：{0}", exception.Message), LogLevel.Error);
                }
            }, false);
        }
    }

    /// <summary>
    /// One UserList row. ID is read as an integer and the four text fields as trimmed strings.
    /// </summary>
    public class OperatorInfo
    {
        /// <summary>
        /// ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 操作员名称
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// 密码
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// 问题
        /// </summary>
        public string Question { get; set; }

        /// <summary>
        /// 答案
        /// </summary>
        public string Answer { get; set; }
    }

    /// <summary>
    /// 卡信息表
    /// </summary>
    public class CardTableInfo : BaseTableInfo
    {
        #region Constructor

        /// <summary>
        /// The list is filled by Query and only ever appended to there.
        /// </summary>
        public CardTableInfo()
        {
            CardList = new List<CardInfo>();
        }

        #endregion

        #region Property

        /// <summary>
        /// 信息类型
        /// </summary>
        public override TableType Type { get { return TableType.Card; } }

        /// <summary>
        /// 信息数量
        /// </summary>
        private int m_RecordCount;
        public override int RecordCount
        {
            get { return this.m_RecordCount; }
            protected set { this.m_RecordCount = value; }
        }

        /// <summary>
        /// 卡集
        /// </summary>
        public List<CardInfo> CardList { get; set; }

        #endregion

        /// <summary>
        /// Reads every CardList row. CardData becomes trimmed text, while CardStatus and
        /// PersonnelID are read as integers.
        /// </summary>
        public override void Query(Action resultAction)
        {
            string sql = @"
SELECT [CardData]
      ,[CardStatus]
      ,[PersonnelID]
  FROM [CardList]";

            SynDBHandler.Single.DBService.ExcuteSqlQuery(sql, (dataTable, exception) =>
            {
                if (null == exception)
                {
                    if (dataTable != null && dataTable.Rows != null && dataTable.Rows.Count > 0)
                    {
                        // Set only when at least one row is returned; otherwise the earlier count
                        // stays.
                        m_RecordCount = dataTable.Rows.Count;
                        foreach (DataRow row in dataTable.Rows)
                        {
                            CardInfo info = new CardInfo();

                            //卡号
                            info.CardData = DBHelper.GetData<string>(row["CardData"]).Trim();

                            // Kept as the raw integer from the table; nothing in this code maps it
                            // to named states.
                            info.CardStatus = DBHelper.GetData<Int32>(row["CardStatus"]);

                            info.PersonnelID = DBHelper.GetData<Int32>(row["PersonnelID"]);

                            CardList.Add(info);
                        }
                    }
                    resultAction.Invoke();
                }
                else
                {
                    resultAction.Invoke();
                    Log.WriteLog(string.Format("查询卡信息表时异常 原因：{0}", exception.Message), LogLevel.Error);
                }
            }, false);
        }
    }

    /// <summary>
    /// One CardList row. PersonnelID holds the card row's column of that name, the same column name
    /// that PersonnelTableInfo reads into PersonnelInfo.ID.
    /// </summary>
    public class CardInfo
    {
        /// <summary>
        /// 卡号
        /// </summary>
        public string CardData { get; set; }

        /// <summary>
        /// 卡状态
        /// </summary>
        public int CardStatus { get; set; }

        /// <summary>
        /// 执行人员
        /// </summary>
        public int PersonnelID { get; set; }
    }

    /// <summary>
    /// 人员位置表
    /// </summary>
    public class PerLocationTableInfo : BaseTableInfo
    {
        #region Constructor

        /// <summary>
        /// After Query this list holds only root nodes, those with ParentID 0. Deeper nodes are
        /// reached through each node's Childs.
        /// </summary>
        public PerLocationTableInfo()
        {
            PerLocationList = new List<PerLocationInfo>();
        }

        #endregion

        #region Property

        /// <summary>
        /// 信息类型
        /// </summary>
        public override TableType Type { get { return TableType.PerLocation; } }

        /// <summary>
        /// 信息数量
        /// </summary>
        private int m_RecordCount;
        public override int RecordCount
        {
            get { return this.m_RecordCount; }
            protected set { this.m_RecordCount = value; }
        }

        /// <summary>
        /// 区域树
        /// </summary>
        public List<PerLocationInfo> PerLocationList { get; set; }

        #endregion

        /// <summary>
        /// Reads the Department table and builds a tree from DeptID and ParentID. Only DeptID,
        /// ParentID, DeptName and DeptDesc are copied into each PerLocationInfo.
        /// </summary>
        public override void Query(Action resultAction)
        {
            string sql = @"
SELECT [DeptID]
      ,[ParentID]
      ,[DeptNum]
      ,[DeptName]
      ,[DeptDesc]
      ,[UserID]
  FROM [Department]";

            SynDBHandler.Single.DBService.ExcuteSqlQuery(sql, (dataTable, exception) =>
            {
                if (null == exception)
                {
                    if (dataTable != null && dataTable.Rows != null && dataTable.Rows.Count > 0)
                    {
                        // Counts every row, including rows that never join the tree because their
                        // parent ID matches no loaded row.
                        m_RecordCount = dataTable.Rows.Count;
                        // All rows go into a flat working list first, so children can be found by
                        // ParentID whatever order the rows arrive in.
                        var tmpList = new List<PerLocationInfo>();
                        foreach (DataRow row in dataTable.Rows)
                        {
                            var info = new PerLocationInfo();
                            
                            info.ID = DBHelper.GetData<int>(row["DeptID"]);

                            info.ParentID = DBHelper.GetData<int>(row["ParentID"]);

                            info.Name = DBHelper.GetData<string>(row["DeptName"]).Trim();

                            info.Descript = DBHelper.GetData<string>(row["DeptDesc"]).Trim();
                            tmpList.Add(info);
                        }
                        // Declared as null first so that the lambda assigned next can call itself
                        // through this variable.
                        Action<PerLocationInfo> fillChildAction = null;
                        fillChildAction = (locInfo) =>
                            {
                                // Nodes with an ID of 0 or less get no children. ParentID 0 marks
                                // a root, so looking up children of 0 would pull every root in
                                // again.
                                if (locInfo != null && locInfo.ID > 0)
                                {
                                    // Each call scans the whole flat list, so the build does one
                                    // full scan per node. The parent links must not form a cycle,
                                    // because the recursion keeps no record of visited nodes.
                                    var childList = tmpList.FindAll(c => c.ParentID == locInfo.ID);
                                    if (childList != null && childList.Count > 0)
                                    {
                                        // Children are attached before recursing. Each child
                                        // object is the same instance held in tmpList, so its own
                                        // Childs fill in place.
                                        locInfo.Childs.AddRange(childList);
                                        childList.ForEach(c =>
                                        {
                                            fillChildAction(c);
                                        });
                                    }
                                }
                            };

                        // Example with (ID, ParentID) rows (1,0), (2,1), (3,1), (4,2), (5,9): the
                        // root is 1 with Childs [2,3], and node 2 gets Childs [4]. Row 5 points to
                        // a parent that does not exist and is attached nowhere.
                        PerLocationList.AddRange(tmpList.FindAll(c => c.ParentID == 0));
                        PerLocationList.ForEach(c =>
                        {
                            fillChildAction(c);
                        });
                    }
                    // Runs after the tree is fully built, so the callback always sees complete
                    // Childs lists.
                    resultAction.Invoke();
                }
                else
                {
                    resultAction.Invoke();
                    Log.WriteLog(string.Format("查询人员位置表时异常 原因：{0}", exception.Message), LogLevel.Error);
                }
            }, false);
        }
    }

    /// <summary>
    /// One tree node. Query here does not set YKTID, so it stays 0 on objects it builds.
    /// </summary>
    public class PerLocationInfo
    {
        /// <summary>
        /// Childs is created up front so the tree builder can AddRange into any node without a null
        /// check.
        /// </summary>
        public PerLocationInfo()
        {
            Childs = new List<PerLocationInfo>();
        }

        /// <summary>
        /// 一卡通ID
        /// </summary>
        public int YKTID { get; set; }

        /// <summary>
        /// ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 父ID
        /// </summary>
        public int ParentID { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        public string Descript { get; set; }

        /// <summary>
        /// 子节点
        /// </summary>
        public List<PerLocationInfo> Childs { get; set; }
    }
    
    /// <summary>
    /// 设备位置表
    /// </summary>
    public class DevLocationTableInfo : BaseTableInfo
    {
        #region Constructor

        /// <summary>
        /// Holds only root locations after Query; children hang off each node's Childs.
        /// </summary>
        public DevLocationTableInfo()
        {
            DevLocationList = new List<DevLocationInfo>();
        }

        #endregion

        #region Property

        /// <summary>
        /// 信息类型
        /// </summary>
        public override TableType Type { get { return TableType.DevLocation; } }

        /// <summary>
        /// 信息数量
        /// </summary>
        private int m_RecordCount;
        public override int RecordCount
        {
            get { return this.m_RecordCount; }
            protected set { this.m_RecordCount = value; }
        }

        /// <summary>
        /// 区域树
        /// </summary>
        public List<DevLocationInfo> DevLocationList { get; set; }

        #endregion

        /// <summary>
        /// Builds the same kind of tree as PerLocationTableInfo, here from the Location table.
        /// LctnID, ParentID, LctnName and LctnDesc are copied into each node.
        /// </summary>
        public override void Query(Action resultAction)
        {
            string sql = @"
SELECT [LctnID]
      ,[ParentID]
      ,[LctnName]
      ,[LctnDesc]
      ,[LctnLv]
      ,[LctnAddr]
  FROM [Location]";

            SynDBHandler.Single.DBService.ExcuteSqlQuery(sql, (dataTable, exception) =>
            {
                if (null == exception)
                {
                    if (dataTable != null && dataTable.Rows != null && dataTable.Rows.Count > 0)
                    {
                        // Row count, including any row whose parent is missing and so never
                        // appears in DevLocationList.
                        m_RecordCount = dataTable.Rows.Count;
                        var tmpList = new List<DevLocationInfo>();
                        foreach (DataRow row in dataTable.Rows)
                        {
                            var info = new DevLocationInfo();
                            
                            info.ID = DBHelper.GetData<int>(row["LctnID"]);

                            info.ParentID = DBHelper.GetData<int>(row["ParentID"]);

                            info.Name = DBHelper.GetData<string>(row["LctnName"]).Trim();
                            
                            info.Descript = DBHelper.GetData<string>(row["LctnDesc"]).Trim();

                            tmpList.Add(info);
                        }

                        // Self-referencing lambda, with the same rules as in PerLocationTableInfo:
                        // IDs of 0 or below get no children, and the parent links must not loop.
                        Action<DevLocationInfo> fillChildAction = null;
                        fillChildAction=(locInfo) =>
                            {
                                if (locInfo != null && locInfo.ID > 0)
                                {
                                    var childList = tmpList.FindAll(c => c.ParentID == locInfo.ID);
                                    if (childList != null && childList.Count > 0)
                                    {
                                        locInfo.Childs.AddRange(childList);
                                        childList.ForEach(c =>
                                            {
                                                fillChildAction(c);
                                            });
                                    }
                                }
                            };

                        // Only rows with ParentID 0 become top-level entries. Every other node is
                        // reached by recursion from them.
                        DevLocationList.AddRange(tmpList.FindAll(c => c.ParentID == 0));
                        DevLocationList.ForEach(c =>
                            {
                                fillChildAction(c);
                            });
                    }
                    resultAction.Invoke();
                }
                else
                {
                    resultAction.Invoke();
                    Log.WriteLog(string.Format("查询设备位置表时异常 原因：{0}", exception.Message), LogLevel.Error);
                }
            }, false);
        }
    }

    /// <summary>
    /// Tree node for a device location. Its Childs list is created in the constructor, and YKTID is
    /// left at 0 by the Query in this code.
    /// </summary>
    public class DevLocationInfo
    {
        public DevLocationInfo()
        {
            Childs = new List<DevLocationInfo>();
        }

        /// <summary>
        /// 一卡通ID
        /// </summary>
        public int YKTID { get; set; }

        /// <summary>
        /// ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 父ID
        /// </summary>
        public int ParentID { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        public string Descript { get; set; }
        
        /// <summary>
        /// 子节点
        /// </summary>
        public List<DevLocationInfo> Childs { get; set; }
    }

    /// <summary>
    /// 选项记录
    /// </summary>
    public class TableTypeRecord : INotifyPropertyChanged
    {
        #region Constructor

        /// <summary>
        /// Both values are set through the properties. Name raises PropertyChanged even during
        /// construction, when no handler can be attached yet.
        /// </summary>
        public TableTypeRecord(string name, TableType type)
        {
            Name = name;
            Type = type;
        }

        #endregion

        #region Property

        /// <summary>
        /// 表类型
        /// </summary>
        public TableType Type { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        private string m_Name;
        public string Name
        {
            get { return this.m_Name; }
            set
            {
                this.m_Name = value;
                this.OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// 是否选中
        /// </summary>
        private bool m_IsChecked = true;
        /// <summary>
        /// Defaults to true, so every new option starts out selected.
        /// </summary>
        public bool IsChecked
        {
            get { return this.m_IsChecked; }
            set
            {
                this.m_IsChecked = value;
                this.OnPropertyChanged("IsChecked");
            }
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }

    /// <summary>
    /// 设备信息
    /// </summary>
    public class DeviceTableInfo : BaseTableInfo
    {
        #region Constructor

        /// <summary>
        /// Keyed by the trimmed IPAddr text. Rows with the same address share one entry.
        /// </summary>
        public DeviceTableInfo()
        {
            DevDic = new Dictionary<string, DeviceInfo>();
        }

        #endregion

        #region Property

        /// <summary>
        /// 信息类型
        /// </summary>
        public override TableType Type { get { return TableType.Device; } }

        /// <summary>
        /// 信息数量
        /// </summary>
        private int m_RecordCount;
        public override int RecordCount
        {
            get { return this.m_RecordCount; }
            protected set { this.m_RecordCount = value; }
        }
        /// <summary>
        /// 设备集
        /// </summary>
        public Dictionary<string, DeviceInfo> DevDic { get; set; }

        #endregion

        /// <summary>
        /// Reads every Equipment row and groups the rows by IPAddr. The first row with an address
        /// creates the DeviceInfo, and later rows with that address only add a DoorInfo to it.
        /// </summary>
        public override void Query(Action resultAction)
        {
            string sql = @"
SELECT [IPAddr]
      ,[NetPort]
      ,[LctnID]
      ,[ConnPassword]
      ,[EquptSN]
      ,[EquptName]
      ,[PortNum]
      ,[TCPPar]
  FROM [Equipment]";

            SynDBHandler.Single.DBService.ExcuteSqlQuery(sql, (dataTable, exception) =>
            {
                if (null == exception)
                {
                    if (dataTable != null && dataTable.Rows != null && dataTable.Rows.Count > 0)
                    {
                        foreach (DataRow row in dataTable.Rows)
                        {
                            // A read cursor passed by ref into the byte parsers. It starts at 0
                            // for each row.
                            int offset = 0;
                            var info = new DeviceInfo();
                            info.IPAddr = DBHelper.GetData<string>(row["IPAddr"]).Trim();

                            info.Port = DBHelper.GetData<int>(row["NetPort"]);

                            info.LctnID = DBHelper.GetData<int>(row["LctnID"]);

                            var doorInfo = new DoorInfo();
                            string sn = DBHelper.GetData<string>(row["EquptSN"]).Trim();
                            // The password and TCP parameter columns are read as raw byte arrays,
                            // not text.
                            var password = DBHelper.GetData<byte[]>(row["ConnPassword"]);
                            var tcpPar = DBHelper.GetData<byte[]>(row["TCPPar"]);
                            // BCDToPassword advances offset as it reads, so offset is reset to 0
                            // before TcpParam.Read. That way the TCP bytes are parsed from their
                            // own start.
                            info.Password = FormatConvertHelper.BCDToPassword(password, ref offset, 4);
                            offset = 0;
                            info.TcpParam.Read(tcpPar, ref offset);

                            doorInfo.Name = DBHelper.GetData<string>(row["EquptName"]).Trim();

                            doorInfo.PortNum = DBHelper.GetData<int>(row["PortNum"]);

                            // Only text longer than 8 characters is split. For "XY12345678", SN
                            // becomes "12345678" and Model "XY". An SN of 8 characters or fewer
                            // leaves both properties null.
                            if(!string.IsNullOrWhiteSpace(sn) && sn.Length>8)
                            {
                                info.SN = sn.Substring(sn.Length - 8);
                                info.Model = sn.Substring(0, sn.Length - 8);
                            }
                            // Example: rows with addresses A, A, B give two devices, and A gets
                            // two doors. A's port, location, password, SN and TCP parameters come
                            // from the first A row only; those fields of the second A row are read
                            // but dropped.
                            if (!DevDic.ContainsKey(info.IPAddr))
                            {
                                info.DoorList.Add(doorInfo);
                                DevDic.Add(info.IPAddr, info);
                            }
                            else
                            {
                                DevDic[info.IPAddr].DoorList.Add(doorInfo);
                            }
                        }
                        // Counts distinct devices, not rows. Three rows over two addresses give 2.
                        // The value is set only when rows were returned.
                        m_RecordCount = DevDic.Count;
                    }
                    resultAction.Invoke();
                }
                else
                {
                    resultAction.Invoke();
                    Log.WriteLog(string.Format("查询设备表时异常 原因：{0}", exception.Message), LogLevel.Error);
                }
            }, false);
        }
    }

    public class DeviceInfo
    {
        /// <summary>
        /// DoorList and TcpParam are created here, so Query can add doors and read parameters into
        /// any new device without checks.
        /// </summary>
        public DeviceInfo()
        {
            DoorList = new List<DoorInfo>();
            TcpParam = new IPInfo();
        }
        /// <summary>
        /// IP地址
        /// </summary>
        public string IPAddr { get; set; }

        /// <summary>
        /// 端口号
        /// </summary>
        public int Port { get; set; }

        /// <summary>
        /// 位置ID
        /// </summary>
        public int LctnID { get; set; }

        /// <summary>
        /// 连接密码
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// 门禁序列号
        /// </summary>
        public string SN { get; set; }

        /// <summary>
        /// 门禁型号
        /// </summary>
        public string Model { get; set; }

        /// <summary>
        /// 门集
        /// </summary>
        public List<DoorInfo> DoorList { get; set; }

        /// <summary>
        /// 门IP参数
        /// </summary>
        public IPInfo TcpParam { get; set; }
    }

    /// <summary>
    /// 门信息
    /// </summary>
    public class DoorInfo
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 端口号
        /// </summary>
        public int PortNum { get; set; }
    }

    /// <summary>
    /// 人员信息
    /// </summary>
    public class PersonnelTableInfo : BaseTableInfo
    {
        #region Constructor

        /// <summary>
        /// Query appends to this list and never clears it.
        /// </summary>
        public PersonnelTableInfo()
        {
            PersonnelList = new List<PersonnelInfo>();
        }

        #endregion

        #region Property

        /// <summary>
        /// 信息类型
        /// </summary>
        public override TableType Type { get { return TableType.Personnel; } }

        /// <summary>
        /// 信息数量
        /// </summary>
        private int m_RecordCount;
        public override int RecordCount
        {
            get { return this.m_RecordCount; }
            protected set { this.m_RecordCount = value; }
        }
        /// <summary>
        /// 人员集
        /// </summary>
        public List<PersonnelInfo> PersonnelList { get; set; }

        #endregion

        /// <summary>
        /// The statement depends on CurrentDBType. Only Access and SqlServer get one; any other
        /// type leaves sql as string.Empty when it is passed on.
        /// </summary>
        public override void Query(Action resultAction)
        {
            var sql = string.Empty;
            switch(SynDBHandler.Single.CurrentDBType)
            {
                case DataBaseType.Access:
                    // The Access form converts Birthday and GraduateTime with CDate under the
                    // aliases Birthday1 and GraduateTime1. The row mapping reads those aliases, so
                    // both dialects must keep the same names.
                    sql = @"
SELECT
       [PersonnelID]
      ,[PName]
      ,[PCode]
      ,[Sex]
      ,[CardData]
      ,[PPassword]
      ,[DepartmentID]
      ,[Nation]
      ,[Country]
      ,[NativePlace]
      , CDate([Birthday]) as Birthday1
      ,[IdentityCard]
      ,[IdentityCardType]
      ,[Study]
      ,[Degree]
      ,[GraduateSchool]
      , CDate([GraduateTime]) as GraduateTime1
      ,[MobilePhone]
      ,[Addr]
      ,[EMail]
      ,[PDesc]
  FROM [Personnel]";
                    break;

                case DataBaseType.SqlServer:
                    // The SQL Server form casts Birthday and GraduateTime, each with 2 subtracted,
                    // to datetime under the same Birthday1 and GraduateTime1 aliases.
                    sql = @"
SELECT
       [PersonnelID]
      ,[PName]
      ,[PCode]
      ,[Sex]
      ,[CardData]
      ,[PPassword]
      ,[DepartmentID]
      ,[Nation]
      ,[Country]
      ,[NativePlace]
      , CAST([Birthday]-2 as datetime) as Birthday1
      ,[IdentityCard]
      ,[IdentityCardType]
      ,[Study]
      ,[Degree]
      ,[GraduateSchool]
      , CAST([GraduateTime]-2 as datetime) as GraduateTime1
      ,[MobilePhone]
      ,[Addr]
      ,[EMail]
      ,[PDesc]
  FROM [Personnel]";
                    break;
            }

            SynDBHandler.Single.DBService.ExcuteSqlQuery(sql, (dataTable, exception) =>
            {
                if (null == exception)
                {
                    if (dataTable != null && dataTable.Rows != null && dataTable.Rows.Count > 0)
                    {
                        // Row count of this query, set only when rows exist.
                        m_RecordCount = dataTable.Rows.Count;
                        foreach (DataRow row in dataTable.Rows)
                        {
                            var info = new PersonnelInfo();
                            info.ID = DBHelper.GetData<int>(row["PersonnelID"]);
                            info.Name = DBHelper.GetData<string>(row["PName"]).Trim();
                            info.Sex = DBHelper.GetData<int>(row["Sex"]);
                            info.CardNo = DBHelper.GetData<string>(row["CardData"]).Trim();
                            info.Password = DBHelper.GetData<string>(row["PPassword"]).Trim();
                            info.DepartmentID = DBHelper.GetData<int>(row["DepartmentID"]);
                            info.Nation = DBHelper.GetData<string>(row["Nation"]).Trim();
                            info.Country = DBHelper.GetData<string>(row["Country"]).Trim();
                            info.NativePlace = DBHelper.GetData<string>(row["NativePlace"]).Trim();
                            // Read through the alias, not the raw Birthday column, so the
                            // dialect-specific conversion in the SELECT decides the value.
                            info.Birthday = DBHelper.GetData<DateTime>(row["Birthday1"]);
                            info.IdentityCard = DBHelper.GetData<string>(row["IdentityCard"]).Trim();
                            info.IdentityCardType = DBHelper.GetData<string>(row["IdentityCardType"]).Trim();
                            info.Study = DBHelper.GetData<string>(row["Study"]).Trim();
                            info.Degree = DBHelper.GetData<string>(row["Degree"]).Trim();
                            info.GraduateSchool = DBHelper.GetData<string>(row["GraduateSchool"]).Trim();
                            info.GraduateTime = DBHelper.GetData<DateTime>(row["GraduateTime1"]);
                            info.MobilePhone = DBHelper.GetData<string>(row["MobilePhone"]).Trim();
                            info.Addr = DBHelper.GetData<string>(row["Addr"]).Trim();
                            info.EMail = DBHelper.GetData<string>(row["EMail"]).Trim();
                            info.PDesc = DBHelper.GetData<string>(row["PDesc"]).Trim();
                            // Columns are looked up by name, so PCode can be mapped last even
                            // though it is selected third.
                            info.PCode = DBHelper.GetData<string>(row["PCode"]).Trim();

                            PersonnelList.Add(info);
                        }
                    }
                    // Called after every row is mapped, or immediately when the table is empty.
                    resultAction.Invoke();
                }
                else
                {
                    resultAction.Invoke();
                    Log.WriteLog(string.Format("查询人员表时异常 原因：{0}", exception.Message), LogLevel.Error);
                }
            }, false);
        }
    }
}
