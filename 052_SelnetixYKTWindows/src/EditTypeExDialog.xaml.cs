/*
 * A WPF dialog that adds a new area category or renames an existing one, chosen by the
 * BusinessType passed to the constructor. The constructor fills the dependency properties that the
 * window binds to, and in edit mode it keeps the caller's TypeEx in CurrentTypeEx. On OK, the Add
 * path sends a new TypeEx through Cmd0x002A and the Modify path sends the edited CurrentTypeEx
 * through Cmd0x002B. DialogResult is set to OK only in the command callback when the result code
 * is not an error; otherwise an error message is shown and the dialog stays open.
 */
using System.Collections.ObjectModel;
using System.Windows;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// 区域类别窗口
    /// </summary>
    public partial class EditTypeExDialog
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="type">业务类型</param>
        /// <param name="typeEx">区域类别信息</param>
        public EditTypeExDialog(BusinessType type, TypeEx typeEx = null)
        {
            InitializeComponent();

            // OnProcessOKClick switches on this value; a value other than Add or Modify makes OK
            // do nothing.
            base.BusinessType = type;
            if (BusinessType == BusinessType.Modify)
            {
                // Modify mode requires a non-null typeEx, because the next line reads its Name.
                CurrentTypeEx = typeEx;
                TypeName = CurrentTypeEx.Name;
                // Modify sends CurrentTypeEx with its existing Type, so in edit mode only the name
                // changes.
                TypeEnabled = false;
            }
            // Filled after the edit-mode setup; SelectedType stays at its default of ExType.Job
            // in both modes unless the user picks another entry.
            TypeList = CommHelper.Fill<ExType>();
        }

        #region 公共属性
        /// <summary>
        /// 区域类别信息
        /// </summary>
        public TypeEx CurrentTypeEx { get; private set; }

        /// <summary>
        /// 类别名称
        /// </summary>
        public string TypeName
        {
            get { return (string)GetValue(TypeNameProperty); }
            set { SetValue(TypeNameProperty, value); }
        }
        /// <summary>
        /// 类别名称属性
        /// </summary>
        public static readonly DependencyProperty TypeNameProperty =
            DependencyProperty.Register("TypeName", typeof(string), typeof(EditTypeExDialog), new PropertyMetadata(string.Empty));

        /// <summary>
        /// 类别列表
        /// </summary>
        public ObservableCollection<System.Collections.Generic.KeyValuePair<ExType, string>> TypeList
        {
            // Null until the constructor assigns it, since the registered default is null.
            get { return (ObservableCollection<System.Collections.Generic.KeyValuePair<ExType, string>>)GetValue(TypeListProperty); }
            set { SetValue(TypeListProperty, value); }
        }
        /// <summary>
        /// 类别列表属性
        /// </summary>
        public static readonly DependencyProperty TypeListProperty =
            DependencyProperty.Register("TypeList", typeof(ObservableCollection<System.Collections.Generic.KeyValuePair<ExType, string>>), typeof(EditTypeExDialog), new PropertyMetadata(null));

        /// <summary>
        /// 选择的类型
        /// </summary>
        public ExType SelectedType
        {
            get { return (ExType)GetValue(SelectedTypeProperty); }
            set { SetValue(SelectedTypeProperty, value); }
        }
        /// <summary>
        /// 选择类型属性
        /// </summary>
        public static readonly DependencyProperty SelectedTypeProperty =
            DependencyProperty.Register("SelectedType", typeof(ExType), typeof(EditTypeExDialog), new PropertyMetadata(ExType.Job));

        /// <summary>
        /// 类型是否可用
        /// </summary>
        public bool TypeEnabled
        {
            get { return (bool)GetValue(TypeEnabledProperty); }
            set { SetValue(TypeEnabledProperty, value); }
        }
        /// <summary>
        /// 类型是否可用属性
        /// </summary>
        public static readonly DependencyProperty TypeEnabledProperty =
            DependencyProperty.Register("TypeEnabled", typeof(bool), typeof(EditTypeExDialog), new PropertyMetadata(true));
        #endregion

        /// <summary>
        /// 确定点击
        /// </summary>
        /// <param name="sender">源对象</param>
        /// <param name="e">路由参数</param>
        protected override void OnProcessOKClick(object sender, RoutedEventArgs e)
        {
            switch (BusinessType)
            {
                case BusinessType.Add:
                    // TypeName is sent as typed; the empty-string default is not checked before
                    // the command is sent.
                    YKTCmdHelper.Cmd0x002A(new TypeEx { Name = TypeName, Type = SelectedType }, (ret) =>
                    {
                        if (YKTResultCodeHelper.IsError(ret))
                        {
                            // The localized result-code text fills the format placeholder of the
                            // add-failure message, and returning leaves DialogResult unset.
                            MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1925), LanguageManager.GetString(ret))); return;
                        }
                        this.DialogResult = DialogResultEx.OK;
                    });
                    break;
                case BusinessType.Modify:
                    // In edit mode the new name is written into the caller's TypeEx before the
                    // command runs; the previous name is put back if the server reports an error.
                    var previousName = CurrentTypeEx.Name;
                    CurrentTypeEx.Name = TypeName;
                    // The same TypeEx object the caller passed in is sent, so after success the
                    // caller's instance already holds the new name.
                    YKTCmdHelper.Cmd0x002B(CurrentTypeEx, (ret) =>
                    {
                        if (YKTResultCodeHelper.IsError(ret))
                        {
                            CurrentTypeEx.Name = previousName;
                            MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1926), LanguageManager.GetString(ret))); return;
                        }
                        // Setting DialogResult here, inside the callback, means the dialog closes
                        // only after the server's reply.
                        this.DialogResult = DialogResultEx.OK;
                    });
                    break;
            }
        }
    }
}
