/*
 * User control whose code only loads its XAML layout; it holds no state or logic.
 */
using System.Windows.Controls;

namespace Selnetix.YKT.Windows.Dialog
{
    /// <summary>
    /// DeleteAuthorizeDialog.xaml 的交互逻辑
    /// </summary>
    public partial class DeleteAuthorizeDialog : UserControl
    {
        public DeleteAuthorizeDialog()
        {
            InitializeComponent();
        }
    }
}
