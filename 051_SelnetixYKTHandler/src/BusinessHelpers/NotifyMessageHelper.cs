/*
 * Declares a helper with no members besides a shared instance, which is created on the first read
 * of SingleInstance and reused afterwards; the public constructor can still make other instances.
 */
namespace Selnetix.YKT.Handler.BusinessHelpers
{
    /// <summary>
    /// 推送消息辅助类
    /// </summary>
    public class NotifyMessageHelper
    {
        private static NotifyMessageHelper s_notifyMessageHelper = null;
        public static NotifyMessageHelper SingleInstance
        {
            get
            {
                if (s_notifyMessageHelper == null)
                {
                    s_notifyMessageHelper = new NotifyMessageHelper();
                }

                return s_notifyMessageHelper;
            }
        }
        public NotifyMessageHelper() { }
    }
}
