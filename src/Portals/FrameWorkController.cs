/*
 * Supplies the site settings object. It reads it from the FRAME/FRAMEWORK cache entry and, on a
 * miss, builds it from BraneLio_Setup and caches it. Setup's save methods clear that entry so the
 * next call rebuilds it.
 */
using System;
using System.Linq;

namespace BraneLio.Portals
{
    public class FrameWorkController
    {
        public static FrameWork PortalFrameWork()
        {
            Cache cache = new Cache();
            cache.CacheItemName = "FRAMEWORK";
            cache.CacheName = "FRAME";
            object rec = cache.GetCache();
            if (rec != null)
            {
                return (FrameWork)rec;
            }
            else
            {
                FrameWork fw = new FrameWork();
                System.Data.DataTable table = SqlControl.GetDataTable("select * from branelio_setup");
                // With zero or several rows, the FrameWork keeps its defaults and is not cached,
                // so every call queries again until exactly one row exists.
                if (table.Rows.Count == 1)
                {
                    fw.Title = table.Rows[0]["WebName"].ToString();
                    fw.SecondTitle = table.Rows[0]["SeoAddName"].ToString();
                    fw.Url = table.Rows[0]["WebUrl"].ToString();
                    fw.ICP = table.Rows[0]["WebICP"].ToString();
                    fw.CopyRight = table.Rows[0]["CopyRight"].ToString();
                    fw.Description = table.Rows[0]["WebDesc"].ToString();
                    fw.AdminEmail = table.Rows[0]["WebMail"].ToString();
                    fw.Counter = table.Rows[0]["WebCounter"].ToString();
                    fw.IsClose = (table.Rows[0]["IsClose"].ToString() == "1" ? true : false);
                    fw.CloseReason = table.Rows[0]["WhyClose"].ToString();
                    fw.IsAllowAll = table.Rows[0]["AllowAll"].ToString() == "1";
                    fw.UseTemp = table.Rows[0]["UseTemp"].ToString();
                    // The stored value times 60, with 60 used for NULL: 5 gives 300 and NULL gives
                    // 3600. A non-numeric value makes Convert.ToInt32 throw.
                    fw.CacheTime = 60 * ((table.Rows[0]["CacheTime"] == null || table.Rows[0]["CacheTime"]==System.DBNull.Value) ? 60 : Convert.ToInt32(table.Rows[0]["CacheTime"]));
                    fw.CacheType = (table.Rows[0]["CacheType"] == null || table.Rows[0]["CacheType"]==System.DBNull.Value) ? 1 : Convert.ToInt32(table.Rows[0]["CacheType"]);
                    cache.ExpireTime = fw.CacheTime;
                    //缓存
                    cache.SetCache(fw);
                }
                return fw;
            }
        }
    }
}
