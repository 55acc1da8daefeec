/*
 * Lists patrol route lines in a grid and lets the user add, edit and delete them. The grid is
 * filled from PatrolHelper.Single: once QueryRouteLine completes, its PatrolRouteLineList is
 * copied into a new ObservableCollection and assigned to this control's dependency property.
 * Queries run only after DeviceTreeHelper.Single reports IsFinished, triggered by its EndLoading
 * event or by the refresh button. Adding, editing and deleting each end with the same re-query, so
 * the grid always shows the helper's latest list rather than a local edit.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using Selnetix.CustomControl;
using Selnetix.YKT.Windows;
using Selnetix.DataStructure;
using Selnetix.Comm;
using Selnetix.Language;
using System.Windows.Input;
using Selnetix.YKT.Comm;

namespace Selnetix.PatrolManager
{
    public partial class PatrolRouteLineControl : UserControl, IPatrolModuleControl
    {
        #region Define
        /// <summary>
        /// Holds the route lines shown in the grid. It is replaced by a new collection on each
        /// query, which raises change notification.
        /// </summary>
        public static readonly DependencyProperty PatrolRouteLineListProperty = DependencyProperty.Register("PatrolRouteLineList", typeof(ObservableCollection<PatrolRouteLine>), typeof(PatrolRouteLineControl), new PropertyMetadata(null));
        #endregion

        /// <summary>
        /// Hooks the device tree's EndLoading event and starts with an empty list until the first
        /// query returns.
        /// </summary>
        public PatrolRouteLineControl()
        {
            InitializeComponent();

            DeviceTreeHelper.Single.EndLoading += Single_EndLoading;
            PatrolRouteLineList = new ObservableCollection<PatrolRouteLine>();
        }

        #region IPatrolModuleControl 成员

        public PatrolModuleType CurrentModuleType
        {
            get { return PatrolModuleType.PatrolRouteLine; }
        }

        /// <summary>
        /// Init and Dispose do nothing. Loading depends only on the device tree events and the
        /// refresh button.
        /// </summary>
        public void Init()
        {
        }

        public void Dispose()
        {

        }


        #endregion

        #region 属性
        public ObservableCollection<PatrolRouteLine> PatrolRouteLineList
        {
            get { return (ObservableCollection<PatrolRouteLine>)GetValue(PatrolRouteLineListProperty); }
            set { SetValue(PatrolRouteLineListProperty, value); }
        }
        #endregion

        #region Event
        /// <summary>
        /// Opens the edit dialog for the selected route line, and does nothing when no row is
        /// selected. The list is re-queried after the dialog closes, whatever its result.
        /// </summary>
        void routeLine_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (routeLineGrid.SelectedItem != null)
            {
                var item = routeLineGrid.SelectedItem as PatrolRouteLine;
                var dialog = new EditPatrolRouteLineDialog(item);
                dialog.ShowDialog(delegate(DialogResultEventArgs dialogResultArgs)
                {
                    PatrolHelper.Single.QueryRouteLine(() => 
                    {
                        this.PatrolRouteLineList = new ObservableCollection<PatrolRouteLine>(PatrolHelper.Single.PatrolRouteLineList);
                    });
                });
            }
        }

        /// <summary>
        /// 右键菜单处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void routeLine_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Looks up the row under the cursor. When the press is outside any row, the result is
            // null and the menu stays empty.
            var row = routeLineGrid.GetRow(sender, e.GetPosition((ItemsControl)sender));

            ContextMenu contextMenu = null; ;
            // A new menu is built on each press so its items match the current row and selection.
            contextMenu = new ContextMenu();
            MenuItem menuItem = null;

            var recordList = new List<PatrolRouteLine>();

            if (row != null)
            {
                //判断是单选还是多选              
                if (routeLineGrid.SelectedItems.Count == 1 || !routeLineGrid.SelectedItems.Contains(row))
                {
                    recordList.Add(row as PatrolRouteLine);
                }
                else
                {
                    foreach (PatrolRouteLine item in routeLineGrid.SelectedItems)
                    {
                        recordList.Add(item);
                    }
                }

                //编辑
                if (recordList.Count == 1)
                {
                    menuItem = new MenuItem();
                    menuItem.Header = LanguageManager.GetString(CommKey.Comm_Key1166);
                    menuItem.Click += delegate
                    {
                        var dialog = new EditPatrolRouteLineDialog(recordList[0]);
                        dialog.ShowDialog(delegate(DialogResultEventArgs dialogResultArgs)
                        {
                            PatrolHelper.Single.QueryRouteLine(() => PatrolRouteLineList = new ObservableCollection<PatrolRouteLine>(PatrolHelper.Single.PatrolRouteLineList));
                        });
                    };
                    contextMenu.Items.Add(menuItem);
                }

                //删除
                if (recordList.Count >= 1)
                {
                    menuItem = new MenuItem();
                    menuItem.Header = LanguageManager.GetString(CommKey.Comm_Key455);
                    menuItem.Click += delegate
                    {
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2319), MessageBoxButtons.OKCancel, delegate(DialogResultEx dialogResult)
                        {
                            if (dialogResult == DialogResultEx.OK)
                            {
                                // Issues Cmd0x0033 with CmdType.Delete for the targeted list. The
                                // callback re-queries first, then shows either the success text or
                                // a failure text that includes the localized result code.
                                YKTCmdHelper.Cmd0x0033(delegate(YKTResultCode resultCode)
                                {
                                    PatrolHelper.Single.QueryRouteLine(() => PatrolRouteLineList = new ObservableCollection<PatrolRouteLine>(PatrolHelper.Single.PatrolRouteLineList));

                                    if (YKTResultCodeHelper.IsOK(resultCode))
                                    {
                                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key779));
                                    }
                                    else
                                    {
                                        MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key2320), LanguageManager.GetString(resultCode)));
                                    }
                                }, CmdType.Delete, recordList);
                            }
                        });
                    };
                    contextMenu.Items.Add(menuItem);
                }


            }
            // Replaces the grid's menu on every right-button press, including with an empty menu
            // when no row was hit.
            routeLineGrid.ContextMenu = contextMenu;

        }

        /// <summary>
        /// 增加巡更路线
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void btnAddRouteLine_Click(object sender, RoutedEventArgs e)
        {
            // A null route line makes the dialog create a new one, and the list is re-queried when
            // the dialog closes.
            var dialog = new EditPatrolRouteLineDialog(null);
            dialog.ShowDialog(delegate(DialogResultEventArgs dialogResult)
            {
                PatrolHelper.Single.QueryRouteLine(() => PatrolRouteLineList = new ObservableCollection<PatrolRouteLine>(PatrolHelper.Single.PatrolRouteLineList));
            });
        }

        /// <summary>
        /// 刷新
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void btnRefresh_Click(object sender, RoutedEventArgs e)
        {
            // Ignored until the device tree has finished loading, so a query never runs before
            // that point.
            if (DeviceTreeHelper.Single.IsFinished)
            {
                PatrolHelper.Single.QueryRouteLine(() => PatrolRouteLineList = new ObservableCollection<PatrolRouteLine>(PatrolHelper.Single.PatrolRouteLineList));
            }
        }

        /// <summary>
        /// Performs the first query once the device tree finishes loading. Later refreshes come
        /// from the button or from the dialogs closing.
        /// </summary>
        void Single_EndLoading(object sender, System.EventArgs e)
        {
            if (DeviceTreeHelper.Single.IsFinished)
            {
                PatrolHelper.Single.QueryRouteLine(() => PatrolRouteLineList = new ObservableCollection<PatrolRouteLine>(PatrolHelper.Single.PatrolRouteLineList));
            }
        }
        #endregion
    }
}
