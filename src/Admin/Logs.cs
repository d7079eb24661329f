/*
 * Reads and deletes rows of BraneLio_Log through static helpers. Every query is built as text,
 * with user values passed through SqlText.Escape. Lists come back newest first by addtime.
 */
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace BraneLio.Admin
{
	public class Logs : System.Web.UI.Page
	{
		public static DataTable getLogs(string keyword)
		{
            string strSQL = "select * from BraneLio_Log ";
            // Only null skips the filter. An empty keyword still adds it, and '%%' then matches
            // any row where one of the four columns is not null. A % or _ inside the keyword acts
            // as a LIKE wildcard.
            if (keyword != null)
            {
                strSQL = strSQL + "where (IP like '%" + SqlText.Escape(keyword) + "%' ";
                strSQL = strSQL + "or Url like '%" + SqlText.Escape(keyword) + "%' ";
                strSQL = strSQL + "or userAgent like '%" + SqlText.Escape(keyword) + "%' ";
                strSQL = strSQL + "or MessageTitle like '%" + SqlText.Escape(keyword) + "%')";
            }
            strSQL = strSQL + " order by addtime desc";
			return SqlControl.GetDataTable(strSQL);
		}
		public static DataTable getLog(string id)
		{
			string strSQL = "select * from BraneLio_Log where id='" + SqlText.Escape(id) + "'";
			return SqlControl.GetDataTable(strSQL);
		}
		public static string DelLog(string id)
		{
            // "1" is returned whether or not a row matched. Exceptions from NonQuery reach the
            // caller.
            string strSQL = "delete from BraneLio_Log where id='" + SqlText.Escape(id) + "'";
            SqlControl.NonQuery(strSQL);
            return "1";
		}
	}
}
