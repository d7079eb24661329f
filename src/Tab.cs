using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;

namespace BraneLio
{
    public class Tab
    {
        public int ID { get; set; }
        public int Type { get; set; }
        public string TabCode { get; set; }
        public string TabName { get; set; }
        public string TabDesc { get; set; }
        public string KeyWord { get; set; }
        public string TabContent { get; set; }
        public int OrderID { get; set; }
        public string LinkURL { get; set; }
        public string LinkTarget { get; set; }
        public string LinkICO { get; set; }
        public int State { get; set; }
        public int ShowInMenu { get; set; }
        public int VisitRight { get; set; }
        public int CacheTime { get; set; }
        public DateTime AddTime { get; set; }

        public static DataTable GetTabs()
        {
            return SqlControl.GetDataTable("select * from BraneLio_Tab order by OrderID asc,ID asc");
        }

        /// <summary>
        /// 菜单中显示的栏目
        /// </summary>
        public static List<Tab> GetUseTab()
        {
            List<Tab> tabs = new List<Tab>();
            foreach (DataRow row in SqlControl.GetDataTable("select * from BraneLio_Tab where State=1 and ShowInMenu=1 order by OrderID asc,ID asc").Rows)
            {
                Tab tab = new Tab();
                tab.ID = Convert.ToInt32(row["ID"]);
                tab.Type = Convert.ToInt32(row["Type"]);
                tab.TabCode = row["TabCode"].ToString();
                tab.TabName = row["TabName"].ToString();
                tab.TabDesc = row["TabDesc"].ToString();
                tab.KeyWord = row["TabKeyWord"].ToString();
                tab.TabContent = row["TabContent"].ToString();
                tab.OrderID = Convert.ToInt32(row["OrderID"]);
                tab.LinkURL = row["LinkUrl"].ToString();
                tab.LinkTarget = row["LinkTarget"].ToString();
                tab.LinkICO = row["LinkICO"].ToString();
                tab.State = Convert.ToInt32(row["State"]);
                tab.ShowInMenu = Convert.ToInt32(row["ShowInMenu"]);
                tab.VisitRight = Convert.ToInt32(row["VisitRight"]);
                tab.CacheTime = Convert.ToInt32(row["CacheTime"]);
                tab.AddTime = Convert.ToDateTime(row["AddTime"]);
                tabs.Add(tab);
            }
            return tabs;
        }

        /// <summary>
        /// 保存栏目，ID 大于 0 时修改，否则添加；成功返回 "1"
        /// </summary>
        public string Save()
        {
            if (string.IsNullOrEmpty(TabName) || TabName.Trim().Length < 1)
            {
                return "请输入页面名称";
            }
            string sql = ID > 0
                ? "update BraneLio_Tab set Type=@type,TabCode=@code,TabName=@name,TabDesc=@desc,TabKeyWord=@keyword,TabContent=@content,OrderID=@orderid,LinkUrl=@linkurl,LinkTarget=@linktarget,LinkICO=@linkico,State=@state,ShowInMenu=@showinmenu,VisitRight=@right,CacheTime=@cachetime,AddTime=@addtime where ID=@id"
                : "insert into BraneLio_Tab(Type,TabCode,TabName,TabDesc,TabKeyWord,TabContent,OrderID,LinkUrl,LinkTarget,LinkICO,State,ShowInMenu,VisitRight,CacheTime,AddTime,PreID) values (@type,@code,@name,@desc,@keyword,@content,@orderid,@linkurl,@linktarget,@linkico,@state,@showinmenu,@right,@cachetime,@addtime,0)";
            SqlControl.NonQuery(sql,
                new DBParameter(DbType.Int32, "id", ID), new DBParameter(DbType.Int32, "type", Type),
                new DBParameter(DbType.String, "code", TabCode), new DBParameter(DbType.String, "name", TabName),
                new DBParameter(DbType.String, "desc", TabDesc), new DBParameter(DbType.String, "keyword", KeyWord),
                new DBParameter(DbType.String, "content", TabContent), new DBParameter(DbType.Int32, "orderid", OrderID),
                new DBParameter(DbType.String, "linkurl", LinkURL), new DBParameter(DbType.String, "linktarget", LinkTarget),
                new DBParameter(DbType.String, "linkico", LinkICO), new DBParameter(DbType.Int32, "state", State),
                new DBParameter(DbType.Int32, "showinmenu", ShowInMenu), new DBParameter(DbType.Int32, "right", VisitRight),
                new DBParameter(DbType.Int32, "cachetime", CacheTime), new DBParameter(DbType.String, "addtime", AddTime.ToString()));
            return "1";
        }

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
