/*
 * Cuts a list into consecutive chunks of a fixed maximum size, keeping item order, and exposes a
 * shared instance that is created on first use.
 */
using System.Collections.Generic;

namespace Selnetix.MelnoNex.Handler.BusinessHelpers
{
    public class CommonHelper
    {
        #region 单件实例
        private static CommonHelper s_commonHelper;
        public static CommonHelper SingleInstance
        {
            get
            {
                if (s_commonHelper == null)
                {
                    s_commonHelper = new CommonHelper();
                }
                return s_commonHelper;
            }
        }
        #endregion
        #region
        /// <summary>
        /// Returns chunks of at most subListItemCount items. A null list gives one empty chunk. A
        /// list no longer than the limit, or a limit of zero or less, is returned as the only
        /// element, as the same list object and not a copy. Example: 45 items with the default 20
        /// give chunks of 20, 20 and 5.
        /// </summary>
        public List<List<TItem>> SplitListIntoMulList<TItem>(List<TItem> list,int subListItemCount = 20)
        {
            List<List<TItem>> retList = new List<List<TItem>>();
            if (list != null)
            {
                if (subListItemCount > 0 && list.Count > subListItemCount)
                {
                    List<TItem> subList = null;
                    foreach (var item in list)
                    {
                        if (subList == null)
                        {
                            subList = new List<TItem>();
                        }
                        subList.Add(item);
                        // A full chunk is closed here, and the next item starts a new one, so an
                        // empty chunk is never added.
                        if (subList.Count >= subListItemCount)
                        {
                            retList.Add(subList);
                            subList = null;
                        }
                    }
                    // This holds the remainder when the count is not a multiple of the limit. For
                    // 40 items it is null, so nothing more is added.
                    if (subList != null)
                    {
                        retList.Add(subList);
                    }
                }
                else
                {
                    retList.Add(list);
                }
            }
            else
            {
                retList.Add(new List<TItem>());
            }
            return retList;
        }
        #endregion
    }
}
