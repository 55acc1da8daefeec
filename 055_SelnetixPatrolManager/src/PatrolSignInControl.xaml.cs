/*
 * Shows patrol sign-in cards for a date range and filters them by the node chosen in a personnel
 * tree. Each query result is held twice: PatrolSignCardInfoList, which the grid binds to, and
 * CacheList, the full result of the last query. Choosing a tree node rebuilds the grid list from
 * CacheList without querying again. Setup waits for the control's first Loaded event and then for
 * PersonnelTreeHelper's EndLoading, which sets the tree root and runs the first query over
 * BeginTime to EndTime. Adding and editing rerun the query, while deleting sends Cmd0x0036 and
 * then removes the cards from both lists locally.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

using Selnetix.DataStructure;
using Selnetix.CustomControl;
using Selnetix.Language;
using System.Data;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Windows;
using Selnetix.Comm;

namespace Selnetix.PatrolManager
{
    /// <summary>
    /// PatrolSignInControl.xaml 的交互逻辑
    /// </summary>
    public partial class PatrolSignInControl : UserControl,IPatrolModuleControl
    {
        #region 构造函数
        public PatrolSignInControl()
        {
            this.InitializeComponent();
            // The handler detaches itself on first run, so the setup it performs happens once even
            // if the control is loaded again.
            this.Loaded += new RoutedEventHandler(PatrolSignInControl_Loaded);
        }
        #endregion

        #region 实现接口
        public PatrolModuleType CurrentModuleType
        {
            get
            {
                return PatrolModuleType.PatrolSignIn;
            }
        }

        public void Init()
        {
            // Limits the personnel tree to selecting one node at a time, which matches the single
            // FocusNode used for filtering.
            this.perTreeCtr.Mode = SelectedMode.Single;
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Holds the unfiltered result of the last query. It stays null until a query completes,
        /// and tree filtering returns early while it is null.
        /// </summary>
        public List<PatrolSignCard> CacheList { get; set; }
        #endregion

        #region 字段属性
        public static readonly DependencyProperty PerTreeNodeListProperty = DependencyProperty.Register("PerTreeNodeList", typeof(ObservableCollection<NormalViewNode>), typeof(PatrolSignInControl), new PropertyMetadata(null));
        public ObservableCollection<NormalViewNode> PerTreeNodeList
        {
            get
            {
                return (ObservableCollection<NormalViewNode>)GetValue(PerTreeNodeListProperty);
            }
            set
            {
                SetValue(PerTreeNodeListProperty, value);
            }
        }
        /// <summary>
        /// AddDays(1 - Day) moves back to the first of the month. For example, on the 17th it adds
        /// -16 days. The default is computed once, when the static field is initialized, and it
        /// keeps that moment's time of day until Loaded clears it.
        /// </summary>
        public static readonly DependencyProperty BeginTimeProperty = DependencyProperty.Register("BeginTime", typeof(DateTime), typeof(PatrolSignInControl), new PropertyMetadata(DateTime.Now.AddDays(1 - DateTime.Now.Day)));
        public DateTime BeginTime
        {
            get
            {
                return (DateTime)GetValue(BeginTimeProperty);
            }
            set
            {
                SetValue(BeginTimeProperty, value);
            }
        }
        /// <summary>
        /// Takes the first of the month, adds one month and subtracts one day to get the month's
        /// last day. For example, 1 March becomes 1 April and then 31 March.
        /// </summary>
        public static readonly DependencyProperty EndTimeProperty = DependencyProperty.Register("EndTime", typeof(DateTime), typeof(PatrolSignInControl), new PropertyMetadata(DateTime.Now.AddDays(1 - DateTime.Now.Day).AddMonths(1).AddDays(-1)));
        public DateTime EndTime
        {
            get
            {
                return (DateTime)GetValue(EndTimeProperty);
            }
            set
            {
                SetValue(EndTimeProperty, value);
            }
        }
        public static readonly DependencyProperty SearchTextProperty = DependencyProperty.Register("SearchText", typeof(string), typeof(PatrolSignInControl), new PropertyMetadata(string.Empty));
        public string SearchText
        {
            get
            {
                return (string)GetValue(SearchTextProperty);
            }
            set
            {
                SetValue(SearchTextProperty, value);
            }
        }

        public static readonly DependencyProperty PatrolSignCardInfoListProperty = DependencyProperty.Register("PatrolSignCardInfoList", typeof(ObservableCollection<PatrolSignCard>), typeof(PatrolSignInControl), new PropertyMetadata(null));
        public ObservableCollection<PatrolSignCard> PatrolSignCardInfoList
        {
            get
            {
                return (ObservableCollection<PatrolSignCard>)GetValue(PatrolSignCardInfoListProperty);
            }
            set
            {
                SetValue(PatrolSignCardInfoListProperty, value);
            }
        }
        #endregion

        #region 事件处理
        private void PatrolSignInControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.Loaded -= PatrolSignInControl_Loaded;

            //初始化人员数据表格
            this.PatrolSignCardInfoList = new ObservableCollection<PatrolSignCard>();

            // Both bounds are reset to midnight. With the defaults this gives the first of the
            // month at 00:00 and the last day of the month at 00:00.
            this.BeginTime = new DateTime(this.BeginTime.Year, this.BeginTime.Month, this.BeginTime.Day, 0, 0, 0);
            this.EndTime = new DateTime(this.EndTime.Year, this.EndTime.Month, this.EndTime.Day, 0, 0, 0);
            this.perTreeCtr.Tree.SelectedItemChanged += new RoutedPropertyChangedEventHandler<Object>(PersonnelTree_SelectedItemChanged);
            // Every EndLoading raised by the personnel tree helper resets the tree root and reruns
            // the query, which also replaces CacheList.
            PersonnelTreeHelper.Single.EndLoading += (o, ex) =>
            {
                // The service node is wrapped in a one-element list so it becomes the single root
                // of the bound tree.
                this.PerTreeNodeList = new ObservableCollection<NormalViewNode>(new List<NormalViewNode>() { PersonnelTreeHelper.Single.ServiceNode as NormalViewNode });
                PatrolHelper.Single.QueryPatrolSignIn(BeginTime, EndTime, resultList =>
                {
                        this.PatrolSignCardInfoList = new ObservableCollection<PatrolSignCard>(resultList);
                        CacheList = resultList;
                });
            };
        }

        private void PersonnelTree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (this.perTreeCtr.Tree.FocusNode != null)
            {
                // The grid list is cleared before filtering. If the focused node yields no
                // personnel, or no query has finished yet, the grid is left empty.
                this.PatrolSignCardInfoList.Clear();
                var specifyTypeNodes = PersonnelTreeHelper.Single.GetSpecifyTypeNodes(this.perTreeCtr.Tree.FocusNode, ObjectType.Personnel, true);
                if (specifyTypeNodes == null || specifyTypeNodes.Count == 0) return;

                // The cached cards are matched by PersonnelID against the IDs of the personnel
                // nodes found. For example, if the nodes have IDs {4, 9} and the cache holds cards
                // for persons 4, 4 and 7, the grid shows the two cards of person 4.
                List<int> tmpIDList = specifyTypeNodes.Select(c => c.Identity.ID).ToList();
                if (CacheList == null) return;
                CacheList.ForEach(c =>
                {
                    if (tmpIDList.Contains(c.PersonnelID))
                    {
                        this.PatrolSignCardInfoList.Add(c);
                    }
                });
            }
                
        }

        private void btnQuery_Click(object sender, RoutedEventArgs e)
        {
                // The start must not be later than the end. Equal dates are accepted.
                if (BeginTime > EndTime)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key842));
                return;
            }
            // Ranges longer than 365 days are rejected. For example, 1 January to 2 January of the
            // next non-leap year is 366 days and is refused, while exactly 365 days passes.
            if ((EndTime - BeginTime).TotalDays > 365)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key859));
                return;
            }

            // The search button is disabled until the callback enables it again, so the button
            // cannot start a second query while one is running.
            this.btnSearch.IsEnabled = false;
            PatrolHelper.Single.QueryPatrolSignIn(BeginTime, EndTime, resultList =>
            {
                this.btnSearch.IsEnabled = true;
                // The new result replaces the grid contents in full, without applying the current
                // tree selection, and becomes the new cache for later filtering.
                this.PatrolSignCardInfoList = new ObservableCollection<PatrolSignCard>(resultList);
                CacheList = resultList;
            });
        }

        #region 人员操作
        //右键菜单策略
        private void personnelDataGrid_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Returns null when the press misses every row. No record is then targeted, and the
            // grid gets an empty menu.
            BaseNotifyPropertyChanged currentDataObject = this.personnelDataGrid.GetRow(sender, e.GetPosition((ItemsControl)sender));
            ContextMenu currentContextMenu = null;
            currentContextMenu = new ContextMenu();
            MenuItem currentMenu = null;
            List<PatrolSignCard> recordList = new List<PatrolSignCard>();
            if (currentDataObject != null)
            {
                // The same rule applies as in the plan grid: a lone or unselected row is acted on
                // alone, and a row inside a multi-selection brings in the whole selection.
                if (this.personnelDataGrid.SelectedItems.Count == 1 || !this.personnelDataGrid.SelectedItems.Contains(currentDataObject))
                {
                    recordList.Add(currentDataObject as PatrolSignCard);
                }
                else
                {
                    foreach (PatrolSignCard obj in this.personnelDataGrid.SelectedItems)
                    {
                        recordList.Add(obj);
                    }
                }

                #region 修改卡
                // Editing is offered only for a single card, because the dialog takes one card.
                if (recordList.Count == 1)
                {
                    currentMenu = new MenuItem();
                    currentMenu.Header = LanguageManager.GetString(CommKey.Comm_Key1166); //"修改";
                    currentMenu.Click += (o, ex) =>
                    {
                        EditPatrolSignCardDialog dialog = new EditPatrolSignCardDialog(recordList[0]);
                        dialog.ShowDialog(dialogArgs =>
                        {
                            // Reloads whatever the dialog returns, and CacheList is refreshed
                            // too, so a tree selection made afterwards filters the new result.
                            PatrolHelper.Single.QueryPatrolSignIn(BeginTime, EndTime, resultList =>
                            {
                                this.PatrolSignCardInfoList = new ObservableCollection<PatrolSignCard>(resultList);
                                CacheList = resultList;
                            });
                        });
                    };

                    currentContextMenu.Items.Add(currentMenu);
                }
                #endregion

                #region 批量删除
                if (recordList.Count >= 1)
                {
                    currentMenu = new MenuItem();
                    currentMenu.Header = LanguageManager.GetString(CommKey.Comm_Key455); //"删除";
                    currentMenu.Click += (o, ex) =>
                    {
                        // The delete command is sent only after the user confirms with OK.
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2369), MessageBoxButtons.OKCancel, dialogResult =>
                        {
                            if (dialogResult == DialogResultEx.OK)
                            {
                                YKTCmdHelper.Cmd0x0036(resultCode =>
                                {
                                    // On an error the user sees the localized reason and neither
                                    // list is changed. On success the cards are removed locally
                                    // instead of being requeried.
                                    if (YKTResultCodeHelper.IsError(resultCode))
                                    {
                                        MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key2367), LanguageManager.GetString(resultCode)));
                                        return;
                                    }
                                   
                                     recordList.ForEach(c =>
                                     {
                                         // The index is found in a copied list and then used to
                                         // remove the item from the bound collection. FindIndex
                                         // returns -1 for a card that is not shown, for example
                                         // one hidden by the tree filter.
                                         int index = PatrolSignCardInfoList.ToList().FindIndex(d => { return d.ID == c.ID; });
                                         if (index != -1)
                                             PatrolSignCardInfoList.RemoveAt(index);
                                         // Removing the card from CacheList as well keeps a later
                                         // tree selection from bringing deleted cards back into
                                         // the grid.
                                         CacheList.RemoveAll(d => d.ID == c.ID);
                                     });
                                    
                                    
                                }, CmdType.Delete, recordList);

                            }
                        });

                    };

                    currentContextMenu.Items.Add(currentMenu);
                }
                #endregion
            }

            // Like the plan grid, this assigns a new menu on every right press, and the menu is
            // empty when no row was hit.
            personnelDataGrid.ContextMenu = currentContextMenu;
        }

        //双击策略
        private void personnelDataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {

        }

        #region 新增人员卡
         private void btnAddPatrolSignCard_Click(object sender, RoutedEventArgs e)
        {
            // Passing null opens the dialog for a new card. The query reruns only when the dialog
            // closes with OK.
            EditPatrolSignCardDialog dialog = new EditPatrolSignCardDialog(null);
            dialog.ShowDialog(dialogArgs =>
            {
                if (dialogArgs.DialogResult == DialogResultEx.OK)
                {
                     PatrolHelper.Single.QueryPatrolSignIn(BeginTime, EndTime, resultList =>
                     {
                         this.PatrolSignCardInfoList = new ObservableCollection<PatrolSignCard>(resultList);
                         CacheList = resultList;
                     });
                }
            });
        }
         #endregion
        #endregion
        #endregion
    }
}
