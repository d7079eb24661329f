/*
 * Admin page behind the cache screen. It lists in-memory cache entries through CacheManage and the
 * files directly under ~/Cache/Template, and it removes either kind from comma-separated key
 * lists. It derives from the admin Page in this namespace, so every request passes that class's
 * login check first.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.IO;

namespace BraneLio.Admin
{
    public class Cache : Page
    {

        public DataTable GetCache()
        {
            return CacheManage.GetCacheItem();
        }
        /// <summary>
        /// Each comma-separated key has the form "name_item": the text before the first underscore
        /// is the cache name and the rest is the item, so "FRAME_FRAMEWORK" gives FRAME and
        /// FRAMEWORK. A key without an underscore gives IndexOf -1 and Substring(0), so the name
        /// and the item are both the whole key.
        /// </summary>
        public void ClearCache(string keys)
        {
            string[] ks = keys.Split(',');
            foreach (string key in ks)
            {
                string cacheName = key.Split('_')[0];
                CacheManage.RemoveCacheItem(cacheName,key.Substring(key.IndexOf('_')+1));
            }
        }
        /// <summary>
        /// The rows below are filled by column position, so this column order must stay as it is.
        /// When the folder is missing, an empty table with these columns is returned.
        /// </summary>
        public DataTable GetCacheFiles()
        {
            DataTable table = new DataTable();
            table.Columns.Add("FileUrl", typeof(string));
            table.Columns.Add("FileName", typeof(string));
            table.Columns.Add("FileSize", typeof(double));
            table.Columns.Add("CreatTime", typeof(DateTime));
            string path = Server.MapPath("~/Cache/Template");
            if (Directory.Exists(path))
            {

                string[] files = Directory.GetFiles(path);
                foreach (string file in files)
                {
                    FileInfo fi = new FileInfo(file);
                    DataRow row = table.NewRow();
                    row[0] = fi.FullName;
                    row[1] = fi.Name;
                    row[2] = fi.Length;
                    row[3] = fi.CreationTime;
                    table.Rows.Add(row);
                }
            }
            return table;
        }
        /// <summary>
        /// Takes full physical paths, such as the FileUrl values built above, and skips any path
        /// that does not exist.
        /// </summary>
        public void ClearFileCache(string keys)
        {
            string[] ks = keys.Split(',');
            foreach (string key in ks)
            {
                if (File.Exists(key))
                    File.Delete(key);
            }
        }
    }
}
