/*
 * A horizontal ASP.NET menu filled at render time from active tabs in BraneLio_Tab: top-level tabs
 * first, then their descendants recursively, with each level ordered by OrderID. Each item's link
 * comes from BraneLio.Portals.Menu.getTabUrl, and an item whose link equals SelectedUrl is marked
 * selected. Render also sets the orientation and CSS classes and turns off pop-out images before
 * the base class writes the markup. getTabUrl here resolves a tab to the default file of its
 * module.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using BraneLio;
using BraneLio.Common;

namespace BraneLio.Web
{
    /// <summary>
    /// PorMenu 的摘要说明
    /// </summary>
    public class PortalMenu : System.Web.UI.WebControls.Menu
    {
        /// <summary>
        /// The field is static, so SelectedUrl holds one value for all PortalMenu instances in the
        /// application, and the static getTabTree can read it.
        /// </summary>
        static string _selectedurl;

        public string SelectedUrl
        {
            get { return _selectedurl; }
            set { _selectedurl = value; }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            DataTable dt = SqlControl.GetDataTable("select ID,TabName from BraneLio_Tab where State=1 and PreID='0' order by OrderID");

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                MenuItem node = new MenuItem();
                node.Value = dt.Rows[i]["ID"].ToString();
                node.Text = dt.Rows[i]["TabName"].ToString();

                //获取栏目对应的url
                string url = BraneLio.Portals.Menu.getTabUrl(dt.Rows[i]["ID"].ToString());
                // A null url leaves the item without a link, so it can never match SelectedUrl.
                // Matching is an exact, case-sensitive string comparison.
                if (url != null)
                {
                    node.NavigateUrl = url;

                    //打开相对应的菜单项
                    if (node.NavigateUrl == _selectedurl)
                    {
                        node.Selected = true;
                    }
                }
                // Fills node.ChildItems in place, so the item added below already carries its
                // whole subtree.
                getTabTree(node);

                Items.Add(node);
            }

            //CssClass修改
            Orientation = System.Web.UI.WebControls.Orientation.Horizontal;

            this.CssClass = "PortalMenu";
            DynamicMenuItemStyle.CssClass = "DynamicMenuItem";
            DynamicMenuStyle.CssClass = "DynamicMenu";
            DynamicHoverStyle.CssClass = "DynamicHover";
            DynamicSelectedStyle.CssClass = "DynamicSelected";
            DynamicTopSeparatorImageUrl = "";

            StaticHoverStyle.CssClass = "StaticHover";
            StaticMenuItemStyle.CssClass = "StaticMenuItem";
            StaticMenuStyle.CssClass = "StaticMenu";
            StaticSelectedStyle.CssClass = "StaticSelected";
            StaticTopSeparatorImageUrl = "";

            StaticEnableDefaultPopOutImage = false;
            DynamicEnableDefaultPopOutImage = false;

            base.Render(writer);
        }

        //递归树算法
        public static System.Web.UI.WebControls.MenuItem getTabTree(System.Web.UI.WebControls.MenuItem preNode)
        {
            // Each call runs one tab query plus one url lookup per child. As in getTabTree, PreID
            // links must form a tree for the recursion to end.
            DataTable dt = SqlControl.GetDataTable("select ID,TabName from BraneLio_Tab where State=1 and PreID='" + preNode.Value + "' order by OrderID");
            if (preNode != null)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    MenuItem node = new MenuItem();
                    node.Value = dt.Rows[i]["ID"].ToString();
                    node.Text = dt.Rows[i]["TabName"].ToString();

                    //获取栏目对应的url
                    string url = BraneLio.Portals.Menu.getTabUrl(dt.Rows[i]["ID"].ToString());
                    if (url != null)
                    {
                        node.NavigateUrl = url;

                        //打开相对应的菜单项
                        if (node.NavigateUrl == _selectedurl)
                        {
                            node.Selected = true;
                        }
                    }
                    // The recursive call returns the same node after filling its children, so the
                    // child is added complete.
                    preNode.ChildItems.Add(getTabTree(node));
                }
            }

            return preNode;
        }

        public static string getTabUrl(string tabID)
        {
            string url = null;
            try
            {
                // Walks from the tab to its module links, then to the module's DefaultFileID, then
                // to the file row. Quotes in tabID are doubled, and any exception leaves url null.
                url = SqlControl.GetScalar("select FileName from BraneLio_Module_File where id in (select DefaultFileID from BraneLio_Module where id in (select ModuleID from BraneLio_Tab_Module where TabID='" + (tabID ?? "").Replace("'", "''") + "'))").ToString();
            }
            catch { }


            // With a RelativeWebRoot of "/app" and a FileName of "/news/list.aspx", this returns
            // "/app/news/list.aspx".
            return url == null ? null : BraneLio.Common.Utils.RelativeWebRoot + url;
        }
    }
}
