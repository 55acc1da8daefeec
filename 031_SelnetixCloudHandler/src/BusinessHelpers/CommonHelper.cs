/*
 * Lazily creates one shared instance on first access to SingleInstance and offers a generic
 * splitter that cuts a list into consecutive chunks of a fixed size, keeping item order.
 */
using System.Collections.Generic;

namespace Selnetix.Cloud.Handler.BusinessHelpers
{
    public class CommonHelper
    {
        #region Singleton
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

        /// <summary>
        /// Fills each chunk until it reaches subListItemCount, then starts a new one, so 45 items
        /// with the default 20 give chunks of 20, 20 and 5. A null list yields a single empty
        /// chunk. A count not above the chunk size, or a size of zero or less, yields one chunk
        /// that is the same list object that was passed in, not a copy.
        /// </summary>
        public List<List<TItem>> SplitListIntoMulList<TItem>(List<TItem> list, int subListItemCount = 20)
        {
            List<List<TItem>> mulList = new List<List<TItem>>();
            if (list != null)
            {
                if (subListItemCount > 0 && list.Count > subListItemCount)
                {
                    List<TItem> subList = null;
                    foreach (TItem item in list)
                    {
                        if (subList == null)
                        {
                            subList = new List<TItem>();
                        }
                        subList.Add(item);
                        if (subList.Count >= subListItemCount)
                        {
                            mulList.Add(subList);
                            subList = null;
                        }
                    }
                    if (subList != null)
                    {
                        mulList.Add(subList);
                    }
                }
                else
                {
                    mulList.Add(list);
                }
            }
            else
            {
                mulList.Add(new List<TItem>());
            }
            return mulList;
        }
    }
}
