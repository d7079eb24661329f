/*
 * Lists and removes entries of the ASP.NET application cache. Entry keys are read as "name_item".
 * Keys containing _UpDateTime or _LostDateTime are companion timestamp entries: they are left out
 * of the listing, and their values fill each row's GenTime and NextTime instead.
 */
using System;
using System.Data;

namespace BraneLio
{
    public class CacheManage
    {
        public static DataTable GetCacheItem()
        {
            DataTable table = new DataTable();
            DataColumn cacheName = new DataColumn("CacheName", typeof(string));
            DataColumn cacheKey = new DataColumn("CacheKey", typeof(string));
            DataColumn genTime = new DataColumn("GenTime", typeof(DateTime));
            DataColumn nextTime = new DataColumn("NextTime", typeof(DateTime));
            DataColumn keyName = new DataColumn("Key", typeof(string));
            table.Columns.Add(cacheName);
            table.Columns.Add(cacheKey);
            table.Columns.Add(genTime);
            table.Columns.Add(nextTime);
            table.Columns.Add(keyName);
            System.Collections.IDictionaryEnumerator enu = System.Web.HttpRuntime.Cache.GetEnumerator();
            while (enu.MoveNext())
            {
                if (enu.Key.ToString().IndexOf("_UpDateTime") < 0 && enu.Key.ToString().IndexOf("_LostDateTime") < 0)
                {
                    DataRow row = table.NewRow();
                    // Only the first two underscore-separated parts are used. "FRAME_FRAMEWORK"
                    // gives CacheName FRAME, CacheKey FRAMEWORK, and a GenTime from
                    // Cache.GetCache("FRAME", "FRAMEWORK_UpDateTime"); with "A_B_C" the C part is
                    // dropped.
                    if (enu.Key.ToString().IndexOf("_") > -1)
                    {
                        row["CacheName"] = enu.Key.ToString().Split('_')[0];
                        row["CacheKey"] = enu.Key.ToString().Split('_')[1];
                        row["GenTime"] = Cache.GetCache(enu.Key.ToString().Split('_')[0], enu.Key.ToString().Split('_')[1] + "_UpDateTime");
                        row["NextTime"] = Cache.GetCache(enu.Key.ToString().Split('_')[0], enu.Key.ToString().Split('_')[1] + "_LostDateTime");
                    }
                    else
                    {
                        row["CacheName"] = enu.Key.ToString();
                        row["CacheKey"] ="";
                        row["GenTime"] = Cache.GetCache(enu.Key.ToString(), "_UpDateTime");
                        row["NextTime"] = Cache.GetCache(enu.Key.ToString(), "_LostDateTime");
                    }
                    // The raw key is kept whole so the admin Cache page can split it again when
                    // clearing.
                    row["Key"]=enu.Key.ToString();
                    table.Rows.Add(row);
                }
            }
            return table;
        }
        /// <summary>
        /// name and key become the CacheName and CacheItemName of a new BraneLio.Cache instance,
        /// and then Clear is called on it.
        /// </summary>
        public static void RemoveCacheItem(string name, string key)
        {
            Cache cache = new Cache();
            cache.CacheName = name;
            cache.CacheItemName = key;
            cache.Clear();
        }
    }
}
