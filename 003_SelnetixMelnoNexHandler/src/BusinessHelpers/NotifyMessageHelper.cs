/*
 * The first read of SingleInstance creates the helper, and every later read returns that same
 * object.
 */
namespace Selnetix.MelnoNex.Handler.BusinessHelpers
{
    public class NotifyMessageHelper
    {
        #region 单件实例
        private static NotifyMessageHelper s_notifyMessageHelper;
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
        #endregion
    }
}
