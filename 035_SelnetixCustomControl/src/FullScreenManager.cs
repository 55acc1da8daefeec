/*
 * Sizes the maximized state of a WPF window to the work area of the monitor nearest to it.
 * RepairWpfWindowFullScreenBehavior subscribes to SourceInitialized and, once the native handle
 * exists, hooks WindowProc into the window's message loop. WindowProc routes message 0x0024 to
 * WmGetMinMaxInfo, which rewrites the maximum size and position in the structure that lParam
 * points to. The call must come before the window's handle is created, or the hook is never added.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using Selnetix.Comm;

namespace Selnetix.CustomControl
{
    public static class FullScreenManager
    {
        public static void RepairWpfWindowFullScreenBehavior(Window wpfWindow)
        {
            if (wpfWindow == null)
                return;
            // A window that starts maximized is set back to Normal and maximized again on Loaded.
            // Loaded comes after SourceInitialized, so the hook below is already in place when it
            // maximizes.
            if (wpfWindow.WindowState == WindowState.Maximized)
            {
                wpfWindow.WindowState = WindowState.Normal;
                wpfWindow.Loaded += (param0, param1) =>
                {
                    wpfWindow.WindowState = WindowState.Maximized;
                };
            }
            wpfWindow.SourceInitialized += (param0, param1) =>
            {
                var handle = new WindowInteropHelper(wpfWindow).Handle;
                if (handle != IntPtr.Zero)
                {
                    var handleSource = HwndSource.FromHwnd(handle);
                    if (handleSource != null)
                        handleSource.AddHook(WindowProc);
                }
            };
        }
        
        private static IntPtr WindowProc(
              IntPtr hwnd,
              int msg,
              IntPtr wParam,
              IntPtr lParam,
              ref bool handled)
        {
            switch (msg)
            {
                // Setting handled tells WPF the message is processed. The returned value is always
                // zero.
                case 0x0024:
                    WmGetMinMaxInfo(hwnd, lParam);
                    handled = true;
                    break;
            }
            return (IntPtr)0;
        }
        private static void WmGetMinMaxInfo(IntPtr hwnd, IntPtr lParam)
        {
            var minmax = (MINMAXINFO)Marshal.PtrToStructure(lParam, typeof(MINMAXINFO));
            var MONITOR_DEFAULTTONEAREST = 2;

            var monitor = WindowsAPI.MonitorFromWindow(hwnd, MONITOR_DEFAULTTONEAREST);
            if (monitor != IntPtr.Zero)
            {
                var monitorInfo = new MONITORINFO();
                WindowsAPI.GetMonitorInfo(monitor, monitorInfo);
                var rcWorkArea = monitorInfo.rcWork;
                var rcMonitorArea = monitorInfo.rcMonitor;
                // The position is the work area's offset from the monitor origin. Example: a
                // 1920x1080 monitor with a 40 px bar along its top edge gives a position of (0,
                // 40) and a maximum size of 1920x1040.
                minmax.ptMaxPosition.x = Math.Abs(rcWorkArea.left - rcMonitorArea.left);
                minmax.ptMaxPosition.y = Math.Abs(rcWorkArea.top - rcMonitorArea.top);
                minmax.ptMaxSize.x = Math.Abs(rcWorkArea.right - rcWorkArea.left);
                minmax.ptMaxSize.y = Math.Abs(rcWorkArea.bottom - rcWorkArea.top);
            }
            Marshal.StructureToPtr(minmax, lParam, true);
        }
    }
}
