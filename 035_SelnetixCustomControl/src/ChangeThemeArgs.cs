/*
 * Event arguments for a theme change, carrying the background brush in use before the change and
 * the newly applied brush. Both come from the constructor and have private setters, so handlers
 * can only read them.
 */
using System;
using System.Windows.Media;

namespace Selnetix.CustomControl
{
    /// <summary>
    /// 主题改变事件参数
    /// </summary>
    public class ChangeThemeArgs : EventArgs
    {
        public ChangeThemeArgs(Brush preBackgroundBrush, Brush currentBrush)
        {
            PreBackgroundBrush = preBackgroundBrush;
            CurrentBrush = currentBrush;
        }

        /// <summary>
        /// 改变前的背景画刷
        /// </summary>
        public Brush PreBackgroundBrush
        {
            get;
            private set;
        }

        /// <summary>
        /// 新设置的画刷
        /// </summary>
        public Brush CurrentBrush
        {
            get;
            private set;
        }
    }
}
