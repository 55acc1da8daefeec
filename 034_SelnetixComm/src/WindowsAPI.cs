/*
 * Win32 interop declarations for cursor position, a thread mouse hook, window flashing and
 * beeping, message posting and monitor lookup, plus the structs those calls marshal. Every struct
 * uses sequential layout, so its fields must stay in the native order. FLASHWINFO and MONITORINFO
 * also carry a cbSize field: the struct fills it through SetSize and the class through a field
 * initializer.
 */
namespace Selnetix.Comm
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary> 屏幕坐标 </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct POINT
    {
        public int x;
        public int y;
    }

    /// <summary>
    /// Windows API 声明
    /// </summary>
    public static class WindowsAPI
    {
        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);

        [DllImport("user32.dll")]
        public static extern bool GetCursorPos(out POINT lpPoint);

        /// <summary> 安装线程钩子 </summary>
        [DllImport("user32.dll", SetLastError = true)]
        public static extern IntPtr SetWindowsHookEx(HookTypeId idHook, MouseProc lpfn, IntPtr hMod, uint dwThreadId);

        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool UnhookWindowsHookEx(IntPtr hhk);

        /// <summary>
        /// Takes the hook struct by ref, matching MouseProc, so a hook callback can forward the
        /// lParam it received unchanged.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern IntPtr CallNextHookEx(IntPtr hhk, int nCode, IntPtr wParam, ref MOUSEHOOKSTRUCT lParam);

        [DllImport("kernel32.dll")]
        public static extern uint GetCurrentThreadId();

        [DllImport("kernel32.dll")]
        public static extern int GetLastError();

        [DllImport("user32.dll")]
        public static extern bool IsWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern bool MessageBeep(uint uType);

        [DllImport("user32.dll")]
        public static extern bool FlashWindowEx(ref FLASHWINFO pwfi);

        /// <summary> 投递消息, 失败返回0 </summary>
        [DllImport("user32.dll", SetLastError = true)]
        public static extern int PostMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        public static extern IntPtr MonitorFromWindow(IntPtr hwnd, int dwFlags);

        /// <summary>
        /// MONITORINFO is a class, so it is already passed by reference; [In, Out] makes the
        /// marshaller copy rcMonitor, rcWork and dwFlags back into the same object after the call.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool GetMonitorInfo(IntPtr hMonitor, [In, Out] MONITORINFO lpmi);
    }

    /// <summary> 鼠标钩子回调 </summary>
    public delegate IntPtr MouseProc(int nCode, WindowsMessageId wParam, ref MOUSEHOOKSTRUCT lParam);

    /// <summary> 钩子类型 </summary>
    public enum HookTypeId
    {
        WH_MOUSE = 7
    }

    /// <summary> 窗口消息 </summary>
    public enum WindowsMessageId
    {
        WM_MOUSEMOVE = 0x0200,
        WM_LBUTTONDOWN = 0x0201,
        WM_LBUTTONUP = 0x0202
    }

    /// <summary> 鼠标钩子参数 </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct MOUSEHOOKSTRUCT
    {
        public POINT pt;
        public IntPtr hwnd;
        public uint wHitTestCode;
        /// <summary>
        /// IntPtr keeps this field pointer-sized, so the struct layout matches in both 32-bit and
        /// 64-bit processes.
        /// </summary>
        public IntPtr dwExtraInfo;
    }

    /// <summary> 窗口闪烁方式 </summary>
    public enum FlashWindowFlag : uint
    {
        /// <summary> 同时闪烁标题栏与任务栏按钮 </summary>
        FLASHW_ALL = 3
    }

    /// <summary> 窗口闪烁参数 </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct FLASHWINFO
    {
        public uint cbSize;
        public IntPtr hwnd;
        public FlashWindowFlag dwFlags;
        public uint uCount;
        public uint dwTimeout;

        /// <summary> 填写结构大小 </summary>
        public void SetSize()
        {
            // Marshal.SizeOf gives the unmanaged size of the struct, which FlashWindowEx expects
            // in cbSize; call this before passing the struct.
            cbSize = (uint)Marshal.SizeOf(typeof(FLASHWINFO));
        }
    }

    /// <summary> 矩形 </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct RECT
    {
        public int left;
        public int top;
        public int right;
        public int bottom;
    }

    /// <summary> 显示器信息 </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class MONITORINFO
    {
        /// <summary>
        /// Filled at construction, so a new instance can go straight to GetMonitorInfo.
        /// </summary>
        public int cbSize = Marshal.SizeOf(typeof(MONITORINFO));
        public RECT rcMonitor;
        public RECT rcWork;
        public int dwFlags;
    }

    /// <summary> 窗口最大化与拖动尺寸信息 (WM_GETMINMAXINFO) </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct MINMAXINFO
    {
        /// <summary>
        /// Five POINTs in the native order of the WM_GETMINMAXINFO structure; ptReserved is kept
        /// only to hold that position.
        /// </summary>
        public POINT ptReserved;
        public POINT ptMaxSize;
        public POINT ptMaxPosition;
        public POINT ptMinTrackSize;
        public POINT ptMaxTrackSize;
    }
}
