/*
 * Lets the user tick doors and personnel, adds every ticked person's ID to each ticked door's
 * attendance personnel list, then sends each changed door to its device one at a time. The
 * constructor copies the personnel nodes into an observable collection and clears their check
 * marks. Door rows are built from the door nodes only once the window loads. Two header check
 * boxes register themselves when they load: their checked and unchecked handlers tick or clear
 * every row, and the per-row handlers sync the header back. IsInProcessOfLoading stays true while
 * a binding runs and is reset on both outcomes before a message box closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Selnetix.Comm;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    ///绑定设备对话框
    /// </summary>
    public partial class BindingDeviceDialog : BasePopupWindow
    {
        /// <summary>
        /// Door nodes are stored as given and turned into rows on Loaded. DoorInfoList is created
        /// empty here so the Loaded handler has a collection to add to.
        /// </summary>
        public BindingDeviceDialog(List<BaseViewNode> doorList, List<Selnetix.CustomControl.BaseViewNode> perList)
        {
            InitializeComponent();
            DoorNodeList = doorList;
            PersonnelNodeList = new ObservableCollection<Selnetix.CustomControl.BaseViewNode>(perList);
            DoorInfoList = new ObservableCollection<DoorInfoRecord>();
            if (PersonnelNodeList!=null)
            {
            // Starts every person unchecked, so only people ticked in this dialog get bound.
            PersonnelNodeList.ToList().ForEach(c => c.IsChecked = false);
            }
            Loaded += new RoutedEventHandler(BindingDeviceDialog_Loaded);
        }

        public List<BaseViewNode> DoorNodeList
        {
            get;
            set;
        }

        /// <summary>
        /// Null until the device header check box raises its Loaded event; the row handler skips
        /// the header sync while it is null.
        /// </summary>
        public CheckBox DevChkBox
        {
            get;
            private set;
        }

        public CheckBox CardChkBox
        {
            get;
            private set;
        }

        /// <summary>
        /// 人员列表
        /// </summary>
        public static readonly DependencyProperty PersonnelNodeListProperty =
            DependencyProperty.Register("PersonnelNodeList", typeof(ObservableCollection<Selnetix.CustomControl.BaseViewNode>), typeof(BindingDeviceDialog), new PropertyMetadata(null));

        /// <summary>
        /// 人员列表
        /// </summary>
        public ObservableCollection<Selnetix.CustomControl.BaseViewNode> PersonnelNodeList
        {
            get { return (ObservableCollection<Selnetix.CustomControl.BaseViewNode>)GetValue(PersonnelNodeListProperty); }
            set { SetValue(PersonnelNodeListProperty, value); }
        }

        /// <summary>
        /// 设备列表
        /// </summary>
        public static readonly DependencyProperty DoorInfoListProperty =
            DependencyProperty.Register("DoorInfoList", typeof(ObservableCollection<DoorInfoRecord>), typeof(BindingDeviceDialog), new PropertyMetadata(null));

        /// <summary>
        /// 设备列表
        /// </summary>
        public ObservableCollection<DoorInfoRecord> DoorInfoList
        {
            get { return (ObservableCollection<DoorInfoRecord>)GetValue(DoorInfoListProperty); }
            set { SetValue(DoorInfoListProperty, value); }
        }

        /// <summary>
        /// 正在处理中
        /// </summary>
        public static readonly DependencyProperty IsInProcessOfLoadingProperty =
            DependencyProperty.Register("IsInProcessOfLoading", typeof(bool), typeof(BindingDeviceDialog), new PropertyMetadata(false));

        /// <summary>
        /// 正在处理中
        /// </summary>
        public bool IsInProcessOfLoading
        {
            get { return (bool)GetValue(IsInProcessOfLoadingProperty); }
            set { SetValue(IsInProcessOfLoadingProperty, value); }
        }

        /// <summary>
        /// 窗体加载完毕
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BindingDeviceDialog_Loaded(object sender, RoutedEventArgs e)
        {
            // Detaches itself so the door rows are built only once, even if Loaded fires again.
            Loaded -= new RoutedEventHandler(BindingDeviceDialog_Loaded);
            if (DoorNodeList != null && DoorNodeList.Count > 0)
            {
                // Each door node becomes one DoorInfoRecord, in the same order as DoorNodeList.
                DoorNodeList.ForEach(c =>
                {
                    var re = DoorInfoRecord.Create(c);
                    DoorInfoList.Add(re);
                });
            }
        }

        private void CheckBox_Loaded1(object sender, RoutedEventArgs e)
        {
            DevChkBox = sender as CheckBox;
        }

        private void CheckBox_Loaded2(object sender, RoutedEventArgs e)
        {
            CardChkBox = sender as CheckBox;
        }

        /// <summary>
        /// Header ticked: every door row is checked.
        /// </summary>
        private void chk_Device_Checked(object sender, RoutedEventArgs e)
        {
            DoorInfoList.ToList().ForEach(c => c.IsChecked = true);
        }

        private void chk_Device_UnChecked(object sender, RoutedEventArgs e)
        {
            DoorInfoList.ToList().ForEach(c => c.IsChecked = false);
        }

        /// <summary>
        /// Syncs the device header from the rows. For example, with 3 doors, 3 checked sets the
        /// header and 0 checked clears it. With 2 checked the header is left as it was, because
        /// neither branch matches a partial selection.
        /// </summary>
        private void chk_Device_Checked2(object sender, RoutedEventArgs e)
        {
            if (DevChkBox != null)
            {
                if (DoorInfoList.ToList().Where(c => c.IsChecked).Count() == DoorInfoList.Count)
                {
                    DevChkBox.IsChecked = true;
                }
                else
                {
                    if (DoorInfoList.ToList().Where(c => c.IsChecked).Count() == 0)
                    {
                        DevChkBox.IsChecked = false;
                    }
                }
            }
        }


        private void chk_Card_Checked(object sender, RoutedEventArgs e)
        {
            PersonnelNodeList.ToList().ForEach(c => c.IsChecked = true);
        }

        private void chk_Card_UnChecked(object sender, RoutedEventArgs e)
        {
            PersonnelNodeList.ToList().ForEach(c => c.IsChecked = false);
        }

        /// <summary>
        /// Same header sync as for doors, applied to the personnel rows and the card header check
        /// box.
        /// </summary>
        private void chk_Card_Checked2(object sender, RoutedEventArgs e)
        {
            if (CardChkBox != null)
            {
                if (PersonnelNodeList.ToList().Where(c => c.IsChecked).Count() == PersonnelNodeList.Count)
                {
                    CardChkBox.IsChecked = true;
                }
                else
                {
                    if (PersonnelNodeList.ToList().Where(c => c.IsChecked).Count() == 0)
                    {
                        CardChkBox.IsChecked = false;
                    }
                }
            }
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            BindingProcess();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closes without touching any door.
            DialogResult = DialogResultEx.Cancel;
        }

        /// <summary>
        /// Validates the selection, updates the doors in memory, then sends them to their devices
        /// in sequence.
        /// </summary>
        private void BindingProcess()
        {
            // Set before any work so the window can show a busy state; both branches below reset
            // it.
            IsInProcessOfLoading = true;
            var tmpPerList = PersonnelNodeList.ToList().FindAll(c => c.IsChecked);
            var selDoorList = DoorInfoList.ToList().FindAll(c => c.IsChecked);
            // Binding needs at least one checked person and at least one checked door; otherwise
            // the else branch explains this and closes with Cancel.
            if (tmpPerList != null && tmpPerList.Count > 0 && selDoorList != null && selDoorList.Count > 0)
            {
                List<BaseObject> doorList = new List<BaseObject>();
                selDoorList.ForEach(c =>
                {
                    // Each selected row is resolved back to its tree node by DoorGuid. Rows whose
                    // node is not found are neither updated nor sent.
                    BaseViewNode node = DeviceTreeHelper.Single.GetNode(c.DoorGuid);
                    if (node != null)
                    {
                        doorList.Add(node.ObjectInfo);
                        Door tmpDoor = node.ObjectInfo as Door;
                        tmpPerList.ForEach(d =>
                        {
                            // Each checked person's ID is added to this door's attendance
                            // personnel list before anything is sent, so the command for the door
                            // carries the new list.
                            tmpDoor.AttendancePersonnelList.Add(d.Identity.ID);
                        });
                    }
                });
                
                // AsynForeachList receives one step per door plus a final delegate. Each step
                // sends the door with Cmd0x0005 and passes control on only from inside the
                // command's callback, so doors are handled one after another.
                CommFunction.AsynForeachList(doorList, new Action<BaseObject, Action>((door, nextAction) =>
                { 
                   YKTCmdHelper.Cmd0x0005(delegate(BaseObject newDoor, YKTResultCode resultCode)
                    {
                        if (resultCode.IsError())
                        {
                            Log.WriteLog(string.Format("执行绑定考勤人员到设备时失败 门标识：{0} 原因：{1}", newDoor.Identity, LanguageManager.GetString(resultCode)), LogLevel.Error);
                        }

                        // nextAction runs whether or not the command failed, so an error on one
                        // door is logged and the remaining doors are still sent.
                        nextAction.Invoke();
                    }, door);

                }), delegate()
                {
                    // Final delegate: clears the busy flag and reports completion. The dialog
                    // result becomes OK only after the message box is dismissed.
                    IsInProcessOfLoading = false;
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1046), delegate(DialogResultEx dialogResult)
                    {
                        DialogResult = DialogResultEx.OK;
                    });
                });
            }
            else
            {
                // No valid selection: clear the busy flag, show the localized hint, and close with
                // Cancel when the message is dismissed.
                IsInProcessOfLoading = false;
                string str = LanguageManager.GetString(CommKey.Comm_Key1047);
                MessageBoxEx.ShowDialog(str, delegate(DialogResultEx dialogResult)
                {
                    DialogResult = DialogResultEx.Cancel;
                });
            }
        }
    }
}
