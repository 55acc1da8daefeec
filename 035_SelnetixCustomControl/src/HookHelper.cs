/*
 * Makes the newest application window behave as modal. RegisterHook gives it a visible owner
 * window, turns off hit testing on that owner and installs a mouse hook on the UI thread.
 * LogoutHook restores hit testing, removes the hook and reactivates the first window. While the
 * hook is in place, MouseHookCallback watches mouse messages aimed at the application's other
 * windows. When the newest BaseWindow is modal, it answers a left click elsewhere with a beep, a
 * taskbar flash and a blink storyboard, and it swallows mouse moves there. A RegisterHook call is
 * undone by LogoutHook on the same instance, since only that instance holds the owner and the hook
 * handle.
 */
using Selnetix.Comm;
using System;
using System.Collections.Generic;
using System.Windows;

namespace Selnetix.CustomControl
{
    public class HookHelper
    {
        //鼠标钩子
        public IntPtr HookHandle = IntPtr.Zero;

        /// <summary>
        /// Held in a static field so the delegate handed to native code stays reachable and is not
        /// garbage collected while a hook is active. It is created once and reused by every
        /// instance.
        /// </summary>
        private static MouseProc mouseHookProc;

        /// <summary>
        /// The window whose hit testing RegisterHook turned off; LogoutHook gives it back.
        /// </summary>
        private Window m_Owner;

        public void RegisterHook()
        {
            if (System.Windows.Application.Current == null) return;

            WindowCollection windows = Application.Current.Windows;
            // The last window in Application.Current.Windows is taken as the one being opened, so
            // at least one window must exist or the index -1 throws.
            Window newWin = windows[windows.Count - 1];

            if (windows.Count >= 2)
            {        
               // Searches backward from the window just before it for the nearest visible window
               // that is a BaseWindow or has the main window's type. With windows [Main, A, New]
               // and A hidden, Main becomes the owner.
               for (int i = windows.Count - 2; i >= 0; i--)
               {
                   if (windows[i].Visibility == Visibility.Visible)
                   {
                       if ((windows[i] is BaseWindow) || windows[i].GetType() == System.Windows.Application.Current.MainWindow.GetType())
                       {

                           newWin.Owner = windows[i];
                           // Disabling hit testing on the owner stops it from taking mouse input
                           // while the new window is open; m_Owner remembers it so LogoutHook can
                           // turn it back on.
                           newWin.Owner.IsHitTestVisible = false;
                           m_Owner = newWin.Owner;
                           break;
                       }
                   }
                }     
            }

            if (HookHandle == IntPtr.Zero)
            {
                if (mouseHookProc == null)
                {
                    mouseHookProc = new MouseProc(MouseHookCallback);
                }
                MouseProc tmpC = mouseHookProc;
                // WH_MOUSE with no module handle and the current thread id hooks only this UI
                // thread's mouse messages.
                HookHandle = Comm.WindowsAPI.SetWindowsHookEx(HookTypeId.WH_MOUSE, tmpC, IntPtr.Zero, Comm.WindowsAPI.GetCurrentThreadId());
            }
        }


        public void LogoutHook()
        {
            if (System.Windows.Application.Current == null) return;

            WindowCollection windows = Application.Current.Windows;

            // The owner is restored first, even when no hook was installed.
            if (m_Owner != null)
            {
                m_Owner.IsHitTestVisible = true;
            }

            if (windows != null)
            {
                for (int i = windows.Count - 1; i >= 0; i--)
                {
                    // The hook is removed only when MainWindow is found in the window collection,
                    // and main window hit testing is turned back on at that same point.
                    if (windows[i] == Application.Current.MainWindow)
                    {
                        var win = windows[i];
                        Application.Current.MainWindow.IsHitTestVisible = true;
                        if (HookHandle != IntPtr.Zero)
                        {
                            WindowsAPI.UnhookWindowsHookEx(HookHandle);
                            HookHandle = IntPtr.Zero;
                        }
                        break;
                    }
                }
            }

            // Brings the first window in the collection back to the front if it is not active.
            if (windows.Count > 0 && !windows[0].IsActive)
            {
                windows[0].Activate();
            }
        }


        // 鼠标钩子回调函数
        private static IntPtr MouseHookCallback(int nCode, Comm.WindowsMessageId wParam, ref Comm.MOUSEHOOKSTRUCT lParam)
        {
            // Runs for every mouse message on the hooked thread. Under the Windows hook contract,
            // a nonzero return stops the message from reaching its window, while CallNextHookEx
            // lets it continue.
            try
            {

                bool isProgram = false;
                Window mainWin = null;
                IntPtr tmpLPtr = lParam.hwnd;

                List<Window> otherOpenWins = new List<Window>();

                WindowCollection windows = Application.Current.Windows;

                if (windows != null && windows.Count > 1)
                {
                    // Collects windows from the newest down to index 1 and leaves out index 0, so
                    // the first window is never picked as mainWin or curWin.
                    for (int i = System.Windows.Application.Current.Windows.Count - 1; i > 0; i--)
                    {
                        otherOpenWins.Add(Application.Current.Windows[i]);
                    }

                    // mainWin is the newest collected window that is a BaseWindow or has the main
                    // window's type; curWin is the collected window whose handle is the hwnd under
                    // the mouse.
                    mainWin = otherOpenWins.Find(delegate (Window c) { return mainWin == null && ((c is BaseWindow) || c.GetType() == System.Windows.Application.Current.MainWindow.GetType()); });
                    Window curWin = otherOpenWins.Find(delegate (Window c) { return new System.Windows.Interop.WindowInteropHelper(c).Handle == tmpLPtr; });


                    // isProgram tells whether the target hwnd belongs to any window of this
                    // application, index 0 included.
                    foreach (Window autoWin in windows)
                    {
                        if (lParam.hwnd == new System.Windows.Interop.WindowInteropHelper(autoWin).Handle)
                        {
                            isProgram = true;
                            break;
                        }
                    }

                    // Messages for a window that is neither a BaseWindow nor of the main window's
                    // type pass through untouched. All messages also pass through when no
                    // candidate main window was found.
                    if ((curWin != null && !(curWin is BaseWindow) && curWin.GetType() != Application.Current.MainWindow.GetType()) || mainWin == null)
                    {
                        return WindowsAPI.CallNextHookEx(IntPtr.Zero, nCode, (IntPtr)wParam, ref lParam);
                    }

                    IntPtr mainWinHandle = new System.Windows.Interop.WindowInteropHelper(mainWin).Handle;


                    if (mainWin is BaseWindow)
                    {
                        // A BaseWindow whose handle no longer names a live window is logged and
                        // ignored rather than flashed.
                        if (!WindowsAPI.IsWindow(mainWinHandle))
                        {
                            Log.WriteLog("内存驻留窗口错误 名称：" + (mainWin != null ? mainWin.ToString() : ""), LogLevel.Error);
                            return WindowsAPI.CallNextHookEx(IntPtr.Zero, nCode, (IntPtr)wParam, ref lParam);
                        }
                    }

                    // Only messages for this application's windows other than mainWin are
                    // filtered. A negative nCode must be passed on without processing under the
                    // hook contract.
                    if (isProgram && lParam.hwnd != mainWinHandle && nCode >= 0)
                    {
                        switch (wParam)
                        {
                            case Comm.WindowsMessageId.WM_LBUTTONDOWN:
                                {
                                    // A left click outside a modal BaseWindow gives feedback but
                                    // is not swallowed: after the break, the message still reaches
                                    // CallNextHookEx.
                                    if (mainWin != null && mainWin is BaseWindow && (mainWin as BaseWindow).IsModal)
                                    {
                                        Comm.FLASHWINFO fInfo = new Comm.FLASHWINFO();
                                        fInfo.SetSize();
                                        fInfo.dwFlags = Comm.FlashWindowFlag.FLASHW_ALL;
                                        // Flashes the caption and taskbar button five times at 100
                                        // ms intervals; MessageBeep with uint.MaxValue plays the
                                        // simple beep.
                                        fInfo.dwTimeout = 100;
                                        fInfo.uCount = 5;
                                        fInfo.hwnd = mainWinHandle;
                                        Comm.WindowsAPI.MessageBeep(uint.MaxValue);
                                        Comm.WindowsAPI.FlashWindowEx(ref fInfo);
                                        // The blink storyboard is looked up by key and started on
                                        // the modal window's PART_HeadGrid template part; if
                                        // either one is missing, the visual blink is skipped.
                                        var storyboard = ResourceDictionaryManager.GetResource<System.Windows.Media.Animation.Storyboard>("FwinkleStoryboard");                                       
                                        if (mainWin.Template != null)
                                        {
                                            FrameworkElement element = mainWin.Template.FindName("PART_HeadGrid", mainWin) as FrameworkElement;
                                            if (storyboard != null && element != null)
                                            {
                                                storyboard.Begin(element);
                                            }
                                        }                                        
                                    }
                                    break;
                                }
                                case Comm.WindowsMessageId.WM_MOUSEMOVE:
                                    {
                                        if (mainWin != null && mainWin is BaseWindow && (mainWin as BaseWindow).IsModal)
                                        {
                                            // Packs the hook's cursor point into a message lParam,
                                            // with y in the high word and x in the low word: x =
                                            // 100 and y = 50 give 50 << 16 | 100 = 3276900.
                                            var center = new IntPtr((lParam.pt.y << 16) | lParam.pt.x);
                                            int nFC = Comm.WindowsAPI.PostMessage(lParam.hwnd, (uint)WindowsMessageId.WM_LBUTTONUP, IntPtr.Zero, center);
                                            if (nFC == 0)
                                            {
                                                int lastError = Comm.WindowsAPI.GetLastError();
                                            }
                                        }
                                        // Returning 1 swallows every mouse move aimed at another
                                        // window of the application, whether or not mainWin is
                                        // modal.
                                        return new System.IntPtr(1);
                                    }
                                    default:
                                        {
                                            break;
                                        }
                        }
                    }
                }
                return Comm.WindowsAPI.CallNextHookEx(IntPtr.Zero, nCode, (IntPtr)wParam, ref lParam);
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("Hook发生异常 程序：{0}，原因：{1}", Application.Current.MainWindow.ToString(), ex.Message), LogLevel.Error);
                // A zero return lets the message through, but CallNextHookEx is skipped for this
                // call.
                return IntPtr.Zero;
            }

        }


    }
}
