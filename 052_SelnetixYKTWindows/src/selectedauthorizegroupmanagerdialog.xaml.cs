/*
 * Lets the user name an authorization group, build its list of doors and submit it with
 * YKTCmdHelper.Cmd0x0030. RecordList is created empty in the constructor and is edited through a
 * context menu that is rebuilt on every right-button press over the grid. One menu item adds doors
 * picked in a multi-select device tree dialog; the other removes either the clicked row or the
 * whole selection. OnOKClick checks that the name is not blank and the list not empty, then turns
 * the records into a set of door identities. It sets an OK dialog result only when the command
 * reports success.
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
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// SelectedAuthorizeGroupManagerDialog.xaml 的交互逻辑
    /// </summary>
    public partial class SelectedAuthorizeGroupManagerDialog : BasePopupWindowV2
    {
        /// <summary>
        /// 授权权组的属性
        /// </summary>
        public static readonly DependencyProperty AuthorizeGroupNameProperty =
            DependencyProperty.Register("AuthorizeGroupName", typeof(string), typeof(SelectedAuthorizeGroupManagerDialog), new PropertyMetadata(string.Empty));

        /// <summary>
        /// 授权列表的属性
        /// </summary>
        public static readonly DependencyProperty RecordListProperty =
            DependencyProperty.Register("RecordList", typeof(ObservableCollection<AreaDeviceChildRecord>), typeof(SelectedAuthorizeGroupManagerDialog), new PropertyMetadata(null));

        public SelectedAuthorizeGroupManagerDialog()
        {
            InitializeComponent();
            // The list is created here, so the add and remove menu actions can use RecordList
            // without a null check.
            RecordList = new ObservableCollection<AreaDeviceChildRecord>();
        }

        /// <summary>
        /// 是否使用联锁权组
        /// </summary>
        public bool IsInterlocking { get; set; }

        /// <summary>
        /// 授权权组字符串
        /// </summary>
        public string AuthorizeGroupName
        {
            get { return (string)GetValue(AuthorizeGroupNameProperty); }
            set { SetValue(AuthorizeGroupNameProperty, value); }
        }

        /// <summary>
        /// 授权列表
        /// </summary>
        public ObservableCollection<AreaDeviceChildRecord> RecordList
        {
            get { return (ObservableCollection<AreaDeviceChildRecord>)GetValue(RecordListProperty); }
            set { SetValue(RecordListProperty, value); }
        }

        private void fqh_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Finds the grid row under the pointer; a null row means the press was on empty space,
            // so only the add item is offered.
            BaseNotifyPropertyChanged curRow = fqhGrid.GetRow(sender, e.GetPosition(sender as DataGrid));
            ContextMenu contextMenu = null;
            contextMenu = new ContextMenu();
            MenuItem menuItem = null;
            List<AreaDeviceChildRecord> recordList = new List<AreaDeviceChildRecord>();

            menuItem = new MenuItem();
            menuItem.Header = Selnetix.Language.LanguageManager.GetString(CommKey.Comm_Key62);
            menuItem.Click += (o, ex) =>
               {
                   // The identities of doors already listed are passed to the tree dialog,
                   // together with the device tree type and multi-select mode.
                   List<IdentityGUID> idList = RecordList.Select(c => c.DoorNode.Identity).ToList();
                   SelectedTreeNodeDialog dialog = new SelectedTreeNodeDialog(SelectedTreeType.Device, SelectedMode.Multi, idList);
                   dialog.ShowDialog((dialogResultArgs) =>
                   {
                       if (dialogResultArgs.DialogResult == DialogResultEx.OK && dialog.SelectedTreeNodeList != null && dialog.SelectedTreeNodeList.Count > 0)
                       {
                           AreaDeviceChildRecord record = null;
                           foreach (var snr in dialog.SelectedTreeNodeList)
                           {
                               // Each chosen node becomes a new record appended to the list;
                               // nothing here compares it with existing entries, but OnOKClick's
                               // set merges repeated doors.
                               record = new AreaDeviceChildRecord(snr.Node);
                               RecordList.Add(record);
                           }
                       }
                   });
               };
            contextMenu.Items.Add(menuItem);

            if (curRow != null)
            {
                // Right-clicking inside a multi-row selection targets every selected row;
                // otherwise only the clicked row is targeted. For example, with rows A, B and C
                // selected, right-clicking B removes all three, while right-clicking an unselected
                // row D removes only D.
                if (fqhGrid.SelectedItems.Count == 1 || !fqhGrid.SelectedItems.Contains(curRow))
                {
                    recordList.Add(curRow as AreaDeviceChildRecord);
                }
                else
                {
                    // The selection is copied into recordList now, so the later removal never
                    // enumerates SelectedItems while RecordList, and with it the selection, is
                    // changing.
                    foreach (AreaDeviceChildRecord record in fqhGrid.SelectedItems)
                    {
                        recordList.Add(record);
                    }
                }
                if (recordList.Count >= 1)
                {
                    menuItem = new MenuItem();
                    menuItem.Header = LanguageManager.GetString(CommKey.Comm_Key455);
                    menuItem.Click += (o, ex) =>
                        {
                            recordList.ForEach(c => RecordList.Remove(c));
                        };
                    contextMenu.Items.Add(menuItem);
                }
            }

            // Assigning the fresh menu during the preview press lets the grid open a menu that
            // matches the row under the pointer.
            fqhGrid.ContextMenu = contextMenu;
        }

        protected override void OnOKClick(object sender, RoutedEventArgs e)
        {
            // Both checks show a localized message and return before any command is sent.
            if (string.IsNullOrWhiteSpace(AuthorizeGroupName))
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2285));
                return;
            }
            if (RecordList == null || RecordList.Count==0)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2284));
                return;
            }
            List<AreaDeviceChildRecord> allRecordList = RecordList.ToList();
            List<IdentityGUID> doorIdList = allRecordList.Select(c => c.DoorNode.Identity).ToList();

            //准备修改参数数据
            AuthorizeGroupManagerObject argObj = new AuthorizeGroupManagerObject();
            argObj.Name = AuthorizeGroupName;
            // The set merges repeated doors: records for doors X, X and Y send only X and Y.
            argObj.DoorList = new HashSet<IdentityGUID>(doorIdList);
            YKTCmdHelper.Cmd0x0030(argObj, (resultCode) =>
            {
                if (YKTResultCodeHelper.IsOK(resultCode))
                {
                    // The dialog result is set only inside the callback and only on success. On
                    // failure no result is set, and the message joins a fixed localized prefix
                    // with the localized text for the result code.
                    this.DialogResult = DialogResultEx.OK;
                }
                else
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1936) + LanguageManager.GetString(resultCode));
                }
            });
        }
    }
}
