/*
 * Runs SQL against one SQLite database file and returns a DataTable, an affected-row count or a
 * single value. Every public query method goes through PrepareCommand. PrepareCommand builds a
 * fresh connection from DataPath, opens it and turns DBParameter holders into new SQLiteParameter
 * objects. The calling method then disposes that connection in a using block once the command has
 * run. The paging overloads all end in one method, which first runs a derived count(*) query
 * through ExecuteScalar and then fills only the requested slice of rows.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SQLite;

namespace BraneLio
{
    /// <summary>
    /// Each method opens its own connection to the file at DataPath, runs a single text command
    /// on it and closes it again, also when the command fails.
    /// </summary>
    public class SQLiteHelper
    {
        /// <summary>
        /// Read on every call as the data source, so changing it sends later commands to another
        /// file without a new helper.
        /// </summary>
        public string DataPath;
        public SQLiteHelper(string db)
        {
            DataPath = db;
        }

        /// <summary>
        /// 使用连接字符串初始化一个新的Sqlite连接对象
        /// </summary>
        /// <returns>Sqlite连接</returns>
        public SQLiteConnection GetSQLiteConnection()
        {
            // The connection is returned unopened; the caller owns it and has to open and dispose
            // it.
            SQLiteConnection connection = new SQLiteConnection();
            SQLiteConnectionStringBuilder builder = new SQLiteConnectionStringBuilder();
            builder.DataSource = DataPath;
            connection.ConnectionString = builder.ToString();
            return connection;
        }

        /// <summary>
        /// 执行SQL语句，返回一个datatable对象
        /// </summary>
        /// <param name="commandText">SQL语句</param>
        /// <returns>返回SQL语句执行后的Datatable</returns>
        public DataTable ExecuteDataTable(string commandText)
        {
            // Passing a null array is fine because PrepareCommand binds no parameters when p is
            // null.
            return ExecuteDataTable(commandText, null);
        }

        /// <summary>
        /// 执行SQL语句，返回一个datatable对象
        /// </summary>
        /// <param name="commandText">SQL语句</param>
        /// <param name="commandParameters">SQL语句中的参数</param>
        /// <returns>返回SQL语句执行后的Datatable</returns>
        public DataTable ExecuteDataTable(string commandText, params DBParameter[] commandParameters)
        {
            SQLiteCommand cmd = new SQLiteCommand();
            PrepareCommand(cmd, commandText, commandParameters);
            SQLiteDataAdapter adapter = new SQLiteDataAdapter(cmd);
            DataTable data = new DataTable();
            // Disposing the command's connection releases the one PrepareCommand opened; the table
            // is already filled before the block ends.
            using (cmd.Connection)
                adapter.Fill(data);
            cmd.Parameters.Clear();
            return data;
        }

        /// <summary>
        /// 执行SQL语句，返回影响的记录数
        /// </summary>
        /// <param name="commandText">SQL语句</param>
        /// <returns>影响的记录数</returns>
        public int ExecuteNonQuery(string commandText)
        {
            return ExecuteNonQuery(commandText, null);
        }

        /// <summary>
        /// 执行SQL语句，返回影响的记录数
        /// </summary>
        /// <param name="commandText">SQL语句</param>
        /// <param name="commandParameters">SQL语句中的参数</param>
        /// <returns>影响的记录数</returns>
        public int ExecuteNonQuery(string commandText, params DBParameter[] commandParameters)
        {
            // Same prepare, run and dispose sequence as ExecuteDataTable, but it returns the
            // provider's affected-row count instead of rows.
            SQLiteCommand cmd = new SQLiteCommand();
            PrepareCommand(cmd, commandText, commandParameters);
            int val;
            using (cmd.Connection)
                val = cmd.ExecuteNonQuery();
            cmd.Parameters.Clear();
            return val;
        }

        /// <summary>
        /// 执行SQL语句，返回一个结果集中的第一行第一列
        /// </summary>
        /// <param name="commandText">SQL语句</param>
        /// <returns>结果集中的第一行第一列</returns>
        public object ExecuteScalar(string commandText)
        {
            return ExecuteScalar(commandText, null);
        }

        /// <summary>
        ///  执行SQL语句，返回一个结果集中的第一行第一列
        /// </summary>
        /// <param name="commandText">SQL语句</param>
        /// <param name="commandParameters">SQL语句中的参数</param>
        /// <returns>结果集中的第一行第一列</returns>
        public object ExecuteScalar(string commandText, params DBParameter[] commandParameters)
        {
            SQLiteCommand cmd = new SQLiteCommand();
            PrepareCommand(cmd, commandText, commandParameters);
            object val;
            using (cmd.Connection)
                val = cmd.ExecuteScalar();
            cmd.Parameters.Clear();
            return val;
        }

        /// <summary>
        /// 执行分页SQL语句，返回一个DataTable
        /// </summary>
        /// <param name="pageSize">每页显示的记录数</param>
        /// <param name="cmdText">分页的SQL语句</param>
        /// <returns>当前页的DataTable</returns>
        public DataTable ExecutePageDataTable(int pageSize, string cmdText)
        {
            int totalcount = 0;
            // Fixed to page 1 and counts with cmdText itself; the computed total is thrown away.
            return this.ExecutePageDataTable(out totalcount, 1, pageSize, cmdText, cmdText, null);
        }

        /// <summary>
        /// 执行分页SQL语句，返回一个DataTable
        /// </summary>
        /// <param name="pageIndex">当前页码</param>
        /// <param name="pageSize">每页显示的记录数</param>
        /// <param name="cmdText">分页的SQL语句</param>
        /// <returns>当前页的DataTable</returns>
        public DataTable ExecutePageDataTable(int pageIndex, int pageSize, string cmdText)
        {
            int totalcount = 0;
            return this.ExecutePageDataTable(out totalcount, pageIndex, pageSize, cmdText, cmdText, null);
        }

        /// <summary>
        /// 执行分页SQL语句，返回一个DataTable
        /// </summary>
        /// <param name="recordCount">记录总数</param>
        /// <param name="pageIndex">当前页码</param>
        /// <param name="pageSize">每页显示的记录数</param>
        /// <param name="cmdText">分页的SQL语句</param>
        /// <returns>当前页的DataTable</returns>
        public DataTable ExecutePageDataTable(out int recordCount, int pageIndex, int pageSize, string cmdText)
        {
            return this.ExecutePageDataTable(out recordCount, pageIndex, pageSize, cmdText, cmdText, null);
        }

        /// <summary>
        /// 执行分页SQL语句，返回一个DataTable
        /// </summary>
        /// <param name="recordCount">记录总数</param>
        /// <param name="pageIndex">当前页码</param>
        /// <param name="pageSize">每页显示的记录数</param>
        /// <param name="cmdText">分页的SQL语句</param>
        /// <param name="p">SQL语句中带的参数</param>
        /// <returns>当前页的DataTable</returns>
        public DataTable ExecutePageDataTable(out int recordCount, int pageIndex, int pageSize, string cmdText, params DBParameter[] p)
        {
            // Passes cmdText again as countText, so the total comes from the same query as the
            // page.
            return ExecutePageDataTable(out recordCount, pageIndex, pageSize, cmdText, cmdText, p);
        }

        /// <summary>
        /// 执行分页SQL语句，返回一个DataTable
        /// </summary>
        /// <param name="recordCount">记录总数</param>
        /// <param name="pageIndex">当前页码</param>
        /// <param name="pageSize">每页显示的记录数</param>
        /// <param name="cmdText">分页的SQL语句</param>
        /// <param name="countText">查询记录数的SQL语句</param>
        /// <returns>当前页的DataTable</returns>
        public DataTable ExecutePageDataTable(out int recordCount, int pageIndex, int pageSize, string cmdText, string countText)
        {
            return this.ExecutePageDataTable(out recordCount, pageIndex, pageSize, cmdText, countText, null);
        }

        /// <summary>
        /// 执行分页SQL语句，返回一个DataTable
        /// </summary>
        /// <param name="recordCount">记录总数</param>
        /// <param name="pageIndex">当前页码</param>
        /// <param name="pageSize">每页显示的记录数</param>
        /// <param name="cmdText">分页的SQL语句</param>
        /// <param name="countText">查询记录数的SQL语句</param>
        /// <param name="p">SQL语句中带的参数</param>
        /// <returns>当前页的DataTable</returns>
        public DataTable ExecutePageDataTable(out int recordCount, int pageIndex, int pageSize, string cmdText, string countText, params DBParameter[] p)
        {
            //获取总记录数
            int fromIndex = countText.IndexOf("from", StringComparison.OrdinalIgnoreCase);
            // The count query is everything from the first case-insensitive "from" onward,
            // prefixed with select count(*). For example, "select id, name from t where x = @x"
            // becomes "select count(*) from t where x = @x". The search is a plain substring
            // match, so it can also hit "from" inside a longer word. Text with no "from" makes
            // IndexOf return -1, and then Substring throws. The same parameters are bound to this
            // query and to the page query.
            object obj = ExecuteScalar("select count(*) " + countText.Substring(fromIndex, countText.Length - fromIndex), p);
            // null, DBNull or empty text all give 0; otherwise the text is parsed as an int, and a
            // value that doesn't parse or fit throws.
            if (obj != null && obj != DBNull.Value && !string.IsNullOrEmpty(obj.ToString()))
                recordCount = int.Parse(obj.ToString());
            else
                recordCount = 0;
            DataSet ds = new DataSet();
            SQLiteCommand cmd = new SQLiteCommand();
            PrepareCommand(cmd, cmdText, p);
            SQLiteDataAdapter adapter = new SQLiteDataAdapter(cmd);
            using (cmd.Connection)
                adapter.Fill(ds, (pageIndex - 1) * pageSize, pageSize, "result");
            // The DataSet is new, so its only table is the "result" table just filled.
            return ds.Tables[0];
        }

        private void PrepareCommand(SQLiteCommand cmd, string cmdText, params DBParameter[] p)
        {
            // Each call gets its own connection; since it is new, the State check always leads to
            // Open.
            SQLiteConnection connection = GetSQLiteConnection();
            if (connection.State != ConnectionState.Open)
                connection.Open();
            // Contains is case-sensitive, so SQLiteTreeFunctions.Register runs on this connection
            // only when the text has "GetChild" in exactly that casing. It runs before the command
            // executes.
            if (cmdText.Contains("GetChild"))
                SQLiteTreeFunctions.Register(connection);
            cmd.Parameters.Clear();
            cmd.Connection = connection;
            cmd.CommandText = cmdText;
            cmd.CommandType = CommandType.Text;
            // Timeout in seconds for this one command.
            cmd.CommandTimeout = 30;

            // A null or empty array leaves the command without parameters. Each DBParameter
            // becomes a new SQLiteParameter, so one array can be bound to the count command and
            // the page command in turn.
            if (p != null && p.Length > 0)
            {
                foreach (DBParameter para in p)
                    cmd.Parameters.Add(GetSQLiteParameter(para));
            }
        }

        private SQLiteParameter GetSQLiteParameter(DBParameter para)
        {
            // Name and DbType come straight from the holder, and the value is assigned as given.
            SQLiteParameter parameter = new SQLiteParameter(para.ParaName, para.DBType);
            parameter.Value = para.ParaValue;
            return parameter;
        }

        /// <summary>
        /// 创建SQlite数据库文件
        /// </summary>
        public static string CreatDataFile(string fileName)
        {
            // Returns the string "1" on success and the exception message on any failure, so
            // callers tell the outcomes apart by comparing with "1"; nothing is thrown to them.
            try
            {
                SQLiteConnection.CreateFile(fileName);
                return "1";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }
    }

    /// <summary>
    /// Holds one parameter's name, DbType and value with no checks on any of them; PrepareCommand
    /// turns each one into an SQLiteParameter.
    /// </summary>
    public class DBParameter
    {
        private DbType _dbtype;
        private string _paraName;
        private object _value;

        public DbType DBType
        {
            get { return _dbtype; }
            set { _dbtype = value; }
        }
        public string ParaName
        {
            get { return _paraName; }
            set { _paraName = value; }
        }
        public object ParaValue
        {
            get { return _value; }
            set { _value = value; }
        }

        /// <summary>
        /// Sets all three values through the properties; null name or value is accepted as is.
        /// </summary>
        public DBParameter(DbType dbType, string paraName, object Value)
        {
            DBType = dbType;
            ParaName = paraName;
            ParaValue = Value;
        }
    }
}
