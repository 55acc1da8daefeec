/*
 * Shows the device list in a search grid beside the shared device tree and links the two by drag
 * and drop. The tree is taken from the tree manager's singleton when the control is built. Once
 * the grid loads, a drag-drop handler is created between the grid and that tree. Init refreshes
 * the grid's search results, and Exit does nothing.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Selnetix.Language;

using Selnetix.YKT.Windows;
using Selnetix.CustomControl;
using Selnetix.Controls;
using Selnetix.DataStructure;
using Selnetix.Config;
using Selnetix.FC8800.Protocol;
using LEDComm;
using Selnetix.FC8800.Struct;
using System.Windows.Forms.Integration;
using Selnetix.F370_390.SDK;
using Selnetix.Search;
using Selnetix.Comm;
using System.Xml.Serialization;

namespace Selnetix.MJDeviceManager
{
    /// <summary>
    /// DeviceClientControl.xaml 的交互逻辑
    /// </summary>
    public partial class DeviceClientControl : UserControl, IBindingControl
    {
        public DeviceClientControl()
        {
            InitializeComponent();
            TreeCtr = DeviceTreeManager.Single.DeviceTreeCtr;
        }

        public Selnetix.Controls.TreeControl TreeCtr { get; set; }

        public BaseDataGrid DataGrid { get { return SearchDataGrid.CurrentDataGrid; } }

        /// <summary>
        /// Runs on the grid's Loaded event, so the drag-drop handler is created only after the grid
        /// exists; each further Loaded event creates another handler.
        /// </summary>
        private void dataGrid_Loaded(object sender, RoutedEventArgs e)
        {
            InitDeviceDragDropInstance();
        }

        #region IBindingControl 成员

        public ObjectType TreeType { get { return ObjectType.Device; } }

        public void Init()
        {
            SearchDataGrid.OnFreshenClick();
        }

        public void Exit()
        { }

        #endregion

        #region 局部方法
        
        private void InitDeviceDragDropInstance()
        {
            // The new handler is not kept in a field; it receives the current grid, the tree's
            // inner tree and the "path_device" string.
            new DeviceClientDragDropHanlder(SearchDataGrid.CurrentDataGrid, TreeCtr.Tree, "path_device");
        }

        #endregion

    }
}
