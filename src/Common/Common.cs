/*
 * Groups the web pages' helpers: date formatting, input checks, random numeric codes,
 * colour-to-hex conversion, and a record type for the BA_TYPE table. The date helpers catch
 * conversion errors and return an empty string instead of throwing. RndNum draws from one shared
 * Random under a lock, and PrintID builds on it. The BasicCodeType statics build SQL text by
 * concatenation, passing every string field through RegLib.SqlEscape, and run it via SqlControl.
 * DelBaseCode reads the row through GetBaseCodeType before deciding whether to delete.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Drawing;

namespace BraneLio.Common
{
    /// <summary>
    /// 页面操作
    /// </summary>
    public class Operation
    {
        /// <summary>
        /// 切换菜单项显示为方框模式
        /// </summary>
        /// <param name="current">当前按钮</param>
        /// <param name="buttons">其他按钮</param>
        public static void SetLinkButton(LinkButton current, LinkButton[] buttons)
        {
            // Every button is cleared first and current is set last, so current ends up
            // highlighted even when it is also in the array.
            foreach (LinkButton link in buttons)
            {
                link.CssClass = "";
            }

            current.CssClass = "current";
        }

        public static string ShotDate(object obj)
        {
            // Stays empty when Convert.ToDateTime throws. A null obj converts to
            // DateTime.MinValue, so it yields "1-01-01" because the year is never padded.
            string strResult = "";
            try
            {
                DateTime date = Convert.ToDateTime(obj);
                string year = date.Year.ToString();
				string month = date.Month.ToString();
                // Single-digit parts get a leading zero: month 3 becomes "03", and month 11 stays
                // "11".
                if (month.Length < 2)
                {
                    month = "0" + month;
                }

                string day = date.Day.ToString();
                if (day.Length < 2)
                {
                    day = "0" + day;
                }
                strResult = year + "-" + month + "-" + day;
            }
            catch
            {
            }
            return strResult;
        }

        /// <summary>
        /// Same date part as the one-argument overload plus a 24-hour time, each part padded to two
        /// digits. Hour 9, minute 5 and second 30 give "09:05:30". The lon argument does not affect
        /// the result.
        /// </summary>
        public static string ShotDate(object obj, string lon)
        {
            string strResult = "";
            try
            {
                DateTime date = Convert.ToDateTime(obj);
                string year = date.Year.ToString();
                string month = date.Month.ToString();
                string hour = date.Hour.ToString();
                string minute = date.Minute.ToString();
                string second = date.Second.ToString();

                if (month.Length < 2)
                {
                    month = "0" + month;
                }

                string day = date.Day.ToString();
                if (day.Length < 2)
                {
                    day = "0" + day;
                }

                if (hour.Length < 2)
                {
                    hour = "0" + hour;
                }

                if (minute.Length < 2)
                {
                    minute = "0" + minute;
                }

                if (second.Length < 2)
                {
                    second = "0" + second;
                }

                strResult = year + "-" + month + "-" + day + " " + hour + ":" + minute + ":" + second;
            }
            catch
            {
            }
            return strResult;
        }
    }

    public class RegLib
    {
        /// <summary>
        /// string验证是否为数字
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool IsNum(Object str)
        {
            // Null and empty input return false.
            if (str != null && str.ToString() != "")
            {
                string s = str.ToString();
                for (int i = 0; i < s.Length; i++)
                {
                    char c = s[i];
                    // Char.IsNumber accepts any Unicode numeric character, not only 0-9. A sign or
                    // a decimal point fails, so "-1" and "1.5" return false.
                    if (!Char.IsNumber(c))
                        return false;
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// string验证是否为邮件地址
        /// </summary>
        public static bool IsMail(string str)
        {
            return str != null && System.Text.RegularExpressions.Regex.IsMatch(str, @"^[\w.+-]+@[\w-]+(\.[\w-]+)+$");
        }

        /// <summary>
        /// 改变日期显示格式
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="longDate"></param>
        /// <returns></returns>
        public static string FormatDateTime(object obj, string longDate)
        {
            string strDate = "";
            DateTime dtmDate;

            if (obj != null && obj.ToString() != "")
            {
                try
                {
                    dtmDate = Convert.ToDateTime(obj);

                    // Only the exact text "long" gives the date alone. Any other value, null
                    // included, adds hours and minutes in 24-hour form.
                    if (longDate == "long")
                    {
                        strDate = dtmDate.ToString("yyyy-MM-dd");
                    }
                    else
                    {
                        strDate = dtmDate.ToString("yyyy-MM-dd HH:mm");
                    }
                }
                catch
                {
                }
            }
            return strDate;
        }

        /// <summary>
        /// 改变日期显示格式
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static string FormatDateTime(object obj)
        {
            // Defaults to the date-only form.
            return FormatDateTime(obj, "long");
        }

        //构造随机功能：共用一个生成器，同一时刻的两次调用不会得到相同的数
        private static readonly Random rnd = new Random();
        /// <summary>
        /// 随机生成长度为len的编码，
        /// </summary>
        /// <returns></returns>
        public static string RndNum(int len)
        {
            // Builds 10^len as text, so len 6 gives "1000000" and Next returns 0..999999. A len of
            // 10 or more overflows Convert.ToInt32 and throws OverflowException.
            string bound = "1";
            for (int i = 0; i < len; i++)
            {
                bound += "0";
            }
            string code;
            // Random is not thread-safe, so the lock serialises draws from the shared instance
            // across concurrent requests.
            lock (rnd)
                code = rnd.Next(Convert.ToInt32(bound)).ToString();
            // Left-pads to len digits: a draw of 42 with len 6 becomes "000042". A len of 0 or
            // less still returns "0".
            if (code.Length < len)
            {
                int padding = len - code.Length;
                for (int i = 0; i < padding; i++)
                {
                    code = "0" + code;
                }
            }
            return code;
        }

        /// <summary>
        /// 生成12位订单号, YYMMDD+六位随机数
        /// </summary>
        /// <returns></returns>
        public static string PrintID()
        {
            // Takes the last two digits of the four-digit year. With the padded month and day plus
            // RndNum(6), the result is always 12 characters.
            string sYear = DateTime.Now.Year.ToString().Substring(2, 2);
            string sMonth = DateTime.Now.Month.ToString();
            if (sMonth.Length < 2)
            {
                sMonth = "0" + sMonth;
            }
            string sDay = DateTime.Now.Day.ToString();
            if (sDay.Length < 2)
            {
                sDay = "0" + sDay;
            }
            return sYear + sMonth + sDay + RndNum(6);
        }

        /// <summary>
        /// 将Color类的Color对象转换为字符"#FF0000",
        /// </summary>
        public static string ColorToString(Color color)
        {
            // Each channel becomes lowercase hex padded to two digits, so R=255, G=0, B=10 gives
            // "#ff000a". Alpha is dropped.
            return "#" + color.R.ToString("x").PadLeft(2, '0') + color.G.ToString("x").PadLeft(2, '0') + color.B.ToString("x").PadLeft(2, '0');
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        internal static string SqlEscape(string value)
        {
            // Doubling quotes lets the value sit inside a '...' SQL literal: it's becomes it''s.
            // Null stays null, and concatenating null adds nothing, so it ends up as ''.
            return value == null ? null : value.Replace("'", "''");
        }

    }

    /// <summary>
    /// Holds one BA_TYPE row. The static methods read, save and delete rows by ID.
    /// </summary>
    public class BasicCodeType
    {
        private int m_ID;
        private string m_TypeCode;
        private string m_TypeName;
        /// <summary>
        /// A value of 1 marks a system type that DelBaseCode will not delete.
        /// </summary>
        private int m_IsSystem;
        private string m_TypeNote;

        public BasicCodeType()
        {
        }

        public int ID
        {
            get { return m_ID; }
            set { m_ID = value; }
        }
        public string TypeCode
        {
            get { return m_TypeCode; }
            set { m_TypeCode = value; }
        }
        public string TypeName
        {
            get { return m_TypeName; }
            set { m_TypeName = value; }
        }
        public int IsSystem
        {
            get { return m_IsSystem; }
            set { m_IsSystem = value; }
        }
        public string TypeNote
        {
            get { return m_TypeNote; }
            set { m_TypeNote = value; }
        }

        /// <summary>
        /// 获取基础数据类型
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public static BasicCodeType GetBaseCodeType(int ID)
        {
            BasicCodeType type = new BasicCodeType();
            string sql = "select * from BA_TYPE where ID='" + ID + "'";
            DataTable table = SqlControl.GetDataTable(sql);

            // Fields are filled only when exactly one row matches. Otherwise the returned object
            // keeps ID 0 and IsSystem 0.
            if (table.Rows.Count == 1)
            {
                type.ID = ID;
                // int.Parse throws when ISSYSTEM is empty or not numeric.
                type.IsSystem = int.Parse(table.Rows[0]["ISSYSTEM"].ToString());
                type.TypeCode = table.Rows[0]["TYPECODE"].ToString();
                type.TypeName = table.Rows[0]["TYPENAME"].ToString();
                type.TypeNote = table.Rows[0]["TYPENOTE"].ToString();
            }
            return type;
        }

        /// <summary>
        /// 增加基础数据类型
        /// </summary>
        /// <returns></returns>
        public static string AddBaseCode(BasicCodeType code)
        {
            string sql = "select count(id) from BA_TYPE where TYPECODE='" + RegLib.SqlEscape(code.TypeCode) + "'";

            // When editing, the row itself is excluded, so saving a type with its own unchanged
            // code is not counted as a duplicate.
            if (code.ID > 0)
            {
                sql += " and ID<>'" + code.ID + "'";  //修改某个基础数据项
            }
            // A code already used by another row returns the "code already exists" message and
            // writes nothing.
            if (Convert.ToInt32(SqlControl.GetScalar(sql)) > 0)
            {
                return "该基础数据类型编码已经存在";
            }
            else
            {
                // An ID above zero means update that row; zero or below means insert a new row.
                if (code.ID > 0)  //修改某个基础数据项
                {
                    sql = "update BA_TYPE set TYPECODE='" + RegLib.SqlEscape(code.TypeCode) + "',";
                    sql += "TYPENAME='" + RegLib.SqlEscape(code.TypeName) + "',TYPENOTE='" + RegLib.SqlEscape(code.TypeNote) + "',";
                    sql += "IsSystem='" + code.IsSystem + "' where ID='" + code.ID + "'";
                }
                else //新增基础数据项
                {
                    sql = "insert into BA_TYPE(IsSystem,TYPECODE,TYPENAME,TYPENOTE) values (";
                    sql += "'" + code.IsSystem + "','" + RegLib.SqlEscape(code.TypeCode) + "','" + RegLib.SqlEscape(code.TypeName) + "','" + RegLib.SqlEscape(code.TypeNote) + "')";
                }

                // Success requires exactly one affected row. Callers treat the string "1" as
                // success and show any other return as a message, and the same failure text serves
                // both update and insert.
                if (SqlControl.NonQueryInt(sql) == 1)
                {
                    return "1";
                }
                else
                {
                    return "添加失败";
                }
            }
        }

        /// <summary>
        /// 删除基础数据类型
        /// </summary>
        /// <returns></returns>
        public static string DelBaseCode(int ID)
        {
            // An ID with no row comes back with IsSystem 0, so it passes the check below and the
            // deletes affect nothing.
            BasicCodeType type = GetBaseCodeType(ID);

            if (type.IsSystem != 1)  //非系统基础数据类型
            {
                // Child items are deleted before the type so no BA_TYPE_DETAIL rows are left
                // pointing at a missing TYPEID. The IsSystem<>1 guard repeats the check inside both
                // statements, so a type marked system after it was read is still kept with its items.
                string sql = "delete from BA_TYPE_DETAIL where TYPEID=(select ID from BA_TYPE where ID='" + ID + "' and IsSystem<>1);delete from BA_TYPE where ID='" + ID + "' and IsSystem<>1;";
                // The affected row count is not read, so "1" is returned once the statements have
                // run.
                SqlControl.NonQuery(sql);
                return "1";
            }
            else
            {
                // System types, IsSystem equal to 1, are never deleted here.
                return "删除失败";
            }
        }        
    }
}
