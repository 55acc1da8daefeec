/*
 * Lists door groups and lets the user remove them or open the dialog that creates new ones. On
 * first load, Init walks the device tree and turns each door whose SlaveFQH set is non-empty into
 * a record holding that door as MainController and the nodes its set names as slaves. Every
 * right-click builds a new context menu for the grid. Its add item opens
 * SelectedMutilDoorManagerDialog with every identity already in a group, and rebuilds the list
 * when that dialog returns OK. Its remove item sends Cmd0x804002E with false for each chosen
 * record, then clears the main door's FQHName and SlaveFQH, sends the door through Cmd0x0005, and
 * drops the record from the list on success.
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
using Selnetix.Comm;
using Selnetix.CustomControl;
using Selnetix.YKT.Comm;
using Selnetix.Language;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// MutilDoorFQHManagerDialog.xaml 的交互逻辑
    /// </summary>
    public partial class MutilDoorFQHManagerDialog : BasePopupWindowV2
    {
        /// <summary>
        /// Backing store for FQHRecordList. It defaults to null until Init assigns a new
        /// collection, so readers such as AlreadyAddDevDic must handle null.
        /// </summary>
        public static readonly DependencyProperty FQHRecordListProperty =
    DependencyProperty.Register("FQHRecordList", typeof(ObservableCollection<AreaDeviceRecord>), typeof(MutilDoorFQHManagerDialog), new PropertyMetadata(null));
        public MutilDoorFQHManagerDialog()
        {
            InitializeComponent();
            // The list is built on Loaded, not in the constructor. The handler unsubscribes
            // itself, so Init runs from here only on the first load.
            this.Loaded += MutilDoorFQHManagerDialog_Loaded;
        }
        /// <summary>
        /// Rebuilt on every read as the union of each record's slave identities and main-controller
        /// identity, and duplicates collapse. Example: records A (main M1, slaves S1, S2) and B
        /// (main M2, slave S2) give {S1, S2, M1, M2}. A null or empty list gives an empty set.
        /// </summary>
        public HashSet<IdentityGUID> AlreadyAddDevDic
        {
            get
            {
                var alreadyList = new HashSet<IdentityGUID>();
                if (this.FQHRecordList != null && this.FQHRecordList.Count > 0)
                {
                    this.FQHRecordList.ToList().ForEach(c =>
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
        public ObservableCollection<AreaDeviceRecord> FQHRecordList
        {
            get { return (ObservableCollection<AreaDeviceRecord>)GetValue(FQHRecordListProperty); }
            set { this.SetValue(FQHRecordListProperty, value); }
        }
        void MutilDoorFQHManagerDialog_Loaded(object sender, RoutedEventArgs e)
        {
            this.Loaded -= MutilDoorFQHManagerDialog_Loaded;
            Init();
        }
        private void fqh_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The code treats a null row as a click outside any record, which offers only the add
            // item.
            var rcdView = fqhGrid.GetRow(sender, e.GetPosition((IInputElement)sender));
            // The menu is rebuilt on each right-button press and attached to the grid at the end,
            // so its items always match the row under the pointer.
            var menu = new ContextMenu();
            MenuItem item = null;

            var recordList = new List<AreaDeviceRecord>();
            item = new MenuItem
            {
                Header = LanguageManager.GetString(CommKey.Comm_Key62)
            };
            item.Click += (o, e1) =>
            {
                // On OK the whole list is rebuilt from the device tree rather than patched, so it
                // picks up whatever the dialog wrote to the main door.
                SelectedMutilDoorManagerDialog m_SelectedMutilDoorManagerDialog = new SelectedMutilDoorManagerDialog(this.AlreadyAddDevDic);
                m_SelectedMutilDoorManagerDialog.ShowDialog(dialogResultArgs =>
                {
                    if (dialogResultArgs.DialogResult == DialogResultEx.OK)
                    {
                        this.Init();
                    }
                });
            };
            menu.Items.Add(item);
            if (rcdView != null)
            {
                // Picks the targets. If exactly one row is selected, or the clicked row is outside
                // the selection, only the clicked row is used. Otherwise all selected rows are
                // used. Example: with three rows selected, right-clicking one of them targets all
                // three, and right-clicking a fourth row targets only that row.
                if (this.fqhGrid.SelectedItems.Count == 1 || !this.fqhGrid.SelectedItems.Contains(rcdView))
                {
                    recordList.Add(rcdView as AreaDeviceRecord);
                }
                else
                {
                    foreach (AreaDeviceRecord selectedRecord in this.fqhGrid.SelectedItems)
                    {
                        recordList.Add(selectedRecord);
                    }
                }

                if (recordList.Count >= 1)
                {
                    item = new MenuItem
                    {
                        Header = LanguageManager.GetString(CommKey.Comm_Key455)
                    };
                    item.Click += (o, e1) =>
                    {
                        // Each record's step reports completion by calling nextAction only after
                        // the Cmd0x0005 reply arrives. The second lambda is the completion
                        // callback.
                        CommFunction.AsynForeachList(recordList, (recordItem, nextAction) =>
                        {
                            var inDevInfo = recordItem.MainController.Parent.ObjectInfo as BHCommDevice;
                            // Maps the IP of a door's parent device to that device's doors. Slaves
                            // are added first, then the main door goes under its own parent's IP.
                            // Example: slaves d1 and d2 on device P and main m on device Q give
                            // {P: [d1, d2], Q: [m]}.
                            Dictionary<String, List<BHCommDoor>> doorDic = new Dictionary<string, List<BHCommDoor>>();
                            recordItem.SlaveList.ForEach(c =>
                            {
                                string MCIP = (c.Parent.ObjectInfo as BHCommDevice).IP;
                                if (!doorDic.ContainsKey(MCIP))
                                {
                                    doorDic.Add(MCIP, new List<BHCommDoor> { (c.ObjectInfo as BHCommDoor) });
                                }
                                else
                                {
                                    doorDic[MCIP].Add(c.ObjectInfo as BHCommDoor);
                                }
                            });
                            if (doorDic.ContainsKey(inDevInfo.IP))
                            {
                                doorDic[inDevInfo.IP].Add(recordItem.MainController.ObjectInfo as BHCommDoor);
                            }
                            else
                            {
                                doorDic.Add(inDevInfo.IP, new List<BHCommDoor> { recordItem.MainController.ObjectInfo as BHCommDoor });
                            }
                            // Passes false as the first argument, while the creating dialog passes
                            // true with the same kind of door map.
                            YKTCmdHelper.Cmd0x804002E(false, recordItem.MainController.Parent.ObjectInfo as BHCommDevice, recordItem.MainController.Identity, doorDic,
                                resultCode =>
                                {
                                    if (resultCode.IsOK())
                                    {
                                        //更新主控信息
                                        BHCommDoor newDoorInfo = recordItem.MainController.ObjectInfo as BHCommDoor;
                                        // Clears the group fields on the main door object before
                                        // sending it through Cmd0x0005.
                                        newDoorInfo.FQHName = string.Empty;
                                        newDoorInfo.SlaveFQH = new HashSet<IdentityGUID>();
                                        YKTCmdHelper.Cmd0x0005((newObj, resultCode2) =>
                                        {
                                            if (resultCode2.IsOK())
                                            {
                                                // Looked up by reference at reply time, because
                                                // earlier removals shift indexes. A record no longer
                                                // present (-1) is left alone.
                                                int removeIndex = FQHRecordList.IndexOf(recordItem);
                                                if (removeIndex != -1)
                                                {
                                                    FQHRecordList.RemoveAt(removeIndex);
                                                }
                                            }
                                            nextAction.Invoke();
                                        }, newDoorInfo);
                                    }
                                    else
                                    {
                                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1057));
                                    }
                                });

                        }, () =>
                        {
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key72));
                        });

                    };
                    menu.Items.Add(item);
                }
            }
            this.fqhGrid.ContextMenu = menu;
        }

        void Init()
        {
            // Assigns a new collection instead of clearing the old one, so anything bound through
            // the dependency property sees the rebuilt list.
            this.FQHRecordList = new ObservableCollection<AreaDeviceRecord>();
            var ServiceNode = DeviceTreeHelper.Single.ServiceNode;
            if (ServiceNode != null)
            {
                // Only doors of type BHCommDoor or a subclass with a non-empty SlaveFQH become
                // records. A door that only appears as someone's slave gets no record of its own.
                ServiceNode.Foreach(ServiceNode, getNode =>
                {
                    if (BaseObject.IsSubclassOf((ObjectType)getNode.TypeID, ObjectType.BHCommDoor))
                    {
                        var recordIDList = (getNode.ObjectInfo as BHCommDoor).SlaveFQH;
                        if (recordIDList != null && recordIDList.Count > 0)
                        {
                            AreaDeviceRecord record = new AreaDeviceRecord();
                            record.Name = (getNode.ObjectInfo as BHCommDoor).FQHName;
                            record.MainController = getNode;
                            recordIDList.ToList().ForEach(c =>
                            {
                                // Slave identities with no node in the tree are skipped, so
                                // SlaveList can be shorter than SlaveFQH.
                                var dev = DeviceTreeHelper.Single.GetNode(c);
                                if (dev != null)
                                {
                                    record.SlaveList.Add(dev);
                                }
                            });
                            this.FQHRecordList.Add(record);
                        }
                    }
                });
            }
        }
    }
}
