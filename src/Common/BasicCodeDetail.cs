/*
 * Holds one row of BA_TYPE_DETAIL, a basic code under a type, and offers static methods to load,
 * save, delete and list those rows. PreID maps to the TYPEID column. Save and delete return "1" on
 * success or a message string. Integer IDs go into the SQL text directly, while user text goes
 * through parameters or QuoteLiteral.
 */
using System;
using System.Linq;
using System.Data;

namespace BraneLio.Common
{
    public class BasicCodeDetail
    {
        private int m_ID;
        private int m_PreID;
        private string m_BasicCode;
        private string m_BasicName;
        private string m_BasicNote;

        public BasicCodeDetail() {
            
        }

        #region 属性
        public int ID
        {
            get { return m_ID; }
            set { m_ID = value; }
        }
        public int PreID
        {
            get { return m_PreID; }
            set { m_PreID = value; }
        }
        /// <summary>
        /// 基础数据编码
        /// </summary>
        public string BasicCode
        {
            get { return m_BasicCode; }
            set { m_BasicCode = value; }
        }
        /// <summary>
        /// 基础数据名称
        /// </summary>
        public string BasicName
        {
            get { return m_BasicName; }
            set { m_BasicName = value; }
        }

        /// <summary>
        /// 基础数据备注
        /// </summary>
        public string BasicNote
        {
            get { return m_BasicNote; }
            set { m_BasicNote = value; }
        }
        #endregion
        /// <summary>
        /// 公共静态方法
        /// </summary>
        public static BasicCodeDetail GetBaseCode(int ID)
        {
            BasicCodeDetail c = new BasicCodeDetail();
            string sql = "select * from BA_TYPE_DETAIL where ID='" + ID + "'";
            DataTable t = SqlControl.GetDataTable(sql);
            if (t.Rows.Count == 1)
            {
                c.ID = ID;
                c.PreID = int.Parse(t.Rows[0]["TYPEID"].ToString());
                c.BasicCode = t.Rows[0]["BASICCODE"].ToString();
                c.BasicName = t.Rows[0]["BASICNAME"].ToString();
                c.BasicNote = t.Rows[0]["BASICNOTE"].ToString();
            }
            return c;
        }
        /// <summary>
        /// 增加基础编码
        /// </summary>
        public static string AddBaseCode(BasicCodeDetail code)
        {
            string sql = "select count(id) from BA_TYPE_DETAIL where BASICCODE=@basiccode";
            if (code.ID > 0)
            {
                sql += " and ID<>'"+code.ID+"'";
            }
            DBParameter[] para = new DBParameter[1];
            para[0] = new DBParameter(DbType.String, "basiccode", code.BasicCode);
            if (Convert.ToInt32(SqlControl.GetScalar(sql, para)) > 0)
            {
                return "该基础数据编码已经存在";
            }
            else
            {
                if (code.ID > 0)
                {
                    sql = "update BA_TYPE_DETAIL set BASICCODE=@basiccode,";
                    sql += "BASICNAME=@basicname,BASICNOTE=@basicnote,";
                    sql += "TYPEID='" + code.PreID + "' where ID='" + code.ID + "'";
                }
                else
                {
                    sql = "insert into BA_TYPE_DETAIL(TYPEID,BASICCODE,BASICNAME,BASICNOTE) values (";
                    sql += "'" + code.PreID + "',@basiccode,@basicname,@basicnote)";
                }
                para = new DBParameter[3];
                para[0] = new DBParameter(DbType.String, "basiccode", code.BasicCode);
                para[1] = new DBParameter(DbType.String, "basicname", code.BasicName);
                para[2] = new DBParameter(DbType.String, "basicnote", code.BasicNote);

                try
                {
                    SqlControl.NonQuery(sql, para);
                    return "1";
                }
                catch
                {
                    return "系统错误";
                }
            }
        }
        /// <summary>
        /// 删除基础编码
        /// </summary>
        public static string DelBaseCode(int ID)
        {
            string sql = "delete from BA_TYPE_DETAIL where ID='" + ID + "'";
            SqlControl.NonQuery(sql);
            return "1";
        }
        /// <summary>
        /// 获取TypeDetail的静态方法
        /// </summary>
        public static DataTable GetTypeDetail(string TypeCode)
        {
            string sql = "select ID,BASICNAME+'('+BASICCODE+')' as BASICNAME from BA_TYPE_DETAIL where TYPEID in (select ID from BA_TYPE where TYPECODE='" + QuoteLiteral(TypeCode) + "')";
            return SqlControl.GetDataTable(sql);
        }

        /// <summary>
        /// Doubles each single quote so the value stays one SQL string literal, so it's becomes
        /// it''s. Null stays null; the concatenation then turns it into an empty string, so
        /// TYPECODE='' is queried.
        /// </summary>
        private static string QuoteLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
        
    }
}
