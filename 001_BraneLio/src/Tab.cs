using System;
using System.Linq;
using System.Web;

namespace BraneLio
{
    public class Tab
    {
        public static string GetTabModuleURL(string TabID)
        {
            string ModuleURL = "";
            string select="select filename from BraneLio_Module_File where id in (select BraneLio_Module.DefaultFileID from BraneLio_Module join BraneLio_Tab_Module on BraneLio_Tab_Module.ModuleID=BraneLio_Module.ID where BraneLio_Tab_Module.TabID='"+(TabID ?? "").Replace("'", "''")+"')";
            try
            {
                ModuleURL=SqlControl.GetScalar(select).ToString();
            }
            catch
            {
                ModuleURL = "/Error.aspx?message=实体未定义&url=" + TabID;
            }
            return ModuleURL;
        }
    }
}
