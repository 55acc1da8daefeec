/*
 * Edits the shared LCDConfig.Single settings: statistics mode, time mode, begin time, tip text and
 * the set of chosen LED screen IDs. On load, it fills the enum option lists, copies the stored
 * values into dependency properties, and turns each stored ID into a device tree node. IDs that
 * resolve to no node are dropped. Changes to the two mode properties drive the UseHistory and
 * UseTime flags through property-changed callbacks. A right-click menu removes screens from the
 * grid, and the add button replaces the list with a tree picker's selection. OK writes every value
 * back, rebuilds the ID set from the grid, saves the config and closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using System.Collections.ObjectModel;
using Selnetix.Config;
using Selnetix.Language;
using Selnetix.Comm;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// 统计区域LED屏
    /// </summary>
    public partial class SettingAreaMonitorDialog : BasePopupWindowV2
    {

        public static readonly DependencyProperty LCDStatisticsModeListProperty = DependencyProperty.Register("LCDStatisticsModeList", typeof(ObservableCollection<KeyValuePair<LCDStatisticsMode, String>>), typeof(SettingAreaMonitorDialog),
            new PropertyMetadata(null));

        public ObservableCollection<KeyValuePair<LCDStatisticsMode, String>> LCDStatisticsModeList
        {
            get { return (ObservableCollection<KeyValuePair<LCDStatisticsMode, String>>)GetValue(LCDStatisticsModeListProperty); }
            set { SetValue(LCDStatisticsModeListProperty, value); }
        }

        /// <summary>
        /// The change callback keeps UseHistory true only while the mode is History, and it is
        /// skipped in the designer. The default of History matches UseHistory's default of true, so
        /// the flags agree even before any change fires.
        /// </summary>
        public static readonly DependencyProperty SelectedLCDStatisticsModeProperty = DependencyProperty.Register("SelectedLCDStatisticsMode", typeof(LCDStatisticsMode), typeof(SettingAreaMonitorDialog),
           new PropertyMetadata(LCDStatisticsMode.History, (o, e) =>
           {
               var ctrl = o as SettingAreaMonitorDialog;
               if (!DesignerProperties.GetIsInDesignMode(ctrl))
               {
                   ctrl.UseHistory = (LCDStatisticsMode)e.NewValue == LCDStatisticsMode.History;
               }
           }));

        public LCDStatisticsMode SelectedLCDStatisticsMode
        {
            get { return (LCDStatisticsMode)GetValue(SelectedLCDStatisticsModeProperty); }
            set { SetValue(SelectedLCDStatisticsModeProperty, value); }
        }

        public static readonly DependencyProperty LCDStatisticsTimeModeListProperty = DependencyProperty.Register("LCDStatisticsTimeModeList", typeof(ObservableCollection<KeyValuePair<LCDStatisticsTimeMode, String>>), typeof(SettingAreaMonitorDialog),
            new PropertyMetadata(null));

        public ObservableCollection<KeyValuePair<LCDStatisticsTimeMode, String>> LCDStatisticsTimeModeList
        {
            get { return (ObservableCollection<KeyValuePair<LCDStatisticsTimeMode, String>>)GetValue(LCDStatisticsTimeModeListProperty); }
            set { SetValue(LCDStatisticsTimeModeListProperty, value); }
        }

        /// <summary>
        /// UseTime is true only while the time mode is Diy. The default of Today matches UseTime's
        /// default of false.
        /// </summary>
        public static readonly DependencyProperty SelectedLCDStatisticsTimeModeProperty = DependencyProperty.Register("SelectedLCDStatisticsTimeMode", typeof(LCDStatisticsTimeMode), typeof(SettingAreaMonitorDialog),
           new PropertyMetadata(LCDStatisticsTimeMode.Today, (o, e) =>
           {
               var ctrl = o as SettingAreaMonitorDialog;
               if (!DesignerProperties.GetIsInDesignMode(ctrl))
               {
                   ctrl.UseTime = (LCDStatisticsTimeMode)e.NewValue == LCDStatisticsTimeMode.Diy;
               }
           }));

        public LCDStatisticsTimeMode SelectedLCDStatisticsTimeMode
        {
            get { return (LCDStatisticsTimeMode)GetValue(SelectedLCDStatisticsTimeModeProperty); }
            set { SetValue(SelectedLCDStatisticsTimeModeProperty, value); }
        }

        /// <summary>
        /// DateTime.Now.Date is evaluated once, when the static metadata is built at type
        /// initialization. Every dialog opened later in the same process defaults to that day, not
        /// to the day it was opened.
        /// </summary>
        public static readonly DependencyProperty BeginTimeProperty = DependencyProperty.Register("BeginTime", typeof(DateTime), typeof(SettingAreaMonitorDialog), new PropertyMetadata(DateTime.Now.Date));

        public DateTime BeginTime
        {
            get { return (DateTime)GetValue(BeginTimeProperty); }
            set { SetValue(BeginTimeProperty, value); }
        }

        public static readonly DependencyProperty UseTimeProperty = DependencyProperty.Register("UseTime", typeof(bool), typeof(SettingAreaMonitorDialog), new PropertyMetadata(false));

        public bool UseTime
        {
            get { return (bool)GetValue(UseTimeProperty); }
            set { SetValue(UseTimeProperty, value); }
        }

        public static readonly DependencyProperty UseHistoryProperty = DependencyProperty.Register("UseHistory", typeof(bool), typeof(SettingAreaMonitorDialog), new PropertyMetadata(true));

        public bool UseHistory
        {
            get { return (bool)GetValue(UseHistoryProperty); }
            set { SetValue(UseHistoryProperty, value); }
        }

        /// <summary>
        /// Holds device tree nodes rather than IDs; on OK each node's ObjectInfo.ID is saved.
        /// </summary>
        public static readonly DependencyProperty LEDListProperty = DependencyProperty.Register("LEDList", typeof(ObservableCollection<BaseViewNode>), typeof(SettingAreaMonitorDialog), new PropertyMetadata(null));

        public ObservableCollection<BaseViewNode> LEDList
        {
            get { return (ObservableCollection<BaseViewNode>)GetValue(LEDListProperty); }
            set { SetValue(LEDListProperty, value); }
        }

        public static readonly DependencyProperty TipProperty = DependencyProperty.Register("Tip", typeof(String), typeof(SettingAreaMonitorDialog), new PropertyMetadata(String.Empty));

        public String Tip
        {
            get { return (String)GetValue(TipProperty); }
            set { SetValue(TipProperty, value); }
        }

        public SettingAreaMonitorDialog()
        {
            this.InitializeComponent();
            this.Loaded += new RoutedEventHandler(SettingAreaMonitorDialog_Loaded);
        }

        

        private void SettingAreaMonitorDialog_Loaded(object sender, RoutedEventArgs e)
        {
            Loaded -= SettingAreaMonitorDialog_Loaded;
            // The option lists are filled before the selected values are set, so a ComboBox bound
            // to them can match the selection. LEDList must exist before the loop below adds nodes
            // to it.
            LEDList = new ObservableCollection<BaseViewNode>();
            LCDStatisticsModeList = CommHelper.Fill<LCDStatisticsMode>();
            LCDStatisticsTimeModeList = CommHelper.Fill<LCDStatisticsTimeMode>();
            // The stored ints are cast straight to the enums. If the stored mode equals the
            // default, no change callback fires, but the flags already match the default.
            SelectedLCDStatisticsMode = (LCDStatisticsMode)LCDConfig.Single.Mode;
            SelectedLCDStatisticsTimeMode = (LCDStatisticsTimeMode)LCDConfig.Single.TimeMode;
            this.Tip = LCDConfig.Single.Tip;
            // DateTime.MinValue is treated as no stored time, which keeps the type-level default
            // date.
            if (LCDConfig.Single.Time != DateTime.MinValue)
            {
                this.BeginTime = LCDConfig.Single.Time;
            }

            BaseViewNode node;
            foreach (var devID in LCDConfig.Single.LEDList)
            {
                // GetNode returning null drops that ID from the grid, so the next OK removes it
                // from the saved set as well.
                node = DeviceTreeHelper.Single.GetNode(new IdentityGUID(ObjectType.LED, devID, 0));
                if (node != null)
                {
                    LEDList.Add(node);
                }
            }
        }

        protected override void OnOKClick(object sender, RoutedEventArgs e)
        {
            LCDConfig.Single.Mode = (int)SelectedLCDStatisticsMode;
            LCDConfig.Single.TimeMode = (int)SelectedLCDStatisticsTimeMode;
            // The time is written back even when the time mode is not Diy, so a later switch to
            // Diy starts from it.
            LCDConfig.Single.Time = BeginTime;
            LCDConfig.Single.Tip = Tip;

            // The stored set is replaced rather than updated, so screens removed from the grid
            // disappear from the config. Duplicate IDs collapse into one.
            LCDConfig.Single.LEDList = new System.Collections.Generic.HashSet<int>();
            foreach (BaseViewNode node in LEDList)
            {
                LCDConfig.Single.LEDList.Add(node.ObjectInfo.ID);
            }
            // The config is saved before DialogResult is set, because setting the result closes
            // the dialog.
            LCDConfig.Single.SaveConfig();
            this.DialogResult = DialogResultEx.OK;
        }

        private void ledGrid_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // GetRow gives the row under the pointer, or null when there is none. In that case
            // menu stays null and the grid's context menu is cleared.
            var data = ledGrid.GetRow(sender, e.GetPosition((UIElement)sender));
            ContextMenu menu = null;

            {
                // A fresh menu is built on every right-click so that it targets the rows current
                // at that moment.
                menu = new ContextMenu();
                MenuItem menuItem = null;

                #region 判断是否可以删除

                List<BaseViewNode> recordList = new List<BaseViewNode>();
                if (data != null)
                {
                    //判断是否是在多个选中的项目里面
                    if (ledGrid.SelectedItems.Count == 1 || (!ledGrid.SelectedItems.Contains(data)))
                    {
                        recordList.Add(data as BaseViewNode);
                    }
                    else
                    {
                        foreach (BaseViewNode node in ledGrid.SelectedItems)
                        {
                            recordList.Add(node);
                        }
                    }

                    if (recordList.Count >= 1)
                    {
                        menuItem = new MenuItem();
                        menuItem.Header = LanguageManager.GetString(CommKey.Comm_Key455);
                        // The handler captures recordList as it was built for this right-click.
                        menuItem.Click += (o, ex) =>
                        {
                            recordList.AsynForeachList<BaseViewNode>((deleteObj, nextAction) =>
                            {
                                // nextAction moves on to the next screen; after the last one the
                                // completion message is shown.
                                LEDList.Remove(deleteObj);
                                nextAction();
                            }, () =>
                            {
                                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key779));
                            });
                        };
                        menu.Items.Add(menuItem);

                    }
                }
                #endregion
            }

            ledGrid.ContextMenu = menu;
        }

        private void btnAddLED_Click(object sender, RoutedEventArgs e)
        {
            // Screens already in the list open ticked in the picker, so its result holds them too.
            var excludeList = this.LEDList.Select(c => c.Identity).ToList();

            // The picker runs in multi-select mode and receives the identities of the screens
            // already in the grid.
            SelectedTreeNodeDialog dialog = new SelectedTreeNodeDialog(SelectedTreeType.Device, SelectedMode.Multi, excludeList);
            // Only LED nodes are offered in the picker's tree.
            dialog.VisibilityType.Add(ObjectType.LED);
            dialog.ShowDialog(dialogResultArgs =>
            {
                if (dialogResultArgs.DialogResult == DialogResultEx.OK)
                {
                    // The list is replaced by the picker's ticked screens, which include the ones
                    // already chosen unless they were unticked. A cancel leaves the list unchanged.
                    this.LEDList = new ObservableCollection<BaseViewNode>();
                    // A null or empty selection leaves the new list empty, so a following OK would
                    // save an empty set of screens.
                    if (dialog.SelectedTreeNodeList != null && dialog.SelectedTreeNodeList.Count > 0)
                    {
                        foreach (var record in dialog.SelectedTreeNodeList)
                        {
                            // The type check keeps any non-LED node the picker returns out of the
                            // list.
                            if (record.Node.Identity.TypeID == ObjectType.LED)
                            {
                                this.LEDList.Add(record.Node);
                            }
                        }
                    }
                }
            });
        }


    }

}
