/*
 * Carries a DialogResultEx value in an EventArgs, so a dialog's outcome can be passed to event
 * handlers.
 */
using System;
namespace Selnetix.CustomControl
{
    /// <summary>
    /// 对话框结果事件参数
    /// </summary>
    public class DialogResultEventArgs : EventArgs
    {
        public DialogResultEventArgs(DialogResultEx dialogResult)
        {
            DialogResult = dialogResult;
        }
        /// <summary>
        /// 对话框结果
        /// </summary>
        public DialogResultEx DialogResult
        {
            get;
            set;
        }
    }
}
