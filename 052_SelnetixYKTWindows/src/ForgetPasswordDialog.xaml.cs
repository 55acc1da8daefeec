/*
 * A popup window holding five string dependency properties for the view to bind to: OperatorName,
 * PwdQuestion, PwdAnswer, Password and AffirmPassword. Each defaults to an empty string, so a
 * binding never starts from null. The constructor keeps the given name in CurrentName and hooks
 * Loaded. The Loaded handler removes itself, so its body runs for the first Loaded event only.
 */
using Selnetix.CustomControl;
using System.Windows;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// 忘记密码Dialog
    /// </summary>
    public partial class ForgetPasswordDialog : BasePopupWindowV2
    {
        /// <summary>
        /// name is kept only in CurrentName; none of the bound properties is filled from it here.
        /// </summary>
        public ForgetPasswordDialog(string name)
        {
            InitializeComponent();
            // CurrentName is a plain auto-property whose setter raises no change notification, so
            // a binding will not see later assignments.
            CurrentName = name;
            // Subscribed after InitializeComponent, so the handler is attached before the window
            // can be shown.
            this.Loaded += new RoutedEventHandler(ForgetPasswordDialog_Loaded);
        }

        public string CurrentName { get; set; }

        /// <summary>
        /// 操作员名称
        /// </summary>
        public static readonly DependencyProperty OperatorNameProperty = DependencyProperty.Register("OperatorName", typeof(string), typeof(ForgetPasswordDialog), new PropertyMetadata(string.Empty));
        /// <summary>
        /// 问题查询依赖属性
        /// </summary>
        public static readonly DependencyProperty PwdQuestionProperty = DependencyProperty.Register("PwdQuestion", typeof(string), typeof(ForgetPasswordDialog), new PropertyMetadata(string.Empty));
        /// <summary>
        /// 答案依赖属性
        /// </summary>
        public static readonly DependencyProperty PwdAnswerProperty = DependencyProperty.Register("PwdAnswer", typeof(string), typeof(ForgetPasswordDialog), new PropertyMetadata(string.Empty));
        /// <summary>
        /// 密码依赖属性
        /// </summary>
        public static readonly DependencyProperty PasswordProperty = DependencyProperty.Register("Password", typeof(string), typeof(ForgetPasswordDialog), new PropertyMetadata(string.Empty));
        /// <summary>
        /// 确认密码依赖属性
        /// </summary>
        public static readonly DependencyProperty AffirmPasswordProperty = DependencyProperty.Register("AffirmPassword", typeof(string), typeof(ForgetPasswordDialog), new PropertyMetadata(string.Empty));

        /// <summary>
        /// 操作员名称
        /// </summary>
        public string OperatorName
        {
            get
            {
                return (string)GetValue(OperatorNameProperty);
            }
            set
            {
                SetValue(OperatorNameProperty, value);
            }
        }
        /// <summary>
        /// 问题查询
        /// </summary>
        public string PwdQuestion
        {
            get
            {
                return (string)GetValue(PwdQuestionProperty);
            }
            set
            {
                SetValue(PwdQuestionProperty, value);
            }
        }
        /// <summary>
        /// 答案
        /// </summary>
        public string PwdAnswer
        {
            get
            {
                return (string)GetValue(PwdAnswerProperty);
            }
            set
            {
                SetValue(PwdAnswerProperty, value);
            }
        }
        /// <summary>
        /// 密码
        /// </summary>
        public string Password
        {
            get
            {
                return (string)GetValue(PasswordProperty);
            }
            set
            {
                SetValue(PasswordProperty, value);
            }
        }
        /// <summary>
        /// 确认密码
        /// </summary>
        public string AffirmPassword
        {
            get
            {
                return (string)GetValue(AffirmPasswordProperty);
            }
            set
            {
                SetValue(AffirmPasswordProperty, value);
            }
        }

        void ForgetPasswordDialog_Loaded(object sender, RoutedEventArgs e)
        {
            // Removing the handler inside itself means it runs once, even though WPF raises Loaded
            // again whenever the element is re-attached to a visual tree.
            this.Loaded -= ForgetPasswordDialog_Loaded;
        }

        /// <summary>
        /// OKButton
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void OnOKClick(object sender, RoutedEventArgs e)
        {
            
        }
    }
}
