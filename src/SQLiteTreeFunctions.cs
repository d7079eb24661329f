using System;
using System.Data;
using System.Data.SQLite;

namespace BraneLio
{
    /// <summary>
    /// 树形表的表值函数：GetChildTab('上级ID') 返回 BraneLio_Tab 中该栏目下各级的栏目，
    /// GetChildUserGroup(上级ID) 返回 BraneLio_Group 中该组下各级的用户组。
    /// 每个连接打开时由 SQLiteHelper 注册（SQLite 虚拟表，参数为隐藏列）。
    /// </summary>
    public class SQLiteTreeFunctions : SQLiteModuleNoop
    {
        private readonly string table;
        private readonly string parentColumn;
        private readonly string file;
        private readonly string[] columns;

        private static readonly System.Collections.Generic.List<SQLiteTreeFunctions> Alive = new System.Collections.Generic.List<SQLiteTreeFunctions>();

        private SQLiteTreeFunctions(string name, string table, string parentColumn, SQLiteConnection connection) : base(name)
        {
            this.file = connection.FileName;
            lock (Alive)
            {
                Alive.Add(this);
            }
            this.table = table;
            this.parentColumn = parentColumn;
            DataTable info = Query("pragma table_info(" + table + ")");
            columns = new string[info.Rows.Count];
            for (int i = 0; i < columns.Length; i++)
            {
                columns[i] = info.Rows[i]["name"].ToString();
            }
        }

        public static void Register(SQLiteConnection connection)
        {
            connection.CreateModule(new SQLiteTreeFunctions("GetChildTab", "BraneLio_Tab", "PreID", connection));
            connection.CreateModule(new SQLiteTreeFunctions("GetChildUserGroup", "BraneLio_Group", "PreID", connection));
            using (SQLiteCommand cmd = new SQLiteCommand("CREATE VIRTUAL TABLE temp.GetChildTab USING GetChildTab;CREATE VIRTUAL TABLE temp.GetChildUserGroup USING GetChildUserGroup", connection))
            {
                cmd.ExecuteNonQuery();
            }
        }

        public override SQLiteErrorCode Create(SQLiteConnection connection, IntPtr pClientData, string[] arguments, ref SQLiteVirtualTable table, ref string error)
        {
            SQLiteErrorCode code = DeclareTable(connection, "CREATE TABLE x(\"" + string.Join("\",\"", columns) + "\", ParentArg HIDDEN)", ref error);
            table = new SQLiteVirtualTable(arguments);
            return code;
        }

        public override SQLiteErrorCode Connect(SQLiteConnection connection, IntPtr pClientData, string[] arguments, ref SQLiteVirtualTable table, ref string error)
        {
            return Create(connection, pClientData, arguments, ref table, ref error);
        }

        public override SQLiteErrorCode BestIndex(SQLiteVirtualTable table, SQLiteIndex index)
        {
            for (int i = 0; i < index.Inputs.Constraints.Length; i++)
            {
                SQLiteIndexConstraint c = index.Inputs.Constraints[i];
                if (c.iColumn == columns.Length && c.op == SQLiteIndexConstraintOp.EqualTo && c.usable != 0)
                {
                    index.Outputs.ConstraintUsages[i].argvIndex = 1;
                    index.Outputs.ConstraintUsages[i].omit = 1;
                    index.Outputs.IndexNumber = 1;
                    index.Outputs.EstimatedCost = 10;
                    return SQLiteErrorCode.Ok;
                }
            }
            index.Outputs.EstimatedCost = 1e9;
            return SQLiteErrorCode.Ok;
        }

        public override SQLiteErrorCode Open(SQLiteVirtualTable table, ref SQLiteVirtualTableCursor cursor)
        {
            cursor = new Cursor(table);
            return SQLiteErrorCode.Ok;
        }

        public override SQLiteErrorCode Filter(SQLiteVirtualTableCursor cursor, int indexNumber, string indexString, SQLiteValue[] values)
        {
            Cursor c = (Cursor)cursor;
            string parent = indexNumber == 1 && values.Length > 0 ? values[0].GetString() : "0";
            c.Rows = Query("with recursive t(ID) as (select ID from " + table + " where " + parentColumn + "=@parent"
                + " union select b.ID from " + table + " b join t on b." + parentColumn + "=t.ID)"
                + " select * from " + table + " where ID in (select ID from t)", parent);
            c.Position = 0;
            c.Parent = parent;
            return SQLiteErrorCode.Ok;
        }

        public override SQLiteErrorCode Next(SQLiteVirtualTableCursor cursor)
        {
            ((Cursor)cursor).Position++;
            return SQLiteErrorCode.Ok;
        }

        public override bool Eof(SQLiteVirtualTableCursor cursor)
        {
            Cursor c = (Cursor)cursor;
            return c.Rows == null || c.Position >= c.Rows.Rows.Count;
        }

        public override SQLiteErrorCode Column(SQLiteVirtualTableCursor cursor, SQLiteContext context, int index)
        {
            Cursor c = (Cursor)cursor;
            object value = index < columns.Length ? c.Rows.Rows[c.Position][index] : c.Parent;
            if (value == null || value is DBNull) context.SetNull();
            else if (value is long) context.SetInt64((long)value);
            else if (value is int) context.SetInt64((int)value);
            else if (value is double) context.SetDouble((double)value);
            else if (value is decimal) context.SetDouble((double)(decimal)value);
            else context.SetString(Convert.ToString(value));
            return SQLiteErrorCode.Ok;
        }

        public override SQLiteErrorCode RowId(SQLiteVirtualTableCursor cursor, ref long rowId)
        {
            rowId = ((Cursor)cursor).Position;
            return SQLiteErrorCode.Ok;
        }

        public override SQLiteErrorCode Close(SQLiteVirtualTableCursor cursor)
        {
            cursor.Dispose();
            return SQLiteErrorCode.Ok;
        }

        /// <summary>
        /// 连接关闭时 SQLite 会回调本模块；模块一直被引用到显式释放为止，
        /// 以免连接由终结器关闭时模块已被回收。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                lock (Alive)
                {
                    Alive.Remove(this);
                }
                base.Dispose(disposing);
            }
        }

        private DataTable Query(string sql, string parent = null)
        {
            return new SQLiteHelper(file).ExecuteDataTable(sql, new DBParameter(DbType.String, "parent", parent));
        }

        private class Cursor : SQLiteVirtualTableCursor
        {
            public DataTable Rows;
            public int Position;
            public string Parent;
            public Cursor(SQLiteVirtualTable table) : base(table) { }
        }
    }
}
