/*
 * Holds one cached value and stamps LastAccessedTime with the local clock whenever CacheItem is
 * read or written, including once during construction.
 */
using System;

namespace Selnetix.Comm
{
    public class CacheRecord<T>
    {
        private T m_cacheItem;
        //最近访问时间
        public DateTime LastAccessedTime { get; set; }

        public T CacheItem
        {
            // Reading counts as access, so every get refreshes the timestamp.
            get
            {
                LastAccessedTime = DateTime.Now;
                return m_cacheItem;
            }
            set
            {
                LastAccessedTime = DateTime.Now;
                m_cacheItem = value;
            }
        }

        public CacheRecord(T cacheItem)
        {
            LastAccessedTime = DateTime.Now;
            CacheItem = cacheItem;
        }
    }
}
