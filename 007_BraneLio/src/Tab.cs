using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using BraneLio;
using System.Data.SqlClient;
using BraneLio.Common;

namespace BraneLio
{
    /// <summary>
    /// Tab 的摘要说明
    /// </summary>
    public class Tab
    {
        public static string GetTabModuleURL(string TabID)
        {
            string url = "";
            string sql = "select filename from BraneLio_Module_File where id in (select BraneLio_Module.DefaultFileID from BraneLio_Module join BraneLio_Tab_Module on BraneLio_Tab_Module.ModuleID=BraneLio_Module.ID where BraneLio_Tab_Module.TabID='" + (TabID ?? "").Replace("'", "''") + "')";
            try
            {
                url = SqlControl.GetScalar(sql).ToString();
            }
            catch
            {
                url = "/Error.aspx?message=实体未定义&url=" + TabID;
            }
            return url;
        }
    }
}
