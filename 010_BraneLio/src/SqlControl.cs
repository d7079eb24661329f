/*
 * Static helpers run SQL text against a SQLite database named by the Conn.BraneLio connection
 * string, returning tables, scalars or affected-row counts. Every call builds a fresh SQLiteHelper
 * through the SqlHelper property, so no helper object is shared between calls. Overloads taking
 * DBParameter values pass them through unchanged, while the rest send the SQL as given. KillSQL
 * doubles single quotes for callers that splice text into SQL.
 */
using System;
using System.Data;
using System.Configuration;
namespace BraneLio
{
    public class SqlControl
    {
        public static string KillSQL(string str)
        {
            if (str != null)
            {
                if (str.Trim().Length > 0)
                {
                    // Doubles each quote, so O'Brien becomes O''Brien; null or whitespace-only
                    // input is returned unchanged.
                    str = str.Replace("'", "''");
                }
            }
            return str;
        }
        /// <summary>
        /// Read once when the class is first used; if the entry is missing, ToString throws and the
        /// class fails to initialise.
        /// </summary>
        public static string ConnectionString = System.Configuration.ConfigurationManager.ConnectionStrings["Conn.BraneLio"].ToString();
        public static DataSet GetDataSet(string sql)
        {
            return new DataSet { Tables = { GetDataTable(sql) } };
        }

        private static SQLiteHelper SqlHelper
        {
            get { return new SQLiteHelper(ConnectionString); }
        }

        public static DataTable GetDataTable(string sql)
        {
            return SqlHelper.ExecuteDataTable(sql);
            
        }

        public static object GetScalar(string sql)
        {
            return SqlHelper.ExecuteScalar(sql);
        }

        public static int NonQueryInt(string sql)
        {
            return SqlHelper.ExecuteNonQuery(sql);
        }

        public static bool NonQueryBool(string sql)
        {
            // True when at least one row was affected.
            return NonQueryInt(sql) > 0;
        }

        public static void NonQuery(string sql)
        {
            SqlHelper.ExecuteNonQuery(sql);
        }

        public static string[] DataTableToArray(DataTable dt)
        {
            if (dt == null || dt.Rows.Count == 0) //说明该表不存在数据
                return new string[] { };
            string[] str = new string[dt.Rows.Count];
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Only the first column is read, and DBNull becomes an empty string.
                if (Convert.IsDBNull(dt.Rows[i][0])) str[i] = "";
                else str[i] = dt.Rows[i][0] + "";
            }
            return str;
        }

        //用插入之前的获取,获取当前最新的标识
        public static int GetCurrentIdentValue(string table)
        {
            // sqlite_sequence has no row for a table until its first AUTOINCREMENT insert, so
            // ifnull yields 0 then.
            return Convert.ToInt32(GetScalar("select ifnull((select seq from sqlite_sequence where name=@table),0)", new DBParameter(DbType.String, "table", table)));
        }

        public static DataTable GetDataTable(string sql, params DBParameter[] p)
        {
            return SqlHelper.ExecuteDataTable(sql, p);
        }

        public static object GetScalar(string sql, params DBParameter[] p)
        {
            return SqlHelper.ExecuteScalar(sql, p);
        }

        public static void NonQuery(string sql, params DBParameter[] p)
        {
            SqlHelper.ExecuteNonQuery(sql, p);
        }

        public static DataTable GetDataTableByPage(string sql, int page, int pagesize, out int count, params DBParameter[] p)
        {
            return SqlHelper.ExecutePageDataTable(out count, page, pagesize, sql, p);
        }

        //插入之前获取下一条记录将得到的标识
        public static int GetPrimaryKeyValue(string table)
        {
            // Example: if seq is 41, this returns 42; with no sequence row yet, it returns 1.
            return GetCurrentIdentValue(table) + 1;
        }
    }
}
