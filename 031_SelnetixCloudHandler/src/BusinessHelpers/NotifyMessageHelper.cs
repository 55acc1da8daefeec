/*
 * Holds only a lazily created shared instance, created on the first read of SingleInstance; the
 * class declares no other members or state.
 */
using System.Windows;

namespace Selnetix.Cloud.Handler.BusinessHelpers
{
    public class NotifyMessageHelper
    {
        #region Singleston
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
