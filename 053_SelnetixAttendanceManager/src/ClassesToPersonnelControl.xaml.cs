/*
 * Shows one person's attendance shifts as colour-coded month calendars. The constructor builds
 * twelve month pickers once. Init reuses them for each month in the requested range and collects
 * the checked attendance-using personnel for GetCheckedNodes. It then queries the stored
 * arrangement of the node chosen by Filter and paints each day in three passes: the person's
 * default shift, then per-date arranged shifts, then listed dates cleared to transparent. The
 * callback passed to Init is invoked on each early return and at the end of the query handler.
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
using Selnetix.Comm.Helper;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Windows;

namespace Selnetix.AttendanceManager
{
    /// <summary>
    /// ClassesToPersonnelControl.xaml 的交互逻辑
    /// </summary>
    public partial class ClassesToPersonnelControl : UserControl, ISwitchControl
    {
        /// <summary>
        /// Attendance-using personnel nodes collected by the last Init. It stays null until an Init
        /// call gets past the empty-selection check; until then GetCheckedNodes returns an empty
        /// list.
        /// </summary>
        List<BaseViewNode> checkNodeList;

        public ClassesToPersonnelControl()
        {
            InitializeComponent();
            // Twelve pickers are built, one per month of the current year, and kept for reuse.
            // Init only changes their DTime, so a range longer than twelve months shows just its
            // first twelve months.
            CacheDatePicker = new List<DatePickerExV3>();
            for (int i=1;i<=12;i++)
            {
                DatePickerExV3  datePicker = new DatePickerExV3(new DateTime(DateTime.Now.Year, i,1));
                datePicker.Width = 260;
                datePicker.Height = 280;
                datePicker.UseSkipMonth = false;
                datePicker.Margin = new Thickness(20);
                CacheDatePicker.Add(datePicker);
            }
        }

        #region ISwitchControl 成员

        /// <summary>
        /// 当前选中的人员节点
        /// </summary>
        public BaseViewNode PersonnelNode { get; set; }

        /// <summary>
        /// 缓存日期选择器
        /// </summary>
        public List<DatePickerExV3> CacheDatePicker { get; set; }
        
        #endregion

        private void holiday_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// 初始化(把当前选中的班次设置为加载的显示日期内的考勤班)
        /// </summary>
        public void Init(DateTime startTime, DateTime endTime, Action callback)
        {
            // Only the list box is emptied; the cached pickers are kept and re-added below.
            dtListBox.Items.Clear();
            List<BaseViewNode> perNodeList = new List<BaseViewNode>();
            List<BaseViewNode> nodeList = new List<BaseViewNode>();
            // Only checked nodes that are not Personnel are expanded. Personnel nodes are gathered
            // only from GetSpecifyTypeNodes called on such a node.
            PersonnelTreeHelper.Single.ServiceNode.Foreach(PersonnelTreeHelper.Single.ServiceNode, (getNode) =>
            {
                if (getNode.ObjectInfo.Identity.TypeID != ObjectType.Personnel && getNode.IsChecked)
                {
                    var childList = PersonnelTreeHelper.Single.GetSpecifyTypeNodes(getNode, ObjectType.Personnel, false);
                    if (childList != null)
                    {
                        nodeList.AddRange(childList);
                    }
                }
            });
            // The callback runs before the modal message, so the caller is released before the
            // dialog blocks.
            if (nodeList.Count==0)
            {
                callback.Invoke();
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key846));
                return;
            }
            nodeList.ForEach((getNode) =>
            {
                // The cast relies on every gathered node being a Personnel-type node from the
                // query above. Personnel without attendance are dropped here and never reach
                // GetCheckedNodes.
                if ((getNode.ObjectInfo as Personnel).UseAttendance)
                {
                    perNodeList.Add(getNode);
                }
            });
            checkNodeList = perNodeList;
            int count = 1;
            // The loop starts on the first of the start month, so a partial month still counts.
            // Example: start 2024-03-15 and end 2024-05-10 give Mar 1, Apr 1 and May 1, filling
            // pickers 0, 1 and 2. With an end of Apr 30, May is left out.
            for (DateTime dt = new DateTime(startTime.Year, startTime.Month, 1); dt <= endTime; dt = dt.AddMonths(1))
            {
                DateTime fristDay = new DateTime(dt.Year, dt.Month, 1);
                // Once the twelve cached pickers are used up, later months are skipped while count
                // keeps advancing.
                if (CacheDatePicker.Count >= count)
                {
                    CacheDatePicker[count - 1].DTime = fristDay;
                    dtListBox.Items.Add(CacheDatePicker[count - 1]);
                }
                count++;
            }

            // If Filter has not set a node, the calendars are shown without any colouring from
            // this call.
            if (PersonnelNode == null)
            {
                callback.Invoke();
                return;
            }
            string sql = string.Empty;
            // SqlServer, Access and any unlisted type share the TOP 1 bracketed form, and MySql
            // uses LIMIT 1. Only the first column of the first row is read.
            switch (YKTCmdHelper.DBType)
            {
                case DataBase.DataBaseType.SqlServer:
                case DataBase.DataBaseType.Access:
                default:
                    sql = string.Format("SELECT TOP 1 [Data] FROM [AttendanceArrange] WHERE PersonnelID={0}", PersonnelNode.Identity.ID);
                    break;
                case DataBase.DataBaseType.MySql:
                    sql = string.Format("SELECT Data FROM AttendanceArrange WHERE PersonnelID={0} limit 1", PersonnelNode.Identity.ID);
                    break;
            }

            YKTCmdHelper.Cmd0x0008((dataTable) =>
            {
                // If no arrangement row exists, no day cell is changed, and the callback still
                // runs below.
                if (dataTable.Rows.Count > 0)
                {
                    int curIndex = 0;
                    // Read parses the blob into the arrangement's collections, moving curIndex
                    // forward from 0.
                    byte[] dataBuffer = dataTable.Rows[0][0].GetData<byte[]>();
                    AttendanceArrange attMode = new AttendanceArrange();
                    attMode.Read(dataBuffer, ref curIndex);
                    var person = PersonnelNode.ObjectInfo as Personnel;
                    // Nothing is painted, not even arranged dates, unless the person uses
                    // attendance and their default shift ID is known.
                    if (person.UseAttendance && AttendanceClassesHelper.Single.ClassesDic.ContainsKey(person.ClassesID))
                    {
                        //先根据默认班次初始化当前加载日期的颜色
                        AttendanceClasses classes = AttendanceClassesHelper.Single.ClassesDic[person.ClassesID];
                        AttendanceRule rule = AttendanceRuleHelper.Single.RuleDic[classes.BindRuleID];
                        foreach (DatePickerExV3 datePicker in dtListBox.Items)
                        {
                            foreach(var day in datePicker.DayDic)
                            {
                                if (day.Value.IsEnabled==true)
                                {
                                    DateTime dt = day.Value.DTime;
                                    int dayid = (int)dt.DayOfWeek;
                                    // Sunday's 0 becomes 7 and the other days keep their value, so
                                    // Monday..Sunday map to 1..7. For example, a Saturday gives 6.
                                    dayid = dayid == 0 ? 7 : dayid;
                                    day.Value.ClassesID = person.ClassesID;
                                    // Under DayOfWeek the rest set holds weekday numbers; under
                                    // Date it holds day keys. Any other mode leaves the
                                    // brush unchanged.
                                    switch (rule.RecessMode)
                                    {
                                        case RecessDayMode.DayOfWeek:
                                            day.Value.DayBrush = rule.HolidaySet.Contains(dayid) ? classes.HolidayBrush : classes.TagBrush;
                                            break;
                                        case RecessDayMode.Date:
                                            day.Value.DayBrush = rule.HolidaySet.Contains(day.Value.Key) ? classes.HolidayBrush : classes.TagBrush;
                                            break;
                                    }
                                }
                                else
                                    day.Value.DayBrush = Brushes.Transparent;
                            }
                        }

                        // In the second pass, each date in ArrangeClassesDic overrides the default
                        // colour. Entries whose shift ID is unknown are skipped and keep the
                        // default.
                        if (attMode.ArrangeClassesDic.Count > 0)
                        {
                            foreach (var keyPair in attMode.ArrangeClassesDic)
                            {
                                if (AttendanceClassesHelper.Single.ClassesDic.ContainsKey( keyPair.Value))
                                {
                                    classes = AttendanceClassesHelper.Single.ClassesDic[keyPair.Value];
                                    rule = AttendanceRuleHelper.Single.RuleDic[classes.BindRuleID];
                                    // This searches the whole cache, not only the pickers now in
                                    // the list box. A date with no matching picker or day cell is
                                    // ignored.
                                    DatePickerExV3 datePicker = CacheDatePicker.Find(c => c.DTime.Year == keyPair.Key.Year && c.DTime.Month == keyPair.Key.Month);
                                    if (datePicker != null)
                                    {
                                        DayControl day;
                                        if (datePicker.DayDic.TryGetValue(keyPair.Key, out day))
                                        {
                                            DateTime dt = day.DTime;
                                            int dayid = (int)dt.DayOfWeek;
                                            dayid = dayid == 0 ? 7 : dayid;
                                            // The cell's ClassesID and colour both come from the
                                            // arranged shift.
                                            day.ClassesID = keyPair.Value;
                                            switch (rule.RecessMode)
                                            {
                                                case RecessDayMode.DayOfWeek:
                                                    day.DayBrush = rule.HolidaySet.Contains(dayid) ? classes.HolidayBrush : classes.TagBrush;
                                                    break;
                                                case RecessDayMode.Date:
                                                    day.DayBrush = rule.HolidaySet.Contains(day.Key) ? classes.HolidayBrush : classes.TagBrush;
                                                    break;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // In the third pass, listed dates become transparent. It runs last, so it
                        // wins over both earlier passes, but each cell's ClassesID stays as those
                        // passes set it.
                        if (attMode.EncludeArrangeClassesList.Count > 0)
                        {
                            //把包含班次设置成透明
                            //根据包含日期做处理
                            foreach (DateTime keyPair in attMode.EncludeArrangeClassesList)
                            {
                                DatePickerExV3 datePicker = CacheDatePicker.Find(c => c.DTime.Year == keyPair.Year && c.DTime.Month == keyPair.Month);
                                DayControl day;
                                if (datePicker != null && datePicker.DayDic.TryGetValue(keyPair, out day))
                                {
                                    day.DayBrush = Brushes.Transparent;
                                }
                            }
                        }
                    }
                }

                // This runs whether or not a row was found, once all three passes are done.
                callback.Invoke();
            }, new object[] { sql });
        }

        /// <summary>
        /// 根据选中的人员进行过滤
        /// </summary>
        /// <param name="personnelIDList"></param>
        public void Filter(List<int> personnelIDList)
        {
            // Only the first ID is used. A null or empty list leaves the current PersonnelNode,
            // which the next Init then queries.
            if (personnelIDList != null && personnelIDList.Count > 0)
            {
                PersonnelNode = PersonnelTreeHelper.Single.GetNode(personnelIDList[0]);
            }
        }

        /// <summary>
        /// 获取已经选中的人员节点
        /// </summary>
        /// <returns></returns>
        public List<BaseViewNode> GetCheckedNodes()
        {
            List<BaseViewNode> nodeList = new List<BaseViewNode>();
            if (checkNodeList != null && checkNodeList.Count > 0)
            {
                // Returns a new list filtered by each node's current IsChecked. Nodes unchecked
                // since Init are dropped, and nodes outside the last Init result never appear.
                nodeList = checkNodeList.FindAll(c => c.IsChecked);
            }
            return nodeList;
        }

        /// <summary>
        /// 退出
        /// </summary>
        public void Exit()
        {

        }
    }
}
