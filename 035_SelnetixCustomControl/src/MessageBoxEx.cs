/*
 * Themed message box built on BasePopupWindow. The full static ShowDialog creates an instance and
 * sets its text, button set and type, the matching icon and localized title, and an optional
 * result callback, then shows it. The other ShowDialog overloads only fill in the defaults OK and
 * Hint and forward to that one. OnApplyTemplate wires the four template buttons to ProcessClose,
 * each with its own result, and OnClose reports Cancel the same way. ProcessClose stores the
 * result in DialogResult, then passes it to ResultAction when one is set.
 */
using Selnetix.Comm;
using Selnetix.Language;
using System;
using System.Text;
using System.Windows;

namespace Selnetix.CustomControl
{
    /// <summary>
    /// MessageBox 自定义样式
    /// </summary>
    [TemplatePart(Name = "PART_No", Type = typeof(PathButton))]
    [TemplatePart(Name = "PART_Yes", Type = typeof(PathButton))]
    [TemplatePart(Name = "PART_OK", Type = typeof(PathButton))]
    [TemplatePart(Name = "PART_Cancel", Type = typeof(PathButton))]
    public class MessageBoxEx : BasePopupWindow
    {
        /// <summary>
        /// Every message box starts at 450 by 240, whatever the length of its text.
        /// </summary>
        public MessageBoxEx()
            : base()
        {
            this.Width = 450;
            this.Height = 240;
        }
        #region 变量
        /// <summary>
        /// 消息类型 提示 帮助 警告 错误
        /// </summary>
        public static readonly DependencyProperty MsgTypeProperty =
                DependencyProperty.Register("MsgType", typeof(MessageBoxType), typeof(MessageBoxEx), new PropertyMetadata(MessageBoxType.Hint));

        /// <summary>
        /// 按钮类型 确认 取消 是 否
        /// </summary>
        public static readonly DependencyProperty MsgButtonsProperty =
                DependencyProperty.Register("MsgButtons", typeof(MessageBoxButtons), typeof(MessageBoxEx), new PropertyMetadata(MessageBoxButtons.OK));

        /// <summary>
        /// 提示图标
        /// </summary>
        public static readonly DependencyProperty TipIconProperty =
                DependencyProperty.Register("TipIcon", typeof(string), typeof(MessageBoxEx), new PropertyMetadata(string.Empty));

        /// <summary>
        /// 提示内容
        /// </summary>
        public static readonly DependencyProperty TipTextProperty =
                DependencyProperty.Register("TipText", typeof(string), typeof(MessageBoxEx), new PropertyMetadata(string.Empty));

        #endregion
        #region 快捷键
        /// <summary>
        /// Each accessor looks its part up by name through CommHelper.GetWidget on every read, so
        /// it depends on the template already being applied.
        /// </summary>
        protected PathButton OKButton
        {
            get { return CommHelper.GetWidget<PathButton>(this, "PART_OK"); }
        }
        protected PathButton CancelButton
        {
            get { return CommHelper.GetWidget<PathButton>(this, "PART_Cancel"); }
        }
        protected PathButton YesButton
        {
            get { return CommHelper.GetWidget<PathButton>(this, "PART_Yes"); }
        }
        protected PathButton NoButton
        {
            get { return CommHelper.GetWidget<PathButton>(this, "PART_No"); }
        }
        #endregion
        #region  Property
        /// <summary>
        /// Receives the chosen result after DialogResult is set, whether from a button click or
        /// from OnClose.
        /// </summary>
        public System.Action<DialogResultEx> ResultAction { get; set; }
        /// <summary>
        /// 消息类型 提示 帮助 警告 错误
        /// </summary>
        public MessageBoxType MsgType
        {
            get { return (MessageBoxType)this.GetValue(MsgTypeProperty); }
            set { this.SetValue(MsgTypeProperty, value); }
        }

        /// <summary>
        /// 按钮类型 确认 取消 是 否
        /// </summary>
        public MessageBoxButtons MsgButtons
        {
            get { return (MessageBoxButtons)this.GetValue(MsgButtonsProperty); }
            set { this.SetValue(MsgButtonsProperty, value); }
        }

        /// <summary>
        /// 提示图标
        /// </summary>
        private string TipIcon
        {
            // TipIcon and TipText are private, so outside code sets them only through the static
            // ShowDialog. TipIcon holds a resource name such as path_hint.
            get { return (string)this.GetValue(TipIconProperty); }
            set { this.SetValue(TipIconProperty, value); }
        }

        /// <summary>
        /// 提示内容
        /// </summary>
        private string TipText
        {
            get { return (string)this.GetValue(TipTextProperty); }
            set { this.SetValue(TipTextProperty, value); }
        }
        #endregion
        #region FunctionEvent
        private void ProcessClose(DialogResultEx m_DialogResultEx)
        {
            // The result is stored before the callback runs, so ResultAction sees the same value
            // as DialogResult.
            this.DialogResult = m_DialogResultEx;
            if (this.ResultAction != null)
                ResultAction(this.DialogResult);
        }
        #endregion
        #region 函数
        public override void OnApplyTemplate()
        {
            // All four buttons are subscribed with no null check, so the applied template must
            // contain every PART_ button, whichever MsgButtons value is chosen.
            OKButton.Click += (o, e) =>
            {
                ProcessClose(DialogResultEx.OK);
            };
            CancelButton.Click += (o, e) =>
            {
                ProcessClose(DialogResultEx.Cancel);
            };
            YesButton.Click += (o, e) =>
            {
                ProcessClose(DialogResultEx.Yes);
            };
            NoButton.Click += (o, e) =>
            {
                ProcessClose(DialogResultEx.NO);
            };
        }
        #endregion
        #region Override Method
        public override void OnClose()
        {
            // Closing through the base window's close path counts as Cancel.
            ProcessClose(DialogResultEx.Cancel);
        }
        /// <summary>
        /// 使用资源字典中的样式
        /// </summary>
        protected override void LoadStyle()
        {
            if (this != null)
            {
                // Replaces the style with the MessageBoxExStyle resource. Its template must supply
                // the PART_ buttons that OnApplyTemplate uses.
                this.Style = ResourceDictionaryManager.GetResource<Style>("MessageBoxExStyle");
            }
        }
        #endregion
        #region 静态方法
        /// <summary>
        /// 弹出提示窗口
        /// </summary>
        /// <param name="m_Key">资源文件Key</param>
        public static void ShowDialog(ComponentResourceKey m_Key)
        {
            string text = string.Empty;
            // A null key shows an empty message instead of calling LanguageManager.
            if (m_Key != null)
                text = LanguageManager.GetString(m_Key);
            ShowDialog(text);
        }
        /// <summary>
        /// 弹出提示窗口
        /// </summary>
        /// <param name="m_Key">资源文件Key</param>
        public static void ShowDialog(ComponentResourceKey m_Key, System.Action<DialogResultEx> resultAction)
        {
            string text = string.Empty;
            if (m_Key != null)
                text = LanguageManager.GetString(m_Key);
            ShowDialog(text, MessageBoxButtons.OK, MessageBoxType.Hint, resultAction);
        }

        /// <summary>
        /// 弹出提示窗口
        /// </summary>
        /// <param name="text">显示内容</param>
        public static void ShowDialog(string text)
        {
            // A call with only a string binds to this overload rather than the ones with optional
            // parameters, because C# prefers the candidate that needs no default arguments.
            ShowDialog(text, MessageBoxButtons.OK, MessageBoxType.Hint);
        }
        public static void ShowDialog(string text, System.Action<DialogResultEx> resultAction)
        {
            ShowDialog(text, MessageBoxButtons.OK, MessageBoxType.Hint, resultAction);
        }

        /// <summary>
        /// 弹出提示窗口
        /// </summary>
        /// <param name="text">显示内容</param>
        /// <param name="m_MessageBoxType">消息窗体类型</param>
        public static void ShowDialog(string text, MessageBoxType m_MessageBoxType = MessageBoxType.Hint)
        {
            ShowDialog(text, MessageBoxButtons.OK, m_MessageBoxType);
        }
        /// <summary>
        /// 弹出提示窗口
        /// </summary>
        /// <param name="text">显示内容</param>
        /// <param name="m_MessageButtons">弹出窗体中显示的按钮</param>
        public static void ShowDialog(string text, MessageBoxButtons m_MessageButtons = MessageBoxButtons.OK)
        {
            ShowDialog(text, m_MessageButtons, MessageBoxType.Hint);
        }
        /// <summary>
        /// 弹出提示窗口
        /// </summary>
        /// <param name="text">显示内容</param>
        /// <param name="m_MessageButtons">弹出窗体中显示的按钮</param>
        public static void ShowDialog(string text, MessageBoxButtons m_MessageButtons = MessageBoxButtons.OK, System.Action<DialogResultEx> resultAction = null)
        {
            ShowDialog(text, m_MessageButtons, MessageBoxType.Hint, resultAction);
        }

        /// <summary>
        /// 弹出提示窗口,展现提示信息
        /// </summary>
        /// <param name="text"></param>
        /// <param name="m_MessageButtons"></param>
        /// <param name="m_MessageBoxType">窗体展现类型</param>
        public static void ShowDialog(string text, MessageBoxButtons m_MessageButtons = MessageBoxButtons.OK, MessageBoxType m_MessageBoxType = MessageBoxType.Hint, System.Action<DialogResultEx> resultAction = null)
        {
            MessageBoxEx msgboxex = new MessageBoxEx();
            msgboxex.TipText = text;
            msgboxex.MsgButtons = m_MessageButtons;
            msgboxex.MsgType = m_MessageBoxType;
            // Each MessageBoxType sets TipIcon and Icon to the same path resource name and Title
            // to a localized string. For example, Warning gives path_warning and the Comm_Warning
            // text. A value outside these four cases keeps an empty icon and sets no title here.
            switch (m_MessageBoxType)
            {
                case MessageBoxType.Hint:
                    msgboxex.TipIcon = "path_hint";
                    msgboxex.Icon = "path_hint";
                    msgboxex.Title = LanguageManager.GetString(CommKey.Comm_Hint);
                    break;
                case MessageBoxType.Help:
                    msgboxex.TipIcon = "path_help";
                    msgboxex.Icon = "path_help";
                    msgboxex.Title = LanguageManager.GetString(CommKey.Comm_Help);
                    break;
                case MessageBoxType.Warning:
                    msgboxex.TipIcon = "path_warning";
                    msgboxex.Icon = "path_warning";
                    msgboxex.Title = LanguageManager.GetString(CommKey.Comm_Warning);
                    break;
                case MessageBoxType.Error:
                    msgboxex.TipIcon = "path_error";
                    msgboxex.Icon = "path_error";
                    msgboxex.Title = LanguageManager.GetString(CommKey.Comm_Error);
                    break;
            }
            // The callback is attached before the box is shown, so it is in place for any result.
            // msgboxex.ShowDialog() calls the window's own parameterless instance method, not one
            // of these static overloads.
            msgboxex.ResultAction = resultAction;
            msgboxex.ShowDialog();
        }
        #endregion
    }
}
