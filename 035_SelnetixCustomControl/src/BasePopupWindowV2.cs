/*
 * Popup window base that wires the template's OK, Cancel and Stop buttons to virtual handlers
 * after the template is applied; each button is optional. OK and Cancel close the window through
 * BaseWindow's DialogResult setter. Stop only raises the IsStop flag and leaves the window open.
 */
using System.Windows;

namespace Selnetix.CustomControl
{
    /// <summary>
    /// 带确定、取消、停止按钮的弹出窗口基类，按钮点击调用可改写的 OnOKClick、OnCancelClick、OnStopClick
    /// </summary>
    [TemplatePart(Name = "PART_OK", Type = typeof(PathButton))]
    [TemplatePart(Name = "PART_Cancel", Type = typeof(PathButton))]
    [TemplatePart(Name = "PART_Stop", Type = typeof(PathButton))]
    public class BasePopupWindowV2 : BasePopupWindow
    {
        /// <summary>
        /// 确定按钮
        /// </summary>
        protected PathButton OKButton
        {
            // Looked up through CommHelper on every access; this class keeps no cached reference.
            get { return CommHelper.GetWidget<PathButton>(this, "PART_OK"); }
        }

        /// <summary>
        /// 取消按钮
        /// </summary>
        protected PathButton CancelButton
        {
            get { return CommHelper.GetWidget<PathButton>(this, "PART_Cancel"); }
        }

        /// <summary>
        /// 停止按钮
        /// </summary>
        protected PathButton StopButton
        {
            get { return CommHelper.GetWidget<PathButton>(this, "PART_Stop"); }
        }

        /// <summary>
        /// 是否已按下停止（由 OnStopClick 置位，供进行中的批处理查询）
        /// </summary>
        public bool IsStop
        {
            get;
            set;
        }

        /// <summary>
        /// Handlers go through lambdas that call the virtual methods, so a subclass override is
        /// what runs. A missing part is skipped, so a template can leave out any of the three
        /// buttons.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            PathButton button = OKButton;
            if (button != null)
                button.Click += (o, e) => OnOKClick(o, e);
            button = CancelButton;
            if (button != null)
                button.Click += (o, e) => OnCancelClick(o, e);
            button = StopButton;
            if (button != null)
                button.Click += (o, e) => OnStopClick(o, e);
        }

        /// <summary>
        /// 确定：默认以 OK 关闭
        /// </summary>
        protected virtual void OnOKClick(object sender, RoutedEventArgs e)
        {
            // Assigning DialogResult also calls Close, so this shuts the window with OK.
            DialogResult = DialogResultEx.OK;
        }

        /// <summary>
        /// 取消：默认以 Cancel 关闭
        /// </summary>
        protected virtual void OnCancelClick(object sender, RoutedEventArgs e)
        {
            DialogResult = DialogResultEx.Cancel;
        }

        /// <summary>
        /// 停止：默认置位 IsStop
        /// </summary>
        protected virtual void OnStopClick(object sender, RoutedEventArgs e)
        {
            // Nothing in this class clears the flag, so once Stop is pressed it stays true for the
            // rest of the window's life.
            IsStop = true;
        }

        /// <summary>
        /// 使用资源字典中的样式
        /// </summary>
        protected override void LoadStyle()
        {
            Style = ResourceDictionaryManager.GetResource<Style>("BasePopupWindowV2Style");
        }
    }
}
