/*
 * Provides a shared instance that is created on first use, and a generic routine that cuts a list
 * into consecutive chunks of at most a given size while keeping the items in order.
 */
using System.Collections.Generic;

namespace Selnetix.YKT.Handler.BusinessHelpers
{
    /// <summary>
    /// 常用业务帮助器
    /// </summary>
    public class CommonHelper
    {
        private static CommonHelper s_commonHelper = null;
        public static CommonHelper SingleInstance
        {
            get
            {
                // The instance is created on the first read of SingleInstance and reused
                // afterwards; the public constructor can still make separate instances.
                if (s_commonHelper == null)
                {
                    s_commonHelper = new CommonHelper();
                }

                return s_commonHelper;
            }
        }
        public CommonHelper() { }

        /// <summary>
        /// 将列表拆分成多个列表
        /// </summary>
        /// <typeparam name="TItem"></typeparam>
        /// <param name="list"></param>
        /// <param name="subListItemCount"></param>
        /// <returns></returns>
        public List<List<TItem>> SplitListIntoMulList<TItem>(List<TItem> list, int subListItemCount = 20 /* 默认每个列表最多20条记录 */)
        {
            // The result always holds at least one list. A null input gives one new empty list. A
            // size of zero or less, or a list no longer than the size, gives the input list itself
            // rather than a copy.
            List<List<TItem>> returnValue = new List<List<TItem>>();

            if (list != null)
            {
                // 如果未指定每个列表中最大记录数 或 列表中记录数不超过指定值 则直接返回列表
                if ((subListItemCount > 0) && (list.Count > subListItemCount))
                {
                    // Example with 45 items and a size of 20: chunks close at items 20 and 40, and
                    // the last 5 items are added after the loop, giving sizes 20, 20 and 5.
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
                            returnValue.Add(subList);
                            subList = null;
                        }
                    }

                    if (subList != null) { returnValue.Add(subList); }  // 剩余的数据
                }
                else
                {
                    returnValue.Add(list);
                }
            }
            else
            {
                returnValue.Add(new List<TItem>());
            }

            return returnValue;
        }
    }
}
