/*
 * Edits an attendance rule in a popup dialog and sends it to the server as a new rule or as a
 * change to an existing one. When a rule is passed in, the controls are bound to a clone of it in
 * Rule, and ModifyObject keeps the passed rule; on OK, ModifyObject decides which command is sent.
 * The add-date button and the grid's right-click menu add and remove entries in the date list. The
 * radio buttons set the rest mode. Check must pass before any command goes out, and the dialog
 * closes only from a success callback.
 */
using Selnetix.Comm;
using Selnetix.Communication;
using Selnetix.Config;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Windows;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Selnetix.AttendanceManager
{
    /// <summary>
    /// AttendanceRuleDialog.xaml 的交互逻辑
    /// </summary>
    public partial class AttendanceRuleDialog : BasePopupWindowV2
    {
        public static readonly DependencyProperty RuleProperty =
            DependencyProperty.Register("Rule", typeof(AttendanceRule), typeof(AttendanceRuleDialog), new PropertyMetadata(null));

        public AttendanceRuleDialog(AttendanceRule rule = null)
        {
            this.InitializeComponent();
            if (rule != null)
            {
                // The bound controls edit the clone rather than the passed object. Because
                // ModifyObject is then non-null, OnOKClick sends the update command instead of the
                // add command.
                this.ModifyObject = rule;
                var newRule = BaseObject.Clone(rule);
                this.Rule = newRule;
            }
            else
            {
                this.Rule = new AttendanceRule();
            }

            // Source list for the neglect-work mode selectors, as pairs of a NeglectWorkType value
            // and its display text.
            this.NeglectWorkTypeList = Selnetix.YKT.Windows.CommHelper.Fill<NeglectWorkType>();
            // Only radio1 is set. When the mode is Date neither button is checked here, and
            // RecessMode keeps its loaded value until the user picks one.
            this.radio1.IsChecked = this.Rule.RecessMode == RecessDayMode.DayOfWeek;
        }

        /// <summary>
        /// Non-null only when editing an existing rule. It is not the object that gets sent; Rule
        /// is.
        /// </summary>
        public AttendanceRule ModifyObject { get; set; }

        /// <summary>
        /// Backed by a dependency property, so XAML bindings to Rule follow when the whole object
        /// is replaced.
        /// </summary>
        public AttendanceRule Rule
        {
            get { return (AttendanceRule)GetValue(RuleProperty); }
            set { SetValue(RuleProperty, value); }
        }

        public static readonly DependencyProperty NeglectWorkTypeListProperty =
            DependencyProperty.Register("NeglectWorkTypeList", typeof(ObservableCollection<KeyValuePair<NeglectWorkType, string>>), typeof(AttendanceRuleDialog), new PropertyMetadata(null));

        public ObservableCollection<KeyValuePair<NeglectWorkType, string>> NeglectWorkTypeList
        {
            get { return (ObservableCollection<KeyValuePair<NeglectWorkType, string>>)GetValue(NeglectWorkTypeListProperty); }
            set { SetValue(NeglectWorkTypeListProperty, value); }
        }

        private void btnAddDate_Click(object sender, RoutedEventArgs e)
        {
            // Caps the date list at 31 entries. With 30 entries one more is added; with 31 the
            // limit message shows instead.
            if (this.Rule.RecessDayToDate.Count < 31)
            {
                // Adds an entry for the user to fill in the grid. Check rejects it on OK if its
                // times or Tag are not valid.
                var notListNumber = new RuleRecessDay();
                this.Rule.RecessDayToDate.Add(notListNumber);
            }
            else
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key924));
            }
        }

        private void holiday_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A new menu is built on each right-click and assigned to the grid, so the entries it
            // removes are the ones targeted at this click.
            var row = this.holidayGrid.GetRow(sender, e.GetPosition(sender as ItemsControl));
            ContextMenu cm = null;
            cm = new ContextMenu();
            MenuItem mi = null;
            
            var recordList = new List<RuleRecessDay>();
            if (row != null)
            {
                // Right-clicking a row outside the selection, or while only one row is selected,
                // targets just that row. Right-clicking inside a multi-row selection targets the
                // whole selection.
                if (this.holidayGrid.SelectedItems.Count == 1 || this.holidayGrid.SelectedItems.Contains(row) == false)
                {
                    recordList.Add(row as RuleRecessDay);
                }
                else
                {
                    foreach (RuleRecessDay row2 in this.holidayGrid.SelectedItems)
                    {
                        recordList.Add(row2);
                    }
                }

                if (recordList.Count >= 1)
                {
                    mi = new MenuItem();
                    mi.Header = LanguageManager.GetString(CommKey.Comm_Key455);
                    // The lambda loops over recordList, a separate list filled at right-click
                    // time. Removing items from RecessDayToDate therefore never alters the
                    // collection being looped over.
                    mi.Click += (object o, RoutedEventArgs ex) =>
                    {
                        recordList.ForEach(c => { this.Rule.RecessDayToDate.Remove(c);});
                    }; ;
                    cm.Items.Add(mi);
                }
            }
            // When no row is under the pointer, the grid gets an empty menu, which replaces any
            // earlier menu and its old targets.
            this.holidayGrid.ContextMenu = cm;
        }

        /// <summary>
        /// Nothing is sent if Check fails. New rules go out with Cmd0x0003 under the identity
        /// (Organize, 1, 0); edited rules go out with Cmd0x0005. On failure the message includes
        /// the localized result code, and the dialog stays open so the user can correct the rule
        /// and retry.
        /// </summary>
        protected override void OnOKClick(object sender, RoutedEventArgs e)
        {
            if (Check())
            {
                if (this.ModifyObject == null)
                {
                    YKTCmdHelper.Cmd0x0003((messageBag) =>
                        {
                            if (messageBag.Head.IsFailed)
                            {
                                MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key925), LanguageManager.GetString(messageBag.Head.ResultCode)));
                            }
                            else
                            {
                                this.Close();
                            }
                        },
                        this.Rule, new IdentityGUID(ObjectType.Organize, 1, 0));
                }
                else
                {
                    YKTCmdHelper.Cmd0x0005((newObj, resultCode) =>
                        {
                            if (YKTResultCodeHelper.IsError(resultCode))
                            {
                                MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key926), LanguageManager.GetString(resultCode)));
                            }
                            else
                            {
                                this.Close();
                            }
                        }, this.Rule);
                }
            }
        }

        /// <summary>
        /// Returns false at the first failed rule after showing its message, so each OK click
        /// reports one problem. The order is name, late threshold, early-leave threshold, then the
        /// recess list of the current mode only; the other mode's list is not checked.
        /// </summary>
        private bool Check()
        {
            if (string.IsNullOrWhiteSpace(this.Rule.Name))
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key927));
                return false;
            }
            // A day count of zero is rejected only when the threshold is on and set to the
            // Diy mode.
            if (this.Rule.UseComeLateNeglectWork && this.Rule.ComeLateNeglectWorkMode == NeglectWorkType.Diy && this.Rule.ComeLateNeglectWorkDays == 0)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key928));
                return false;
            }
            if (this.Rule.UseLeaveEarlyNeglectWork && this.Rule.LeaveEarlyNeglectWorkMode == NeglectWorkType.Diy && this.Rule.LeaveEarlyNeglectWorkDays == 0)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key929));
                return false;
            }
            if (this.Rule.RecessMode == RecessDayMode.DayOfWeek)
            {
                // Only week entries with Use false are checked, first for begin after end and then
                // for a span under one hour. For example, 08:00 to 08:45 is 45 minutes and fails
                // with Key931.
                var errorWeekInfo = this.Rule.RecessDayToWeek.ToList().Find(c => c.Use == false && c.BeginTime > c.EndTime);
                if (errorWeekInfo == null)
                {
                    var shortWeekInfo = this.Rule.RecessDayToWeek.ToList().Find(c => c.Use == false && c.EndTime - c.BeginTime < new TimeSpan(1, 0, 0));
                    if (shortWeekInfo == null)
                    {
                        return true;
                    }
                    else
                    {
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key931));
                        return false;
                    }

                }
                else
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key930));
                    return false;
                }
            }
            else
            {
                // All three lookups run up front, but the messages follow a fixed priority:
                // reversed times, then spans under one hour, then a Tag of zero or less. A
                // reversed entry also has a negative span and would match the short lookup; the
                // order makes it report as reversed. An empty date list passes.
                var errorRecessDay = this.Rule.RecessDayToDate.ToList().Find(c => c.BeginTime > c.EndTime);
                var shortRecessDay = this.Rule.RecessDayToDate.ToList().Find(c => c.EndTime - c.BeginTime < new TimeSpan(1, 0, 0));
                var badTagRecessDay = this.Rule.RecessDayToDate.ToList().Find(c => c.Tag <= 0);
                if (errorRecessDay != null)
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key932));
                    return false;
                }
                if (shortRecessDay != null)
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key933));
                    return false;
                }
                if (badTagRecessDay != null)
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key934));
                    return false;
                }
            }
            return true;
        }

        private void radio1_Checked(object sender, RoutedEventArgs e)
        {
            // The Tag comes from XAML: 1 means DayOfWeek and any other value means Date.
            var tag = int.Parse((sender as RadioButton).Tag.ToString());
            if (tag == 1)
            {
                this.Rule.RecessMode = RecessDayMode.DayOfWeek;
            }
            else
            {
                this.Rule.RecessMode = RecessDayMode.Date;
            }
        }
    }
}
