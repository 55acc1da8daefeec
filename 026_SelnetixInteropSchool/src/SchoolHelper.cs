/*
 * Polls a configured SQL Server table of personnel rows on a timer and reconciles each row into
 * the personnel tree. Missing department groups are created, new people are added with an
 * attendance arrangement and, when the row has a numeric card number, a card; existing people are
 * updated, moved to their recorded department and given the card the row names. Init stores the
 * connection settings and starts the timer. Each elapsed pass stops the timer, reads the table
 * into RecordDic, builds groups with InitOrganize, then walks the records one at a time through
 * AddPersonnel or ModifyPersonnel, MoveNode, CardExchange and ClearCard. Every step hands control
 * on through a callback, and every ending of a pass, failures included, re-arms the timer through
 * StartCheckTime. InitOrganize must finish before the walk because it sets the record Parent that
 * MoveNode uses, and progress text goes to AsynPersonnelNotify subscribers.
 */
using Selnetix.Comm;
using Selnetix.Config;
using Selnetix.CustomControl;
using Selnetix.DataBase;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.DBManager;
using Selnetix.YKT.Handler;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Runtime;
using System.Text;
using System.Timers;

namespace Selnetix.Interop.School
{
    /// <summary>
    /// 学校数据通讯对象
    /// </summary>
    public class SchoolHelper
    {
        /// <summary>
        /// Backing field for Single; it is filled on the first read of Single and is not reset
        /// anywhere in this class.
        /// </summary>
        private static SchoolHelper m_Single = null;
        /// <summary>
        /// 单实例对象
        /// </summary>
        public static SchoolHelper Single
        {
            get
            {
                // Created on the first read; every later read returns that same instance, so all
                // timer passes share one set of fields.
                if (m_Single == null)
                    m_Single = new SchoolHelper();
                return SchoolHelper.m_Single;
            }
        }

        /// <summary>
        /// 查询到的当前中间库的未读记录 用于后续扫描中间表发生的变化
        /// </summary>
        public Dictionary<string, SchoolPersonnelRecord> RecordDic
        {
            // Replaced with a fresh dictionary at the start of each timer pass and filled from
            // that pass's query rows, keyed by PCode, so it only ever holds the latest pass's
            // records.
            get;
            set;
        }
        /// <summary>
        /// Carries one progress or status text for AsynPersonnelNotify; every message this class
        /// raises is a plain string such as a phase name, an error reason or a percentage.
        /// </summary>
        public class AsynPersonnelEventArgs : EventArgs
        {
            public AsynPersonnelEventArgs(string content)
            {
                this.Content = content;
            }
            public string Content { get; set; }
        }
        #region 中间库相关操作
        /// <summary>
        /// Card manager object taken from the first CardManager node of the personnel tree at the
        /// start of each pass that has records; it is the parent passed to NotifyAdded for every
        /// new card. When the tree has no CardManager entry it keeps its previous value, which is
        /// null before any pass.
        /// </summary>
        private CardManager m_CardManager = null;
        /// <summary>
        /// 开始循环查询中间表 定时器
        /// </summary>
        public void StartCheckTime()
        {
            Log.WriteLog("准备启动查询中间表定时器", LogLevel.Info);
            // The timer and its single Elapsed subscription are made only once; later calls just
            // reset the interval and restart, so re-arming after every pass does not stack
            // handlers.
            if (m_CheckTimer == null)
            {
                m_CheckTimer = new Timer();
                m_CheckTimer.Elapsed += new ElapsedEventHandler(m_Timer_Elapsed);
            }
            // The interval is in milliseconds with a floor of ten seconds: a
            // TargetTableDelaySecond of 3 gives 10000 and one of 30 gives 30000. The setting is
            // re-read on every call, so a changed value applies from the next re-arm.
            if (SystemSettingConfig.Single.TargetTableDelaySecond < 10)
                m_CheckTimer.Interval = 10000;
            else
                m_CheckTimer.Interval = SystemSettingConfig.Single.TargetTableDelaySecond * 1000;
            // This is also the re-arm point for the polling loop: each ending of m_Timer_Elapsed,
            // success or failure, calls back into this method.
            m_CheckTimer.Start();
        }

        /// <summary>
        /// 定时查询的定时器
        /// </summary>
        private Timer m_CheckTimer;
        /// <summary>
        /// 异步提示数据
        /// </summary>
        public event AsynPersonnelEventHandler AsynPersonnelNotify;
        /// <summary>
        /// Handler signature for AsynPersonnelNotify; it receives only the event args, with no
        /// sender argument.
        /// </summary>
        public delegate void AsynPersonnelEventHandler(AsynPersonnelEventArgs e);
        /// <summary>
        /// 异步提示数据
        /// </summary>
        /// <param name="content"></param>
        private void OnAsynPersonnelNotify(string content)
        {
            // The event is raised only when it has subscribers. Handlers run on whichever thread
            // reports the step; for the first messages of a pass that is the System.Timers
            // thread-pool thread, because no SynchronizingObject is set on the timer.
            if (this.AsynPersonnelNotify != null)
            {
                AsynPersonnelNotify(new AsynPersonnelEventArgs(content));
            }
        }
        /// <summary>
        /// 定时器查询操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void m_Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                // One stopwatch per pass, restarted at each phase boundary so each log line
                // reports the time of its own phase: the query, the organization tree, then the
                // personnel scan.
                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();
                Log.WriteLog("正在查询中间表", LogLevel.Info);
                this.OnAsynPersonnelNotify("正在查询中间表");
                // 中间表查询操作
                // 1 设置定时器为false 以保证只有一个线程在运行
                StopCheckTimer();
                // 2 查询所有的记录 返回datatable 如果没有数据 直接更改定时器
                RecordDic = new Dictionary<string, SchoolPersonnelRecord>();
                // Switches to the configured sync database and then reads the whole configured
                // table in one batch; every returned row is treated as a record to reconcile.
                string targetTableName = string.Format("use {0};SELECT * FROM {1}", SystemSettingConfig.Single.DBName, SystemSettingConfig.Single.TableName);
                // The query is sent only when the sync connection object exists and is open. Init
                // only assigns connection info, so while the connection is not open each pass ends
                // in the else branch below and simply re-arms the timer.
                if (SynDBHandler.Single.DBService != null && SynDBHandler.Single.DBService.IsOpened)
                {
                    // Results arrive through this callback: a null exception with rows leads to
                    // reconciliation, a null table or zero rows re-arms the timer, and an
                    // exception is logged and re-arms the timer.
                    SynDBHandler.Single.DBService.ExcuteSqlQuery(targetTableName, new Action<DataTable, Exception>((table, seleceExc) =>
                    {
                        if (seleceExc == null)
                        {
                            if (table != null && table.Rows.Count > 0)
                            {
                                Log.WriteLog(string.Format("已查询中间表未处理记录：{0}，耗时：{1} 秒", table.Rows.Count.ToString(), stopwatch.Elapsed.TotalSeconds), LogLevel.Info);
                                stopwatch.Restart();
                                // 3执行相关的 增、改 操作
                                foreach (DataRow tmpRow in table.Rows)
                                {
                                    // Rows are keyed by PCode; when several rows share a PCode the
                                    // first row read wins and later ones are dropped, so rows with
                                    // PCodes P1, P2, P1 give two entries.
                                    SchoolPersonnelRecord record = SchoolPersonnelRecord.Create(tmpRow);
                                    if (!RecordDic.ContainsKey(record.PCode))
                                    {
                                        RecordDic.Add(record.PCode, record);
                                    }
                                }
                                if (RecordDic.Count > 0)
                                {
                                    Log.WriteLog("开始执行相关命令", LogLevel.Info);
                                    // Switches the main service connection to its configured
                                    // database before the tree is touched. The callback reads
                                    // neither the count nor the exception, so the tree work below
                                    // runs whether or not this statement reports success.
                                    DBHandler.Single.DBService.ExcuteSqlNonQuery(string.Format("use {0}", YKTServiceConfig.Single.DBName), new Action<int, Exception>((count, result) =>
                                    {
                                        Dictionary<int, BaseViewNode> cardManagerNodeDic;
                                        // Refreshes m_CardManager from the first CardManager node
                                        // so later NotifyAdded calls for new cards have a parent
                                        // object.
                                        if (PersonnelTree.Single.AllNodeDic.TryGetValue(ObjectType.CardManager, out cardManagerNodeDic))
                                        {
                                            m_CardManager = cardManagerNodeDic.Values.ToList()[0].ObjectInfo as CardManager;
                                        }
                                        this.OnAsynPersonnelNotify("正在扫描对比人员部门请稍候");
                                        // Groups must exist before people are placed: InitOrganize
                                        // creates missing groups and sets each record's Parent,
                                        // which MoveNode later uses as the move target. The scan
                                        // starts only from its callback.
                                        InitOrganize(RecordDic, new Action(() =>
                                        {
                                            Log.WriteLog(string.Format("初始化组织树完成 耗时：{0} 秒",stopwatch.Elapsed.TotalSeconds.ToString()), LogLevel.Info);
                                            stopwatch.Restart();
                                            Log.WriteLog(string.Format("正在扫描对比中间表人员"), LogLevel.Info);
                                            this.OnAsynPersonnelNotify("正在扫描对比中间表人员");
                                            int index = 0;
                                            int totalCount = RecordDic.Values.ToList().Count;
                                            // Records go through AsynForeachList with a per-record
                                            // handler and a completion action; every branch of the
                                            // handler ends in exactly one nextAction call, which
                                            // is how the next record is reached.
                                            RecordDic.ToList().AsynForeachList(new Action<KeyValuePair<string, SchoolPersonnelRecord>, Action>((record, nextAction) =>
                                                {
                                                    index++;
                                                    // Percent with two decimals from a 1-based index:
                                                    // with 3 records, the first reports 33.33, the
                                                    // second 66.67 and the third 100.
                                                    double p = Math.Round(((double)index / (double)totalCount) * 100, 2);
                                                    this.OnAsynPersonnelNotify(string.Format("扫描对比中间表人员进度：{0}%", p));
                                                    // The person is looked up by PCode, the dictionary
                                                    // key; no node means a new person to add, otherwise
                                                    // the existing person is updated.
                                                    BaseViewNode findNode = PersonnelTree.Single.GetNode(record.Key);
                                                    if (findNode == null)
                                                    {
                                                        AddPersonnel(record.Value, new Action(() =>
                                                        {
                                                            nextAction();
                                                        }));
                                                    }
                                                    else
                                                    {
                                                        // Update path: fields are rewritten only when they
                                                        // differ, then the person is moved to the recorded
                                                        // department, then cards are reconciled; each step
                                                        // starts only from the previous step's callback.
                                                        Action _personnelAction = () =>
                                                        {
                                                            //判断人员信息是否相同
                                                            Personnel tmpPersonnel = findNode.ObjectInfo as Personnel;
                                                            ulong tmplong;
                                                            // Equals is called on the record with the tree node
                                                            // as argument; when it returns false,
                                                            // ModifyPersonnel rewrites the fields before the
                                                            // move.
                                                            if (!record.Value.Equals(findNode))
                                                            {
                                                                ModifyPersonnel(tmpPersonnel, record.Value, new Action(() =>
                                                                {
                                                                    MoveNode(findNode, record.Value, new Action(() =>
                                                                    {
                                                                        //当前人员是否已经绑定了卡号
                                                                        List<Card> currentCardList = CardHelper.Single.GetBindingCardInfo(findNode.Identity.ID);
                                                                        // 如果人员已经绑定了
                                                                        if (currentCardList != null && currentCardList.Count > 0)
                                                                        {
                                                                            //如果卡号为空则清空卡信息
                                                                            if (!string.IsNullOrWhiteSpace(record.Value.CardNo))
                                                                            {
                                                                                //卡号不为空则需要判断当前人员绑定的卡号是否含有记录的卡号
                                                                                //如果当前的人员绑定的卡号 不含有 记录中的卡号 则需要解绑当前绑定的卡号 换卡/添加卡

                                                                                if (ulong.TryParse(record.Value.CardNo, out tmplong))
                                                                                {
                                                                                    // Card numbers are compared in parsed form: a record
                                                                                    // CardNo of "0012345" becomes "12345" and matches a
                                                                                    // bound card whose CardNo text is "12345", so no
                                                                                    // exchange happens.
                                                                                    if (!currentCardList.Select(c => c.CardNo).ToList().Contains(tmplong.ToString()))
                                                                                    {
                                                                                        // CardExchange unbinds every card currently bound to
                                                                                        // the person and then binds the record's number, so
                                                                                        // afterwards that number is the person's card.
                                                                                        CardExchange(tmpPersonnel, record.Value, new Action(() =>
                                                                                        {
                                                                                            nextAction();
                                                                                        }));
                                                                                    }
                                                                                    else
                                                                                    {
                                                                                        //如果当前绑定的卡号和需要绑定的卡号一致  不进行操作
                                                                                        nextAction();
                                                                                    }
                                                                                }
                                                                                else
                                                                                {
                                                                                    // A non-blank CardNo that does not parse as ulong,
                                                                                    // such as one with letters, a minus sign or a value
                                                                                    // beyond ulong range, leaves the bound cards as they
                                                                                    // are.
                                                                                    nextAction();
                                                                                }
                                                                            }
                                                                            else
                                                                            {
                                                                                //如果卡号为空 则需要将当前人员绑定的卡全部解绑
                                                                                ClearCard(tmpPersonnel, record.Value, new Action(() =>
                                                                                {
                                                                                    nextAction();
                                                                                }));
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            //如果没有绑定过卡号 并且不为空 才进行换卡操作
                                                                            if (!string.IsNullOrWhiteSpace(record.Value.CardNo))
                                                                            {
                                                                                // With no card bound, only a CardNo that parses as
                                                                                // ulong triggers CardExchange; blank or unparsable
                                                                                // values leave the person without a card.
                                                                                if (ulong.TryParse(record.Value.CardNo, out tmplong))
                                                                                {
                                                                                    CardExchange(tmpPersonnel, record.Value, new Action(() =>
                                                                                    {
                                                                                        nextAction();
                                                                                    }));
                                                                                }
                                                                                else
                                                                                {
                                                                                    nextAction();
                                                                                }
                                                                            }
                                                                            else
                                                                            {
                                                                                nextAction();
                                                                            }
                                                                        }
                                                                    }));
                                                                }));
                                                            }
                                                            else
                                                            {
                                                                // Same move and card reconciliation as the branch
                                                                // above, only without the ModifyPersonnel step,
                                                                // because Equals reported no field difference.
                                                                MoveNode(findNode, record.Value, new Action(() =>
                                                                {
                                                                    //当前人员是否已经绑定了卡号
                                                                    List<Card> currentCardList = CardHelper.Single.GetBindingCardInfo(findNode.Identity.ID);
                                                                    // 如果人员已经绑定了
                                                                    if (currentCardList != null && currentCardList.Count > 0)
                                                                    {
                                                                        //如果卡号为空则清空卡信息
                                                                        if (!string.IsNullOrWhiteSpace(record.Value.CardNo))
                                                                        {
                                                                            //卡号不为空则需要判断当前人员绑定的卡号是否含有记录的卡号
                                                                            //如果当前的人员绑定的卡号 不含有 记录中的卡号 则需要解绑当前绑定的卡号 换卡/添加卡

                                                                            if (ulong.TryParse(record.Value.CardNo, out tmplong))
                                                                            {
                                                                                if (!currentCardList.Select(c => c.CardNo).ToList().Contains(tmplong.ToString()))
                                                                                {
                                                                                    CardExchange(tmpPersonnel, record.Value, new Action(() =>
                                                                                    {
                                                                                        nextAction();
                                                                                    }));
                                                                                }
                                                                                else
                                                                                {
                                                                                    //如果当前绑定的卡号和需要绑定的卡号一致  不进行操作
                                                                                    nextAction();
                                                                                }
                                                                            }
                                                                            else
                                                                            {
                                                                                nextAction();
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            //如果卡号为空 则需要将当前人员绑定的卡全部解绑
                                                                            ClearCard(tmpPersonnel, record.Value, new Action(() =>
                                                                            {
                                                                                nextAction();
                                                                            }));
                                                                        }
                                                                    }
                                                                    else
                                                                    {
                                                                        //如果没有绑定过卡号 并且不为空 才进行换卡操作
                                                                        if (!string.IsNullOrWhiteSpace(record.Value.CardNo))
                                                                        {
                                                                            if (ulong.TryParse(record.Value.CardNo, out tmplong))
                                                                            {
                                                                                CardExchange(tmpPersonnel, record.Value, new Action(() =>
                                                                                {
                                                                                    nextAction();
                                                                                }));
                                                                            }
                                                                            else
                                                                            {
                                                                                nextAction();
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            nextAction();
                                                                        }
                                                                    }


                                                                }));
                                                            }
                                                        };

                                                        // The closure is invoked immediately; it only groups
                                                        // the two branches above around the shared
                                                        // tmpPersonnel and tmplong variables.
                                                        _personnelAction();

                                                    }
                                                }),
                                                new Action(() =>
                                                {
                                                    // Completion action, run after the last record's
                                                    // nextAction: it logs the scan time, stops the
                                                    // stopwatch and re-arms the timer for the next pass.
                                                    Log.WriteLog("扫描对比中间表人员完成 耗时：" + stopwatch.Elapsed.TotalSeconds.ToString(), LogLevel.Info);
                                                    this.OnAsynPersonnelNotify("扫描对比中间表人员完成");
                                                    stopwatch.Stop();
                                                    StartCheckTime();
                                                }));
                                        }));
                                    }), false);
                                }
                                else
                                {
                                    stopwatch.Stop();
                                    Log.WriteLog(string.Format("执行中间表查询定时器完成 但没有查询到任何数据"), LogLevel.Info);
                                    this.OnAsynPersonnelNotify(string.Format("执行中间表查询定时器完成 但没有查询到任何数据"));
                                    StartCheckTime();
                                }
                            }
                            else
                            {
                                // Reached when the query succeeds but returns a null table or zero
                                // rows; nothing is changed in the tree.
                                stopwatch.Stop();
                                Log.WriteLog(string.Format("执行中间表查询定时器完成 但没有查询到任何数据"), LogLevel.Info);
                                this.OnAsynPersonnelNotify(string.Format("执行中间表查询定时器完成 但没有查询到任何数据"));
                                StartCheckTime();
                            }
                        }
                        else
                        {
                            // Query failure: the exception message is logged at Info level and the
                            // timer is re-armed, so the next pass retries the same query after one
                            // interval.
                            stopwatch.Stop();
                            Log.WriteLog(string.Format("执行中间表查询定时器异常 原因：" + seleceExc.Message), LogLevel.Info);
                            this.OnAsynPersonnelNotify(string.Format("执行中间表查询定时器异常 原因：" + seleceExc.Message));
                            StartCheckTime();
                        }
                    }), false);
                }
                else
                {
                    // No open sync connection: nothing is queried, and the next pass tries again
                    // after the interval.
                    stopwatch.Stop();
                    Log.WriteLog(string.Format("执行中间表查询定时器异常 原因：数据库未连接"), LogLevel.Info);
                    this.OnAsynPersonnelNotify(string.Format("执行中间表查询定时器异常 原因：数据库未连接"));
                    StartCheckTime();
                }
            }
            catch (Exception excep)
            {
                // Catches exceptions thrown while this method runs, logs the message and re-arms
                // the timer so polling keeps going after the failure.
                Log.WriteLog(string.Format("执行中间表查询定时器异常 原因：{0}", excep.Message), LogLevel.Info);
                this.OnAsynPersonnelNotify(string.Format("执行中间表查询定时器异常 原因：{0}", excep.Message));
                StartCheckTime();
            }
        }
        /// <summary>
        /// 暂停定时器
        /// </summary>
        private void StopCheckTimer()
        {
            // Only called from m_Timer_Elapsed, which can fire only after StartCheckTime has
            // created the timer, so m_CheckTimer is already set here.
            m_CheckTimer.Stop();
        }
        /// <summary>
        /// 启动数据服务
        /// </summary>
        public void Init()
        {
            // Nothing is configured or started unless the target table option is on; with it off,
            // this class stays idle and no pass ever runs.
            if (SystemSettingConfig.Single.UseTargetTable)
            {
                DBInfo info = new DBInfo();
                info.CurrentDBType = DataBaseType.SqlServer;
                info.DBName = SystemSettingConfig.Single.DBName;
                // The server is given as "address,port" with SQL Server's default port 1433 fixed
                // in the text; the port is not read from settings.
                info.DBServiceName = string.Format("{0},1433", SystemSettingConfig.Single.IP);
                info.Pwd = SystemSettingConfig.Single.Password;
                info.UserName = SystemSettingConfig.Single.DBUser;
                SynDBHandler.Single.Info = info;
                SynDBHandler.Single.CurrentDBType = DataBaseType.SqlServer;
                // Polling starts here; System.Timers raises the first Elapsed only after one full
                // interval, so the first query does not run at once.
                StartCheckTime();
            }
        }
        /// <summary>
        /// 初始化当前查询到的中间表组织架构到对应的组织树
        /// </summary>
        /// <param name="recordDic"></param>
        /// <param name="callback"></param>
        private void InitOrganize(Dictionary<string, SchoolPersonnelRecord> recordDic, Action callback)
        {
            try
            {
                Dictionary<string, List<string>> failedDic = new Dictionary<string, List<string>>(); //记录添加/修改失败的组织
                // Works on the record values only; each record carries its own Organize path, so
                // the keys are not needed here.
                List<SchoolPersonnelRecord> list = recordDic.Select(c => c.Value).ToList();
                // In-memory root of the path tree; its children are the distinct first path
                // segments of all records. The root itself is never created as a group, only its
                // descendants.
                OrganizeItem rootItem = new OrganizeItem("示例一卡通服务", 0, null, null);
                Action<OrganizeItem, Action> createGroupAction = null;
                Action<List<OrganizeItem>, OrganizeItem> addAction = null;
                // Handles one level of the path tree: for each child item it finds a matching
                // group node, creates one under the parent group when missing, sets the record's
                // Parent, and descends into that item's children before moving to the next
                // sibling. resultAction runs once the whole level is done.
                createGroupAction = new Action<OrganizeItem, Action>((organizeItem, resultAction) =>
                {
                    if (organizeItem != null && organizeItem.Child.Count > 0)
                    {
                        organizeItem.Child.Values.ToList().AsynForeachList(new Action<OrganizeItem, Action>((tmpItem, nextAction) =>
                        {
                            Dictionary<int, BaseViewNode> oudDic;
                            // The Group table exists once at least one department is in the
                            // tree. Until then, the else branch below handles a first run.
                            if (PersonnelTree.Single.AllNodeDic.TryGetValue(ObjectType.Group, out oudDic))
                            {
                                // A group node matches an item when the names are equal, the
                                // node's Location contains the item's Location, and the node's
                                // Level minus one equals the item's Index; a first-segment item
                                // with Index 0 therefore matches a node of Level 1.
                                BaseViewNode findNode = oudDic.Values.ToList().Find(c => c.NodeName == tmpItem.Name && c.Location.Contains(tmpItem.Location) && (c.Level - 1) == tmpItem.Index);
                                if (findNode == null)
                                {
                                    // The parent group is matched by the same three rules applied
                                    // to the item's Parent; a first-segment item has a null Parent
                                    // and so never matches here.
                                    BaseViewNode parentNode = oudDic.Values.ToList().Find(c => tmpItem.Parent != null && c.NodeName == tmpItem.Parent.Name && tmpItem.Parent != null && c.Location.Contains(tmpItem.Parent.Location) && (c.Level - 1) == tmpItem.Parent.Index);
                                    if (parentNode != null)
                                    {
                                        Group group = BaseObject.Create(ObjectType.Group) as Group;
                                        group.Name = tmpItem.Name;
                                        ObjectHanlder.Single.CreateObject(parentNode.Identity,
                                            group,
                                            new Action<YKTResultCode, BaseObject>((resultCode, newObj) =>
                                            {
                                                if (YKTResultCodeHelper.IsError(resultCode))
                                                {
                                                    Log.WriteLog("创建组对象失败 原因：" + LanguageManager.GetString(resultCode), LogLevel.Info);
                                                    nextAction();
                                                }
                                                else
                                                {
                                                    // Parent is set to the group object passed to
                                                    // CreateObject; MoveNode later moves people under
                                                    // it.
                                                    tmpItem.Record.Parent = group;
                                                    YKTNotificationManager.SingleInstance.NotifyAdded(parentNode.ObjectInfo, newObj);
                                                    // Children are created only after their parent group
                                                    // exists, so a path A/B/C creates A, then B under A,
                                                    // then C under B.
                                                    if (tmpItem.Child.Count > 0)
                                                        createGroupAction(tmpItem, new Action(() =>
                                                        {
                                                            nextAction();
                                                        }));
                                                    else
                                                        nextAction();
                                                }
                                            }));
                                    }
                                    else
                                    {
                                        // With no parent group found, nothing is created for this
                                        // item, but its children are still walked; they match only
                                        // groups that already exist and are otherwise skipped too.
                                        if (tmpItem.Child.Count > 0)
                                            createGroupAction(tmpItem, new Action(() =>
                                                {
                                                    nextAction();
                                                }));
                                        else
                                            nextAction();
                                    }
                                }
                                else
                                {
                                    // An existing group becomes the record's Parent. Items are
                                    // visited top-down, so after the walk a record's Parent is the
                                    // deepest group found or created along its path.
                                    if (tmpItem.Record != null && (findNode.ObjectInfo as Group) != null)
                                    {
                                        tmpItem.Record.Parent = findNode.ObjectInfo as Group;
                                    }
                                    if (tmpItem.Child.Count > 0)
                                        createGroupAction(tmpItem, new Action(() =>
                                            {
                                                nextAction();
                                            }));
                                    else
                                        nextAction();
                                }
                            }
                            else
                            {
                                // With no Group table yet, only first-segment items are created,
                                // under the Area node stored at key 1 of the Area table.
                                if (tmpItem.Index == 0)
                                {
                                    Group group = BaseObject.Create(ObjectType.Group) as Group;
                                    group.Name = tmpItem.Name;
                                    if (PersonnelTree.Single.AllNodeDic.TryGetValue(ObjectType.Area, out oudDic))
                                    {
                                        if (oudDic.Count > 0)
                                        {
                                            // If the Area table is missing or empty, nextAction
                                            // runs and the item is skipped with nothing created.
                                            ObjectHanlder.Single.CreateObject(oudDic[1].ObjectInfo.Identity,
                                            group,
                                            new Action<YKTResultCode, BaseObject>((resultCode, newObject) =>
                                            {
                                                if (YKTResultCodeHelper.IsError(resultCode))
                                                {
                                                    Log.WriteLog("创建组对象失败 原因：" + LanguageManager.GetString(resultCode), LogLevel.Info);
                                                    nextAction();
                                                }
                                                else
                                                {
                                                    tmpItem.Record.Parent = group;
                                                    YKTNotificationManager.SingleInstance.NotifyAdded(oudDic[1].ObjectInfo, newObject);
                                                    if (tmpItem.Child.Count > 0)
                                                        createGroupAction(tmpItem, new Action(() =>
                                                        {
                                                            nextAction();
                                                        }));
                                                    else
                                                        nextAction();
                                                }
                                            }));
                                        }
                                        else
                                        {
                                            nextAction();
                                        }
                                    }
                                    else
                                    {
                                        nextAction();
                                    }


                                }
                                else
                                {
                                    // Items below the first level cannot be placed before any
                                    // group exists, so they are skipped on this branch.
                                    nextAction();
                                }
                            }
                        }), new Action(() =>
                        {
                            resultAction();
                        }));
                    }
                    else
                    {
                        resultAction();
                    }
                });
                // Places addItem one level below its parent in the path tree by a depth-first
                // search: at each level it looks for an item whose Name equals addItem's Parent
                // name and whose Index is one less than addItem's Index, and otherwise searches
                // every item's children.
                addAction = new Action<List<OrganizeItem>, OrganizeItem>((parentItems, addItem) =>
                {
                    if (parentItems != null && parentItems.Count > 0)
                    {
                        // Matching uses only the parent's name and depth, so with two parents of
                        // the same name at the same depth, the first one found in the list
                        // receives the child.
                        OrganizeItem _item = parentItems.Find(c => c.Name == addItem.Parent.Name && c.Index == (addItem.Index - 1));
                        if (_item != null)
                        {
                            // A name already present under that parent is not added again; the
                            // recursive call searches deeper levels, where no item has the needed
                            // Index, so it ends without adding anything.
                            if (!_item.Child.ContainsKey(addItem.Name))
                                _item.Child.Add(addItem.Name, addItem);
                            else
                            {
                                //当前添加的组织 在组织树中已经存在
                                addAction(_item.Child.Values.ToList(), addItem);
                            }
                        }
                        else
                        {
                            foreach (var item in parentItems)
                            {
                                addAction(item.Child.Values.ToList(), addItem);
                            }
                        }
                    }
                });
                list.ForEach(item =>
                {
                    // Organize is split on '/' with empty parts dropped: "A//B/" gives A and B,
                    // and an empty string gives no parts, so such a record adds nothing to the
                    // tree.
                    string[] strPartList = item.Organize.Split(new string[] { "/" }, StringSplitOptions.RemoveEmptyEntries);
                    OrganizeItem tmpItem = null;
                    for (int i = 0; i < strPartList.Length; i++)
                    {
                        if (i > 0)
                        {
                            // Each item after the first links to the item built just before it as
                            // its Parent, and every item of the path keeps the record it came
                            // from.
                            tmpItem = new OrganizeItem(strPartList[i], i, item, tmpItem);
                        }
                        else
                            tmpItem = new OrganizeItem(strPartList[i], i, item, null);
                        // Only the first segment is handled differently, going straight under the
                        // root; every deeper index, the numbered cases and default alike, goes
                        // through addAction.
                        switch (i)
                        {
                            case 0:
                                // An existing first segment keeps the item built from an earlier
                                // record and the new item is dropped; the next segment still names
                                // the dropped item as Parent, but addAction matches by name, so it
                                // lands under the kept item.
                                if (!rootItem.Child.ContainsKey(tmpItem.Name))
                                    rootItem.Child.Add(tmpItem.Name, tmpItem);
                                break;
                            case 1:
                                addAction(rootItem.Child.Values.ToList(), tmpItem);
                                break;
                            case 2:
                                addAction(rootItem.Child.Values.ToList(), tmpItem);
                                break;
                            case 3:
                                addAction(rootItem.Child.Values.ToList(), tmpItem);
                                break;
                            case 4:
                                addAction(rootItem.Child.Values.ToList(), tmpItem);
                                break;
                            case 5:
                                addAction(rootItem.Child.Values.ToList(), tmpItem);
                                break;
                            case 6:
                                addAction(rootItem.Child.Values.ToList(), tmpItem);
                                break;
                            case 7:
                                addAction(rootItem.Child.Values.ToList(), tmpItem);
                                break;
                            case 8:
                                addAction(rootItem.Child.Values.ToList(), tmpItem);
                                break;
                            case 9:
                                addAction(rootItem.Child.Values.ToList(), tmpItem);
                                break;
                            case 10:
                                addAction(rootItem.Child.Values.ToList(), tmpItem);
                                break;
                            default:
                                addAction(rootItem.Child.Values.ToList(), tmpItem);
                                break;
                        }
                    }
                });
                // Walks the built tree from the root; callback runs once every level has been
                // handled.
                createGroupAction(rootItem, new Action(() =>
                {
                    callback();
                }));
            }
            catch (Exception excep)
            {
                // Any exception while building the tree, such as one from a null Organize, is
                // logged and callback still runs, so the personnel scan goes ahead with whatever
                // Parent values were already set.
                Log.WriteLog("初始化学校组织架构异常 原因：" + excep.Message, LogLevel.Info);
                callback();
            }
        }
        /// <summary>
        /// 添加学校人员
        /// </summary>
        /// <param name="record">查询到的记录</param>
        /// <param name="callback">回调</param>
        private void AddPersonnel(SchoolPersonnelRecord record, Action callback)
        {
            try
            {
                // Builds a new Personnel from the record's fields; it is stored in the tree only
                // if a department node matches.
                Personnel personnel = record.Create();
                // 根据查询到的中间表记录组装人员对象信息
                Dictionary<int, BaseViewNode> oudDic;
                if (PersonnelTree.Single.AllNodeDic.TryGetValue(ObjectType.Group, out oudDic))
                {
                    if (oudDic.Count > 0)
                    {
                        // A department matches when its Location plus '/' contains Organize plus
                        // '/': Organize "A/B" matches "X/A/B" and also "X/A/B/C", but not
                        // "X/A/BC". The first match in list order is used.
                        BaseViewNode departmentNode = oudDic.Values.ToList().Find(c => (c.Location + "/").Contains(record.Organize + "/"));
                        if (departmentNode != null)
                        {
                            // Every failure path here (no Group table, an empty one, no matching
                            // department, creation not OK) calls callback with no person created
                            // and no log line.
                            ObjectHanlder.Single.CreateObject(departmentNode.Identity, personnel, new Action<YKTResultCode, BaseObject>((resultCode, newObject) =>
                            {
                                if (YKTResultCodeHelper.IsOK(resultCode))
                                {
                                    YKTNotificationManager.SingleInstance.NotifyAdded(departmentNode.ObjectInfo, newObject);
                                    ulong tmplong = 0;
                                    // A card is made only for a non-blank CardNo that parses as
                                    // ulong; Name and CardNo both hold the parsed text, so leading
                                    // zeros are dropped.
                                    if (!string.IsNullOrWhiteSpace(record.CardNo) && ulong.TryParse(record.CardNo, out tmplong))
                                    {
                                        Card newCardInfo = BaseObject.Create(ObjectType.Card) as Card;
                                        newCardInfo.Name = tmplong.ToString();
                                        newCardInfo.CardNo = tmplong.ToString();
                                        // The same CardType and CardState values are used wherever
                                        // this class creates or binds a card; unbinding sets
                                        // CardState to 1.
                                        newCardInfo.CardType = 1;
                                        newCardInfo.CardState = 2;
                                        newCardInfo.Remark = string.Empty;
                                        // Links the card to the person just created, using the ID
                                        // from the creation callback.
                                        newCardInfo.PersonnelID = newObject.ID;
                                        ObjectHanlder.Single.CreateObject(new IdentityGUID(ObjectType.CardManager, 1, 0),
                                            newCardInfo,
                                            new Action<YKTResultCode, BaseObject>((resultCode2, newObject2) =>
                                            {
                                                if (YKTResultCodeHelper.IsOK(resultCode2))
                                                {
                                                    YKTNotificationManager.SingleInstance.NotifyAdded(m_CardManager, newObject2);

                                                    // Only after the card is stored does the record get
                                                    // its Personnel and an attendance arrangement; if
                                                    // card creation is not OK, callback runs without
                                                    // either.
                                                    record.CurrentPersonnel = personnel;
                                                    AttendanceArrange arrange = new AttendanceArrange();
                                                    arrange.PersonnelID = newObject.ID;
                                                    // callback runs after the insert whether it
                                                    // succeeded or not; a failure is only logged with
                                                    // the person's name.
                                                    arrange.Insert(new Action<bool, string>((resultInset, errorStr) =>
                                                    {
                                                        if (!resultInset)
                                                        {
                                                            Log.WriteLog(string.Format("设置排班失败 人员名称：{0} 原因：{1}", personnel.Name, errorStr), LogLevel.Info);
                                                        }
                                                        callback();
                                                    }));
                                                }
                                                else
                                                {
                                                    callback();
                                                }
                                            }));
                                    }
                                    else
                                    {
                                        // No usable card number: the person gets the attendance
                                        // arrangement directly, with no card created.
                                        record.CurrentPersonnel = personnel;
                                        AttendanceArrange arrange = new AttendanceArrange();
                                        arrange.PersonnelID = newObject.ID;
                                        arrange.Insert(new Action<bool, string>((resultInset, errorStr) =>
                                        {
                                            if (!resultInset)
                                            {
                                                Log.WriteLog(string.Format("设置排班失败 人员名称：{0} 原因：{1}", personnel.Name, errorStr), LogLevel.Info);
                                            }
                                            callback();
                                        }));
                                    }
                                }
                                else
                                {
                                    callback();
                                }
                            }));
                        }
                        else
                        {
                            callback();
                        }
                    }
                    else
                    {
                        callback();
                    }
                }
                else
                {
                    callback();
                }
            }
            catch (Exception excep)
            {
                // Any exception is logged and callback still runs, so the scan moves to the next
                // record.
                Log.WriteLog("初始化学校人员时异常 原因：" + excep.Message, LogLevel.Info);
                callback();
            }
        }
        /// <summary>
        /// 修改学校人员
        /// </summary>
        /// <param name="record">查询到的记录</param>
        /// <param name="callback">回调</param>
        private void ModifyPersonnel(Personnel personnel, SchoolPersonnelRecord record, Action callback)
        {
            try
            {
                // Update writes the record's fields into the existing Personnel object before
                // saving, so the in-memory object holds the new values even if ModifyObject then
                // reports an error.
                record.Update(personnel);
                // callback runs once the save reports back, success or error; only a success is
                // announced with NotifyModified.
                ObjectHanlder.Single.ModifyObject(personnel, new Action<YKTResultCode, BaseObject, BaseObject>((resultCode, newObject, oldObj) =>
                {
                    if (YKTResultCodeHelper.IsError(resultCode))
                    {
                        Log.WriteLog("修改人员失败 原因：" + LanguageManager.GetString(resultCode), LogLevel.Info);
                    }
                    else
                        YKTNotificationManager.SingleInstance.NotifyModified(oldObj, newObject);

                    callback();
                }));

            }
            catch (Exception excep)
            {
                // Any exception is logged with the person's name and ID, and callback still runs
                // so the move and card steps follow.
                Log.WriteLog(string.Format("修改学校人员时异常 人员名称：{0}，ID：{1} 原因：{2}", personnel.Name, personnel.ID, excep.Message), LogLevel.Info);
                callback();
            }
        }
        /// <summary>
        /// 换卡、添加卡操作
        /// </summary>
        /// <param name="personnel">人员对象</param>
        /// <param name="record">查询到的记录</param>
        /// <param name="callback">回调</param>
        private void CardExchange(Personnel personnel, SchoolPersonnelRecord record, Action callback)
        {
            try
            {
                #region 获取当前人员ID绑定的卡信息并解绑当前绑定的卡信息
                // Cards currently bound to the person by ID; all of them are unbound before the
                // record's number is bound.
                List<Card> currentCardList = CardHelper.Single.GetBindingCardInfo(personnel.ID);
                Dictionary<int, BaseViewNode> oudDic;
                BaseViewNode findNode;
                if (PersonnelTree.Single.AllNodeDic.TryGetValue(ObjectType.Group, out oudDic))
                {
                    if (oudDic.Count > 0)
                    {
                        // This group lookup checks plain containment of Organize in a Location; it
                        // only decides whether any card work happens, and with no match callback
                        // runs and the cards stay as they were.
                        findNode = oudDic.Values.ToList().Find(c => c.Location.Contains(record.Organize));
                        if (findNode != null)
                        {
                            if (currentCardList != null && currentCardList.Count > 0)
                            {
                                // Each card is unbound in turn: removed from the binding cache,
                                // PersonnelID set to 0, CardState set to 1, then saved. A failed
                                // save is logged and the next card still proceeds.
                                currentCardList.AsynForeachList(new Action<Card, Action>((cardItem, nextAction) =>
                                {
                                    CardHelper.Single.RemoveBindingReletion(cardItem);
                                    cardItem.PersonnelID = 0;
                                    cardItem.CardState = 1;
                                    ObjectHanlder.Single.ModifyObject(cardItem, new Action<YKTResultCode, BaseObject, BaseObject>((resultCode, newObject, oldObj) =>
                                    {
                                        if (YKTResultCodeHelper.IsError(resultCode))
                                        {
                                            Log.WriteLog(string.Format("人员：{0}，卡号：{1} 解除卡号绑定失败", personnel.Name, cardItem.CardNo), LogLevel.Info);
                                        }
                                        nextAction();
                                    }));
                                }), new Action(() =>
                                {
                                    #region 再新建、绑定新卡号

                                    // The record's number is looked up as raw text, while a new
                                    // card stores the parsed ulong text, so "0012345" is searched
                                    // as written but saved as "12345".
                                    BaseViewNode currentCard = CardHelper.Single.GetCardInfo(record.CardNo);
                                    if (currentCard == null)
                                    {
                                        ulong tmplong = 0;
                                        // A blank or unparsable CardNo ends here with the old
                                        // cards unbound and no new card bound.
                                        if (!string.IsNullOrWhiteSpace(record.CardNo) && ulong.TryParse(record.CardNo, out tmplong))
                                        {
                                            Card newCardInfo = BaseObject.Create(ObjectType.Card) as Card;
                                            newCardInfo.Name = tmplong.ToString();
                                            newCardInfo.CardNo = tmplong.ToString();
                                            newCardInfo.CardType = 1;
                                            newCardInfo.CardState = 2;
                                            newCardInfo.Remark = string.Empty;
                                            newCardInfo.PersonnelID = personnel.ID;
                                            ObjectHanlder.Single.CreateObject(new IdentityGUID(ObjectType.CardManager, 1, 0),
                                                newCardInfo,
                                                new Action<YKTResultCode, BaseObject>((resultCode2, newObject2) =>
                                                {
                                                    if (YKTResultCodeHelper.IsError(resultCode2))
                                                    {
                                                        Log.WriteLog(string.Format("添加卡号失败 人员名称：{0} 原因：{1}", personnel.Name, LanguageManager.GetString(resultCode2)), LogLevel.Info);
                                                    }
                                                    else
                                                    {
                                                        // On success the new card is added to the binding
                                                        // cache and announced under m_CardManager; callback
                                                        // runs either way.
                                                        CardHelper.Single.AddBindingRelation(newCardInfo);
                                                        YKTNotificationManager.SingleInstance.NotifyAdded(m_CardManager, newObject2);
                                                    }
                                                    callback();
                                                }));

                                        }
                                        else
                                            callback();
                                    }
                                    else
                                    {
                                        // An existing card with that number is given to this
                                        // person by changing PersonnelID, then saved; callback
                                        // runs after the save reports back.
                                        Card tmpCard = currentCard.ObjectInfo as Card;
                                        tmpCard.PersonnelID = personnel.ID;
                                        ObjectHanlder.Single.ModifyObject(tmpCard, new Action<YKTResultCode, BaseObject, BaseObject>((resultCode2, newObject2, oldObject2) =>
                                        {
                                            if (YKTResultCodeHelper.IsError(resultCode2))
                                            {
                                                Log.WriteLog(string.Format("修改卡绑定失败 人员名称：{0} 原因：{1}", personnel.Name, LanguageManager.GetString(resultCode2)), LogLevel.Info);
                                            }
                                            callback();
                                        }));
                                    }

                                    #endregion
                                }));
                            }
                            else
                            {
                                #region 当前人员没有绑定卡号 直接换卡

                                // With no card bound, only a non-blank CardNo leads anywhere; the
                                // same look-up, then create-or-reassign logic follows.
                                if (!string.IsNullOrWhiteSpace(record.CardNo))
                                {
                                    BaseViewNode currentCard = CardHelper.Single.GetCardInfo(record.CardNo);
                                    if (currentCard == null)
                                    {
                                        ulong tmplong = 0;
                                        if (ulong.TryParse(record.CardNo, out tmplong))
                                        {
                                            Card newCardInfo = BaseObject.Create(ObjectType.Card) as Card;
                                            newCardInfo.Name = tmplong.ToString();
                                            newCardInfo.CardNo = tmplong.ToString();
                                            newCardInfo.CardType = 1;
                                            newCardInfo.CardState = 2;
                                            newCardInfo.Remark = string.Empty;
                                            newCardInfo.PersonnelID = personnel.ID;
                                            ObjectHanlder.Single.CreateObject(new IdentityGUID(ObjectType.CardManager, 1, 0),
                                                newCardInfo,
                                                new Action<YKTResultCode, BaseObject>((resultCode2, newObject2) =>
                                                {
                                                    if (YKTResultCodeHelper.IsError(resultCode2))
                                                    {
                                                        Log.WriteLog(string.Format("添加卡号失败 人员名称：{0} 原因：{1}", personnel.Name, LanguageManager.GetString(resultCode2)), LogLevel.Info);
                                                    }
                                                    else
                                                    {
                                                        CardHelper.Single.AddBindingRelation(newCardInfo);
                                                        YKTNotificationManager.SingleInstance.NotifyAdded(m_CardManager, newObject2);
                                                    }
                                                    callback();
                                                }));
                                        }
                                        else
                                        {
                                            callback();
                                        }
                                    }
                                    else
                                    {
                                        // Reassigning an existing card here also sets CardType and
                                        // CardState to the bound values and, on success, adds the
                                        // card to the binding cache.
                                        Card tmpCard = currentCard.ObjectInfo as Card;
                                        tmpCard.CardType = 1;
                                        tmpCard.CardState = 2;
                                        tmpCard.PersonnelID = personnel.ID;
                                        ObjectHanlder.Single.ModifyObject(tmpCard, new Action<YKTResultCode, BaseObject, BaseObject>((resultCode2, newObject2, oldObject2) =>
                                        {
                                            if (YKTResultCodeHelper.IsError(resultCode2))
                                            {
                                                Log.WriteLog(string.Format("修改卡绑定失败 人员名称：{0} 原因：{1}", personnel.Name, LanguageManager.GetString(resultCode2)), LogLevel.Info);
                                            }
                                            else
                                            {
                                                CardHelper.Single.AddBindingRelation(tmpCard);
                                            }
                                            callback();
                                        }));
                                    }
                                }
                                else
                                {
                                    callback();
                                }

                                #endregion
                            }
                        }
                        else
                        {
                            callback();
                        }
                    }
                    else
                    {
                        callback();
                    }
                }
                else
                {
                    callback();
                }

                #endregion
            }
            catch (Exception excep)
            {
                // Any exception is logged with the person's name and ID, and callback still runs
                // so the scan can continue.
                Log.WriteLog(string.Format("添加卡、换卡操作时异常 人员名称：{0}，ID：{1} 原因：{2}", personnel.Name, personnel.ID, excep.Message), LogLevel.Info);
                callback();
            }
        }

        /// <summary>
        /// Moves a person's node under the group in record.Parent when the department read from its
        /// Location differs from record.Organize; callback runs exactly once on every path.
        /// </summary>
        private void MoveNode(BaseViewNode personnelNode, SchoolPersonnelRecord record, Action callback)
        {
            if (personnelNode != null && record != null)
            {
                // For a Location "Root/A/B/Tom", dropping through the first '/' gives "A/B/Tom",
                // and cutting at the last '/' gives "A/B", which is compared with Organize. A
                // Location with a single '/', such as "Root/Tom", gives an empty string.
                string locationStr = personnelNode.Location.Substring(personnelNode.Location.IndexOf('/') + 1);
                int lastSlashIndex = locationStr.LastIndexOf('/');
                locationStr = lastSlashIndex >= 0 ? locationStr.Substring(0, lastSlashIndex) : string.Empty;
                if (locationStr != record.Organize)
                {
                    //修改组织关系图
                    // 1.1 更改对象的父子关系
                    // 1.1 先删除原来的 父子关系图
                    // 1.2 删除 关系对象
                    // 1.3 添加新的 父子关系图
                    // 1.4 添加 关系对象
                    if (record.Parent != null)
                    {
                        // record.Parent is set only by InitOrganize, so when no group was found or
                        // created for the record's path the person stays where it is.
                        BaseObject sourceObject = personnelNode.ObjectInfo;
                        BaseObject targetObject = record.Parent;
                        // The move is announced with ObjectType.Area as the type argument,
                        // whatever the source's real parent type is.
                        ObjectType sourceType = ObjectType.Area;
                        BaseObjectManager manager = null;
                        // A manager for the current parent's type must exist and must find the
                        // parent in its cache before anything changes; otherwise callback runs
                        // with nothing moved.
                        if (BaseObjectManager.TryGetInstanceManager(sourceObject.Parent.TypeID, out manager))
                        {
                            manager.TryGetCacheItem(sourceObject.Parent.TypeID, sourceObject.Parent.ID, new Action<bool, BaseObject>((result, getObject) =>
                            {
                                if (result)
                                {
                                    // Steps run strictly in order: detach from the old parent,
                                    // remove the old relation, attach under the target, add the
                                    // new relation, save the person. A step reporting false ends
                                    // the chain with callback and leaves the earlier steps
                                    // applied.
                                    ObjectHanlder.Single.RemoveChildIdentity(sourceObject, new Action<bool, BaseObject>((isDelete, newSourceObj) =>
                                    {
                                        if (isDelete)
                                        {
                                            ObjectHanlder.Single.RemoveRelation(sourceObject.Parent, sourceObject.Identity, new Action<bool>((isDeleteRelation) =>
                                            {
                                                if (isDeleteRelation)
                                                {
                                                    ObjectHanlder.Single.AddChildIdentity(targetObject.Identity, sourceObject, new Action<bool, BaseObject>((isAdd, newTargetObj) =>
                                                    {
                                                        if (isAdd)
                                                        {
                                                            ObjectHanlder.Single.AddRelation(targetObject.Identity, sourceObject.Identity, new Action<bool>((isAddRelation) =>
                                                            {
                                                                if (isAddRelation)
                                                                {
                                                                    // The move is announced and callback runs whatever
                                                                    // ModifyObject returns.
                                                                    ObjectHanlder.Single.ModifyObject(sourceObject, new Action<YKTResultCode, BaseObject, BaseObject>((resultCode2, newObj, oldObj) =>
                                                                    {
                                                                        YKTNotificationManager.SingleInstance.NotifyMoveObject(sourceObject, newTargetObj, sourceType);
                                                                        callback();
                                                                    }));
                                                                }
                                                                else
                                                                {
                                                                    callback();
                                                                }
                                                            }));
                                                        }
                                                        else
                                                        {
                                                            callback();
                                                        }
                                                    }));
                                                }
                                                else
                                                {
                                                    callback();
                                                }
                                            }));
                                        }
                                        else
                                        {
                                            callback();
                                        }
                                    }));
                                }
                                else
                                {
                                    callback();
                                }
                            }));
                            // Return so the callback below does not also run; the chain above
                            // calls it itself, and a second call would advance the personnel scan
                            // twice.
                            return;
                        }
                    }
                    // Reached when record.Parent is null or no manager is found for the parent's
                    // type; the person is left in place.
                    callback();
                }
                else
                {
                    callback();
                }
            }
            else
            {
                callback();
            }
        }
        /// <summary>
        /// 清空人员卡片信息
        /// </summary>
        /// <param name="personnel">查询到的人员记录</param>
        /// <param name="record">人员根据查询到的记录</param>
        /// <param name="callback">回调</param>
        private void ClearCard(Personnel personnel, SchoolPersonnelRecord record, Action callback)
        {
            try
            {
                #region 获取当前人员ID绑定的卡信息并解绑当前绑定的卡信息
                // Unbinds every card bound to the person with the same steps as CardExchange's
                // first phase; the record argument is not read.
                List<Card> currentCardList = CardHelper.Single.GetBindingCardInfo(personnel.ID);
                if (currentCardList != null && currentCardList.Count > 0)
                {
                    // callback runs only from the completion action, after the last card's save
                    // has reported back, so the scan moves on with all cards unbound.
                    currentCardList.AsynForeachList(new Action<Card, Action>((cardItem, nextAction) =>
                    {
                        CardHelper.Single.RemoveBindingReletion(cardItem);
                        cardItem.PersonnelID = 0;
                        cardItem.CardState = 1;
                        ObjectHanlder.Single.ModifyObject(cardItem, new Action<YKTResultCode, BaseObject, BaseObject>((resultCode, newObject, oldObj) =>
                        {
                            if (YKTResultCodeHelper.IsError(resultCode))
                            {
                                Log.WriteLog(string.Format("人员：{0}，卡号：{1} 解除卡号绑定失败", personnel.Name, cardItem.CardNo), LogLevel.Info);
                            }
                            nextAction();
                        }));
                    }), new Action(() =>
                    {
                        callback();
                    }));
                }
                else
                {
                    callback();
                }
                #endregion
            }
            catch (Exception excep)
            {
                // Any exception is logged with the person's name and ID, and callback still runs
                // so the scan is not held up.
                Log.WriteLog(string.Format("清空人员卡信息异常 人员名称：{0}，ID：{1} 原因：{2}", personnel.Name, personnel.ID, excep.Message), LogLevel.Info);
                callback();
            }
        }
        #endregion
    }
}
