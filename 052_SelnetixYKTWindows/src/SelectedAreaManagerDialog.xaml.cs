/*
 * Collects a name and a set of doors for a new area, and the dialog's result signals success.
 * Doors are picked through SelectedTreeNodeDialog from the context menu, and any door in
 * AlreadyList, the caller's set of doors already in areas, is dropped silently. Removing rows
 * changes only the local RecordList; nothing is sent until OK. OnOKClick validates the input,
 * sends an AreaManagerObject to Cmd0x0026, and sets DialogResult to OK only when the result code
 * is OK, which lets the caller reload its list.
 */
using Selnetix.CustomControl;
using Selnetix.Comm;
using Selnetix.Config;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Windows;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Xml.Serialization;
using System.Collections.ObjectModel;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// SelectedAreaManagerDialog.xaml 的交互逻辑
    /// </summary>
    public partial class SelectedAreaManagerDialog : Selnetix.CustomControl.BasePopupWindowV2
    {
        /// <summary>
        /// <para>Stores the value for the <see cref="AreaNameProperty"/> dependency property.</para>
        /// </summary>
        public static readonly DependencyProperty AreaNameProperty = DependencyProperty.Register(
            "AreaName", typeof(string), typeof(SelectedAreaManagerDialog), new PropertyMetadata(string.Empty));

        /// <summary>
        /// <para>Stores the value for the <see cref="RecordListProperty"/> dependency property.</para>
        /// </summary>
        public static readonly DependencyProperty RecordListProperty = DependencyProperty.Register(
            "RecordList", typeof(ObservableCollection<AreaDeviceChildRecord>), typeof(SelectedAreaManagerDialog),
            new PropertyMetadata(null));

        public SelectedAreaManagerDialog(HashSet<IdentityGUID> alreadyList)
        {
            this.InitializeComponent();
            AlreadyList = alreadyList;
            // RecordList starts empty rather than null, so the add handler and OnOKClick can read
            // it at once.
            RecordList = new ObservableCollection<AreaDeviceChildRecord>();
        }

        #region 属性
        /// <summary>
        /// 是否是互锁
        /// </summary>
        public bool IsInterlocking { get; set; }

        /// <summary>
        /// 已添加到区域的门列表
        /// </summary>
        public HashSet<IdentityGUID> AlreadyList { get; private set; }

        /// <summary>
        /// <para>Gets or sets the DependencyProperty value.For a description of this property, see the dependency property definition.</para>
        /// <para>Stores the value for the <see cref="AreaNameProperty"/> dependency property.</para>
        /// </summary>
        public string AreaName
        {
            get { return (string)GetValue(AreaNameProperty); }
            set { SetValue(AreaNameProperty, value); }
        }

        /// <summary>
        /// <para>Gets or sets the DependencyProperty value.For a description of this property, see the dependency property definition.</para>
        /// <para>Stores the value for the <see cref="RecordListProperty"/> dependency property.</para>
        /// </summary>
        public ObservableCollection<AreaDeviceChildRecord> RecordList
        {
            get { return (ObservableCollection<AreaDeviceChildRecord>)GetValue(RecordListProperty); }
            set { SetValue(RecordListProperty, value); }
        }
        #endregion 属性

        /// <summary>
        /// 右键菜单功能
        /// </summary>
        private void fqh_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            BaseNotifyPropertyChanged item = fqhGrid.GetRow(sender, e.GetPosition(sender as ItemsControl));
            ContextMenu contextMenu = null;
            contextMenu = new ContextMenu();
            MenuItem m0 = null;
            List<AreaDeviceChildRecord> recordList = new List<AreaDeviceChildRecord>();

            //添加
            m0 = new MenuItem();
            m0.Header = LanguageManager.GetString(CommKey.Comm_Key62);//添加
            m0.Click += (o, ex) =>
            {
                // The tree dialog receives the identities of the doors already listed in this
                // dialog.
                List<IdentityGUID> doorList = RecordList.Select(c => c.DoorNode.Identity).ToList();
                SelectedTreeNodeDialog dialog = new SelectedTreeNodeDialog(SelectedTreeType.Device, SelectedMode.Multi, doorList);
                dialog.ShowDialog(dialogResultArgs =>
                {
                    if (dialogResultArgs.DialogResult == DialogResultEx.OK)
                    {
                        if (dialog.SelectedTreeNodeList != null && dialog.SelectedTreeNodeList.Count > 0)
                        {
                            foreach (var recordItem in dialog.SelectedTreeNodeList)
                            {
                                // Doors already held by any area are skipped without a message.
                                if (!AlreadyList.Contains(recordItem.Node.Identity))
                                {
                                    AreaDeviceChildRecord record = new AreaDeviceChildRecord(recordItem.Node);
                                    RecordList.Add(record);
                                }
                            }
                        }
                    }
                });
            };
            contextMenu.Items.Add(m0);

            //删除
            if (item != null)
            {
                // Same selection rule as in AreaManagerDialog: the clicked row alone when it is
                // the only selection or lies outside it, otherwise every selected row.
                if (fqhGrid.SelectedItems.Count == 1 || !fqhGrid.SelectedItems.Contains(item))
                {
                    recordList.Add(item as AreaDeviceChildRecord);
                }
                else
                {
                    foreach (AreaDeviceChildRecord record in fqhGrid.SelectedItems)
                    {
                        recordList.Add(record);
                    }
                }

                if (recordList.Count >= 1)
                {
                    m0 = new MenuItem();
                    m0.Header = LanguageManager.GetString(CommKey.Comm_Key455);//删除
                    m0.Click += (o, ex) =>
                    {
                        // Removal is local only; no command is sent.
                        recordList.ForEach(c => { RecordList.Remove(c); });
                    };
                    contextMenu.Items.Add(m0);
                }
            }
            fqhGrid.ContextMenu = contextMenu;
        }

        protected override void OnOKClick(object sender, RoutedEventArgs e)
        {
            // The name is checked before the device list. Each failed check shows a message and
            // returns, so the dialog stays open and its input is kept.
            if (string.IsNullOrWhiteSpace(AreaName))
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1934)); return;  //名称不能为空
            }

            if (RecordList == null || RecordList.Count == 0)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1935)); return;  //请选择设备
            }

            List<IdentityGUID> doorList = RecordList.ToList().Select(c => c.DoorNode.Identity).ToList();
            AreaManagerObject obj = new AreaManagerObject();
            obj.Name = AreaName;
            // Building a HashSet merges duplicate identities, so a door listed twice is sent once.
            obj.DoorList = new HashSet<IdentityGUID>(doorList);

            // base.OnOKClick is not called. DialogResult is set only inside this callback on
            // success; on failure a message joins the prefix with the result code's text and the
            // dialog stays open for edits.
            YKTCmdHelper.Cmd0x0026(obj, resultCode =>
            {
                if (YKTResultCodeHelper.IsOK(resultCode))
                {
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
