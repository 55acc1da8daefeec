/*
 * A user control that lists searched IP devices in a paging data grid linked to the shared device
 * tree. When the inner grid loads, a drag-drop handler is created between it and the tree; Init
 * refreshes the search list. A right-click collects the rows it applies to and sets a new context
 * menu, and a double-click looks up the row's model in DeviceConfig and opens a TCP-parameter
 * dialog chosen by the device's type.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Selnetix.CustomControl;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Windows;
using Selnetix.Comm;
using Selnetix.Config;
using Selnetix.DataStructure;
using Selnetix.Search;
using Selnetix.Controls;
using Selnetix.LK.DeviceManager;

namespace Selnetix.MJDeviceManager
{
    /// <summary>
    /// 搜索IP设备界面
    /// </summary>
    public partial class SearchDeviceControl : UserControl, IBindingControl
    {
     
        /// <summary>
        /// 初始化界面并获取设备树控件
        /// </summary>
        public SearchDeviceControl()
	{
	    InitializeComponent();

            // The tree control comes from the DeviceTreeManager singleton at construction, before
            // the drag-drop handler needs it.
            this.TreeCtr = DeviceTreeManager.Single.DeviceTreeCtr;
	}

        /// <summary>
        /// 设备树控件
        /// </summary>
        public Selnetix.Controls.TreeControl TreeCtr { get; set; }

        /// <summary>
        /// 搜索设备界面的DataGrid控件
        /// </summary>
        public BaseDataGrid DataGrid
        {
            // Resolved again on every read, so it always returns the inner grid of the current
            // page.
            get { return (this.SearchDataGrid as BasePagingDataGrid).CurrentDataGrid; }
        }

	#region DataGrid数据源事件
        /// <summary>
        /// DataGrid加载完成
        /// </summary>
        private void dataGrid_Loaded(object sender, RoutedEventArgs e)
        {
            //注册拖动操作
            this.InitDeviceDragDropInstance();
        }

        /// <summary>
        /// 右键菜单
        /// </summary>
        private void search_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            //弹出右键菜单
            var clickRow = DataGrid.GetRow(sender, e.GetPosition((ItemsControl)sender));
            ContextMenu cmenu = null;
            cmenu = new ContextMenu();

            //保存选中的行，用于点击菜单时的事件处理
            List<BLControllerParams> searchResultList = new List<BLControllerParams>();
            if (clickRow != null)
            {
                // Selection rule: with one selected row, or a click on a row outside the
                // selection, only the clicked row is used; otherwise every selected
                // BLControllerParams is taken. Example: three rows selected and one of them
                // right-clicked gives all three; right-clicking an unselected row gives just that
                // row.
                if (DataGrid.SelectedItems.Count == 1 || !DataGrid.SelectedItems.Contains(clickRow))
                {
                    if (clickRow is BLControllerParams)
                    {
                        searchResultList.Add(clickRow as BLControllerParams);
                    }
                }
                else
                {
                    foreach (var item in DataGrid.SelectedItems)
                    {
                        if (item is BLControllerParams)
                        {
                            searchResultList.Add(item as BLControllerParams);
                        }
                    }
                }

            }

            // A new menu replaces the grid's previous one on every right-click.
            this.SearchDataGrid.ContextMenu = cmenu;
        }
	#endregion

	#region IBindingControl Members
        /// <summary>
        /// 设备类型
        /// </summary>
        public Selnetix.DataStructure.ObjectType TreeType
        {
            get { return Selnetix.DataStructure.ObjectType.SearchDev; }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void Init()
        {
            //刷新搜索列表
            (this.SearchDataGrid as BasePagingDataGrid).OnFreshenClick();
        }

        /// <summary>
        /// 退出
        /// </summary>
        public void Exit()
        {

        }
	#endregion

        #region Private Method
        /// <summary>
        /// 初始化Drag/Drop实例
        /// </summary>
        private void InitDeviceDragDropInstance()
        {
            // Runs on each dataGrid_Loaded, and the handler is constructed without keeping a
            // reference to it here.
            new SearchDeviceDragDropHanlder(((BasePagingDataGrid)this.SearchDataGrid).CurrentDataGrid, this.TreeCtr.Tree, "path_device");
        }
        #endregion

        // 鼠标双击控制器打开编辑TCP连接界面
        private void SearchDataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Rows that are not BaseControllerParams are ignored.
            if (this.DataGrid.SelectedItem != null && this.DataGrid.SelectedItem is BaseControllerParams)
            {
                BaseControllerParams ctrl = this.DataGrid.SelectedItem as BaseControllerParams;
                DeviceStruct devStruct;
                // The row's Model is the lookup key; a model missing from DeviceInfoDic opens no
                // dialog.
                if (DeviceConfig.Single.DeviceInfoDic.TryGetValue(ctrl.Model, out devStruct))
                {
                    // 大开设备
                    if (BaseObject.IsSubclassOf((ObjectType)devStruct.TypeID, ObjectType.BHCommDevice) || BaseObject.IsSubclassOf((ObjectType)devStruct.TypeID, ObjectType.BHCommDevice))
                    {
                        // This dialog receives the row as BLControllerParams, while the DK dialog
                        // below takes the base type.
                        EditTcpParamsDialog dialog = new EditTcpParamsDialog(ctrl as BLControllerParams);
                        dialog.ShowDialog(null);
                    }
                    else if (BaseObject.IsSubclassOf((ObjectType)devStruct.TypeID, ObjectType.DK402) || BaseObject.IsSubclassOf((ObjectType)devStruct.TypeID, ObjectType.DK808))
                    {
                        // Reached for DK402 or DK808 types and their subclasses; ShowDialog is
                        // passed no callback.
                        EditDKTcpParamsDialog dialog = new EditDKTcpParamsDialog(ctrl);
                        dialog.ShowDialog(null);
                    }
                }
            }
        }
    }
}
