using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
namespace BraneLio
{
    public class SqlControl
    {
        public static string KillSQL(string str)
        {
            string str1 = str;
            if (str != null)
            {
                if (str1.Trim().Length > 0)
                {
                    str1 = str1.Replace("'", "''");
                }
            }
            return str1;
        }
        public static string ConnectionString = System.Configuration.ConfigurationManager.ConnectionStrings["Conn.BraneLio"].ToString();
        public static DataSet GetDataSet(string sql)
        {
            return SqlHelper.ExecuteDataset(ConnectionString,System.Data.CommandType.Text, sql);
        }

        public static DataTable GetDataTable(string sql)
        {
            return SqlHelper.ExecuteDataTable(ConnectionString, System.Data.CommandType.Text, sql);
            
        }

        public static DataTable GetDataTableByPage(string table, int page, int pagesize, string con, string order, string key, out int count)
        {
            SqlParameter prSize = new SqlParameter("@PageSize", System.Data.SqlDbType.Int);
            prSize.Value = pagesize;
            SqlParameter prIndex = new SqlParameter("@PageIndex", System.Data.SqlDbType.Int);
            prIndex.Value = page;
            SqlParameter prCon = new SqlParameter("@Condition", System.Data.SqlDbType.NVarChar, 4000);
            prCon.Value = con;
            SqlParameter prTab = new SqlParameter("@TheTable", System.Data.SqlDbType.NVarChar, 4000);
            prTab.Value = table;
            SqlParameter prField = new SqlParameter("@SelectField", System.Data.SqlDbType.NVarChar, 4000);
            prField.Value = "*";
            SqlParameter prOrder = new SqlParameter("@OrderBy", System.Data.SqlDbType.NVarChar, 4000);
            prOrder.Value = order;
            SqlParameter prKey = new SqlParameter("@TableID", System.Data.SqlDbType.NVarChar, 4000);
            prKey.Value = key;

            SqlParameter[] prs = { prSize, prIndex, prCon, prTab, prField ,prOrder,prKey};

            DataTable dt = GetTableProc("Proc_Page", prs);
            count = Convert.ToInt32(GetScalar("select count(" + key + ") from " + table +" "+ con));
            return dt;
        }

        public static SqlDataReader GetReader(string sql)
        {
            return SqlHelper.ExecuteReader(ConnectionString, System.Data.CommandType.Text, sql);
           
        }

        public static object GetScalar(string sql)
        {
            return SqlHelper.ExecuteScalar(ConnectionString, System.Data.CommandType.Text, sql);
        }

        public static int NonQueryInt(string sql)
        {
            return SqlHelper.ExecuteNonQuery(ConnectionString, System.Data.CommandType.Text, sql);
        }

        public static bool NonQueryBool(string sql)
        {
            return (NonQueryInt(sql)) > 0;
        }

        public static void NonQuery(string sql)
        {
            SqlHelper.ExecuteNonQuery(ConnectionString, System.Data.CommandType.Text, sql);
        }

        public static DataTable GetTableProc(string sql, params SqlParameter[] commandParameters)
        {
            return SqlHelper.ExecuteDataTable(ConnectionString, System.Data.CommandType.StoredProcedure, sql, commandParameters);
            
        }

        public static string[] DataTableToArray(DataTable dt)
        {
            if (dt == null || dt.Rows.Count == 0) //说明该表不存在数据
                return new string[] { };
            string[] str = new string[dt.Rows.Count];
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                if (Convert.IsDBNull(dt.Rows[i][0])) str[i] = "";
                else str[i] = dt.Rows[i][0] + "";
            }
            return str;
        }

        //用插入之前的获取,获取当前最新的标识
        public static int GetCurrentIdentValue(string table)
        {
            return Convert.ToInt32(GetScalar("SELECT Ident_current('"+KillSQL(table)+"')"));
        }


    }
}
