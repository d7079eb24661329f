using System;
using System.Data;

namespace BraneLio.Admin
{

    public partial class Tabs : Page
    {
        public static DataTable getTab() {
            return Tab.GetTabs();
        }
        public static string AddTab(string id,string type, string code, string name, string desc, string right, string keyword, string content, string orderid, string linkurl, string linktarget, string linkico, string state, string ShowInMenu, string cachetime) {
            Tab newtab = new Tab();
            newtab.ID = string.IsNullOrEmpty(id)?0:int.Parse(id);
            newtab.AddTime = DateTime.Now;
            newtab.CacheTime = string.IsNullOrEmpty(cachetime)?0:int.Parse(cachetime);
            newtab.Type = string.IsNullOrEmpty(type) ? 1 : int.Parse(type);
            newtab.KeyWord = keyword;
            newtab.LinkICO = linkico;
            newtab.LinkTarget = linktarget;
            newtab.LinkURL = linkurl;
            newtab.OrderID =string.IsNullOrEmpty(orderid)?0:int.Parse(orderid);
            newtab.ShowInMenu = string.IsNullOrEmpty(ShowInMenu) ? 1 : int.Parse(ShowInMenu);
            newtab.State = string.IsNullOrEmpty(state) ? 1 : int.Parse(state);
            newtab.TabCode = code;
            newtab.TabContent = content;
            newtab.TabDesc = desc;
            newtab.TabName = name;
            newtab.VisitRight = string.IsNullOrEmpty(right) ? 0 : int.Parse(right);
          return  newtab.Save();
        }
    }
}
