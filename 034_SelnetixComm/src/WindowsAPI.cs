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
    }
}
