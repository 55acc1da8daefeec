/*
 * Keeps a two-level cache, looked up first by one key and then by a second, in a container the
 * subclass supplies and this class reaches only through the non-generic IDictionary and
 * reflection. The container's value type must be a dictionary whose values are records built from
 * a constructor taking the cached value and exposing a public CacheItem property. Every access to
 * the container happens inside m_CacheLock. On a miss, TryGetCacheItem asks RefreshCacheItem to
 * load the entry, then rereads the cache and answers the callback outside the lock.
 */
using System;
using System.Collections;
using System.Reflection;
using Selnetix.Comm;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// 两级键缓存管理基类
    /// 缓存容器由子类的GetSolidCacheItemContainer提供, 形如 Dictionary&lt;TKey1, Dictionary&lt;TKey2, CacheRecord&lt;TValue&gt;&gt;&gt;
    /// </summary>
    public abstract class BaseCacheManager
    {
        /// <summary>
        /// 缓存锁对象
        /// </summary>
        private readonly object m_CacheLock = new object();

        /// <summary>
        /// 缓存容器
        /// </summary>
        private IDictionary m_SolidCacheItemContainer;

        /// <summary>
        /// 获取实体实例缓存容器
        /// </summary>
        /// <returns>缓存容器</returns>
        public abstract object GetSolidCacheItemContainer();

        /// <summary>
        /// 从数据源重新加载指定的缓存项
        /// </summary>
        public abstract void RefreshCacheItem<TKey1, TKey2>(TKey1 tKey1, TKey2 tKey2, Action<TKey1, TKey2> resultAction);

        /// <summary>
        /// 缓存容器, 首次使用时创建
        /// </summary>
        private IDictionary Container
        {
            // Created lazily on first use; every member of this class reaches it inside
            // m_CacheLock. GetSolidCacheItemContainer is therefore called once, unless it returns
            // null. A result that is not an IDictionary throws InvalidCastException.
            get
            {
                if (m_SolidCacheItemContainer == null)
                {
                    m_SolidCacheItemContainer = (IDictionary)GetSolidCacheItemContainer();
                }
                return m_SolidCacheItemContainer;
            }
        }

        /// <summary>
        /// 获取第一级键对应的字典, 不存在且create为true时创建
        /// </summary>
        private IDictionary GetItemDic(object tKey1, bool create)
        {
            var container = Container;
            var itemDic = container.Contains(tKey1) ? (IDictionary)container[tKey1] : null;
            if (itemDic == null && create)
            {
                // The inner dictionary type is the container's second generic argument. For
                // Dictionary<int, Dictionary<string, CacheRecord<X>>> that is Dictionary<string,
                // CacheRecord<X>>, which is created empty and stored under tKey1.
                itemDic = (IDictionary)Activator.CreateInstance(container.GetType().GetGenericArguments()[1]);
                container[tKey1] = itemDic;
            }
            return itemDic;
        }

        /// <summary>
        /// 取出缓存记录中的缓存项
        /// </summary>
        private static object GetRecordItem(object record)
        {
            if (record == null)
            {
                return null;
            }
            // A null record gives null. A record type without a public CacheItem property makes
            // GetProperty return null, and this call then throws.
            return record.GetType().GetProperty("CacheItem", BindingFlags.Public | BindingFlags.Instance).GetValue(record, null);
        }

        /// <summary>
        /// 类型转换
        /// </summary>
        protected TTo ConvertType<TFrom, TTo>(TFrom value)
        {
            // Boxes the value and then casts it, so the conversion works only when the value
            // already is a TTo. For example, converting an int to long throws
            // InvalidCastException, because unboxing needs the exact type.
            return (TTo)(object)value;
        }

        /// <summary>
        /// 清空所有缓存项
        /// </summary>
        public void ClearCacheItem()
        {
            lock (m_CacheLock)
            {
                Container.Clear();
            }
        }

        /// <summary>
        /// 添加缓存项, 已存在时替换
        /// </summary>
        public virtual void AddCacheItem<TKey1, TKey2, TValue>(TKey1 tKey1, TKey2 tKey2, TValue value)
        {
            lock (m_CacheLock)
            {
                var itemDic = GetItemDic(tKey1, true);
                // A new record of the inner dictionary's value type is built around value and
                // replaces any existing record for tKey2.
                var recordType = itemDic.GetType().GetGenericArguments()[1];
                itemDic[tKey2] = Activator.CreateInstance(recordType, value);
            }
        }

        /// <summary>
        /// 更新缓存项
        /// </summary>
        /// <param name="isAddWhenNotExist">缓存项不存在时是否添加</param>
        public virtual void UpdateCacheItem<TKey1, TKey2, TValue>(TKey1 tKey1, TKey2 tKey2, TValue value, bool isAddWhenNotExist = false)
        {
            lock (m_CacheLock)
            {
                var itemDic = GetItemDic(tKey1, false);
                if (itemDic != null && itemDic.Contains(tKey2))
                {
                    // An existing record is kept and only its CacheItem is set. If the key is
                    // absent and isAddWhenNotExist is false, nothing changes.
                    itemDic[tKey2].GetType().GetProperty("CacheItem").SetValue(itemDic[tKey2], value, null);
                }
                else if (isAddWhenNotExist)
                {
                    AddCacheItem(tKey1, tKey2, value);
                }
            }
        }

        /// <summary>
        /// 获取缓存项, 回调(是否找到, 缓存项); 缓存中没有时先从数据源加载该项
        /// </summary>
        public virtual void TryGetCacheItem<TKey1, TKey2, TValue>(TKey1 tKey1, TKey2 tKey2, Action<bool, TValue> resultAction)
        {
            bool cached;
            // Only the presence check runs under the lock, so RefreshCacheItem and its later
            // callback never run while this method holds it.
            lock (m_CacheLock)
            {
                var itemDic = GetItemDic(tKey1, false);
                cached = itemDic != null && itemDic.Contains(tKey2);
            }
            if (!cached)
            {
                // The continuation rereads the cache rather than trusting the refresh, so if
                // loading added nothing the callback gets false and default(TValue).
                RefreshCacheItem(tKey1, tKey2, (key1, key2) => AnswerCacheItem(key1, key2, resultAction));
                return;
            }
            AnswerCacheItem(tKey1, tKey2, resultAction);
        }

        /// <summary>
        /// 从缓存中取缓存项并回调(是否找到, 缓存项)
        /// </summary>
        private void AnswerCacheItem<TKey1, TKey2, TValue>(TKey1 tKey1, TKey2 tKey2, Action<bool, TValue> resultAction)
        {
            object item = null;
            bool result = false;
            lock (m_CacheLock)
            {
                var itemDic = GetItemDic(tKey1, false);
                if (itemDic != null && itemDic.Contains(tKey2))
                {
                    item = GetRecordItem(itemDic[tKey2]);
                    // Found means present and of type TValue. A cached null, or a cached string
                    // when BaseObject is asked for, gives false.
                    result = item is TValue;
                }
            }
            if (resultAction != null)
            {
                resultAction(result, result ? (TValue)item : default(TValue));
            }
        }

        /// <summary>
        /// 获取实体对象缓存项
        /// </summary>
        public void TryGetCacheItem<TKey1, TKey2>(TKey1 tKey1, TKey2 tKey2, Action<bool, BaseObject> resultAction)
        {
            TryGetCacheItem<TKey1, TKey2, BaseObject>(tKey1, tKey2, resultAction);
        }

        /// <summary>
        /// 获取实体对象缓存项, 缓存对象属于指定服务(ServiceID)时才算找到
        /// </summary>
        public void TryGetCacheItem<TKey1, TKey2>(TKey1 tKey1, TKey2 tKey2, int serviceID, Action<bool, BaseObject> resultAction)
        {
            TryGetCacheItem<TKey1, TKey2, BaseObject>(tKey1, tKey2, (result, item) =>
            {
                // The short-circuit keeps item.ServiceID from being read when nothing was found.
                // An object that belongs to another service is reported as false with null.
                result = result && item.ServiceID == serviceID;
                if (resultAction != null)
                {
                    resultAction(result, result ? item : null);
                }
            });
        }

        /// <summary>
        /// 按键删除缓存项
        /// </summary>
        public virtual void DeleteCacheItem<TKey1, TKey2>(TKey1 tKey1, TKey2 tKey2)
        {
            lock (m_CacheLock)
            {
                var itemDic = GetItemDic(tKey1, false);
                if (itemDic != null)
                {
                    itemDic.Remove(tKey2);
                }
            }
        }

        /// <summary>
        /// 删除缓存项, 只有缓存的正是该对象时才删除
        /// </summary>
        public virtual void DeleteCacheItem<TKey1, TKey2, TValue>(TKey1 tKey1, TKey2 tKey2, TValue value)
        {
            lock (m_CacheLock)
            {
                var itemDic = GetItemDic(tKey1, false);
                // object.Equals compares by reference unless the type overrides Equals, so an
                // entry already replaced by another object stays in place.
                if (itemDic != null && itemDic.Contains(tKey2) && Equals(GetRecordItem(itemDic[tKey2]), value))
                {
                    itemDic.Remove(tKey2);
                }
            }
        }

        /// <summary>
        /// 在缓存锁内访问整个缓存容器
        /// </summary>
        public void ForeachCacheItem(Action<object> containerAction)
        {
            if (containerAction == null)
            {
                return;
            }
            lock (m_CacheLock)
            {
                // The live container is passed while the lock is held. Changes the action makes go
                // straight into the cache, and every other cache call waits until it returns.
                containerAction(Container);
            }
        }
    }
}
