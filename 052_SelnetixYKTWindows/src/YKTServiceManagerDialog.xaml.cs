/*
 * A popup window whose code only loads its XAML layout in the constructor and adds no logic of its
 * own.
 */
using System.Windows;
using System.Windows.Controls;
using Selnetix.CustomControl;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// YKTServiceManagerDialog.xaml 的交互逻辑
    /// </summary>
    public partial class YKTServiceManagerDialog : BasePopupWindow
    {
        public YKTServiceManagerDialog()
        {
            this.InitializeComponent();
        }
    }
}
