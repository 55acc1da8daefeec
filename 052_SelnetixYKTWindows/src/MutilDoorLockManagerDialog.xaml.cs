/*
 * Lists door interlock groups, each made of a main door and the slave doors in its
 * SlaveInterlocking set, and lets the user add or delete groups from a right-click menu on the
 * grid. Init rebuilds LockRecordList by walking the device tree; it runs on load and again after
 * the add dialog returns OK. AlreadyAddDevDic derives the doors already used by any group and
 * passes them to the add dialog. Deleting processes the chosen records one at a time: Cmd0x804002F
 * is sent with the doors grouped by controller IP, then the main door's interlock is cleared and
 * sent with Cmd0x0005, and the record is removed once that succeeds.
 */
using Selnetix.Comm;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// MutilDoorLockManagerDialog.xaml 的交互逻辑
    /// </summary>
    public partial class MutilDoorLockManagerDialog : BasePopupWindowV2
    {
        /// <summary>
        /// Init replaces this collection rather than clearing it, and delete removes single records
        /// from it.
        /// </summary>
        public static readonly DependencyProperty LockRecordListProperty =
            DependencyProperty.Register(
            "LockRecordList",
            typeof(ObservableCollection<AreaDeviceRecord>),
            typeof(MutilDoorLockManagerDialog), new PropertyMetadata(null));


      
        public MutilDoorLockManagerDialog()
        {
            this.InitializeComponent();
            this.Loaded += MutilDoorLockManagerDialog_Loaded;
        }

        /// <summary>
        /// 已经添加的门禁
        /// </summary>
        public HashSet<IdentityGUID> AlreadyAddDevDic
        {
            get
            {
                // This set is rebuilt on every read from the main door and slave doors of each
                // record, and duplicates collapse. For example, records with main m1 and slaves
                // s1, s2, plus main m2 and slave s1, give {s1, s2, m1, m2}; a null or empty list
                // gives an empty set.
                HashSet<IdentityGUID> alreadyList = new HashSet<IdentityGUID>();
                if (this.LockRecordList != null && this.LockRecordList.Count > 0)
                {
                    this.LockRecordList.ToList().ForEach(c =>
                    {
                        if (c.SlaveList != null)
                        {
                            c.SlaveList.ForEach(d =>
                                {
                                    alreadyList.Add(d.Identity);
                                });
                        }
                        alreadyList.Add(c.MainController.Identity);
                    });
                }
                return alreadyList;
            }
        }
        public ObservableCollection<AreaDeviceRecord> LockRecordList
        {
            get
            {
                return (ObservableCollection<AreaDeviceRecord>)GetValue(LockRecordListProperty);
            }
            set
            {
                SetValue(LockRecordListProperty, value);
            }
        }

        private void MutilDoorLockManagerDialog_Loaded(object sender, RoutedEventArgs e)
        {
            this.Loaded -= MutilDoorLockManagerDialog_Loaded;
            // Init runs once, here, and again only after a successful add.
            Init();
        }

        /// <summary>
        /// A new context menu is built on every right-click and assigned to the grid. The add item
        /// is always present; the delete item appears only when the click lands on a row.
        /// </summary>
        private void fqh_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The result is null when the click is not over a row, and the delete item is then
            // left out.
            BaseNotifyPropertyChanged dcBNPC = fqhGrid.GetRow(sender, e.GetPosition(sender as ItemsControl));
            ContextMenu SingleDeviceContextMenu = null;
            SingleDeviceContextMenu = new ContextMenu();

            MenuItem menuItem = null;
            menuItem = new MenuItem();
            menuItem.Header = LanguageManager.GetString(CommKey.Comm_Key62);//新增
            menuItem.Click += (object o, RoutedEventArgs ex) =>
            {
                SelectedMutilDoorManagerDialog sMutilDoorManagerDialog = new SelectedMutilDoorManagerDialog(AlreadyAddDevDic,true);
                sMutilDoorManagerDialog.ShowDialog(new BaseWindow.DialogResultHandler(dialogResultArgs =>
                {
                    if (dialogResultArgs.DialogResult == DialogResultEx.OK)
                    {
                        // The list is rebuilt from the device tree, so the group saved by the add
                        // dialog appears.
                        Init();
                    }

                }));
            };
            SingleDeviceContextMenu.Items.Add(menuItem);
            List<AreaDeviceRecord> recordList = new List<AreaDeviceRecord>();
            if (dcBNPC != null)
            {
                // The delete target is only the clicked row when exactly one row is selected or
                // the clicked row is not part of the selection; otherwise it is every selected
                // row. With rows 1 to 3 selected, right-clicking row 2 targets all three, while
                // right-clicking row 5 targets row 5 alone.
                if (fqhGrid.SelectedItems.Count == 1 || !fqhGrid.SelectedItems.Contains(dcBNPC))
                {
                    recordList.Add(dcBNPC as AreaDeviceRecord);
                }
                else
                {
                    foreach (AreaDeviceRecord selectedRecord in fqhGrid.SelectedItems)
                    {
                        recordList.Add(selectedRecord);
                    }
                }

                // recordList is captured at right-click time, so delete acts on that snapshot even
                // if the selection changes afterwards.
                if (recordList.Count >= 1)
                {
                    menuItem = new MenuItem();
                    menuItem.Header = LanguageManager.GetString(CommKey.Comm_Key455);//删除
                    menuItem.Click += (object o, RoutedEventArgs ex) =>
                    {
                        // Records are handled one after another, and the next one starts when
                        // nextAction is called.
                        CommFunction.AsynForeachList<AreaDeviceRecord>(recordList,
                        (recordItem, nextAction) =>
                        {
                            BHCommDevice mainDevice = recordItem.MainController.Parent.ObjectInfo as BHCommDevice;
                            // Keys are controller IPs, and values are the doors on that
                            // controller. Slaves go under their parent device's IP, and the main
                            // door is added under its own controller's IP. For example, a main
                            // door on controller A with slaves on A and B gives A: [slave, main]
                            // and B: [slave].
                            Dictionary<string, List<BHCommDoor>> doorDic = new Dictionary<string, List<BHCommDoor>>();
                            recordItem.SlaveList.ForEach(c =>
                            {
                                string ip = (c.Parent.ObjectInfo as BHCommDevice).IP;
                                if (!doorDic.ContainsKey(ip))
                                {
                                    doorDic.Add(ip, new List<BHCommDoor> { c.ObjectInfo as BHCommDoor });
                                }
                                else
                                {
                                    doorDic[ip].Add(c.ObjectInfo as BHCommDoor);
                                }
                            });
                            if (doorDic.ContainsKey(mainDevice.IP))
                            {
                                doorDic[mainDevice.IP].Add(recordItem.MainController.ObjectInfo as BHCommDoor);
                            }
                            else
                            {
                                doorDic.Add(mainDevice.IP, new List<BHCommDoor> { recordItem.MainController.ObjectInfo as BHCommDoor });
                            }

                            YKTCmdHelper.Cmd0x804002F(false, recordItem.MainController.Parent.ObjectInfo as BHCommDevice, recordItem.MainController.Identity, doorDic, 
                             resultCode =>
                             {
                                 // On failure a message is shown and nextAction is not called on
                                 // this branch.
                                 if (resultCode.IsOK())
                                 {
                                     BHCommDoor doorInfo = recordItem.MainController.ObjectInfo as BHCommDoor;
                                     // The main door's in-memory interlock name and slave set are
                                     // emptied before the door is sent with Cmd0x0005.
                                     doorInfo.InterlockName = string.Empty;
                                     doorInfo.SlaveInterlocking = new HashSet<IdentityGUID>();
                                     YKTCmdHelper.Cmd0x0005((newObj, resultCode2) =>
                                     {
                                         if (resultCode2.IsOK())
                                         {
                                             // The record leaves the list only when Cmd0x0005
                                             // succeeds, while nextAction runs either way so the
                                             // remaining records are still processed.
                                             int index = this.LockRecordList.IndexOf(recordItem);
                                             if (index != -1)
                                             {
                                                 this.LockRecordList.RemoveAt(index);
                                             }
                                         }
                                         nextAction();

                                     }, new object[] { doorInfo });
                                 }
                                 else
                                 {
                                     MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1057));
                                 }
                             });
                        }, () =>
                        {
                            // This completion callback shows the Comm_Key72 message after the loop
                            // finishes.
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key72));
                        });
                    };
                    SingleDeviceContextMenu.Items.Add(menuItem);
                }
            }
            fqhGrid.ContextMenu = SingleDeviceContextMenu;
        }

        private void Init()
        {
            // A fresh collection is assigned on each call, so earlier records never linger.
            this.LockRecordList = new ObservableCollection<AreaDeviceRecord>();
            ServiceViewNode serviceViewNode = DeviceTreeHelper.Single.ServiceNode;
            if (serviceViewNode != null)
                serviceViewNode.Foreach(serviceViewNode, (getNode) =>
                      {
                          // Only door nodes are considered, and a door becomes a group's main door
                          // when its SlaveInterlocking set is non-empty.
                          if (BaseObject.IsSubclassOf((ObjectType)getNode.TypeID, ObjectType.Door))
                          {
                              HashSet<IdentityGUID> interlockList = (getNode.ObjectInfo as BHCommDoor).SlaveInterlocking;
                              if (interlockList != null && interlockList.Count > 0)
                              {
                                  AreaDeviceRecord record = new AreaDeviceRecord();
                                  record.Name = (getNode.ObjectInfo as BHCommDoor).InterlockName;
                                  record.MainController = getNode;
                                  interlockList.ToList().ForEach(c =>
                                  {
                                      // Slave identities that are not found in the device tree are
                                      // skipped, so a record can list fewer slaves than its set,
                                      // or none.
                                      BaseViewNode slaveNode = DeviceTreeHelper.Single.GetNode(c);
                                      if (slaveNode != null)
                                      {
                                          record.SlaveList.Add(slaveNode);
                                      }
                                  });
                                  this.LockRecordList.Add(record);
                              }
                          }
                      });
        }
    }
}
