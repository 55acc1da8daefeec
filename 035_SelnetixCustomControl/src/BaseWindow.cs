/*
 * Window base for the custom windows. A routed close command maps to the overridable OnClose, and
 * the style comes from LoadStyle. The dialog result is a DialogResultEx kept apart from
 * Window.DialogResult; assigning it closes the window, and OnClosed hands the stored result to any
 * callback given to ShowDialog.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace Selnetix.CustomControl
{
    /// <summary>
    /// 窗口基类：使用资源字典中的样式，模板中的关闭按钮执行 OnClose，
    /// 对话框以 DialogResultEx 作结果，并可在关闭时通过回调返回结果
    /// </summary>
    public class BaseWindow : Window
    {
        /// <summary>
        /// 对话框结果回调
        /// </summary>
        /// <param name="e">对话框结果</param>
        public delegate void DialogResultHandler(DialogResultEventArgs e);

        /// <summary>
        /// 关闭命令（模板中的关闭按钮使用），执行 OnClose
        /// </summary>
        public static RoutedUICommand CloseCommand = new RoutedUICommand("Close", "CloseCommand", typeof(BaseWindow));

        private DialogResultHandler m_DialogResultHandler;
        /// <summary>
        /// Starts as Cancel, so a window closed without setting a result, for example through the
        /// close command, reports Cancel.
        /// </summary>
        private DialogResultEx m_DialogResult = DialogResultEx.Cancel;

        public BaseWindow()
        {
            // LoadStyle is virtual and called here, so a subclass override runs before that
            // subclass's own constructor body.
            CommandBindings.Add(new CommandBinding(CloseCommand, (o, e) => OnClose()));
            //加载样式
            LoadStyle();
        }

        /// <summary>
        /// 是否以模态方式显示
        /// </summary>
        public bool IsModal
        {
            get;
            private set;
        }

        /// <summary>
        /// 对话框结果，未设置时为 Cancel；设置后关闭窗口
        /// </summary>
        public new DialogResultEx DialogResult
        {
            get { return m_DialogResult; }
            set
            {
                m_DialogResult = value;
                Close();
            }
        }

        /// <summary>
        /// 以模态方式显示窗口，窗口关闭后返回
        /// </summary>
        public new bool? ShowDialog()
        {
            IsModal = true;
            // IsModal is set before base.ShowDialog, which blocks until the window closes;
            // OnClosed then clears it.
            return base.ShowDialog();
        }

        /// <summary>
        /// 以模态方式显示窗口，窗口关闭时以对话框结果调用回调
        /// </summary>
        /// <param name="resultHandler">结果回调，可为 null</param>
        public void ShowDialog(DialogResultHandler resultHandler)
        {
            m_DialogResultHandler = resultHandler;
            ShowDialog();
        }

        /// <summary>
        /// 关闭按钮的处理，子类可改写（如先确认再关闭）
        /// </summary>
        public virtual void OnClose()
        {
            Close();
        }

        /// <summary>
        /// 加载样式（子类指定资源字典中的样式）
        /// </summary>
        protected virtual void LoadStyle()
        { }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            IsModal = false;
            if (m_DialogResultHandler != null)
            {
                // Runs after base.OnClosed, once per close, with the last value assigned to
                // DialogResult or the Cancel default.
                m_DialogResultHandler(new DialogResultEventArgs(m_DialogResult));
            }
        }

        /// <summary>
        /// 处理当前在消息队列中的所有界面消息（等待期间保持界面响应）
        /// </summary>
        public static void DoEvents()
        {
            DispatcherFrame frame = new DispatcherFrame();
            // Background priority is below input and rendering, so every queued operation at a
            // higher priority runs in the nested frame before this callback ends it by clearing
            // Continue.
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new DispatcherOperationCallback(f =>
            {
                ((DispatcherFrame)f).Continue = false;
                return null;
            }), frame);
            Dispatcher.PushFrame(frame);
        }
    }
}
