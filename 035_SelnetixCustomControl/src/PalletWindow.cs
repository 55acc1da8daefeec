/*
 * Runs the application as a system-tray icon while its own WPF window stays hidden. On the first
 * Loaded event it builds a WinForms NotifyIcon from the entry assembly's icon, the subclass's
 * context menu and click handler, and the tooltip text, then shows it. The icon field is the state
 * that PalletTooltip, Loaded and Dispose share: the tooltip can be set before load, when it is
 * stored and applied at load, or after load, when it is applied at once. Closing the window calls
 * Dispose, which removes the icon.
 */
using System;
using System.Reflection;
using System.Windows;

namespace Selnetix.CustomControl
{
    /// <summary>
    /// 托盘窗口基类：窗口本身不显示在任务栏，程序以系统托盘图标出现，
    /// 图标的右键菜单由子类 CreateContextMenu 提供，单击由 CurNotifyIcon_Click 处理
    /// </summary>
    public class PalletWindow : BaseWindow, IDisposable
    {
        /// <summary>
        /// 托盘图标提示文字的最大长度（NotifyIcon.Text 超过 63 个字符会抛出异常）
        /// </summary>
        private const int MaxTooltipLength = 63;

        /// <summary>
        /// Null until the first Loaded and again after Dispose, which is why PalletTooltip and
        /// Dispose check it first.
        /// </summary>
        private System.Windows.Forms.NotifyIcon m_CurNotifyIcon;
        /// <summary>
        /// Keeps the full text, even beyond 63 characters; only the copy given to the icon is cut.
        /// </summary>
        private string m_PalletTooltip = string.Empty;

        public PalletWindow()
        {
            // Zero size, no border, no resizing and no taskbar entry leave the tray icon as the
            // only visible part.
            ShowInTaskbar = false;
            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;
            Width = 0;
            Height = 0;
            // Because the icon is built on Loaded rather than here, the overridden
            // CreateContextMenu runs after the subclass constructor has finished.
            Loaded += PalletWindow_Loaded;
        }

        /// <summary>
        /// 托盘状态，未设置时为 Unknown
        /// </summary>
        public PalletStatus Status { get; set; }

        /// <summary>
        /// 托盘图标的提示文字
        /// </summary>
        public string PalletTooltip
        {
            get { return m_PalletTooltip; }
            set
            {
                // Null is stored as empty, so the Length checks here and in the Loaded handler
                // never meet null.
                m_PalletTooltip = value ?? string.Empty;
                if (m_CurNotifyIcon != null)
                {
                    // A 70-character text shows its first 63 characters on the icon, while the
                    // getter still returns all 70.
                    m_CurNotifyIcon.Text = m_PalletTooltip.Length > MaxTooltipLength ? m_PalletTooltip.Substring(0, MaxTooltipLength) : m_PalletTooltip;
                }
            }
        }

        private void PalletWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing means a later Loaded event cannot create a second icon.
            Loaded -= PalletWindow_Loaded;
            m_CurNotifyIcon = new System.Windows.Forms.NotifyIcon();
            Assembly entry = Assembly.GetEntryAssembly();
            // GetEntryAssembly can be null when there is no managed entry point; the icon then has
            // no image.
            if (entry != null)
            {
                m_CurNotifyIcon.Icon = System.Drawing.Icon.ExtractAssociatedIcon(entry.Location);
            }
            // The base returns null, which leaves the icon without a right-click menu.
            m_CurNotifyIcon.ContextMenuStrip = CreateContextMenu();
            m_CurNotifyIcon.MouseClick += CurNotifyIcon_Click;
            // Goes through the setter so truncation applies; with no earlier text, e.g. Title
            // "Door", the tooltip and the stored text both become "Door".
            PalletTooltip = m_PalletTooltip.Length > 0 ? m_PalletTooltip : Title;
            // Made visible only after icon, menu, handler and text are in place.
            m_CurNotifyIcon.Visible = true;
        }

        /// <summary>
        /// 托盘图标的右键菜单，子类提供
        /// </summary>
        protected virtual System.Windows.Forms.ContextMenuStrip CreateContextMenu()
        {
            return null;
        }

        /// <summary>
        /// 托盘图标被单击
        /// </summary>
        protected virtual void CurNotifyIcon_Click(object sender, System.Windows.Forms.MouseEventArgs e)
        { }

        /// <summary>
        /// 移除托盘图标
        /// </summary>
        public void Dispose()
        {
            // Clearing the field at the end makes repeated calls, such as an explicit Dispose
            // followed by closing the window, do nothing.
            if (m_CurNotifyIcon != null)
            {
                m_CurNotifyIcon.Visible = false;
                m_CurNotifyIcon.Dispose();
                m_CurNotifyIcon = null;
            }
        }

        protected override void OnClosed(EventArgs e)
        {
            // Every close removes the tray icon before the base close logic runs.
            Dispose();
            base.OnClosed(e);
        }
    }
}
