/*
 * Runs a callback over each item of a list and then a final callback, in one of two modes. In one
 * mode items run one at a time, and each item's callback starts the next by invoking the Action it
 * is given. In the other mode all callbacks start together, and the final callback waits until
 * every item has reported completion. Both modes report completion through
 * SynchronizationContext.Post, installing a plain context on the calling thread if it has none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace UpdateApp
{
    public static class CommFunction
    {
        #region 异步递推处理集合
        /// <summary>
        /// 异步递推处理集合
        /// </summary>
        /// <typeparam name="TItem"></typeparam>
        /// <param name="tItemList"></param>
        /// <param name="tItemAction"></param>
        /// <param name="finalAction"></param>
        public static void AsynForeachList<TItem>(this List<TItem> tItemList, Action<TItem, Action> tItemAction, Action finalAction)
        {
            // Items run strictly in order: the next one starts only when the current callback
            // invokes its Action, so if that never happens the walk stops and finalAction never
            // runs.
            ForeachListCore<TItem>(tItemList, tItemAction, finalAction);
        }
        #endregion

        #region 同步集合遍历
        /// <summary>
        /// 同步集合遍历
        /// </summary>
        /// <typeparam name="TItem"></typeparam>
        /// <param name="tItemList"></param>
        /// <param name="tItemAction"></param>
        /// <param name="finalAction"></param>
        public static void SyncForeachList<TItem>(this List<TItem> tItemList, Action<TItem, Action> tItemAction, Action finalAction)
        {
            if (tItemList != null && tItemList.Count > 0)
            {
                var tItemCount = tItemList.Count;
                var finishedCount = 0;

                var synCurrent = SynchronizationContext.Current;
                if (synCurrent == null)
                {
                    synCurrent = new SynchronizationContext();
                    SynchronizationContext.SetSynchronizationContext(synCurrent);
                }

                // Every item receives this same completion Action, and the counter changes only
                // inside the posted callback; each call counts, so an item that calls it twice
                // counts twice.
                Action wrapperAction = () =>
                {
                    synCurrent.Post((state) =>
                    {
                        finishedCount++;
                        if (finalAction != null && finishedCount >= tItemCount)
                        {
                            finalAction.Invoke();
                        }
                    }, null);
                };
                // All item callbacks start here without waiting for one another, so items may
                // complete in any order.
                foreach (var item in tItemList)
                {
                    tItemAction(item, wrapperAction);
                }
            }
            else if (finalAction != null)
            {
                // A null or empty list runs finalAction at once, on the caller's thread, before
                // returning.
                finalAction();
            }
        }
        #endregion

        #region ForeachListCore
        private static void ForeachListCore<TItem>(this List<TItem> tItemList, Action<TItem, Action> tItemAction, Action finalAction,
            Action nextTItemAction = null, int itemIndex = 0)
        {
            // The walk ends with finalAction once the index passes the last item or is negative;
            // with 3 items, indexes 0, 1 and 2 run, the third continuation raises the index to 3,
            // and that call falls to the else branch.
            if (tItemList != null && tItemList.Count > 0 && itemIndex >= 0 && itemIndex < tItemList.Count)
            {
                var tItem = tItemList[itemIndex];
                // The continuation is built only on the first call and passed down unchanged; it
                // captures that call's itemIndex, so every later increment advances the same
                // counter.
                if (nextTItemAction == null) nextTItemAction = () =>
                {
                    // The context is taken on whichever thread invokes the continuation, not
                    // necessarily the thread that started the walk.
                    var synCurrent = SynchronizationContext.Current;
                    if (synCurrent == null)
                    {
                        synCurrent = new SynchronizationContext();
                        SynchronizationContext.SetSynchronizationContext(synCurrent);
                    }
                    synCurrent.Post((state) =>
                    {
                        itemIndex++;
                        tItemList.ForeachListCore<TItem>(tItemAction, finalAction, nextTItemAction, itemIndex);
                    }, null);
                };

                // With a null item callback nothing invokes the continuation, so the walk stops
                // here and finalAction is never reached.
                if (tItemAction != null)
                {
                    tItemAction(tItem, nextTItemAction);
                }
            }
            else
            {
                if (finalAction != null)
                {
                    finalAction();
                }
            }

        }
        #endregion


    }
}
