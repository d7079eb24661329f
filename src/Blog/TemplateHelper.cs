/*
 * Lists and manages site templates kept as folders under ~/Templates, and records which template
 * is in use. GetTemplate() returns one row per template folder name, and GetTemplate(temp) returns
 * the subfolders and then the files of one template in a six-column DataTable. DelFile and
 * SetDefaultTemplate return "1" on success and a message text otherwise, so callers compare the
 * result with "1".
 */
using System;
using System.IO;
using System.Web;
using System.Data;

namespace BraneLio.Blog
{
    public class TemplateHelper
    {
        /// <summary>
        /// 获取模板
        /// </summary>
        public static DataTable GetTemplate()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("tempname", typeof(string));
            // Only direct subfolders are listed, not files. HttpContext.Current must be non-null,
            // so this runs only inside a web request.
            string[] dirs = Directory.GetDirectories(HttpContext.Current.Server.MapPath("~/Templates"));
            foreach (var dir in dirs)
            {
                DirectoryInfo info = new DirectoryInfo(dir);
                DataRow row = dt.NewRow();
                row[0] = info.Name;
                dt.Rows.Add(row);
            }
            return dt;
        }
        /// <summary>
        /// 读取模板
        /// </summary>
        public static DataTable GetTemplate(string temp)
        {
            DataTable table = new DataTable();
            DataColumn dcoltype = new DataColumn("fileico", typeof(string));
            DataColumn dcolname = new DataColumn("filename", typeof(string));
            DataColumn dcoltime = new DataColumn("creattime", typeof(DateTime));
            DataColumn dcoledttime = new DataColumn("edittime", typeof(DateTime));
            table.Columns.Add(dcoltype);
            table.Columns.Add(dcolname);
            table.Columns.Add(dcoltime);
            table.Columns.Add(dcoledttime);
            table.Columns.Add("filesize", typeof(double));
            table.Columns.Add("fileurl", typeof(string));
            // temp is appended unchanged to the virtual path, so an empty value lists ~/Templates
            // itself. Folder rows fill only fileico ("folder"), filename and fileurl, and their
            // date and size columns stay DBNull.
            string[] dirs = Directory.GetDirectories(HttpContext.Current.Server.MapPath("~/Templates/" + temp));
            foreach (var dir in dirs)
            {
                DirectoryInfo info = new DirectoryInfo(dir);
                DataRow row = table.NewRow();
                row[0] = "folder";
                row[1] = info.Name;
                row["fileurl"] = info.FullName;
                table.Rows.Add(row);
            }
            string[] files = Directory.GetFiles(HttpContext.Current.Server.MapPath("~/Templates/" + temp));
            foreach (var file in files)
            {
                FileInfo info = new FileInfo(file);
                DataRow row = table.NewRow();
                // The extension without its dot becomes the icon key: "index.html" gives "html",
                // and a file with no extension gives an empty string.
                row[0] = info.Extension.Replace(".", "");
                row[1] = info.Name;
                row[2] = info.CreationTime;
                row[3] = info.LastWriteTime;
                // The length is in bytes and is stored in the double filesize column.
                row[4] = info.Length;
                row["fileurl"] = info.FullName;
                table.Rows.Add(row);
            }
            return table;
        }
        /// <summary>
        /// 删除文件
        /// </summary>
        public static string DelFile(string file)
        {
            // file is a full physical path, like the fileurl values that GetTemplate(temp)
            // returns.
            if (File.Exists(file))
            {
                File.Delete(file);
                return "1";
            }
            else
            {
                return "该文件不存在";
            }
        }
        /// <summary>
        /// 设置默认模板
        /// </summary>
        public static string SetDefaultTemplate(string UseTemp)
        {
            // The row count decides between update and insert, so only the first call inserts. The
            // update has no WHERE clause and changes every row.
            string sql = "select count(id) from BraneLio_Setup";
            string EditSql="";
            // Doubling each quote keeps a name like O'Neil inside the SQL literal as O''Neil, and
            // null becomes an empty string.
            string safeTemp = (UseTemp ?? "").Replace("'", "''");
            if (Convert.ToInt32(SqlControl.GetScalar(sql)) > 0)
            {
                EditSql = "update BraneLio_Setup set UseTemp='" + safeTemp + "'";
            }
            else
            {
                EditSql = "insert into BraneLio_Setup(UseTemp) values ('" + safeTemp + "')";
            }
            // Any exception from the write or the cache clear becomes the error text. The count
            // query above runs outside this try, so its exceptions reach the caller.
            try
            {
                SqlControl.NonQuery(EditSql);
                Cache blogcache = new Cache();
                blogcache.CacheItemName = "FRAMEWORK";
                blogcache.CacheName = "FRAME";
                blogcache.Clear();
                return "1";
            }
            catch
            {
                return "系统错误";
            }
        }
    }
}
