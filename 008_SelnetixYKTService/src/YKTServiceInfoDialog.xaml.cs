/*
 * Popup built on BasePopupWindow; its layout is loaded by InitializeComponent in the constructor,
 * and its cancel button closes the window through btnCancel_Click.
 */
using System.Windows;
using System.Windows.Controls;
using Selnetix.CustomControl;

namespace Selnetix.YKT.Service
{
    /// <summary>
    /// YKTServiceInfoDialog.xaml 的交互逻辑
    /// </summary>
    public partial class YKTServiceInfoDialog : BasePopupWindow
    {
        public YKTServiceInfoDialog()
        {
            InitializeComponent();
        }

        private void btnRegister_Click(object sender, RoutedEventArgs e)
        {

        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
