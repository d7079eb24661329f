using System;
using System.Web;

namespace BraneLio
{
    /// <summary>
    /// 站点缓存：值存于 HttpRuntime.Cache 的 "CacheName_CacheItemName" 键下，
    /// 生成时间与过期时间存于同名加 "_UpDateTime" / "_LostDateTime" 的键下（CacheManage 读取）。
    /// </summary>
    public class Cache
    {
        public string CacheName { get; set; }
        public string CacheItemName { get; set; }
        /// <summary>
        /// 过期时间（秒）
        /// </summary>
        public int ExpireTime { get; set; } = 3600;

        private string Key
        {
            get { return CacheName + "_" + CacheItemName; }
        }

        public object GetCache()
        {
            return GetCache(CacheName, CacheItemName);
        }

        /// <summary>
        /// 过期时间不大于 0 时不缓存
        /// </summary>
        public void SetCache(object value)
        {
            if (ExpireTime <= 0)
            {
                return;
            }
            DateTime lost = DateTime.Now.AddSeconds(ExpireTime);
            HttpRuntime.Cache.Insert(Key, value, null, lost, System.Web.Caching.Cache.NoSlidingExpiration);
            HttpRuntime.Cache.Insert(Key + "_UpDateTime", DateTime.Now, null, lost, System.Web.Caching.Cache.NoSlidingExpiration);
            HttpRuntime.Cache.Insert(Key + "_LostDateTime", lost, null, lost, System.Web.Caching.Cache.NoSlidingExpiration);
        }

        public void Clear()
        {
            HttpRuntime.Cache.Remove(Key);
            HttpRuntime.Cache.Remove(Key + "_UpDateTime");
            HttpRuntime.Cache.Remove(Key + "_LostDateTime");
        }

        public static object GetCache(string name, string key)
        {
            return HttpRuntime.Cache[name + "_" + key];
        }
    }
}
