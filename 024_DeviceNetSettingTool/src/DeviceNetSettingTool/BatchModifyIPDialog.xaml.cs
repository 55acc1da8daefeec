/*
 * Code-behind for the batch IP change popup window; the constructor only loads its XAML-defined
 * layout.
 */
using System.Windows;
using System.Windows.Controls;
using Selnetix.CustomControl;

namespace DeviceNetSettingTool
{
    /// <summary>
    /// 批量修改IP
    /// </summary>
    public partial class BatchModifyIPDialog : BasePopupWindowV2
    {
        public BatchModifyIPDialog()
        {
            InitializeComponent();
        }
    }
}
