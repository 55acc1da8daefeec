/*
 * Builds a month-by-month roster grid for the people chosen in the personnel tree. Init gathers
 * the personnel under every checked non-personnel node and keeps those with attendance enabled. It
 * creates one default record per person per month, with each day coloured from the rule bound to
 * the person's class. It then asks Cmd0x0008 for the stored arrangement data of those people and
 * lays it over the defaults. CacheList keeps every record built. PersonnelArrangeClassesInfoList
 * holds the rows on display, which Filter refills from the cache, and the checkbox handlers keep a
 * header checkbox in step with the row checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Selnetix.YKT.Windows;
using Selnetix.YKT.Protocol;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using System.Collections.ObjectModel;
using Selnetix.Comm.Helper;
using System.Data;
using Selnetix.Config;

namespace Selnetix.AttendanceManager
{
    /// <summary>
    /// ClassesToContainerControl.xaml 的交互逻辑
    /// </summary>
    public partial class ClassesToContainerControl : UserControl,ISwitchControl
    {
        /// <summary>
        /// Range passed to Init; the month loop starts from the first day of startTime's month and
        /// runs while still on or before endTime.
        /// </summary>
        DateTime startTime;
        DateTime endTime;
        /// <summary>
        /// Backs PersonnelArrangeClassesInfoList as a dependency property. Filter can replace the
        /// whole collection, and bindings on the property then pick up the new instance.
        /// </summary>
        public static readonly DependencyProperty PersonnelArrangeClassesInfoListProperty = DependencyProperty.Register(
            "PersonnelArrangeClassesInfoList", typeof(ObservableCollection<PersonnelArrangeClassesByMonthRecord>), typeof(ClassesToContainerControl));
        /// <summary>
        /// The personnel nodes kept by the last Init, already narrowed to attendance users;
        /// GetCheckedNodes reads it.
        /// </summary>
        List<BaseViewNode> checkNodeList;
        #region 属性
        /// <summary>
        /// Header checkbox captured in CheckBox_Loaded1; chk_Per_Checked2 writes to it, so it has
        /// to be loaded first.
        /// </summary>
        public System.Windows.Controls.CheckBox PerChkBox { get; private set; }
        public BaseViewNode ContainerNode { get; set; }
        /// <summary>
        /// 缓存排班信息
        /// </summary>
        public List<PersonnelArrangeClassesByMonthRecord> CacheList { get; set; }
        /// <summary>
        /// 显示的排班信息
        /// </summary>
        public ObservableCollection<PersonnelArrangeClassesByMonthRecord> PersonnelArrangeClassesInfoList
        {
            get { return ((ObservableCollection<PersonnelArrangeClassesByMonthRecord>)GetValue(PersonnelArrangeClassesInfoListProperty)); }
            set { SetValue(PersonnelArrangeClassesInfoListProperty, value); }

        }
        #endregion
        public ClassesToContainerControl()
        {
            InitializeComponent();
            // Both collections are created here, so Init and Filter can clear them without null
            // checks.
            PersonnelArrangeClassesInfoList = new ObservableCollection<PersonnelArrangeClassesByMonthRecord>();
            CacheList = new List<PersonnelArrangeClassesByMonthRecord>();
        }
        public void Init(DateTime m_startTime,DateTime m_endTime, Action callback)
        {
            startTime = m_startTime;
            endTime = m_endTime;
            // Clearing both lists first means a repeated Init replaces the earlier rows instead of
            // adding to them.
            PersonnelArrangeClassesInfoList.Clear();
            CacheList.Clear();
            string ids = string.Empty;
            string Cmd = string.Empty;
            List<BaseViewNode> perNodeList = new List<BaseViewNode>();
            List<AttendanceArrange> m_AttendanceArrangeList = new List<AttendanceArrange>();
            List<BaseViewNode> nodeList = new List<BaseViewNode>();
            #region  选择节点转换为人员节点
            // Walks the whole service tree. Each checked node that is not itself a personnel node
            // adds its personnel descendants, and a null result is skipped.
            PersonnelTreeHelper.Single.ServiceNode.Foreach(
                PersonnelTreeHelper.Single.ServiceNode, (getNode) =>
                {
                    //如果不是终端节点并且被选中
                    if (getNode.ObjectInfo.Identity.TypeID != ObjectType.Personnel && getNode.IsChecked)
                    {
                        var nodes = PersonnelTreeHelper.Single.GetSpecifyTypeNodes(getNode, ObjectType.Personnel, false);
                        if (nodes!=null)
                        {
                            nodeList.AddRange(nodes);
                        }
                    }
                });
            //如果节点列表未检测到人员节点，则提示
            if (nodeList.Count == 0)
            {
                // With no personnel found, the message is shown, the callback still runs so the
                // caller can continue, and no query is issued.
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key846));
                callback();
                return;
            }
            //将所有选择树木的人员加入检查人员列表
            nodeList.ForEach(getNode =>
            {
                // The collected nodes are cast to Personnel; only those with UseAttendance set go
                // on.
                if (((Personnel)getNode.ObjectInfo).UseAttendance)
                {
                    perNodeList.Add(getNode);
                }
            });
            #endregion
            // Stored before the query, so GetCheckedNodes reflects this Init even while the query
            // result is pending.
            checkNodeList = perNodeList;
            if (perNodeList.Count>0)
            {
                perNodeList.ForEach(c => { ids += string.Format("{0},",c.Identity.ID); });
                // Drops the trailing comma. perNodeList is non-empty here, so ids holds at least
                // one ID; IDs 3 and 7 give "3,7" for the IN list.
                ids = ids.Substring(0,ids.Length-1);
                Cmd = string.Format("SELECT PersonnelID,Data FROM AttendanceArrange WHERE PersonnelID IN ({0})",ids);
                YKTCmdHelper.Cmd0x0008((dataTable) => {
                    foreach (DataRow row in dataTable.Rows)
                    {
                        int index = 0;
                        DBHelper.GetData<int>(row[0]);
                        var value = DBHelper.GetData<byte[]>(row[1]);
                        AttendanceArrange obj = new AttendanceArrange();
                        // Each Data blob is read into an AttendanceArrange from offset 0, with
                        // index passed by ref.
                        obj.Read(value,ref index);
                        m_AttendanceArrangeList.Add(obj);
                    }
                    {
                        perNodeList.ForEach(c =>
                        {
                            Personnel tempPer = c.ObjectInfo as Personnel;
                            // People whose ClassesID is not in ClassesDic get no records at all,
                            // so later overlays for them find nothing.
                            if (AttendanceClassesHelper.Single.ClassesDic.ContainsKey(tempPer.ClassesID))
                            {
                                AttendanceClasses getClassesObj = AttendanceClassesHelper.Single.ClassesDic[tempPer.ClassesID];
                                // Indexer lookup: the class's BindRuleID must exist in RuleDic.
                                AttendanceRule getRule = AttendanceRuleHelper.Single.RuleDic[getClassesObj.BindRuleID];
                                //初始化排班 从起始月一号开始
                                for (DateTime dt = new DateTime(startTime.Year, startTime.Month, 1); dt <= endTime; dt = dt.AddMonths(1))
                                {
                                    //初始化默认排班信息
                                    PersonnelArrangeClassesByMonthRecord obj = new PersonnelArrangeClassesByMonthRecord();
                                    obj.PerName = c.NodeName;
                                    obj.DTime = new DateTime(dt.Year, dt.Month, 1);
                                    // The department shown is the name of the person's parent tree
                                    // node.
                                    obj.Department = c.Parent.NodeName;
                                    obj.PersonnelID = tempPer.ID;
                                    obj.Node = c;
                                    // Month length: go to the 1st, add a month, step back a day.
                                    // For a February in a leap year this lands on the 29th, so
                                    // days is 29.
                                    int days = obj.DTime.AddDays(1 - obj.DTime.Day).AddMonths(1).AddDays(-1).Day;
                                    obj.Days.ForEach(d =>
                                    {
                                        // Day entries whose Key is beyond the month length keep
                                        // their default values and get no date, class or brush.
                                        if (d.Key <= days)
                                        {
                                            d.DTime = new DateTime(dt.Year, dt.Month, d.Key);
                                            d.ClassesID = tempPer.ClassesID;
                                            // DayOfWeek counts Sunday as 0; mapping it to 7 gives
                                            // Monday 1 through Sunday 7.
                                            int value = (int)d.DTime.DayOfWeek;
                                            value = value == 0 ? 7 : value;
                                            // 如果是节假日，则显示排班中设置的假日颜色，否则显示班次颜色
                                            switch (getRule.RecessMode)
                                            {
                                                case RecessDayMode.DayOfWeek://使用排班设定的节假日画刷
                                                    // In DayOfWeek mode HolidaySet holds weekday numbers 1
                                                    // to 7.
                                                    d.DayBrush = getRule.HolidaySet.Contains(value) ? getClassesObj.HolidayBrush : getClassesObj.TagBrush;
                                                    break;
                                                case RecessDayMode.Date://排班生成的节假日
                                                    // In Date mode HolidaySet is matched against the
                                                    // day of the month, not the weekday.
                                                    d.DayBrush = getRule.HolidaySet.Contains(d.Key) ? getClassesObj.HolidayBrush : getClassesObj.TagBrush;
                                                    break;
                                            }
                                        }
                                    });
                                    // The same record object goes into both lists, so later brush
                                    // changes show in the cache and on screen alike.
                                    this.CacheList.Add(obj);
                                    this.PersonnelArrangeClassesInfoList.Add(obj);
                                }
                            }
                        });
                        //处理排班
                        if (m_AttendanceArrangeList.Count > 0)
                        {
                            #region  更新排班
                            m_AttendanceArrangeList.ForEach(getObj =>
                            {
                                // Each dated class entry recolours that day with the brushes of
                                // the stored class and its own rule, not the person's default
                                // class.
                                if (getObj.ArrangeClassesDic.Count > 0)
                                {
                                    foreach (var keyPair in getObj.ArrangeClassesDic)
                                    {
                                        if (AttendanceClassesHelper.Single.ClassesDic.ContainsKey(keyPair.Value))
                                        {
                                            var getClassesObj = AttendanceClassesHelper.Single.ClassesDic[keyPair.Value];
                                            var getRule = AttendanceRuleHelper.Single.RuleDic[getClassesObj.BindRuleID];
                                            // Finds the person's record for the entry's year and
                                            // month in a snapshot list. It gives null when that
                                            // month is outside the loaded range or the person got
                                            // no records.
                                            PersonnelArrangeClassesByMonthRecord searchObj = this.PersonnelArrangeClassesInfoList.ToList().Find(c =>
                                            {
                                                if (c.PersonnelID == getObj.PersonnelID && c.DTime.Year == keyPair.Key.Year && c.DTime.Month == keyPair.Key.Month)
                                                {
                                                    return true;
                                                }
                                                return false;
                                            });
                                            if (searchObj != null)
                                            {
                                                DayRecord day = null;
                                                // Lookup is by exact DateTime key in DayDic; a date
                                                // with no matching key is skipped.
                                                if (searchObj.DayDic.TryGetValue(keyPair.Key, out day))
                                                {
                                                    {
                                                        // Same weekday and day-of-month holiday test as the
                                                        // default colouring, applied with the stored class's
                                                        // brushes.
                                                        int value = (int)day.DTime.DayOfWeek;
                                                        value = value == 0 ? 7 : value;
                                                        switch (getRule.RecessMode)
                                                        {
                                                            case RecessDayMode.DayOfWeek:
                                                                day.DayBrush = getRule.HolidaySet.Contains(value) ? getClassesObj.HolidayBrush : getClassesObj.TagBrush;
                                                                break;
                                                            case RecessDayMode.Date:
                                                                day.DayBrush = getRule.HolidaySet.Contains(day.Key) ? getClassesObj.HolidayBrush : getClassesObj.TagBrush;
                                                                break;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                //更新排包含班信息
                                if (getObj.EncludeArrangeClassesList.Count > 0)
                                {

                                    // Each date in EncludeArrangeClassesList makes that day
                                    // transparent. This runs after the class entries of the same
                                    // arrangement, so a date in both lists ends up transparent.
                                    foreach (DateTime keyPair in getObj.EncludeArrangeClassesList)
                                    {
                                        //查询到相关记录后清除该日颜色
                                        PersonnelArrangeClassesByMonthRecord searchObj = this.PersonnelArrangeClassesInfoList.ToList().Find(c =>
                                        {
                                            if (c.PersonnelID == getObj.PersonnelID && c.DTime.Year == keyPair.Year && c.DTime.Month == keyPair.Month)
                                            {
                                                return true;
                                            }
                                            return false;
                                        });
                                        {
                                            DayRecord day = null;
                                            if (searchObj != null && searchObj.DayDic.TryGetValue(keyPair, out day))
                                            {
                                                day.DayBrush = Brushes.Transparent;
                                            }
                                        }
                                    }
                                }
                            });
                            #endregion
                        }
                    }
                    // The callback runs only after the rows are built and every overlay is
                    // applied.
                    callback();
                },Cmd);
            }
            else
            {
                // Here the callback runs before the message is shown, the reverse of the
                // empty-selection case.
                callback();
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key847));
            }
            
         
        }
        /// <summary>
        /// 获取选择树节点
        /// </summary>
        /// <returns></returns>
        public List<BaseViewNode> GetCheckedNodes()
        {
            // Returns an empty list when Init has not run or kept no nodes. Otherwise it returns
            // only the kept nodes still checked at call time.
            List<BaseViewNode> list = new List<BaseViewNode>();
            if (checkNodeList != null && checkNodeList.Count > 0)
            {
                list = checkNodeList.FindAll(c => { return c.IsChecked; });
            }
            return list;
        }
        /// <summary>
        /// 根据人员ID筛选列表
        /// </summary>
        /// <param name="personnelIDList"></param>
        public void Filter(List<int> personnelIDList)
        {
            // Filter never changes CacheList; it only rebuilds what is displayed from it.
            PersonnelArrangeClassesInfoList.Clear();
            if (personnelIDList != null && personnelIDList.Count > 0)
            {
                CacheList.ForEach(c =>
                {
                    // Only records whose PersonnelID is in the list are shown again, in cache
                    // order.
                    if (personnelIDList.Contains(c.PersonnelID))
                    {
                        PersonnelArrangeClassesInfoList.Add(c);
                    }
                });
            }
            else
            {
                // A null or empty list shows every cached record, through a new collection
                // instance instead of refilling the cleared one.
                PersonnelArrangeClassesInfoList = new ObservableCollection<PersonnelArrangeClassesByMonthRecord>(CacheList);
            }
        }
        /// <summary>
        /// 退出时处理
        /// </summary>
        public void Exit()
        {

        }

        private void holiday_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {

        }
        /// <summary>
        /// 增加规则
        /// </summary>
        /// <param name="sende"></param>
        /// <param name="e"></param>
        private void btnAddRule_Click(object sende, RoutedEventArgs e)
        {

        }

        private void CheckBox_Loaded1(object sender, RoutedEventArgs e)
        {
            // Keeps a reference to the header checkbox when it loads, for chk_Per_Checked2 to set
            // later.
            PerChkBox = sender as CheckBox;
        }

        private void chk_Per_Checked(object sender, RoutedEventArgs e)
        {
            // Iterates over a snapshot copy and marks every displayed record as checked.
            this.PersonnelArrangeClassesInfoList.ToList().ForEach(c => { c.IsChecked = true; });
        }

        private void chk_Per_UnChecked(object sender, RoutedEventArgs e)
        {
            // Same snapshot approach, clearing the check on every displayed record.
            PersonnelArrangeClassesInfoList.ToList().ForEach(c => { c.IsChecked = false; });
        }

        private void chk_Per_Checked2(object sender, RoutedEventArgs e)
        {
            // The header is checked when all rows are checked and unchecked when none are; a
            // partial selection leaves it as it was. An empty list counts 0 of 0, so the first
            // branch checks the header.
            if (this.PersonnelArrangeClassesInfoList.ToList().Count(c => c.IsChecked) == PersonnelArrangeClassesInfoList.Count)
            {
                PerChkBox.IsChecked = true;
            }
            else if (this.PersonnelArrangeClassesInfoList.ToList().Count(c => c.IsChecked) == 0)
            {
                PerChkBox.IsChecked = false;
            }
        }
    }
}
