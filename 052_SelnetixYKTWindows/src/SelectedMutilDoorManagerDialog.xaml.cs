/*
 * Collects a named set of doors, marks one as main, and on OK writes the set to that door. Rows
 * are added from a device tree dialog, and doors listed in AlreadyList are dropped. The
 * right-click menu can also mark one row as main or remove rows. OnOKClick requires a name, at
 * least two rows and a main row. It then groups every row's door by its parent device IP and sends
 * Cmd0x804002E, or Cmd0x804002F when IsInterlocking is set, with true. On success it writes either
 * FQHName and SlaveFQH or InterlockName and SlaveInterlocking on the main door and sends it
 * through Cmd0x0005. The dialog result is set after a message box closes: OK only if both commands
 * succeed, Cancel otherwise.
 */
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// SelectedMutilDoorManager.xaml 的交互逻辑
    /// </summary>
    public partial class SelectedMutilDoorManagerDialog : BasePopupWindowV2
    {
        /// <summary>
        /// Defaults to an empty string, so OK is refused until a non-blank name is entered.
        /// </summary>
        public static readonly DependencyProperty AreaNameProperty =
    DependencyProperty.Register("AreaName", typeof(string), typeof(SelectedMutilDoorManagerDialog), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty RecordListProperty =
    DependencyProperty.Register("RecordList", typeof(ObservableCollection<AreaDeviceChildRecord>), typeof(SelectedMutilDoorManagerDialog), new PropertyMetadata(null));
        /// <summary>
        /// alreadyList holds identities that already belong to other groups. isInterlocking chooses
        /// the command and the pair of fields written on OK. RecordList starts empty.
        /// </summary>
        public SelectedMutilDoorManagerDialog(HashSet<IdentityGUID> alreadyList, bool isInterlocking = false)
        {
            InitializeComponent();
            this.AlreadyList = alreadyList;
            this.IsInterlocking = isInterlocking;
            this.RecordList = new ObservableCollection<AreaDeviceChildRecord>();
        }
        public bool IsInterlocking { get; set; }
        /// <summary>
        /// Read-only after construction. It is consulted only when rows are added.
        /// </summary>
        public HashSet<IdentityGUID> AlreadyList { get; private set; }

        public string AreaName
        {
            get
            {
                return (string)GetValue(AreaNameProperty);
            }
            set
            {
                this.SetValue(AreaNameProperty, value);
            }
        }
        public ObservableCollection<AreaDeviceChildRecord> RecordList
        {
            get
            {
                return (ObservableCollection<AreaDeviceChildRecord>)GetValue(RecordListProperty);
            }
            set
            {
                this.SetValue(RecordListProperty, value);
            }
        }

        private void fqh_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            var rcdView = fqhGrid.GetRow(sender, e.GetPosition((IInputElement)sender));
            var menu = new ContextMenu();
            MenuItem item = null;

            var recordList = new List<AreaDeviceChildRecord>();
            item = new MenuItem
            {
                Header = LanguageManager.GetString(CommKey.Comm_Key62)
            };
            item.Click += (o, e1) =>
            {
                // Identities already in this dialog are handed to the tree dialog. Doors in other
                // groups are filtered separately below.
                var alreadyList = RecordList.Select(c => c.DoorNode.Identity).ToList();
                SelectedTreeNodeDialog m_SelectedTreeNodeDialog = new SelectedTreeNodeDialog(SelectedTreeType.Device, SelectedMode.Multi, alreadyList);
                m_SelectedTreeNodeDialog.ShowDialog(dialogResultArgs =>
                {
                    if (dialogResultArgs.DialogResult == DialogResultEx.OK)
                    {
                        if (m_SelectedTreeNodeDialog.SelectedTreeNodeList != null && m_SelectedTreeNodeDialog.SelectedTreeNodeList.Count > 0)
                        {
                            foreach (var selectDev in m_SelectedTreeNodeDialog.SelectedTreeNodeList)
                            {
                                // A selected door that is already in another group is skipped
                                // without any message.
                                if (!this.AlreadyList.Contains(selectDev.Node.Identity))
                                {
                                    var newItem = new AreaDeviceChildRecord(selectDev.Node);
                                    this.RecordList.Add(newItem);
                                }
                            }
                        }
                    }
                });
            };
            menu.Items.Add(item);
            if (rcdView != null)
            {
                // Same target rule as the group list: use the clicked row alone, unless it is part
                // of a multi-row selection.
                if (this.fqhGrid.SelectedItems.Count == 1 || !this.fqhGrid.SelectedItems.Contains(rcdView))
                {
                    recordList.Add(rcdView as AreaDeviceChildRecord);
                }
                else
                {
                    foreach (AreaDeviceChildRecord selectedRecord in this.fqhGrid.SelectedItems)
                    {
                        recordList.Add(selectedRecord);
                    }
                }

                // The main item is offered only for a single target. Its click resets every row to
                // Sub and then marks the target Main, so at most one row is Main afterwards.
                if (recordList.Count == 1)
                {
                    item = new MenuItem()
                    {
                        Header = "设为主控"
                    };
                    item.Click += (o, e1) =>
                    {
                        RecordList.ToList().ForEach(c =>
                        {
                            c.Type = SubordinateType.Sub;
                        });
                        recordList[0].Type = SubordinateType.Main;
                    };
                    menu.Items.Add(item);
                }

                if (recordList.Count >= 1)
                {
                    item = new MenuItem
                    {
                        Header = LanguageManager.GetString(CommKey.Comm_Key455)
                    };
                    item.Click += (o, e1) =>
                    {
                        // Removing a row that is already gone from the collection has no effect,
                        // so a second click on a stale menu is harmless.
                        recordList.ForEach(c =>
                        {
                            this.RecordList.Remove(c);
                        });
                    };
                    menu.Items.Add(item);
                }
            }
            this.fqhGrid.ContextMenu = menu;
        }

        protected override void OnOKClick(object sender, RoutedEventArgs e)
        {
            // Checks run in order: name, non-empty list, more than one row, a main row. Each
            // failure shows a message and returns with the dialog still open.
            if (string.IsNullOrWhiteSpace(this.AreaName))
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1069));
                return;
            }
            if (this.RecordList == null || this.RecordList.Count == 0)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1070));
                return;
            }
            if (RecordList.Count == 1)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1071));
                return;
            }
            // Find returns the first Main row. The main menu item leaves at most one.
            AreaDeviceChildRecord mainDev = RecordList.ToList().Find(c => c.Type == SubordinateType.Main);
            if (mainDev == null)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1073));
                return;
            }
            // Both commands share the SetLinkageHandler signature, so one lambda below drives
            // either of them.
            SetLinkageHandler m_SetLinkageHandler = YKTCmdHelper.Cmd0x804002E;
            SetLinkageHandler m_SetInterlockingHandler = YKTCmdHelper.Cmd0x804002F;
            // Includes every row, the main door too, keyed by its parent device's IP. Example: d1
            // and d2 on device P and d3 on device Q give {P: [d1, d2], Q: [d3]}.
            Dictionary<String, List<BHCommDoor>> doorDic = new Dictionary<string, List<BHCommDoor>>();
            this.RecordList.ToList().ForEach(c =>
            {
                string MCIP = (c.DoorNode.Parent.ObjectInfo as BHCommDevice).IP;
                if (!doorDic.ContainsKey(MCIP))
                {
                    doorDic.Add(MCIP, new List<BHCommDoor> { (c.DoorNode.ObjectInfo as BHCommDoor) });
                }
                else
                {
                    doorDic[MCIP].Add(c.DoorNode.ObjectInfo as BHCommDoor);
                }
            });

            Action<SetLinkageHandler> m_SetLinkageHandlerFunc = m_SetLinkageHandlerModel =>
            {
                // Sent to the main door's parent device, with true as the first argument, the main
                // door's identity and the full door map.
                m_SetLinkageHandlerModel.Invoke(true, mainDev.DoorNode.Parent.ObjectInfo as BHCommDevice, mainDev.DoorNode.Identity, doorDic,
                    resultCode =>
                    {
                        if (resultCode.IsOK())
                        {
                            //更新主控信息
                            BHCommDoor newDoorInfo = mainDev.DoorNode.ObjectInfo as BHCommDoor;
                            // The slave set holds only rows typed Sub, so the main door never
                            // lists itself.
                            List<AreaDeviceChildRecord> slaveChildDevList = RecordList.ToList().FindAll(c => c.Type == SubordinateType.Sub);
                            // Only the field pair chosen by IsInterlocking is replaced. The other
                            // pair on the door keeps its previous values.
                            if (!this.IsInterlocking)
                            {
                                newDoorInfo.FQHName = this.AreaName;
                                newDoorInfo.SlaveFQH = new HashSet<IdentityGUID>(slaveChildDevList.Select(c => c.DoorNode.Identity));
                            }
                            else
                            {
                                newDoorInfo.InterlockName = this.AreaName;
                                newDoorInfo.SlaveInterlocking = new HashSet<IdentityGUID>(slaveChildDevList.Select(c => c.DoorNode.Identity));
                            }
                            // The dialog closes with OK only after this second reply succeeds and
                            // the message is dismissed. That OK is what makes the group list
                            // rebuild itself.
                            YKTCmdHelper.Cmd0x0005((newObj, resultCode2) =>
                            {
                                if (resultCode2.IsOK())
                                {
                                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1074), isAlertDialgResult =>
                                    {
                                        this.DialogResult = DialogResultEx.OK;
                                    });
                                }
                                else
                                {
                                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1075), isAlertDialgResult =>
                                    {
                                        this.DialogResult = DialogResultEx.Cancel;
                                    });
                                }
                            }, newDoorInfo);
                        }
                        else
                        {
                            // A failed first command closes the dialog with Cancel and skips
                            // Cmd0x0005, so the door object is left unchanged.
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1076), isAlertDialgResult =>
                            {
                                this.DialogResult = DialogResultEx.Cancel;
                            });
                        }
                    });
            };
            // IsInterlocking is read here at click time, so changing the property after
            // construction still takes effect.
            if (!IsInterlocking)
            {
                m_SetLinkageHandlerFunc(m_SetLinkageHandler);
            }
            else
            {
                m_SetLinkageHandlerFunc(m_SetInterlockingHandler);
            }
        }
    }
}
