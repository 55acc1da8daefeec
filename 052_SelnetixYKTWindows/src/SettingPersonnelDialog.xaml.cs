/*
 * A settings popup that holds three integer counts, FieldCount, InCount and OutCount. Each is a
 * dependency property that defaults to 0. This class never assigns them itself. Confirming the
 * dialog only sets DialogResultEx.OK as the result.
 */
using System.Windows;
using Selnetix.CustomControl;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// SettingPersonnelDialog.xaml 的交互逻辑
    /// </summary>
    public partial class SettingPersonnelDialog : BasePopupWindowV2
    {
        public SettingPersonnelDialog()
        {
            InitializeComponent();
        }

        #region DependencyProperty
        /// <summary>
        /// Like the other two counts, this property starts at 0 and changes only through its setter
        /// or the dependency property system.
        /// </summary>
        public static readonly DependencyProperty FieldCountProperty =
            DependencyProperty.Register("FieldCount", typeof(int), typeof(SettingPersonnelDialog), new PropertyMetadata(0));
        public int FieldCount
        {
            get { return (int)GetValue(FieldCountProperty); }
            set { SetValue(FieldCountProperty, value); }
        }

        public static readonly DependencyProperty InCountProperty =
            DependencyProperty.Register("InCount", typeof(int), typeof(SettingPersonnelDialog), new PropertyMetadata(0));
        public int InCount
        {
            get { return (int)GetValue(InCountProperty); }
            set { SetValue(InCountProperty, value); }
        }

        public static readonly DependencyProperty OutCountProperty =
            DependencyProperty.Register("OutCount", typeof(int), typeof(SettingPersonnelDialog), new PropertyMetadata(0));
        public int OutCount
        {
            get { return (int)GetValue(OutCountProperty); }
            set { SetValue(OutCountProperty, value); }
        }
        #endregion

        /// <summary>
        /// The base OnOKClick is not called, and the counts are not checked; the override only
        /// records DialogResultEx.OK as the result.
        /// </summary>
        protected override void OnOKClick(object sender, RoutedEventArgs e)
        {
            DialogResult = DialogResultEx.OK;
        }
    }
}
