/*
 * Reads the cursor's screen position through the native GetCursorPos wrapper and copies it into a
 * WPF Point.
 */
using System.Windows;

namespace Selnetix.Comm
{
    #region Mouse
    public static class MouseHelper
    {
        /// <summary>
        /// 检索当前鼠标相对于屏幕在的位置。
        /// 如果检索成功，则返回true；如果检索失败，则返回false。
        /// </summary>
        /// <param name="outPoint"></param>
        /// <returns></returns>
        public static bool GetOnScreenPoint(out Point outPoint)
        {
            // Zeroed first so callers get (0,0) when the native call fails.
            outPoint = default(Point);
            bool success = WindowsAPI.GetCursorPos(out POINT curPoint);
            if (success)
            {
                outPoint.X = curPoint.x;
                outPoint.Y = curPoint.y;
            }
            return success;
        }
    }
    #endregion
}
