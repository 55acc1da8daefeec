/*
 * Extension helpers that walk a list whose per-item work may finish later, each item signalling
 * completion by calling an Action it is given, and then run a final Action. AsynForeachList hands
 * out items one at a time, starting the next only after the previous completion, while
 * SyncForeachList starts every item at once and counts completions. Both post their continuation
 * through a SynchronizationContext, installing a plain one on the current thread when none exists;
 * a plain context's Post queues work to the thread pool.
 */
using System;
using System.Collections.Generic;

namespace Selnetix.Comm
{
    public static class CommFunction
    {
        /// <summary>
        /// 【异步方式】顺序处理传入集合的中项(中项必须支持异步处理)，所有都结束才调用全完成的最后动作
        /// </summary>
        /// <typeparam name="TItem">集合中项的类型</typeparam>
        /// <param name="tItemList">被处理的集合中项</param>
        /// <param name="tItemAction">
        /// 处理List中的TItem项的异步处理功能，
        /// 每做完一个TItem项操作后都需要调用第二个参数传入的Action，才会继续处理下一项
        /// </param>
        /// <param name="finalAction">foreach结束后最后执行的动作</param>
        public static void AsynForeachList<TItem>(this List<TItem> tItemList, 
                                             Action<TItem, Action> tItemAction, 
                                             Action finalAction)
        {
            // Starts the chain at index 0 with no continuation; ForeachListCore builds it on this
            // first call.
            ForeachListCore(tItemList, tItemAction, finalAction, null, 0);
        }
        
        
        /// <summary>
        /// 【同时方式】依次启动传入集合中各项的处理，所有都结束才调用全完成的最后动作
        /// </summary>
        /// <typeparam name="TItem">集合中项的类型</typeparam>
        /// <param name="tItemList">被处理的集合中项</param>
        /// <param name="tItemAction">
        /// 处理List中的TItem项，可以是异步处理；每项处理结束时需要调用第二个参数传入的Action，
        /// 所有TItem项都调用过后才会调用finalAction
        /// </param>
        /// <param name="finalAction">foreach结束后最后执行的动作</param>
        public static void SyncForeachList<TItem>(this List<TItem> tItemList, 
                                             Action<TItem, Action> tItemAction, 
                                             Action finalAction)
        {
            if (tItemList != null && tItemList.Count > 0)
            {
                int totalCount = tItemList.Count;
                int fineshedCount = 0;
                // Captured on the calling thread, so under a UI context the counting and
                // finalAction run back on that thread.
                System.Threading.SynchronizationContext synCtx = System.Threading.SynchronizationContext.Current;
                if (synCtx == null)
                {
                    synCtx = new System.Threading.SynchronizationContext();
                    System.Threading.SynchronizationContext.SetSynchronizationContext(synCtx);
                }

                // Every item gets this same Action; each call posts an increment of the shared
                // counter, and the call that brings it to totalCount runs finalAction. Example:
                // with 3 items, the third completion sees count 3 and runs it, whatever order the
                // items finish in.
                Action postConditionAction = () =>
                {
                    synCtx.Post(
                           (state =>
                           {
                               int count = System.Threading.Interlocked.Increment(ref fineshedCount);
                               
                               if (finalAction != null && count == totalCount)
                               {
                                   finalAction();
                               }

                           }), null);
                };

                // Items are started in list order without waiting, so their work may overlap.
                foreach (var tItem in tItemList)
                {
                    tItemAction(tItem, postConditionAction);
                }
            }
            else if (finalAction != null)
            {
                // A null or empty list completes at once, on the calling thread.
                finalAction();
            }
        }
        
        /// <summary>
        /// 顺序异步处理集合中的项，每项处理完成后调用继续动作才处理下一项
        /// </summary>
        /// <typeparam name="TItem">集合中单元的类型</typeparam>
        /// <param name="tItemList">待处理的集合</param>
        /// <param name="tItemAction">
        /// 处理单项的动作，第二个参数是继续处理下一项的Action
        /// </param>
        /// <param name="finalAction">
        /// 最终Action是等待所有迭代结束后才会执行, 最后执行的动作
        /// </param>
        /// <param name="nextTItemAction">
        /// 继续处理下一项的Action，为空时创建
        /// </param> 
        /// <param name="itemIndex">
        /// 当前处理项的索引
        /// </param>
        private static void ForeachListCore<TItem>(List<TItem> tItemList,
                                                Action<TItem, Action> tItemAction,
                                                Action finalAction,
                                           Action nextTItemAction = null,
                                           int itemIndex = 0)
        {
            // Once itemIndex reaches Count, or for a null or empty list, the walk ends and
            // finalAction runs.
            if (tItemList != null && tItemList.Count > 0 && itemIndex >= 0 && itemIndex < tItemList.Count)
            {
                var tItem = tItemList[itemIndex];

                if (nextTItemAction == null)
                {
                    // Built only on the first call and then passed down, so every step shares one
                    // delegate and the itemIndex it captured from that first call, which serves as
                    // the walk's cursor.
                    nextTItemAction = () =>
                    {
                        // 通过同步上下文投递下一项的处理
                        System.Threading.SynchronizationContext sc = System.Threading.SynchronizationContext.Current;
                        if (sc == null)
                        {
                            sc = new System.Threading.SynchronizationContext();
                            System.Threading.SynchronizationContext.SetSynchronizationContext(sc);
                        }
                        sc.Post((state) => {
                            // Example: item 0 calls the continuation, the cursor becomes 1 and
                            // item 1 is processed; after the last item it equals Count, so the
                            // next call runs finalAction.
                            itemIndex++;
                            ForeachListCore(tItemList, tItemAction, finalAction, nextTItemAction, itemIndex);
                        }, null);
                    };
                }

                if (tItemAction != null)
                {
                    tItemAction(tItem, nextTItemAction);
                }
            }
            else if (finalAction != null)
            {
                finalAction();
            }
        }
    }
}
