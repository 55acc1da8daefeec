using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace SDKDemo
{
    /// <summary>
    /// System-wide hot keys of a window (user32 RegisterHotKey / UnregisterHotKey); a pressed key
    /// reaches the window as WM_HOTKEY with the id it was registered under.
    /// </summary>
    public static class SystemHotKey
    {
        /// <summary>
        /// Modifier keys that must be held with the hot key
        /// </summary>
        [Flags]
        public enum KeyModifiers
        {
            None = 0,
        }

        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool RegisterHotKey(IntPtr hWnd, int id, KeyModifiers fsModifiers, Keys vk);

        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool UnregisterHotKey(IntPtr hWnd, int id);
    }
}
